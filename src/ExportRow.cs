/*
 * Writes one grid row's visible cells across a worksheet row, raising RowExporting before the
 * cells and RowExported after them, then moves the shared cursor down one row.
 */
using Infragistics.Excel;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	internal class ExportRow
	{
		#region Private Members

		private FireExportEvent[]		fireEvent;
		/// <summary>
		/// Must be set before ExportRowCells is called; the constructor leaves it null.
		/// </summary>
		private ExportCursor			mCursor;		// cursor
		private ExportHeader			header;
		private IExportCellFactory		cellFactory;

		#endregion Private Members

		#region Constructor

		public ExportRow( FireExportEvent[] pfnOnEventMethods, ExportHeader bandHeader, IExportCellFactory factory )
		{
			fireEvent = pfnOnEventMethods;
			mCursor = null;
			this.cellFactory = factory;
			header = bandHeader;
		}

		#endregion Constructor

		#region Properties

		public ExportCursor Cursor
		{
			get
			{
				return this.mCursor;
			}
			set
			{
				this.mCursor = value;
			}
		}
		public ExportHeader Header
		{
			get
			{
				return this.header;
			}
			set
			{
				this.header = value;
			}
		}
		#endregion Properties

		private void InitCollapsableRow( WorksheetRow wsRow, int hierarchyLevel )
		{
			wsRow.Height			= 14 * 20;  // 14 points, in twentieths of a point
			wsRow.Expanded				= hierarchyLevel == 0;
			wsRow.OutlineLevel			= hierarchyLevel;
		}

		/// <summary>
		/// Hidden columns are skipped without moving the cursor, so the visible cells are packed to
		/// the left. The carriage return runs even when RowExporting returns false, so a cancelled
		/// row leaves an empty worksheet row.
		/// </summary>
		public bool ExportRowCells( UltraGridExporterHelper exportHelper, UltraGridLayout layout, UltraGridRow row )
		{
			bool terminateExport = false;
			exportHelper.currentPos.X	= mCursor.Column;
			exportHelper.currentPos.Y	= mCursor.Row;
			
			bool continueExport = fireEvent[(int)ExportEvent.RowExporting]( new RowExportingEventArgs( exportHelper, row ) );
			if ( continueExport ) 
			{
				InitCollapsableRow( exportHelper.CurrentWorksheet.Rows[mCursor.Row], mCursor.OutlineLevel );

				ExportCell exportCell;
				UltraGridCell cell;
				for ( int i = 0, cellCount = row.Cells.Count; i < cellCount; i++ )
				{
					cell = row.Cells[i];
					if ( !cell.Column.Hidden )
					{
						// The column descriptor is read from the header's CurrentColumn, which
						// comes from the shared column manager.
						exportCell			= this.cellFactory.CreateExportCell( this.header.CurrentColumn );
						exportCell.Cursor	= this.mCursor;
						exportCell.CellText	= cell.GetText();
						exportCell.CellStyle = null;

						exportCell.Export( exportHelper, row );

						mCursor.NextColumn();
					}
				}

				// Refreshed so RowExported handlers see the cursor just past the row's last cell.
				exportHelper.currentPos.X	= mCursor.Column;
				exportHelper.currentPos.Y	= mCursor.Row;

				RowExportedEventArgs rEventArgs = new RowExportedEventArgs( exportHelper, row );
				this.fireEvent[(int)ExportEvent.RowExported]( rEventArgs );
			}

			mCursor.CarriageReturn();

			return ( !terminateExport );
		}
	}
}
