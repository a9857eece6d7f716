using System.Collections.Generic;
using System.Web.UI.WebControls;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebGrid.ExcelExport;
using Xunit;

namespace ExcelExporter.Tests
{
	public class RuleTests
	{
		[Fact]
		public void TheCursorIndentsAndOutdentsWithOneEventEach()
		{
			// The cursor starts at row 2, column 3. Outdenting at level 0 stays at 0 and raises no
			// event. Indenting moves the column one right (4 to 5), and CarriageReturn goes back
			// to the start column plus the indent (3+1=4). Outdent(2) raises a single event.
			ExportCursor cursor = new ExportCursor( 2, 3 );
			List<string> changes = new List<string>();
			cursor.IndentChanged += ( s, e ) => changes.Add( e.OldIndent + ">" + e.NewIndent + ( e.IsIndented ? "+" : "" ) + ( e.IsOutdented ? "-" : "" ) );

			cursor.Outdent();
			Assert.Equal( 0, cursor.OutlineLevel );
			cursor.NextColumn();
			cursor.Indent();
			Assert.Equal( new[] { 1, 5 }, new[] { cursor.OutlineLevel, cursor.Column } );
			cursor.CarriageReturn();
			Assert.Equal( new[] { 3, 4 }, new[] { cursor.Row, cursor.Column } );
			cursor.Indent();
			cursor.Outdent( 2 );
			Assert.Equal( new[] { 0, 3, 3 }, new[] { cursor.OutlineLevel, cursor.Column, cursor.StartingColumn } );
			Assert.Equal( new[] { "0>1+", "1>2+", "2>0-" }, changes );

			cursor.Indent();
			// From column 4 at level 1, Reposition(2) gives column 6 on the same row, with
			// position 0.
			ExportCursor moved = cursor.Reposition( 2 );
			Assert.Equal( new[] { 3, 6, 1, 0 }, new[] { moved.Row, moved.Column, moved.OutlineLevel, moved.Position } );
		}

		[Fact]
		public void AColumnSetShiftsItsIndexesByDepthAndMaxWidthLooksUpTheBands()
		{
			UltraWebGrid grid = new UltraWebGrid();
			UltraGridBand top = new UltraGridBand(), lower = new UltraGridBand();
			top.Columns.Add( new UltraGridColumn { Width = Unit.Pixel( 100 ) } );
			top.Columns.Add( new UltraGridColumn { Width = Unit.Pixel( 50 ) } );
			lower.Columns.Add( new UltraGridColumn { Width = Unit.Pixel( 40 ) } );
			lower.Columns.Add( new UltraGridColumn { Width = Unit.Pixel( 60 ) } );
			grid.DisplayLayout.Bands.Add( top );
			grid.DisplayLayout.Bands.Add( lower );
			// A set under a parent is shifted by one, so its columns sit at indexes 1 and 2.
			// MaxWidth takes the widest column at the same index in the bands above: 40 against
			// top's 50 gives 50, and 60 has no column above it.
			ColumnSet topSet = new ColumnSet( null, 2 ), lowerSet = new ColumnSet( topSet, 2 );
			topSet.Add( new ColumnDesc( grid, top.Columns[0] ) );
			topSet.Add( new ColumnDesc( grid, top.Columns[1] ) );
			ColumnDesc first = new ColumnDesc( grid, lower.Columns[0] ), second = new ColumnDesc( grid, lower.Columns[1] );
			lowerSet.Add( first );
			lowerSet.Add( second );

			Assert.Null( lowerSet[new ColumnSet.ColumnIndex( 0 )] );
			Assert.Same( first, lowerSet[new ColumnSet.ColumnIndex( 1 )] );
			Assert.Same( second, lowerSet[new ColumnSet.ColumnIndex( 2 )] );
			Assert.Null( lowerSet[new ColumnSet.ColumnIndex( 3 )] );
			Assert.Equal( new[] { 100, 50, 60 }, new[] { topSet[0].MaxWidth, first.MaxWidth, second.MaxWidth } );

			topSet.Outdent();
			lowerSet.Outdent();
			Assert.Same( first, lowerSet[new ColumnSet.ColumnIndex( 0 )] );
			Assert.Equal( 0, topSet.Depth );
		}
	}
}
