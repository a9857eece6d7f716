#region Using Directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Imaging;
using System.Web.UI;
using System.Reflection;
using System.Resources;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Text;
using System.IO;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebGrid.ExcelExport;
using Infragistics.Excel;
using Infragistics.WebUI.Design;
#endregion // Using Directives

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// Exports an UltraWebGrid to an Excel file
	/// </summary>
	[ToolboxData("<{0}:UltraWebGridExcelExporter runat='server'></{0}:UltraWebGridExcelExporter>")]
	[DefaultProperty("ExportMode")]
	[DefaultEvent("BeginExport")]
#pragma warning disable 612, 618
	[LicenseProvider(typeof(UltraLicenseProvider))]
#pragma warning restore 612, 618
	[UltraGridExcelExporterLicense("UltraWebGridExcelExporter")]
	[IntellisenseTargetNamespace(UltraWebGridExcelExporter.EXCEL_EXPORTER_INTELLISENSE_NAMESPACE_URI)]
	public class UltraWebGridExcelExporter : System.Web.UI.Control, IUltraLicensedComponent, IDisposable, IGenerateGridExportEvents
	{
		#region Constants

		const string DefaultFileExtension = ".XLS";

		internal const string EXCEL_EXPORTER_INTELLISENSE_NAMESPACE_URI = "http://schemas.example/ASPNET/WebControls/ExcelExporter";

		private const string WorksheetName_Default = "Sheet1";

		private const string ViewStateKeys_ExportMode = "xM";
		private const string ViewStateKeys_WorksheetName = "wN";
		private const string ViewStateKeys_DownloadName = "dN";
		private const string ViewStateKeys_ExcelStartRow = "sR";
		private const string ViewStateKeys_ExcelStartColumn = "sC";

		#endregion //Constants

		#region Member Variables

		private UltraLicense license = null;
#pragma warning disable 169
		private byte[] rawBiff = null;
		private ExcelExporterImpl impl = null;
		private ExportMode exportMode = ExportMode.Download;
		private string worksheetName = null;
		private string downloadFileName = null;
		private int exportStartCol;
		private int exportStartRow;
		private string exportedGridID = null;
		private FireExportEvent[] onEventMethods = null;

		private static string DefaultWorksheetName = SR.GetString("Worksheet_Default");
		private static StringBuilder DownloadDisposition = new StringBuilder("attachment; filename=");
		private static StringBuilder InBrowserDisposition = new StringBuilder("inline; filename=");
		private static StringBuilder DefaultExcelStartColumn = new StringBuilder("A");

		#endregion //Member Variables
		#region Constructors
		/// <summary>
		/// Default constructor 
		/// </summary>
		public UltraWebGridExcelExporter() : base( )
		{
			// This array is handed as is to ExcelExporterImpl. Each entry wraps one of the event
			// methods below, and reordering the entries changes which method sits at each
			// position. Each wrapper returns false only when an Exporting handler set Cancel.
			onEventMethods = new FireExportEvent[16] {
														 new FireExportEvent( this._onBeginExport ),
														 new FireExportEvent( this._onInitializeRow ),
														 new FireExportEvent( this._onInitializeColumn ),
														 new FireExportEvent( this._onRowExporting ),
														 new FireExportEvent( this._onRowExported ),
														 new FireExportEvent( this._onSummaryRowExporting ),
														 new FireExportEvent( this._onSummaryRowExported ),
														 new FireExportEvent( this._onHeaderRowExporting ),
														 new FireExportEvent( this._onHeaderRowExported ),
														 new FireExportEvent( this._onCellExporting ),
														 new FireExportEvent( this._onCellExported ),
														 new FireExportEvent( this._onHeaderCellExporting ),
														 new FireExportEvent( this._onHeaderCellExported ),
														 new FireExportEvent( this._onSummaryCellExporting ),
														 new FireExportEvent( this._onSummaryCellExported ),
														 new FireExportEvent( this._onEndExport )
													 };

			// Create the Infragistics license for this object
			Assembly.LoadWithPartialName( "Infragistics.WebUI.Shared" );
			// Validates the license for this type. The result is kept until Dispose.
			this.license = (UltraLicense)LicenseManager.Validate( typeof(UltraWebGridExcelExporter), this );
			
			// Initialize members
			this.exportedGridID = null;
			// Starts with the localized default name. Setting an empty or blank name later
			// restores this value.
			this.worksheetName = UltraWebGridExcelExporter.DefaultWorksheetName;
			this.downloadFileName = String.Empty;
			this.exportStartCol = 0;
			this.exportStartRow = 0;
			this.exportMode = ExportMode.Download;
		}


		/// <summary>
		/// Constructor that also sets the control's ID
		/// </summary>
		/// <param name="id">ID of the control</param>
		public UltraWebGridExcelExporter( string id ) : this( )
		{ 
			this.ID = id;
		}
		#endregion //Constructors

		#region Properties (Public)

		#region ExportCalled (protected bool)

		/// <summary>
		/// Indicates whether there's anything to export
		/// </summary>
		protected bool ExportCalled
		{
			get
			{
				// True from an Export call until Render has streamed the result.
				return ( null != this.exportedGridID );
			}
		}
		#endregion //ExportCalled

		#endregion // Properties (Public)

		#region Methods

		#region Dispose

		/// <summary>
		/// Cleans up the license and calls the base class Dispose method
		/// </summary>
		void IDisposable.Dispose( )
		{
			// Disposes the license only once. It is set to null so that a second Dispose skips it.
			if ( null != this.license )
			{
				this.license.Dispose( );
				this.license = null;
			}

			// Call base class method
			//
			base.Dispose( );
		}
		#endregion //Dispose

		#region IUltraLicensedComponent implementation
		Infragistics.WebUI.Shared.UltraLicense Infragistics.WebUI.Shared.IUltraLicensedComponent.License
		{
			get
			{
				return this.license;
			}
		}
		#endregion //IUltraLicensedComponent implementation
 
		#region About

		/// <summary>
		/// Infragistics Logo
		/// </summary>
		[DesignOnly(true),
		Editor( typeof(Infragistics.WebUI.Shared.AboutDialogEditor), typeof( System.Drawing.Design.UITypeEditor ) ), 
		LocalizedDescription("LD_UltraWebGridExcelExporter_P_AboutGetReturn"),
		LocalizedCategory("LC_Design")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ParenthesizePropertyName(true)]
		public object About
		{
			get
			{
				return null;
			}
		}

		#endregion //About

		#endregion // Methods
		#region Properties
		#region ExportMode

		/// <summary>
		/// In-browser export or send as file attachment?
		/// </summary>
		[DefaultValue(ExportMode.Download)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_Behavior_P_ExportMode")]
		[Bindable(true)]
		public ExportMode ExportMode
		{
			get
			{
				// A value in view state wins over the field, so settings made on an earlier
				// request survive postback.
				if ( null != this.ViewState[ ViewStateKeys_ExportMode ] )
				{
					this.exportMode = (ExportMode)this.ViewState[ ViewStateKeys_ExportMode ];
				}

				return this.exportMode;
			}
			set
			{
				try
				{
					this.exportMode = value;
					// Kept in view state so that the mode survives postback.
					this.ViewState[ ViewStateKeys_ExportMode ] = this.exportMode;
				}
				catch ( InvalidCastException )
				{
					this.exportMode = ExportMode.Download;
				}
			}
		}
		#endregion //ExportMode

		#region WorksheetName
		/// <summary>
		/// Name of the worksheet within the .xls file in which to export the data
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_Behavior_P_WorksheetName")]
		[DefaultValue(WorksheetName_Default)]
		[Bindable(true)]
		public string WorksheetName
		{
			get
			{
				// A stored name replaces the field value whenever the property is read.
				if ( null != this.ViewState[ ViewStateKeys_WorksheetName ] )
				{
					this.worksheetName = (string)this.ViewState[ ViewStateKeys_WorksheetName ];
				}

				return this.worksheetName;
			}
			set
			{
				// A name that is null or only whitespace falls back to the default name.
				if ( null != value && value.Trim( ).Length > 0 )
				{
					// Stripped with the same rules as file names: at most 32 characters, letters,
					// digits and '.' only, and a slash resets the name.
					this.worksheetName = this.RemoveBadNameChars( value );
					this.ViewState[ ViewStateKeys_WorksheetName ] = this.worksheetName;
				}
				else
				{
					this.worksheetName = DefaultWorksheetName;
					// Removing the view state entry means a later read keeps the default value
					// instead of an earlier name.
					this.ViewState[ ViewStateKeys_WorksheetName ] = null;
				}
			}
		}
		#endregion //WorksheetName

		#region DownloadName
		/// <summary>
		/// Name of .xls file to send as a file attachment. Not used when ExportMode == InBrowser or when exporting using the API directly.
		/// </summary>
		[DefaultValue("")]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_Behavior_P_DownloadName")]
		[Bindable(true)]
		public string DownloadName
		{
			get
			{
				if ( null != this.ViewState[ ViewStateKeys_DownloadName ] )
				{
					this.downloadFileName = (string)this.ViewState[ ViewStateKeys_DownloadName ];
				}

				return this.downloadFileName;
			}
			set
			{
				// Null or empty clears the name. Render then builds the file name from the grid
				// ID.
				if ( null != value && value.Length > 0 )
				{
					string downloadName = this.RemoveBadFileChars( value );

					// If the user didn't end the downloadName in .xls add it
					if ( ! downloadName.ToUpper( ).EndsWith( DefaultFileExtension ) )
					{
						// Any other extension is replaced rather than added to. "data.csv" becomes
						// "data.XLS", and "report" becomes "report.XLS".
						int fileExtStart = downloadName.LastIndexOf( '.' );
						
						if ( -1 != fileExtStart )
						{
							// This suffix will be replaced by the following line
							downloadName = downloadName.Remove( fileExtStart, downloadName.Length - fileExtStart );
						}
				
						// Add the .xls extension
						downloadName = downloadName + DefaultFileExtension;
					}

					this.downloadFileName = downloadName;
					this.ViewState[ ViewStateKeys_DownloadName ] = this.downloadFileName;
				}
				else
				{
					this.downloadFileName = String.Empty;
					this.ViewState[ ViewStateKeys_DownloadName ] = null;
				}
			}
		}
		#endregion //DownloadName

		#region ExcelStartRow
		/// <summary>
		/// Row of spreadsheet at which to start the export.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_Behavior_P_ExcelStartRow")]
		[DefaultValue(1)]
		[Bindable(true)]
		public int ExcelStartRow
		{
			get
			{
				object value = this.ViewState[ UltraWebGridExcelExporter.ViewStateKeys_ExcelStartRow ];
				
				if ( null != value )
				{
					// View state holds the zero-based row, not the one-based value that the
					// property shows.
					this.exportStartRow = (int)value;
				}

				// Converts the stored zero-based row back to one-based and clamps it again. A
				// stored 0 reads back as 1, and 65535 reads back as 65536.
				return Math.Min( Math.Max( this.exportStartRow + 1, 1 ), 65536 );
			}
			set
			{
				// Stored zero-based and clamped to the sheet's 65536 rows. For example, setting 1
				// stores 0, setting 0 or a negative value also stores 0, and setting 70000 stores
				// 65535.
				this.exportStartRow = Math.Min( Math.Max( 1, value ), 65536 ) - 1;
				this.ViewState[ UltraWebGridExcelExporter.ViewStateKeys_ExcelStartRow ] = this.exportStartRow;
			}
		}
		#endregion //ExcelStartRow

		#region ExcelStartColumn
		/// <summary>
		/// Column of the spreadsheet at which to start the export.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_Behavior_P_ExcelStartColumn")]
		[DefaultValue("A")]
		[Bindable(true)]
		public string ExcelStartColumn
		{
			get
			{
				object value = this.ViewState[ UltraWebGridExcelExporter.ViewStateKeys_ExcelStartColumn ];
				
				if ( null != value )
				{
					// View state holds the zero-based column number, not the letters.
					this.exportStartCol = (int)value;
				}

				// The column is kept as a zero-based number and only turned into letters when
				// read. A stored 0 reads as "A", and 255 reads as "IV".
				return this.ConvertZeroBasedToExcelColumn( this.exportStartCol );
			}
			set
			{
				if ( null != value )
				{
					// Letters are turned into a zero-based number before storing. For example, "b"
					// becomes 1 and "AA" becomes 26.
					this.exportStartCol = this.ConvertExcelColumnToZeroBased( value );
					this.ViewState[ UltraWebGridExcelExporter.ViewStateKeys_ExcelStartColumn ] = this.exportStartCol;
				}
				else
				{
					this.exportStartCol = 0;
					this.ViewState[ UltraWebGridExcelExporter.ViewStateKeys_ExcelStartColumn ] = null;
				}

			}
		}
		#endregion //ExcelStartColumn

		#region Visible

		/// <summary>
		/// Make visible to allow viewing About and all export events
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public override bool Visible
		{
			get
			{
				// Always reports visible, so that Render always runs and can stream the export.
				// Setting this property has no effect.
				return true;
			}
			set
			{
			}
		}

		#endregion //Visible
		#endregion //Properties

		#region Methods
		#region RemoveBadNameChars

		/// <summary>
		/// Strip bad characters from a worksheet name
		/// </summary>
		/// <param name="candidate">Worksheet name candidate</param>
		/// <returns>Candidate name with bad characters removed</returns>
		protected virtual string RemoveBadNameChars(string candidate)
		{
			// Worksheet names use the same character rules as file names. Override this to allow
			// other rules.
			return this.RemoveBadFileChars(candidate);
		}
		#endregion //RemoveBadNameChars

		#region RemoveBadFileChars

		/// <summary>
		/// Strip bad characters from a file name
		/// </summary>
		/// <param name="candidate">Filename candidate</param>
		/// <returns>Candidate name with bad characters removed</returns>
		private string RemoveBadFileChars(string candidate)
		{
			StringBuilder sb = new StringBuilder( );

			// Add only valid characters to the new name
			for ( int i = 0, end = Math.Min( candidate.Length, 32 ) ; i < end ; i++ )
			{
				if ( char.IsLetterOrDigit( candidate, i ) || '.' == candidate[i] )
				{
					sb.Append( candidate[i] );
				}

				// '\' means reset the name
				if ( '\\' == candidate[i] || '/' == candidate[i] )
				{
					// A slash or backslash throws away everything collected so far, so only the
					// last path segment survives. For example, "dir/Report 1.xls" becomes
					// "Report1.xls".
					sb.Remove( 0, sb.Length );
				}
			}

			return sb.ToString( );
		}
		#endregion //RemoveBadFileChars

		#region ConvertZeroBasedToExcelColumn

		/// <summary>
		/// Convert from a zero based column number to Excel column (A..Z..IV)
		/// </summary>		
		/// <returns>Excel column</returns>
		private string ConvertZeroBasedToExcelColumn( int zeroBasedCol )
		{
			// Values of 256 or more match neither branch and come back as the default "A".
			StringBuilder retval = UltraWebGridExcelExporter.DefaultExcelStartColumn;

			// Just store a single letter 
			if ( zeroBasedCol < 26 )
			{
				retval = new StringBuilder();
				// Negative input is clamped to 0 here, so it yields "A".
				retval.Append( (char)(65 + Math.Max( 0, zeroBasedCol ) ) );
			}

				// Store two letters
			else if ( zeroBasedCol < 256 )
			{
				retval = new StringBuilder( );
				// Covers columns 26 to 255. For 26, 26 / 26 = 1 gives 'A' and 26 % 26 = 0 gives
				// 'A', so the result is "AA". For 255, 255 / 26 = 9 gives 'I' and 255 % 26 = 21
				// gives 'V', so the result is "IV".
				retval.Append( (char)(65 + (zeroBasedCol / 26) - 1 ) );
				retval.Append( (char)(65 + Math.Max( 0, zeroBasedCol % 26 ) ) );
			}

			return retval.ToString( );
		}
		#endregion //ConvertZeroBasedToExcelColumn

		#region ConvertExcelColumnToZeroBased

		/// <summary>
		/// Convert from an Excel column (A..Z..IV) to zero based column number
		/// </summary>		
		/// <returns>Zero-based column</returns>
		private int ConvertExcelColumnToZeroBased( string excelCol )
		{
			int retval = 0;

			// All upper
			excelCol = excelCol.ToUpper();

			// Convert single digit
			if ( 1 == excelCol.Length )
			{
				// Characters below 'A' clamp to 0, and anything past 'Z' is also mapped to 0, so
				// one bad letter always means column A.
				retval = Math.Max( 0, (int)excelCol[0] - 65 );
				retval = retval > 25 ? 0 : retval;
			}

				// Convert double digit
			else if ( 2 == excelCol.Length )
			{
				// The first letter counts as 1 for 'A' up to 9 for 'I'. Any later first letter
				// gives -1, and the whole result then falls back to 0. For "IV" the first letter
				// is 'I', giving 9, and the second is 'V', giving 21, so the result is 9 * 26 + 21
				// = 255.
				int firstCol  = Math.Max( 0, (int)excelCol[0] - 65 + 1 );
				firstCol = firstCol > 9 ? -1 : firstCol;

				int secondCol = Math.Max( 0, (int)excelCol[1] - 65 );
				secondCol = secondCol > 25 ? 0 : secondCol;

				// A value of -1 means the first letter was past 'I', which is beyond the
				// 256-column limit; so is anything past "IV".
				retval = ( -1 == firstCol ) ? 0 : (firstCol * 26) + secondCol;
				retval = retval > 255 ? 0 : retval;
			}

			return retval;
		}
		#endregion //ConvertExcelColumnToZeroBased

		#region Render

		/// <summary>
		/// Performs the streaming content download
		/// </summary>
		/// <param name="output">output stream</param>
		protected override void Render(System.Web.UI.HtmlTextWriter output)
		{
			// Streaming only happens after an Export call has recorded a grid ID, and never at
			// design time. Without an Export call, Render writes nothing at run time.
			if ( this.ExportCalled && ( null == this.Site || ! this.Site.DesignMode ) )
			{
				// In API mode the workbook is built and returned to the caller, and nothing is
				// written to the response.
				if ( ExportMode.API != this.exportMode )
				{
					try
					{
						// ClearHeaders throws HttpException once headers have already been sent.
						// That exception is ignored so the export can still be written.
						this.Page.Response.ClearContent( );
						this.Page.Response.ClearHeaders( );
					}
					catch ( System.Web.HttpException )
					{
					}

					string downloadName = this.downloadFileName;

					// A name shorter than 5 characters cannot hold even one character plus ".XLS".
					// This includes the empty default, so the grid ID is used instead. A grid with
					// ID "grid1" gives "GRID1.XLS".
					if ( downloadName.Length < 5 )
					{
						downloadName = this.exportedGridID.ToUpper( ) + DefaultFileExtension;
					}

					StringBuilder contentDisposition = null;

					if ( ExportMode.Download == this.exportMode )
					{
						contentDisposition = new StringBuilder( UltraWebGridExcelExporter.DownloadDisposition.ToString( ) );
						this.Page.Response.ContentType = "application/ms-excel";
					}
					else if ( ExportMode.InBrowser == this.exportMode )
					{
						contentDisposition = new StringBuilder( UltraWebGridExcelExporter.InBrowserDisposition.ToString( ) );
						this.Page.Response.ContentType = "application/vnd.ms-excel";
					}

					// The header value is "attachment; filename=" or "inline; filename=" followed
					// by the file name. A copy of the shared static prefix is taken first, so
					// appending here never grows the static builder.
					this.Page.Response.AddHeader( "content-disposition", contentDisposition.Append( downloadName ).ToString() );
			
					this.Page.Response.Buffer = true;
					this.Page.Response.BinaryWrite( this.rawBiff );
					this.Page.Response.Flush( );

					// Cleared before Response.End, because End stops the request and any code
					// after it may not run. Clearing it means a later Render does not stream the
					// same workbook again.
					this.exportedGridID = null;

					// Response.End ends the request, so only the workbook bytes reach the browser
					// and no page markup follows them.
					this.Page.Response.End();

					// Clear all controls from the page so that others can't be added to it.
					//
					this.Page.Controls.Clear( );
				}
			} 
			else 
			{
				// At design time a placeholder box is drawn instead of workbook data.
				if ( null != this.Site && this.Site.DesignMode )
				{
					output.WriteLine("<table cellspacing=\"5\" border=\"1\"><tr><td bgcolor=\"cyan\">");
					output.WriteLine("<b>Infragistics UltraGrid<sup>TM</sup> Exporter</b>&nbsp;(application/ms-excel)</b>");
					output.WriteLine("</td></tr></table>");
				}
			}
		}
		#endregion //Render
		#endregion // Methods
		
		#region IGenerateGridExportEvents Implementation

		#region BeginExport

		void IGenerateGridExportEvents.BeginExport( UltraGridExporterHelper exportHelper, UltraGridLayout exportLayout, RowsCollection rows )
		{
			// Forwards to the impl created by the current Export call.
			this.impl.BeginExport( exportLayout, rows );
		}
		#endregion //BeginExport

		#region ProcessGridRow

		/// <summary>
		/// Forwards each grid row to the impl created by the current Export call.
		/// </summary>
		void IGenerateGridExportEvents.ProcessGridRow( UltraGridExporterHelper exportHelper, UltraGridRow row, ProcessRowParams processRowParams )
		{
			this.impl.ProcessGridRow( row, processRowParams );
		}
		#endregion //ProcessGridRow

		#region EndExport

		/// <summary>
		/// Forwards the cancelled flag to the impl so that it can finish the export.
		/// </summary>
		void IGenerateGridExportEvents.EndExport( UltraGridExporterHelper exportHelper, bool cancelled )
		{
			this.impl.EndExport( cancelled );
		}
		#endregion //EndExport

		#endregion //IGenerateGridExportEvents Implementation		

		#region Export API

		/// <summary>
		/// Export a grid to a spreadsheet
		/// </summary>
		/// <param name="grid">Grid to be exported</param>
		/// <param name="fileSpec">File to create or overwrite</param>
		/// <returns>Resulting spreadsheet</returns>
		public Workbook Export( UltraWebGrid grid, string fileSpec )
		{
			Workbook workbook = this.Export( grid );
#pragma warning disable 612, 618
			BIFF8Writer.WriteWorkbookToFile( workbook, fileSpec );
#pragma warning restore 612, 618

			return workbook;
		}

		/// <summary>
		/// Export a grid to a spreadsheet
		/// </summary>
		/// <param name="grid">Grid to be exported</param>
		/// <param name="sink">A stream in which to write the result</param>
		/// <returns>Resulting spreadsheet</returns>
		public Workbook Export( UltraWebGrid grid, Stream sink )
		{
			// The sink is checked before the export runs, so no grid work is done when there is
			// nowhere to write the result.
			if ( null == sink )
				throw new ArgumentNullException( "sink" );

			Workbook workbook = this.Export( grid );

#pragma warning disable 612, 618
			BIFF8Writer.WriteWorkbookToStream( workbook, sink );
#pragma warning restore 612, 618

			return workbook;
		}

		
		/// <summary>
		/// Export a grid to a spreadsheet
		/// </summary>
		/// <param name="grid">Grid to be exported</param>
		/// <returns>Resulting spreadsheet</returns>
		public Workbook Export( UltraWebGrid grid )
		{                    	
			Workbook result = new Workbook();
			// The new sheet gets the stored worksheet name and becomes the active sheet that the
			// export writes into.
			result.Worksheets.Add( this.worksheetName );
			return this.Export( grid, result.ActiveWorksheet, this.exportStartRow, this.exportStartCol );
		}

		/// <summary>
		/// Export a grid to a given spreadsheet
		/// </summary>
		/// <param name="grid">Grid to be exported</param>
		/// <param name="workbook">Target spreadsheet</param>
		/// <returns>Resulting spreadsheet</returns>
		public Workbook Export( UltraWebGrid grid, Workbook workbook )
		{
			// A workbook with no active sheet gets one added under the worksheet name, so there is
			// always a target to write to.
			if ( null == workbook.ActiveWorksheet )
				workbook.Worksheets.Add( this.worksheetName );

			return this.Export( grid, workbook.ActiveWorksheet, this.exportStartRow, this.exportStartCol );
		}

		/// <summary>
		/// Export a grid to a given spreadsheet
		/// </summary>
		/// <param name="grid">Grid to be exported</param>
		/// <param name="worksheet">Target worksheet</param>
		/// <returns>Resulting spreadsheet</returns>
		public Workbook Export( UltraWebGrid grid, Worksheet worksheet )
		{
			return this.Export( grid, worksheet, this.exportStartRow, this.exportStartCol );
		}

		/// <summary>
		/// Export a grid to a given spreadsheet at given row and column
		/// </summary>
		/// <param name="grid">Grid to be exported</param>
		/// <param name="workbook">Target spreadsheet</param>
		/// <param name="startRow">Row at which to start export</param>
		/// <param name="startColumn">Column at which to start export</param>
		/// <returns>Resulting spreadsheet</returns>
		public Workbook Export( UltraWebGrid grid, Workbook workbook, int startRow, int startColumn )
		{
			// The workbook is checked for null before its ActiveWorksheet is read.
			if ( null == workbook )
				throw new ArgumentNullException( "workbook" );

			if ( null == workbook.ActiveWorksheet )
				workbook.Worksheets.Add(this.worksheetName);

			return this.Export(grid, workbook.ActiveWorksheet, startRow, startColumn);
		}

		/// <summary>
		/// Export a grid to a given worksheet at given row and column
		/// </summary>
		/// <param name="grid">Grid to be exported</param>
		/// <param name="worksheet">Target worksheet</param>
		/// <param name="startRow">Row at which to start export</param>
		/// <param name="startColumn">Column at which to start export</param>
		/// <returns>Resulting spreadsheet</returns>
		public Workbook Export( UltraWebGrid grid, Worksheet worksheet, int startRow, int startColumn )
		{
			if ( null == grid )
				throw new ArgumentNullException( "grid" );

			if ( null == worksheet )
				throw new ArgumentNullException( "worksheet" );

			// The start row and column are zero-based here. Rows must be 0 to 65535 and columns 0
			// to 255.
			if ( 0 > startRow || startRow >= 65536 )
				throw new ArgumentOutOfRangeException( "row", startRow, SR.GetString("LER_ArgumentOutOfRangeException_1") );
			if ( 0 > startColumn || startColumn >= 256 )
				throw new ArgumentOutOfRangeException( "column", startColumn, SR.GetString("LER_ArgumentOutOfRangeException_2") );

			UltraGridExporterHelper exportHelper = new UltraGridExporterHelper( this, worksheet, startRow, startColumn );
			// A new impl is created for every export. The interface's BeginExport, ProcessGridRow and
			// EndExport forward to this impl, so they only work during or after this call.
			this.impl = new ExcelExporterImpl( exportHelper, grid, this.onEventMethods, startRow, startColumn );

			// Recording the grid ID is what makes ExportCalled true. Render relies on it to send
			// the bytes, and uses the ID to build the fallback file name.
			this.exportedGridID = grid.ID;

			// The grid drives the export through the helper. The helper raises the begin, per-row
			// and end steps, which fill in the worksheet.
			grid.Export( exportHelper );

			Workbook workbook = worksheet.Workbook;

			// The workbook is written to memory so the bytes can be kept for Render to send later.
			MemoryStream buffer = new MemoryStream(131072);
#pragma warning disable 612, 618
			BIFF8Writer.WriteWorkbookToStream(workbook, buffer);
#pragma warning restore 612, 618

			// The checked cast throws OverflowException if the stream length does not fit in a
			// uint, instead of quietly wrapping round.
			this.rawBiff = new byte[checked((uint)buffer.Length)];

			// GetBuffer returns the whole internal buffer, including unused capacity. Only the
			// first Length bytes are copied, so no padding ends up in the file.
			Array.Copy( buffer.GetBuffer( ), 0, this.rawBiff, 0, (int)buffer.Length );
            
			buffer.Close();

			this.Visible = true;

			return workbook;
		}
		#endregion //Export API
		#region Events

		#region BeginExport
		/// <summary>
		/// Fires at the beginning of the export process
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_BeginExport")]
		public event BeginExportEventHandler BeginExport;
		#endregion //BeginExport
		#region InitializeRow
		/// <summary>
		/// Fires for each row as it is created; useful for manipulating all export rows, regardless of export state.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_InitializeRow")]
		public event InitializeRowEventHandler InitializeRow;
		#endregion //InitializeRow
		#region RowExporting
		/// <summary>
		/// Occurs for each data row (<see cref="UltraGridRow"/>) in the grid just before it is exported.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_RowExporting")]
		public event RowExportingEventHandler RowExporting;
		#endregion //RowExporting
		#region RowExported
		/// <summary>
		/// Occurs after each data row (<see cref="UltraGridRow"/>) in the grid is exported.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_RowExported")]
		public event RowExportedEventHandler RowExported;
		#endregion //RowExported
		#region SummaryRowExporting
		/// <summary>
		/// Occurs for each summary row in the grid before it is exported.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_SummaryRowExporting")]
		public event SummaryRowExportingEventHandler SummaryRowExporting;
		#endregion //SummaryRowExporting
		#region SummaryRowExported
		/// <summary>
		/// Occurs after each summary row in the grid is exported.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_SummaryRowExported")]
		public event SummaryRowExportedEventHandler SummaryRowExported;
		#endregion //SummaryRowExported
		#region HeaderRowExporting
		/// <summary>
		/// Occurs for each row of column headers in the grid just before it is exported.
		/// </summary>
		/// <remarks>Not raised if ColHeaderExportMode == Exclude</remarks>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_HeaderRowExporting")]
		public event HeaderRowExportingEventHandler HeaderRowExporting;
		#endregion //HeaderRowExporting
		#region HeaderRowExported
		/// <summary>
		/// Occurs after each row of column headers in the grid is exported.
		/// </summary>
		/// <remarks>Not raised if ColHeaderExportMode == Exclude</remarks>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_HeaderRowExported")]
		public event HeaderRowExportedEventHandler HeaderRowExported;
		#endregion //HeaderRowExported
		#region CellExporting
		/// <summary>
		/// Occurs for each data cell (<see cref="UltraGridCell"/>) in the grid just before it is exported.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_CellExporting")]
		public event CellExportingEventHandler CellExporting;
		#endregion //CellExporting
		#region CellExported
		/// <summary>
		/// Occurs after each data cell (<see cref="UltraGridCell"/>) in the grid is exported.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_CellExported")]
		public event CellExportedEventHandler CellExported;
		#endregion //CellExported
		#region HeaderCellExporting
		/// <summary>
		/// Occurs for each column header (<see cref="ColumnHeader"/>) in the grid just before it is exported.
		/// </summary>
		/// <remarks>Not raised if ColHeaderExportMode == Exclude</remarks>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_HeaderCellExporting")]
		public event HeaderCellExportingEventHandler HeaderCellExporting;
		#endregion //HeaderCellExporting
		#region HeaderCellExported
		/// <summary>
		/// Occurs after each column hader (<see cref="ColumnHeader"/>) in the grid is exported.
		/// </summary>
		/// <remarks>Not raised if ColHeaderExportMode == Exclude</remarks>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_HeaderCellExported")]
		public event HeaderCellExportedEventHandler HeaderCellExported;
		#endregion //HeaderCellExported
		#region SummaryCellExporting
		/// <summary>
		/// Occurs for each summary cell (<see cref="UltraGridCell"/>) in the grid just before it is exported.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_SummaryCellExporting")]
		public event SummaryCellExportingEventHandler SummaryCellExporting;
		#endregion //SummaryCellExporting
		#region SummaryCellExported
		/// <summary>
		/// Occurs after each summary cell (<see cref="UltraGridCell"/>) in the grid is exported.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_SummaryCellExported")]
		public event SummaryCellExportedEventHandler SummaryCellExported;
		#endregion //SummaryCellExported
		#region EndExport
		/// <summary>
		/// Occurs once the export has completed.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_EndExport")]
		public event EndExportEventHandler EndExport;
		#endregion //EndExport
		#region InitializeColumn
		/// <summary>
		/// Fires for each column as it is created; useful for manipulating all export columns, regardless of export state.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_InitializeColumn")]
		public event InitializeColumnEventHandler InitializeColumn;
		#endregion //InitializeColumn

		#region DataBinding

		/// <summary>
		/// Databinding event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),Browsable(false)] 
		public new event EventHandler DataBinding;

		#endregion //DataBinding
		#endregion //Events

		#region EventTrampolines

		
		#region _onBeginExport
		/// <summary>
		/// The beginning of the export process
		/// </summary>
		/// <param name="e"><see cref="BeginExportEventArgs"/></param>
		/// <returns>always true (do not cancel)</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onBeginExport( System.EventArgs e )
		{
			// A BeginExport handler cannot cancel here, because this method always returns true.
			this.OnBeginExport( e as BeginExportEventArgs );
			return true;
		}
		#endregion //_onBeginExport	
	
		
		#region _onInitializeRow
		/// <summary>
		/// A new row has been created by the exporter; the row has not been populated with any data.
		/// </summary>
		/// <param name="e"><see cref="ExcelExportInitializeRowEventArgs"/></param>
		/// <returns>always true (do not cancel)</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onInitializeRow( System.EventArgs e )
		{
			this.OnInitializeRow( e as ExcelExportInitializeRowEventArgs );
			return true;
		}
		#endregion //_onInitializeRow	
		
		#region _onInitializeColumn
		/// <summary>
		/// A new column has been created by the exporter; the column has not been populated with any data.
		/// </summary>
		/// <param name="e"><see cref="InitializeColumnEventArgs"/></param>
		/// <returns>always true (do not cancel)</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onInitializeColumn( System.EventArgs e )
		{
			this.OnInitializeColumn( e as InitializeColumnEventArgs );
			return true;
		}
		#endregion //_onInitializeColumn	
		
		#region _onRowExporting
		/// <summary>
		/// A data row <see cref="UltraGridRow"/> in the grid is about to be exported.
		/// </summary>
		/// <param name="e"><see cref="RowExportingEventArgs"/></param>
		/// <returns>Return value indicates whether or not to cancel exporting this row.</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onRowExporting( System.EventArgs e )
		{
			this.OnRowExporting( e as RowExportingEventArgs );
			// The event args passed here must derive from CancelEventArgs. If Cancel is left
			// false, the method returns true and the item is exported.
			return ! ( (CancelEventArgs)e ).Cancel;
		}
		#endregion //_onRowExporting	

		#region _onRowExported
		/// <summary>
		/// A data row (<see cref="UltraGridRow"/>) in the grid has been exported.
		/// </summary>
		/// <param name="e"><see cref="RowExportedEventArgs"/></param>
		/// <returns>always true (do not cancel)</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onRowExported( System.EventArgs e )
		{
			this.OnRowExported( e as RowExportedEventArgs );
			return true;
		}	
		#endregion //_onRowExported

		#region _onSummaryRowExporting
		/// <summary>
		/// A summary row (<see cref="SummaryRow"/>) in the grid is about to be exported.
		/// </summary>
		/// <param name="e"><see cref="SummaryRowExportingEventArgs"/></param>
		/// <returns>Return value indicates whether or not to cancel exporting this row.</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onSummaryRowExporting( System.EventArgs e )
		{
			this.OnSummaryRowExporting( e as SummaryRowExportingEventArgs );
			// Returns false when a handler cancelled the summary row.
			return ! ( (CancelEventArgs)e ).Cancel;
		}
		#endregion //_onSummaryRowExporting	

		#region _onSummaryRowExported
		/// <summary>
		/// A summary row (<see cref="SummaryRow"/>) in the grid has been exported.
		/// </summary>
		/// <param name="e"><see cref="SummaryRowExportedEventArgs"/></param>
		/// <returns>always true (do not cancel)</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onSummaryRowExported( System.EventArgs e )
		{
			this.OnSummaryRowExported( e as SummaryRowExportedEventArgs );
			return true;
		}	
		#endregion //_onSummaryRowExported

		#region _onHeaderRowExporting
		/// <summary>
		/// A header row (<see cref="HeaderBase"/>) in the grid is about to be exported.
		/// </summary>
		/// <param name="e"><see cref="HeaderRowExportingEventArgs"/></param>
		/// <returns>Return value indicates whether or not to cancel exporting this header.</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onHeaderRowExporting( System.EventArgs e )
		{
			this.OnHeaderRowExporting( e as HeaderRowExportingEventArgs );
			// Returns false when a handler cancelled the header row.
			return ! ( (CancelEventArgs)e ).Cancel;
		}	
		#endregion //_onHeaderRowExporting

		#region _onHeaderRowExported
		/// <summary>
		/// A header row (<see cref="HeaderBase"/>) in the grid has been exported.
		/// </summary>
		/// <param name="e"><see cref="HeaderRowExportedEventArgs"/></param>
		/// <returns>Always true</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onHeaderRowExported( System.EventArgs e )
		{
			this.OnHeaderRowExported( e as HeaderRowExportedEventArgs );
			return true;
		}
		#endregion //_onHeaderRowExported

		#region _onCellExporting
		/// <summary>
		/// A data cell <see cref="UltraGridCell"/> in the grid is about to be exported.
		/// </summary>
		/// <param name="e"><see cref="CellExportingEventArgs"/></param>
		/// <returns>Return value indicates whether or not to cancel exporting this cell.</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onCellExporting( System.EventArgs e )
		{
			this.OnCellExporting( e as CellExportingEventArgs );
			// Returns false when a handler cancelled the cell.
			return ! ( (CancelEventArgs)e ).Cancel;
		}	
		#endregion //_onCellExporting

		#region _onCellExported
		/// <summary>
		/// A data cell (<see cref="UltraGridCell"/>) in the grid is been exported.
		/// </summary>
		/// <param name="e"><see cref="CellExportedEventArgs"/></param>
		/// <returns>Always true</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onCellExported( System.EventArgs e )
		{
			this.OnCellExported( e as CellExportedEventArgs );
			return true;
		}
		#endregion //_onCellExported

		#region _onHeaderCellExporting
		/// <summary>
		/// A column header (<see cref="ColumnHeader"/>) in the grid is about to be exported.
		/// </summary>
		/// <param name="e"><see cref="HeaderCellExportingEventArgs"/></param>
		/// <returns>Return value indicates whether or not to cancel exporting this column header.</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onHeaderCellExporting( System.EventArgs e )
		{
			this.OnHeaderCellExporting( e as HeaderCellExportingEventArgs );
			// Returns false when a handler cancelled the header cell.
			return ! ( (CancelEventArgs)e ).Cancel;
		}	
		#endregion //_onHeaderCellExporting

		#region _onHeaderCellExported
		/// <summary>
		/// A column header (<see cref="ColumnHeader"/>) in the grid has been exported.
		/// </summary>
		/// <param name="e"><see cref="HeaderCellExportedEventArgs"/></param>
		/// <returns>Always true</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onHeaderCellExported( System.EventArgs e )
		{
			this.OnHeaderCellExported( e as HeaderCellExportedEventArgs );
			return true;
		}
		#endregion //_onHeaderCellExported

		#region _onSummaryCellExporting
		/// <summary>
		/// A summary cell (<see cref=" UltraGridCell"/>) in the grid is about to be exported.
		/// </summary>
		/// <param name="e"><see cref="SummaryCellExportingEventArgs"/></param>
		/// <returns>Return value indicates whether or not to cancel exporting this cell.</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onSummaryCellExporting( System.EventArgs e )
		{
			this.OnSummaryCellExporting( e as SummaryCellExportingEventArgs );
			// Returns false when a handler cancelled the summary cell.
			return ! ( (CancelEventArgs)e ).Cancel;
		}	
		#endregion //_onSummaryCellExporting

		#region _onSummaryCellExported
		/// <summary>
		/// A summary cell (<see cref="UltraGridCell"/>) in the grid has been exported.
		/// </summary>
		/// <param name="e"><see cref="SummaryCellExportedEventArgs"/></param>
		/// <returns>Always true</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onSummaryCellExported( System.EventArgs e )
		{
			this.OnSummaryCellExported( e as SummaryCellExportedEventArgs );
			return true;
		}
		#endregion //_onSummaryCellExported

		#region _onEndExport
		/// <summary>
		/// The export process is complete.
		/// </summary>
		/// <param name="e"><see cref="EndExportEventArgs"/></param>
		/// <returns>Always true</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		private bool _onEndExport( System.EventArgs e )
		{
			// Raised once at the end. The return value is always true.
			this.OnEndExport( e as EndExportEventArgs );
			return true;
		}
		#endregion //_onEndExport

		#endregion //EventTrampolines

		#region Event Firers 
		/// <summary>
		/// Fires the BeginExport event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnBeginExport( BeginExportEventArgs e ) 
		{
			if( this.BeginExport != null )
				BeginExport( this, e );
		}
		/// <summary>
		/// Fires the InitializeRow event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnInitializeRow( ExcelExportInitializeRowEventArgs e )
		{
			if( this.InitializeRow != null )
				InitializeRow( this, e );
		}
		/// <summary>
		/// Fires the RowExporting event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnRowExporting( RowExportingEventArgs e )
		{
			if( this.RowExporting != null )
				RowExporting( this, e );
		}
		/// <summary>
		/// Fires the RowExported event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnRowExported( RowExportedEventArgs e )
		{
			if( this.RowExported != null )
				RowExported( this, e );
		}
		/// <summary>
		/// Fires the SummaryRowExporting event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnSummaryRowExporting( SummaryRowExportingEventArgs e )
		{
			if( this.SummaryRowExporting != null )
				SummaryRowExporting( this, e );
		}
		/// <summary>
		/// Fires the SummaryRowExported event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnSummaryRowExported( SummaryRowExportedEventArgs e )
		{
			if( this.SummaryRowExported != null )
				SummaryRowExported( this, e );
		}
		/// <summary>
		/// Fires the HeaderRowExporting event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnHeaderRowExporting( HeaderRowExportingEventArgs e )
		{
			if( this.HeaderRowExporting != null )
				HeaderRowExporting( this, e );
		}
		/// <summary>
		/// Fires the HeaderRowExported event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnHeaderRowExported( HeaderRowExportedEventArgs e )
		{
			if( this.HeaderRowExported != null )
				HeaderRowExported( this, e );
		}
		/// <summary>
		/// Fires the CellExporting event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnCellExporting( CellExportingEventArgs e )
		{
			if( this.CellExporting != null )
				CellExporting( this, e );
		}
		/// <summary>
		/// Fires the CellExported event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnCellExported( CellExportedEventArgs e )
		{
			if( this.CellExported != null )
				CellExported( this, e );
		}
		/// <summary>
		/// Fires the HeaderCellExporting event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnHeaderCellExporting( HeaderCellExportingEventArgs e )
		{
			if( this.HeaderCellExporting != null )
				HeaderCellExporting( this, e );
		}
		/// <summary>
		/// Fires the HeaderCellExported event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnHeaderCellExported( HeaderCellExportedEventArgs e )
		{
			if( this.HeaderCellExported != null )
				HeaderCellExported( this, e );
		}
		/// <summary>
		/// Fires the SummaryCellExporting event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnSummaryCellExporting( SummaryCellExportingEventArgs e )
		{
			if( this.SummaryCellExporting != null )
				SummaryCellExporting( this, e );
		}
		/// <summary>
		/// Fires the SummaryCellExported event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnSummaryCellExported( SummaryCellExportedEventArgs e )
		{
			if( this.SummaryCellExported != null )
				SummaryCellExported( this, e );
		}
		/// <summary>
		/// Fires the EndExport event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnEndExport( EndExportEventArgs e )
		{
			if( this.EndExport != null )
				EndExport( this, e );
		}
		/// <summary>
		/// Fires the InitializeColumn event.
		/// </summary>
		/// <param name="e"></param>	
		protected virtual void OnInitializeColumn( InitializeColumnEventArgs e )
		{
			if( this.InitializeColumn != null )
				InitializeColumn( this, e );
		}
		#endregion //Event Firers
	}
}
