using System;
using System.ComponentModel;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebGrid.ExcelExport;

namespace ExportOrders
{
	/// <summary>
	/// Builds a grid of customers with their orders and exports it to the .xls path given on the
	/// command line, as a page would.
	/// </summary>
	internal class Program
	{
		private static int Main( string[] args )
		{
			// Exit codes: 2 for a wrong argument count, 1 when the exporter is refused a licence,
			// 0 after a written file.
			if ( args.Length != 1 )
			{
				Console.Error.WriteLine( "usage: ExportOrders <file.xls>" );
				return 2;
			}

			UltraWebGrid grid = new UltraWebGrid();
			grid.ID = "Orders";
			UltraGridBand customers = new UltraGridBand();
			customers.ColFootersVisible = ShowMarginInfo.Yes;
			// The footer text is fixed; it shows only because this band's column footers are
			// switched on.
			customers.Columns.Add( new UltraGridColumn { HeaderText = "Customer", FooterText = "2 customers" } );
			customers.Columns.Add( new UltraGridColumn { HeaderText = "City" } );
			UltraGridBand orders = new UltraGridBand();
			orders.Columns.Add( new UltraGridColumn { HeaderText = "Order", DataType = "System.Int32" } );
			orders.Columns.Add( new UltraGridColumn { HeaderText = "Total", DataType = "System.Decimal", Format = "0.00" } );
			grid.DisplayLayout.Bands.Add( customers );
			grid.DisplayLayout.Bands.Add( orders );

			UltraGridRow alfreds = new UltraGridRow( "Alfreds", "Berlin" );
			grid.Rows.Add( alfreds );
			alfreds.Rows.Add( new UltraGridRow( 10643, 814.50m ) );
			alfreds.Rows.Add( new UltraGridRow( 10692, 878.00m ) );
			UltraGridRow bottom = new UltraGridRow( "Bottom-Dollar", "Tsawassen" );
			grid.Rows.Add( bottom );
			bottom.Rows.Add( new UltraGridRow( 10389, 1832.80m ) );

			try
			{
				// The plain constructor throws LicenseException, so creating the exporter has to
				// sit inside the try.
				UltraWebGridExcelExporter exporter = new UltraWebGridExcelExporter();
				exporter.Export( grid, args[0] );
				Console.WriteLine( "Exported to " + args[0] );
				return 0;
			}
			catch ( LicenseException e )
			{
				Console.Error.WriteLine( e.Message );
				return 1;
			}
		}
	}
}
