using Infragistics.WebUI.UltraWebGrid;

namespace ExcelExporter.Tests
{
	/// <summary>
	/// Builds the grids that the tests export.
	/// </summary>
	internal static class Grids
	{
		/// <summary>
		/// Customers (with a hidden column, and footers) and their orders (no footers). The
		/// second customer is hidden, and the last row exported is an order.
		/// </summary>
		public static UltraWebGrid CustomersWithOrders()
		{
			UltraWebGrid grid = new UltraWebGrid { ID = "grid1" };
			UltraGridBand customers = new UltraGridBand { ColFootersVisible = ShowMarginInfo.Yes };
			customers.Columns.Add( new UltraGridColumn { HeaderText = "Customer", FooterText = "Total" } );
			customers.Columns.Add( new UltraGridColumn { HeaderText = "Secret", Hidden = true } );
			customers.Columns.Add( new UltraGridColumn { HeaderText = "City", FooterText = "2 cities" } );
			UltraGridBand orders = new UltraGridBand();
			orders.Columns.Add( new UltraGridColumn { HeaderText = "Order", DataType = "System.Int32", FooterText = "Orders" } );
			orders.Columns.Add( new UltraGridColumn { HeaderText = "Amount", DataType = "System.Decimal" } );
			grid.DisplayLayout.Bands.Add( customers );
			grid.DisplayLayout.Bands.Add( orders );

			UltraGridRow alfreds = new UltraGridRow( "Alfreds", "x", "Berlin" );
			grid.Rows.Add( alfreds );
			alfreds.Rows.Add( new UltraGridRow( 1, 10.5m ) );
			alfreds.Rows.Add( new UltraGridRow( 2, 20m ) );
			UltraGridRow hidden = new UltraGridRow( "Hidden", "y", "Nowhere" ) { Hidden = true };
			grid.Rows.Add( hidden );
			hidden.Rows.Add( new UltraGridRow( 9, 99m ) );
			UltraGridRow bottom = new UltraGridRow( "Bottom", "z", "Tsawassen" );
			grid.Rows.Add( bottom );
			bottom.Rows.Add( new UltraGridRow( 3, 30m ) );
			return grid;
		}

		/// <summary>
		/// One band of the given columns and one row of the given values.
		/// </summary>
		public static UltraWebGrid OneRow( UltraGridColumn[] columns, params object[] values )
		{
			UltraWebGrid grid = new UltraWebGrid { ID = "grid1" };
			UltraGridBand band = new UltraGridBand();
			foreach ( UltraGridColumn column in columns )
				band.Columns.Add( column );
			grid.DisplayLayout.Bands.Add( band );
			grid.Rows.Add( new UltraGridRow( values ) );
			return grid;
		}
	}
}
