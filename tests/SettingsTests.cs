using System.Reflection;
using System.Web.UI;
using Infragistics.Excel;
using Infragistics.WebUI.UltraWebGrid.ExcelExport;
using Xunit;

namespace ExcelExporter.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void SettingsFollowTheirRules()
		{
			UltraWebGridExcelExporter exporter = Exporters.BehindLicenceCheck();
			Assert.Equal( ExportMode.Download, exporter.ExportMode );

			Assert.Equal( "Sheet1", exporter.WorksheetName );
			// Directory parts and spaces are stripped; a blank name falls back to Sheet1.
			exporter.WorksheetName = "dir/Report 1.xls";
			Assert.Equal( "Report1.xls", exporter.WorksheetName );
			exporter.WorksheetName = "  ";
			Assert.Equal( "Sheet1", exporter.WorksheetName );

			Assert.Equal( "", exporter.DownloadName );
			// Backslashes count as separators too. Any other extension becomes .XLS, and a missing
			// one gets .XLS added. An empty name stays empty, which leads to the GRID1.XLS
			// default.
			exporter.DownloadName = "dir\\Report 1.xls";
			Assert.Equal( "Report1.xls", exporter.DownloadName );
			exporter.DownloadName = "data.csv";
			Assert.Equal( "data.XLS", exporter.DownloadName );
			exporter.DownloadName = "report";
			Assert.Equal( "report.XLS", exporter.DownloadName );
			exporter.DownloadName = "";
			Assert.Equal( "", exporter.DownloadName );

			// ExcelStartRow counts from 1 and is clamped to 1..65536.
			Assert.Equal( 1, exporter.ExcelStartRow );
			exporter.ExcelStartRow = 0;
			Assert.Equal( 1, exporter.ExcelStartRow );
			exporter.ExcelStartRow = 70000;
			Assert.Equal( 65536, exporter.ExcelStartRow );

			Assert.Equal( "A", exporter.ExcelStartColumn );
			// Letters are uppercased. IV, the 256th column, is the last one accepted; ZZ lies
			// beyond it and falls back to A.
			foreach ( string[] column in new[] { new[] { "b", "B" }, new[] { "AA", "AA" }, new[] { "IV", "IV" }, new[] { "ZZ", "A" } } )
			{
				exporter.ExcelStartColumn = column[0];
				Assert.Equal( column[1], exporter.ExcelStartColumn );
			}
		}

		[Fact]
		public void SettingsAreKeptInViewState()
		{
			UltraWebGridExcelExporter first = Exporters.BehindLicenceCheck();
			first.ExportMode = ExportMode.API;
			first.WorksheetName = "Data";
			first.DownloadName = "out.xls";
			first.ExcelStartRow = 5;
			first.ExcelStartColumn = "C";

			UltraWebGridExcelExporter second = Exporters.BehindLicenceCheck();
			// Copying the protected ViewState bag across does what a postback restore would.
			PropertyInfo viewState = typeof(Control).GetProperty( "ViewState", BindingFlags.NonPublic | BindingFlags.Instance );
			StateBag from = (StateBag)viewState.GetValue( first ), to = (StateBag)viewState.GetValue( second );
			foreach ( string key in from.Keys )
				to[key] = from[key];

			Assert.Equal( ExportMode.API, second.ExportMode );
			Assert.Equal( "Data", second.WorksheetName );
			Assert.Equal( "out.xls", second.DownloadName );
			Assert.Equal( 5, second.ExcelStartRow );
			Assert.Equal( "C", second.ExcelStartColumn );
		}

		[Fact]
		public void ExportStartsAtTheStartRowAndColumn()
		{
			UltraWebGridExcelExporter exporter = Exporters.BehindLicenceCheck();
			exporter.ExcelStartRow = 3;
			exporter.ExcelStartColumn = "AA";

			Worksheet sheet = exporter.Export( Grids.CustomersWithOrders() ).ActiveWorksheet;

			// Row 3 counted from 1 is index 2, and AA is index 26. The first order lands three
			// rows down and one column right, at (5,27).
			Assert.Equal( "Customer", sheet.Rows[2].Cells[26].Value );
			Assert.Equal( 1, sheet.Rows[5].Cells[27].Value );
			Assert.Null( sheet.Rows[0].Cells[0].Value );
		}
	}
}
