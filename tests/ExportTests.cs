using System;
using System.IO;
using Infragistics.Excel;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebGrid.ExcelExport;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace ExcelExporter.Tests
{
	public class ExportTests
	{
		/// <summary>
		/// Reads count cells of one row, starting at firstColumn; unwritten cells give null.
		/// </summary>
		private static object[] Values( Worksheet sheet, int row, int firstColumn, int count )
		{
			object[] values = new object[count];
			for ( int i = 0; i < count; i++ )
				values[i] = sheet.Rows[row].Cells[firstColumn + i].Value;
			return values;
		}

		[Fact]
		public void ExportsTheHierarchyIntoANewWorkbook()
		{
			Workbook workbook = Exporters.BehindLicenceCheck().Export( Grids.CustomersWithOrders() );

			Worksheet sheet = Assert.Single( workbook.Worksheets );
			Assert.Equal( "Sheet1", sheet.Name );
			// Band 1's header row is repeated before each customer's orders. Child rows sit one
			// column to the right. The footer ends on row 8 and row 9 stays empty.
			Assert.Equal( new object[] { "Customer", "City", null }, Values( sheet, 0, 0, 3 ) );
			Assert.Equal( new object[] { "Alfreds", "Berlin", null }, Values( sheet, 1, 0, 3 ) );
			Assert.Equal( new object[] { null, "Order", "Amount" }, Values( sheet, 2, 0, 3 ) );
			Assert.Equal( new object[] { null, 1, 10.5m }, Values( sheet, 3, 0, 3 ) );
			Assert.Equal( new object[] { null, 2, 20m }, Values( sheet, 4, 0, 3 ) );
			Assert.Equal( new object[] { "Bottom", "Tsawassen", null }, Values( sheet, 5, 0, 3 ) );
			Assert.Equal( new object[] { null, "Order", "Amount" }, Values( sheet, 6, 0, 3 ) );
			Assert.Equal( new object[] { null, 3, 30m }, Values( sheet, 7, 0, 3 ) );
			Assert.Equal( new object[] { "Total", "2 cities", null }, Values( sheet, 8, 0, 3 ) );
			Assert.Null( sheet.Rows[9].Cells[0].Value );

			// Child headers and orders get outline level 1; only parent rows are expanded, so the
			// .xls hides the order rows.
			Assert.Equal( new[] { 0, 0, 1, 1, 1, 0, 1, 1, 0 }, Array.ConvertAll( new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 }, i => sheet.Rows[i].OutlineLevel ) );
			Assert.True( sheet.Rows[1].Expanded );
			Assert.False( sheet.Rows[3].Expanded );
		}

		[Fact]
		public void ExportsIntoTheGivenWorksheetAtTheStartCell()
		{
			Workbook workbook = new Workbook();
			Worksheet first = workbook.Worksheets.Add( "First" );
			Worksheet second = workbook.Worksheets.Add( "Second" );

			// A start of row 2, column 1 puts the header at (2,1) and the first order at (5,2):
			// three rows down and one more column for its level. The sheet that was active stays
			// active.
			Assert.Same( workbook, Exporters.BehindLicenceCheck().Export( Grids.CustomersWithOrders(), second, 2, 1 ) );

			Assert.Same( first, workbook.ActiveWorksheet );
			Assert.Empty( first.Rows );
			Assert.Empty( first.Columns );
			Assert.Equal( new object[] { null, "Customer", "City" }, Values( second, 2, 0, 3 ) );
			Assert.Equal( new object[] { null, null, 1 }, Values( second, 5, 0, 3 ) );
			Assert.True( second.Columns[1].Width > 0 );
		}

		[Fact]
		public void ExportsIntoAWorkbookWithoutWorksheetsThroughANewOne()
		{
			Workbook workbook = new Workbook();

			// A workbook without worksheets gets a new one named Sheet1.
			Assert.Same( workbook, Exporters.BehindLicenceCheck().Export( Grids.CustomersWithOrders(), workbook ) );

			Assert.Equal( "Sheet1", Assert.Single( workbook.Worksheets ).Name );
			Assert.Equal( "Customer", workbook.ActiveWorksheet.Rows[0].Cells[0].Value );
		}

		[Fact]
		public void RefusesAStartOutsideTheSheetAndMissingArguments()
		{
			UltraWebGridExcelExporter exporter = Exporters.BehindLicenceCheck();
			UltraWebGrid grid = Grids.CustomersWithOrders();
			Worksheet sheet = new Workbook().Worksheets.Add( "Sheet" );

			// The limits are the 65536 rows and 256 columns of an .xls sheet, counted from 0.
			// Every refusal happens before anything is written, so the sheet stays empty.
			ArgumentOutOfRangeException row = Assert.Throws<ArgumentOutOfRangeException>( () => exporter.Export( grid, sheet, 65536, 0 ) );
			Assert.StartsWith( "The start row must be from 0 to 65535.", row.Message );
			Assert.Throws<ArgumentOutOfRangeException>( () => exporter.Export( grid, sheet, -1, 0 ) );
			ArgumentOutOfRangeException column = Assert.Throws<ArgumentOutOfRangeException>( () => exporter.Export( grid, sheet, 0, 256 ) );
			Assert.StartsWith( "The start column must be from 0 to 255.", column.Message );

			Assert.Equal( "grid", Assert.Throws<ArgumentNullException>( () => exporter.Export( null, sheet ) ).ParamName );
			Assert.Equal( "worksheet", Assert.Throws<ArgumentNullException>( () => exporter.Export( grid, (Worksheet)null ) ).ParamName );
			Assert.Equal( "workbook", Assert.Throws<ArgumentNullException>( () => exporter.Export( grid, (Workbook)null, 0, 0 ) ).ParamName );
			Assert.Empty( sheet.Rows );
		}

		[Fact]
		public void WritesAnXlsFileAndStreamThatReadBack()
		{
			UltraWebGridExcelExporter exporter = Exporters.BehindLicenceCheck();
			exporter.WorksheetName = "Orders";
			string path = Path.Combine( Path.GetTempPath(), Guid.NewGuid() + ".xls" );
			MemoryStream stream = new MemoryStream();
			try
			{
				Assert.Equal( "Orders", exporter.Export( Grids.CustomersWithOrders(), path ).ActiveWorksheet.Name );
				Assert.Equal( "Orders", exporter.Export( Grids.CustomersWithOrders(), stream ).ActiveWorksheet.Name );

				foreach ( byte[] bytes in new[] { File.ReadAllBytes( path ), stream.ToArray() } )
				{
					ISheet sheet = new HSSFWorkbook( new MemoryStream( bytes ) ).GetSheetAt( 0 );
					Assert.Equal( "Orders", sheet.SheetName );
					Assert.Equal( "City", sheet.GetRow( 0 ).GetCell( 1 ).StringCellValue );
					// Even cells without a font name of their own read back with one.
					Assert.NotEmpty( sheet.GetRow( 0 ).GetCell( 1 ).CellStyle.GetFont( sheet.Workbook ).FontName );
					Assert.Equal( 10.5, sheet.GetRow( 3 ).GetCell( 2 ).NumericCellValue );
					Assert.Equal( "2 cities", sheet.GetRow( 8 ).GetCell( 1 ).StringCellValue );
					Assert.Equal( new[] { 0, 0, 1, 1, 1, 0, 1, 1, 0 }, Array.ConvertAll( new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 }, i => sheet.GetRow( i ).OutlineLevel ) );
					Assert.True( sheet.GetRow( 3 ).ZeroHeight );
					Assert.False( sheet.GetRow( 5 ).ZeroHeight );
				}
			}
			finally
			{
				File.Delete( path );
			}
		}

		[Fact]
		public void RefusesANullStreamBeforeAnyEvent()
		{
			UltraWebGridExcelExporter exporter = Exporters.BehindLicenceCheck();
			bool began = false;
			exporter.BeginExport += ( sender, e ) => began = true;

			// The stream is checked before BeginExport fires, and the parameter name is "sink",
			// not "stream".
			Assert.Equal( "sink", Assert.Throws<ArgumentNullException>( () => exporter.Export( Grids.CustomersWithOrders(), (Stream)null ) ).ParamName );
			Assert.False( began );
		}
	}
}
