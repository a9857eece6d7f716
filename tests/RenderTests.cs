using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using Infragistics.Excel;
using Infragistics.WebUI.UltraWebGrid.ExcelExport;
using Xunit;

namespace ExcelExporter.Tests
{
	public class RenderTests
	{
		[Fact]
		public void StreamsTheExportWhenTheControlRenders()
		{
			string root = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString() );
			// The ASP.NET host loads PageHost from the application's bin folder, so the test's
			// assemblies are copied there.
			Directory.CreateDirectory( Path.Combine( root, "bin" ) );
			foreach ( string file in Directory.GetFiles( AppDomain.CurrentDomain.BaseDirectory, "*.dll" ) )
				File.Copy( file, Path.Combine( root, "bin", Path.GetFileName( file ) ) );
			try
			{
				// PageHost runs in the host's application domain, so only strings cross back.
				PageHost host = (PageHost)ApplicationHost.CreateApplicationHost( typeof(PageHost), "/", root );

				// With no download name the file is called GRID1.XLS, and the body must be exactly
				// the workbook's bytes.
				string[] download = host.Run( ExportMode.Download, "", true, false );
				Assert.Contains( "content-disposition: attachment; filename=GRID1.XLS\n", download[0] );
				Assert.Contains( "Content-Type: application/ms-excel", download[0] );
				Assert.Equal( download[2], download[1] );

				// The directory part and spaces are stripped from the download name.
				string[] named = host.Run( ExportMode.Download, "dir/Report 1.xls", true, false );
				Assert.Contains( "content-disposition: attachment; filename=Report1.xls\n", named[0] );

				string[] inBrowser = host.Run( ExportMode.InBrowser, "", true, false );
				Assert.Contains( "content-disposition: inline; filename=GRID1.XLS\n", inBrowser[0] );
				Assert.Contains( "Content-Type: application/vnd.ms-excel", inBrowser[0] );
				Assert.Equal( inBrowser[2], inBrowser[1] );

				// API mode, or a page that never calls Export, writes no headers and no body.
				foreach ( string[] nothing in new[] { host.Run( ExportMode.API, "", true, false ), host.Run( ExportMode.Download, "", false, false ) } )
				{
					Assert.DoesNotContain( "content-disposition", nothing[0] );
					Assert.DoesNotContain( "excel", nothing[0] );
					Assert.Equal( "", nothing[1] );
				}

				// In design mode the control renders an HTML table instead of streaming the file.
				string[] design = host.Run( ExportMode.Download, "", true, true );
				Assert.DoesNotContain( "content-disposition", design[0] );
				Assert.StartsWith( "<table cellspacing=\"5\" border=\"1\">", design[1] );
			}
			finally
			{
				Directory.Delete( root, true );
			}
		}
	}

	/// <summary>
	/// Runs a page in the ASP.NET host's application domain; returns the response headers, the
	/// body (Latin-1) and the bytes of the workbook that the page exported.
	/// </summary>
	public class PageHost : MarshalByRefObject
	{
		public string[] Run( ExportMode mode, string downloadName, bool export, bool designMode )
		{
			ExportPage page = new ExportPage { Mode = mode, DownloadName = downloadName, CallExport = export, InDesign = designMode };
			CapturingRequest request = new CapturingRequest();
			HttpContext context = new HttpContext( request );
			page.ProcessRequest( context );
			// Flush pushes the headers and the body through to the CapturingRequest overrides.
			context.Response.Flush();

			MemoryStream workbook = new MemoryStream();
			if ( null != page.Workbook )
				BIFF8Writer.WriteWorkbookToStream( page.Workbook, workbook );
			// Latin-1 maps each byte to one character, so binary bodies compare exactly as
			// strings.
			Encoding latin1 = Encoding.GetEncoding( 28591 );
			return new[] { request.Headers.ToString(), latin1.GetString( request.Body.ToArray() ), latin1.GetString( workbook.ToArray() ) };
		}
	}

	internal class ExportPage : Page
	{
		public ExportMode Mode;
		public string DownloadName;
		public bool CallExport;
		public bool InDesign;
		public Workbook Workbook;

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );
			UltraWebGridExcelExporter exporter = Exporters.BehindLicenceCheck();
			exporter.ExportMode = this.Mode;
			exporter.DownloadName = this.DownloadName;
			if ( this.InDesign )
				exporter.Site = new DesignSite();
			this.Controls.Add( exporter );
			if ( this.CallExport )
				this.Workbook = exporter.Export( Grids.CustomersWithOrders() );
		}
	}

	internal class DesignSite : ISite
	{
		public IComponent Component { get { return null; } }
		public IContainer Container { get { return null; } }
		/// <summary>
		/// Only DesignMode matters to the exporter; every other member returns null.
		/// </summary>
		public bool DesignMode { get { return true; } }
		public string Name { get; set; }
		public object GetService( Type serviceType ) { return null; }
	}

	internal class CapturingRequest : SimpleWorkerRequest
	{
		public StringBuilder Headers = new StringBuilder();
		public MemoryStream Body = new MemoryStream();

		/// <summary>
		/// TextWriter.Null discards the base class's own output; the overrides below capture the
		/// response.
		/// </summary>
		public CapturingRequest() : base( "page.aspx", "", TextWriter.Null )
		{
		}

		public override void SendKnownResponseHeader( int index, string value )
		{
			this.Headers.Append( GetKnownResponseHeaderName( index ) + ": " + value + "\n" );
		}

		public override void SendUnknownResponseHeader( string name, string value )
		{
			this.Headers.Append( name + ": " + value + "\n" );
		}

		public override void SendResponseFromMemory( byte[] data, int length )
		{
			this.Body.Write( data, 0, length );
		}
	}
}
