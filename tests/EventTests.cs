using System.Collections.Generic;
using Infragistics.Excel;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebGrid.ExcelExport;
using Xunit;

namespace ExcelExporter.Tests
{
	public class EventTests
	{
		/// <summary>
		/// The first three cells of a sheet row; a cell that was never written reads as null.
		/// </summary>
		private static object[] Row( Worksheet sheet, int row )
		{
			return new[] { sheet.Rows[row].Cells[0].Value, sheet.Rows[row].Cells[1].Value, sheet.Rows[row].Cells[2].Value };
		}

		[Fact]
		public void FiresEachEventWithItsArgs()
		{
			UltraWebGrid grid = new UltraWebGrid();
			UltraGridBand parents = new UltraGridBand { ColFootersVisible = ShowMarginInfo.Yes };
			parents.Columns.Add( new UltraGridColumn { HeaderText = "Name", FooterText = "F" } );
			UltraGridBand children = new UltraGridBand();
			children.Columns.Add( new UltraGridColumn { HeaderText = "Qty", Format = "N0" } );
			grid.DisplayLayout.Bands.Add( parents );
			grid.DisplayLayout.Bands.Add( children );
			grid.Rows.Add( new UltraGridRow( "A" ) );
			grid.Rows[0].Rows.Add( new UltraGridRow( 7 ) );

			UltraWebGridExcelExporter exporter = Exporters.BehindLicenceCheck();
			List<string> fired = new List<string>();
			exporter.BeginExport += ( s, e ) => fired.Add( "Begin " + ( e.Rows == grid.Rows && e.Layout == grid.DisplayLayout ) );
			exporter.InitializeRow += ( s, e ) => fired.Add( "InitializeRow " + e.Row.Cells[0].Value + " " + e.CurrentOutlineLevel );
			exporter.InitializeColumn += ( s, e ) => fired.Add( "InitializeColumn " + e.Column.HeaderText + " " + e.FrameworkFormatString );
			exporter.HeaderRowExporting += ( s, e ) => fired.Add( "HeaderRowExporting " + e.Band.Index + " " + e.CurrentRowIndex + " " + e.HeaderType );
			exporter.HeaderRowExported += ( s, e ) => fired.Add( "HeaderRowExported " + e.Band.Index );
			exporter.HeaderCellExporting += ( s, e ) => fired.Add( "HeaderCellExporting" );
			exporter.HeaderCellExported += ( s, e ) => fired.Add( "HeaderCellExported" );
			exporter.RowExporting += ( s, e ) => fired.Add( "RowExporting " + e.GridRow.Cells[0].Value + " " + e.CurrentRowIndex + "," + e.CurrentColumnIndex );
			exporter.RowExported += ( s, e ) => fired.Add( "RowExported " + e.GridRow.Cells[0].Value );
			exporter.CellExporting += ( s, e ) => fired.Add( "CellExporting " + e.Value );
			exporter.CellExported += ( s, e ) => fired.Add( "CellExported " + e.Value + " " + e.GridColumn.HeaderText );
			exporter.SummaryRowExporting += ( s, e ) => fired.Add( "SummaryRowExporting " + e.SummaryLevel );
			exporter.SummaryRowExported += ( s, e ) => fired.Add( "SummaryRowExported " + e.SummaryLevel );
			exporter.SummaryCellExporting += ( s, e ) => fired.Add( "SummaryCellExporting " + e.SummaryLevel );
			exporter.SummaryCellExported += ( s, e ) => fired.Add( "SummaryCellExported " + e.SummaryLevel );
			exporter.EndExport += ( s, e ) => fired.Add( "End " + e.Cancelled + " " + e.Workbook.ActiveWorksheet.Name );

			exporter.Export( grid );

			// Header and summary cells each wrap their own CellExporting/CellExported pair.
			// InitializeColumn fires inside a column's first header cell. The child header lands
			// on row 2 because it follows row A. Child cells move one column right (3,1) at
			// outline level 1.
			Assert.Equal( new[] {
				"Begin True",
				"HeaderRowExporting 0 0 ColumnHeader", "HeaderCellExporting", "CellExporting Name", "InitializeColumn Name ", "CellExported Name Name", "HeaderCellExported", "HeaderRowExported 0",
				"InitializeRow A 0", "RowExporting A 1,0", "CellExporting A", "CellExported A Name", "RowExported A",
				"HeaderRowExporting 1 2 ColumnHeader", "HeaderCellExporting", "CellExporting Qty", "InitializeColumn Qty N0", "CellExported Qty Qty", "HeaderCellExported", "HeaderRowExported 1",
				"InitializeRow 7 1", "RowExporting 7 3,1", "CellExporting 7", "CellExported 7 Qty", "RowExported 7",
				"SummaryRowExporting 0", "SummaryCellExporting 0", "CellExporting Name", "CellExported F Name", "SummaryCellExported 0", "SummaryRowExported 0",
				"End False Sheet1" }, fired );
		}

		[Fact]
		public void CancellingAnExportingEventDropsItsItem()
		{
			UltraWebGridExcelExporter exporter = Exporters.BehindLicenceCheck();
			// GridRow is null for header cells, so only the data cells of City are dropped and the
			// City header stays.
			exporter.CellExporting += ( s, e ) => e.Cancel = null != e.GridRow && "City" == e.GridColumn.HeaderText;
			exporter.RowExporting += ( s, e ) => e.Cancel = "Bottom".Equals( e.GridRow.Cells[0].Value );
			exporter.HeaderRowExporting += ( s, e ) => e.Cancel = 1 == e.Band.Index;
			exporter.SummaryRowExporting += ( s, e ) => e.Cancel = true;

			Worksheet sheet = exporter.Export( Grids.CustomersWithOrders() ).ActiveWorksheet;

			// A cancelled row keeps its sheet row blank (row 4) and still exports its children
			// (row 5). The cancelled band-1 header and summary write nothing, so order 1 moves up
			// to row 2.
			Assert.Equal( new object[] { "Customer", "City", null }, Row( sheet, 0 ) );
			Assert.Equal( new object[] { "Alfreds", null, null }, Row( sheet, 1 ) );
			Assert.Equal( new object[] { null, 1, 10.5m }, Row( sheet, 2 ) );
			Assert.Equal( new object[] { null, 2, 20m }, Row( sheet, 3 ) );
			Assert.Equal( new object[] { null, null, null }, Row( sheet, 4 ) );
			Assert.Equal( new object[] { null, 3, 30m }, Row( sheet, 5 ) );
			Assert.Equal( new object[] { null, null, null }, Row( sheet, 6 ) );
		}

		[Fact]
		public void InitializeRowSkipsRowsDescendantsAndSiblingsOrTerminates()
		{
			UltraWebGridExcelExporter exporter = Exporters.BehindLicenceCheck();
			exporter.InitializeRow += ( s, e ) =>
			{
				// SkipSiblings on order 1 drops order 2. The skipped Bottom row takes no sheet
				// row, but its orders and their header still export (rows 4 and 5).
				e.SkipSiblings = 1.Equals( e.Row.Cells[0].Value );
				e.SkipRow |= "Bottom".Equals( e.Row.Cells[0].Value );
			};
			Worksheet sheet = exporter.Export( Grids.CustomersWithOrders() ).ActiveWorksheet;

			Assert.Equal( new object[] { "Alfreds", "Berlin", null }, Row( sheet, 1 ) );
			Assert.Equal( new object[] { null, 1, 10.5m }, Row( sheet, 3 ) );
			Assert.Equal( new object[] { null, "Order", "Amount" }, Row( sheet, 4 ) );
			Assert.Equal( new object[] { null, 3, 30m }, Row( sheet, 5 ) );
			Assert.Equal( new object[] { "Total", "2 cities", null }, Row( sheet, 6 ) );

			exporter = Exporters.BehindLicenceCheck();
			bool? cancelled = null;
			exporter.InitializeRow += ( s, e ) =>
			{
				// SkipDescendants puts Bottom right after Alfreds on row 2. Terminating at order 3
				// leaves row 4 empty after its header, and EndExport reports Cancelled.
				e.SkipDescendants |= "Alfreds".Equals( e.Row.Cells[0].Value );
				e.TerminateExport = 3.Equals( e.Row.Cells[0].Value );
			};
			exporter.EndExport += ( s, e ) => cancelled = e.Cancelled;
			sheet = exporter.Export( Grids.CustomersWithOrders() ).ActiveWorksheet;

			Assert.Equal( new object[] { "Alfreds", "Berlin", null }, Row( sheet, 1 ) );
			Assert.Equal( new object[] { "Bottom", "Tsawassen", null }, Row( sheet, 2 ) );
			Assert.Equal( new object[] { null, "Order", "Amount" }, Row( sheet, 3 ) );
			Assert.Equal( new object[] { null, null, null }, Row( sheet, 4 ) );
			Assert.True( cancelled );
		}

		[Fact]
		public void InitializeColumnSetsTheNumberFormatOfItsColumnOnce()
		{
			UltraWebGridExcelExporter exporter = Exporters.BehindLicenceCheck();
			Dictionary<string, int> asked = new Dictionary<string, int>();
			exporter.InitializeColumn += ( s, e ) =>
			{
				// Band 1's header is written once per customer, but each column must be asked only
				// once.
				asked[e.Column.HeaderText] = asked.ContainsKey( e.Column.HeaderText ) ? asked[e.Column.HeaderText] + 1 : 1;
				if ( "Amount" == e.Column.HeaderText )
					e.ExcelFormatString = "0.000";
				// An empty format string leaves the cell's FormatString null, as with no format at
				// all.
				if ( "Order" == e.Column.HeaderText )
					e.ExcelFormatString = "";
			};

			Worksheet sheet = exporter.Export( Grids.CustomersWithOrders() ).ActiveWorksheet;

			Assert.Equal( new Dictionary<string, int> { { "Customer", 1 }, { "City", 1 }, { "Order", 1 }, { "Amount", 1 } }, asked );
			Assert.Equal( "0.000", sheet.Rows[3].Cells[2].CellFormat.FormatString );
			Assert.Equal( "0.000", sheet.Rows[7].Cells[2].CellFormat.FormatString );
			Assert.Null( sheet.Rows[3].Cells[1].CellFormat.FormatString );
			Assert.Null( sheet.Rows[1].Cells[0].CellFormat.FormatString );
		}

		[Fact]
		public void CellExportingValueChangesTheGridsCell()
		{
			UltraWebGridExcelExporter exporter = Exporters.BehindLicenceCheck();
			exporter.CellExporting += ( s, e ) =>
			{
				// Header cells also carry the value 2 as text; checking GridRow limits the change
				// to data cells. The new value is written back into the grid row as well as the
				// sheet.
				if ( null != e.GridRow && 2.Equals( e.Value ) )
					e.Value = 200;
			};
			UltraWebGrid grid = Grids.CustomersWithOrders();

			Worksheet sheet = exporter.Export( grid ).ActiveWorksheet;

			Assert.Equal( 200, grid.Rows[0].Rows[1].Cells[0].Value );
			Assert.Equal( 200, sheet.Rows[4].Cells[1].Value );
		}
	}
}
