using System;
using System.Drawing;
using System.Web.UI.WebControls;
using Infragistics.Excel;
using Infragistics.WebUI.UltraWebGrid;
using Xunit;

namespace ExcelExporter.Tests
{
	public class StyleTests
	{
		private static UltraGridColumn Bordered( BorderStyle style, int width )
		{
			UltraGridColumn column = new UltraGridColumn();
			column.CellStyle.BorderStyle = style;
			column.CellStyle.BorderWidth = Unit.Pixel( width );
			return column;
		}

		[Fact]
		public void StylesBecomeCellFormats()
		{
			UltraGridColumn styled = new UltraGridColumn { HeaderText = "Styled" };
			styled.CellStyle.BackColor = Color.Yellow;
			styled.CellStyle.ForeColor = Color.Green;
			styled.CellStyle.Font.Bold = true;
			styled.CellStyle.Font.Size = FontUnit.Point( 12 );
			styled.CellStyle.HorizontalAlign = HorizontalAlign.Right;
			styled.CellStyle.VerticalAlign = VerticalAlign.Middle;
			UltraGridColumn link = new UltraGridColumn { Type = ColumnType.HyperLink };
			UltraGridColumn ownColourLink = new UltraGridColumn { Type = ColumnType.HyperLink, ChangeLinksColor = true };
			ownColourLink.CellStyle.ForeColor = Color.Red;

			Worksheet sheet = Exporters.BehindLicenceCheck().Export( Grids.OneRow( new[] { styled, link, ownColourLink }, "some text", "http://a", "http://b" ) ).ActiveWorksheet;

			// Row 0 holds the headers, so the first data row is row 1.
			IWorksheetCellFormat format = sheet.Rows[1].Cells[0].CellFormat;
			Assert.Equal( FillPatternStyle.Solid, format.FillPattern );
			Assert.Equal( Color.Yellow, format.FillPatternForegroundColor );
			Assert.Equal( ExcelDefaultableBoolean.True, format.Font.Bold );
			// Font height is in twentieths of a point, so 12 pt gives 12 * 20 = 240.
			Assert.Equal( 240, format.Font.Height );
			Assert.Equal( Color.Green, format.Font.Color );
			Assert.Equal( HorizontalCellAlignment.Right, format.Alignment );
			Assert.Equal( VerticalCellAlignment.Center, format.VerticalAlignment );
			// The header cell takes no fill, because only CellStyle was set.
			Assert.Equal( FillPatternStyle.Default, sheet.Rows[0].Cells[0].CellFormat.FillPattern );

			// A plain hyperlink column is underlined and blue.
			Assert.Equal( FontUnderlineStyle.Single, sheet.Rows[1].Cells[1].CellFormat.Font.UnderlineStyle );
			Assert.Equal( Color.Blue, sheet.Rows[1].Cells[1].CellFormat.Font.Color );
			// With ChangeLinksColor the link keeps the column's own fore colour.
			Assert.Equal( FontUnderlineStyle.Single, sheet.Rows[1].Cells[2].CellFormat.Font.UnderlineStyle );
			Assert.Equal( Color.Red, sheet.Rows[1].Cells[2].CellFormat.Font.Color );
		}

		[Fact]
		public void BorderWidthsPickTheBorderLine()
		{
			UltraGridColumn perSide = new UltraGridColumn();
			perSide.CellStyle.BorderStyle = BorderStyle.Solid;
			perSide.CellStyle.BorderDetails.WidthLeft = Unit.Pixel( 5 );
			UltraGridColumn[] columns = {
				Bordered( BorderStyle.Solid, 1 ), Bordered( BorderStyle.Solid, 2 ), Bordered( BorderStyle.Outset, 4 ), Bordered( BorderStyle.Ridge, 5 ),
				Bordered( BorderStyle.Dashed, 2 ), Bordered( BorderStyle.Dashed, 3 ), Bordered( BorderStyle.NotSet, 5 ), perSide };

			Worksheet sheet = Exporters.BehindLicenceCheck().Export( Grids.OneRow( columns, 1, 2, 3, 4, 5, 6, 7, 8 ) ).ActiveWorksheet;

			// Solid widths 1, 2 and 5 give thin, medium and thick, and dashed widths 2 and 3 give
			// dashed and medium-dashed. NotSet at width 5 still gives thin.
			Assert.Equal( new[] { CellBorderLineStyle.Thin, CellBorderLineStyle.Medium, CellBorderLineStyle.Medium, CellBorderLineStyle.Thick,
				CellBorderLineStyle.Dashed, CellBorderLineStyle.MediumDashed, CellBorderLineStyle.Thin, CellBorderLineStyle.Thick },
				Array.ConvertAll( new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, i => sheet.Rows[1].Cells[i].CellFormat.LeftBorderStyle ) );
			// A per-side width changes only that side, so the top border stays thin.
			Assert.Equal( CellBorderLineStyle.Thin, sheet.Rows[1].Cells[7].CellFormat.TopBorderStyle );
		}

		[Fact]
		public void ValuesAreCasedAndShownAsTheGridShowsThem()
		{
			ValueList numbers = new ValueList();
			numbers.ValueListItems.Add( new ValueListItem { DataValue = 1, DisplayText = "One" } );
			UltraGridColumn[] columns = {
				new UltraGridColumn { Case = Case.UpperCase }, new UltraGridColumn { Case = Case.LowerCase },
				new UltraGridColumn { DataType = typeof(DayOfWeek).FullName }, new UltraGridColumn { Type = ColumnType.CheckBox, DataType = "System.Boolean" },
				new UltraGridColumn { ValueList = numbers, DataType = "System.Int32" } };

			Worksheet sheet = Exporters.BehindLicenceCheck().Export( Grids.OneRow( columns, "Abc", "Abc", DayOfWeek.Friday, true, 1 ) ).ActiveWorksheet;

			// Enums export by name, booleans stay boolean, and value-list entries show their
			// display text.
			Assert.Equal( new object[] { "ABC", "abc", "Friday", true, "One" }, Array.ConvertAll( new[] { 0, 1, 2, 3, 4 }, i => sheet.Rows[1].Cells[i].Value ) );
		}

		[Fact]
		public void AColumnWidensToItsLongestText()
		{
			UltraGridColumn[] columns = { new UltraGridColumn { HeaderText = "H" }, new UltraGridColumn { HeaderText = "H", CellMultiline = CellMultiline.Yes } };

			Worksheet sheet = Exporters.BehindLicenceCheck().Export( Grids.OneRow( columns, "ten chars.", "ab\r\nfour\nc" ) ).ActiveWorksheet;

			// Each character adds 320, so "ten chars." gives 10 * 320 = 3200.
			Assert.Equal( 10 * 320, sheet.Columns[0].Width );
			// A multiline cell splits on both "\r\n" and "\n", so only its longest line, "four",
			// counts.
			Assert.Equal( 4 * 320, sheet.Columns[1].Width );
			Assert.Equal( 8 * 320, Exporters.BehindLicenceCheck().Export( Grids.CustomersWithOrders() ).ActiveWorksheet.Columns[0].Width );
		}
	}
}
