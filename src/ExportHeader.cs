/*
 * Writes one row of column headers for a band. ProcessRows raises the header row events around
 * formatting the worksheet row and calling ExportColumnCells, which writes one cell for each
 * column the manager describes and then moves the cursor to the next row. The cursor belongs to
 * the manager, so writers built on the same manager share it. ExportFooter overrides both methods
 * to write footers through the same steps.
 */
using Infragistics.Excel;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	internal class ExportHeader
	{
		#region Private Members

		protected IExportCellFactory	cellFactory;
		protected FireExportEvent[]		fireEvent;
		protected IDescribeColumnSet	manager;

		#endregion Private Members

		#region Constructor

		public ExportHeader( IDescribeColumnSet exportManager, FireExportEvent[] pfnOnEventMethods,
							 IExportCellFactory factory )
		{
			this.fireEvent = pfnOnEventMethods;
			this.cellFactory = factory;
			this.manager = exportManager;
		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// Reads and replaces the manager's cursor; setting it affects every writer that shares
		/// that manager.
		/// </summary>
		public ExportCursor Cursor
		{
			get
			{
				return this.manager.Cursor;
			}
			set
			{
				this.manager.Cursor = value;
			}
		}
		public ColumnDesc CurrentColumn
		{
			get
			{
				return this.manager.CurrentColumn;
			}
		}
		#endregion Properties

		/// <summary>
		/// Every level except 0 starts collapsed. A header at level 2, for example, gets outline
		/// level 2 and Expanded false.
		/// </summary>
		protected void InitCollapsableRow( WorksheetRow wsRow, int hierarchyLevel )
		{
			wsRow.Height = 14 * 20;  // 14 points, in twentieths of a point
			wsRow.Expanded				= hierarchyLevel == 0;
			wsRow.OutlineLevel			= hierarchyLevel;
		}

		/// <summary>
		/// A false HeaderCellExporting result skips every cell, the carriage return and
		/// HeaderCellExported, so the next output lands on the same worksheet row.
		/// </summary>
		protected virtual void ExportColumnCells( UltraGridExporterHelper exportHelper, UltraGridRow row, UltraGridBand band )
		{
			HeaderCellExportingEventArgs hCellExportingArgs 
				= new HeaderCellExportingEventArgs( exportHelper, row, HeaderTypes.ColumnHeader );
			bool continueExport = fireEvent[(int)ExportEvent.HeaderCellExporting]( hCellExportingArgs );

			if ( continueExport )
			{
				ExportCell exportCell;
				for ( int i = 0, iMax = this.manager.Count; i < iMax; i++ )
				{
					ColumnDesc colDesc	= this.manager.CurrentColumn;

					exportCell			= this.cellFactory.CreateExportCell( colDesc );
					exportCell.Cursor	= Cursor;
					exportCell.CellText	= colDesc.HeaderText; 
					exportCell.CellStyle = colDesc.HeaderStyle;

					exportCell.Export( exportHelper, null );
					this.Cursor.NextColumn();
				}
				this.Cursor.CarriageReturn();

				HeaderCellExportedEventArgs hCellExportedArgs 
					= new HeaderCellExportedEventArgs( exportHelper, row, HeaderTypes.ColumnHeader );
				this.fireEvent[(int)ExportEvent.HeaderCellExported]( hCellExportedArgs );
			}
		}

		/// <summary>
		/// Copies the cursor into the helper's position first, so HeaderRowExporting handlers see
		/// where the header would go. The row is null for the root band's header.
		/// </summary>
		public virtual void ProcessRows( UltraGridExporterHelper exportHelper, UltraGridRow row, UltraGridBand band ) 
		{
			exportHelper.currentPos.X	= Cursor.Column;
			exportHelper.currentPos.Y	= Cursor.Row;

			//  if no row is passed this is the root so check root header stuff
			HeaderRowExportingEventArgs hRowArgs = new HeaderRowExportingEventArgs
													( exportHelper, band, row, HeaderTypes.ColumnHeader );
			bool continueExport = this.fireEvent[(int)ExportEvent.HeaderRowExporting]( hRowArgs );
			if ( continueExport ) 
			{
				InitCollapsableRow( exportHelper.CurrentWorksheet.Rows[Cursor.Row], Cursor.OutlineLevel );

				ExportColumnCells( exportHelper, row, band );

				HeaderRowExportedEventArgs hRowExportedArgs = new HeaderRowExportedEventArgs
																( exportHelper, band, row, HeaderTypes.ColumnHeader );
				this.fireEvent[(int)ExportEvent.HeaderRowExported]( hRowExportedArgs );
			}
		}
	}
}
