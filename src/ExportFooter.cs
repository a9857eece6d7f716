/*
 * Writes a summary row for a band. It reuses the header writer's cursor, column manager and row
 * formatting, but fills cells with footer text and styles and raises summary events instead of
 * header events.
 */
using System;
using Infragistics.Excel;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	internal class ExportFooter : ExportHeader
	{
		public ExportFooter( IDescribeColumnSet exportManager, FireExportEvent[] pfnOnEventMethods, 
			IExportCellFactory factory ) : base( exportManager, pfnOnEventMethods, factory )
		{}


		protected override void ExportColumnCells( UltraGridExporterHelper exportHelper, UltraGridRow row, UltraGridBand band )
		{
			// SummaryCellExporting is raised once for the whole row, with the cursor's outline
			// level as its level. A false result skips every cell, the carriage return and
			// SummaryCellExported.
			SummaryCellExportingEventArgs sCellArgs 
				= new SummaryCellExportingEventArgs( exportHelper, this.Cursor.OutlineLevel );

			bool continueExport = this.fireEvent[(int)ExportEvent.SummaryCellExporting]( sCellArgs );

			if ( continueExport )
			{
				ExportCell exportCell;
				for ( int i = 0, iMax = this.manager.Count; i < iMax; i++ )
				{
					ColumnDesc colDesc	= this.manager.CurrentColumn;

					exportCell			= this.cellFactory.CreateExportCell( colDesc );
					exportCell.Cursor	= this.Cursor;

					// Footer text comes from the row's parent collection, looked up by column
					// index, when there is one. Otherwise, or when no row is given, it comes from
					// the column descriptor.
					if ( null != row )
					{
						RowsCollection rows = row.ParentCollection;
						if ( null != rows )
							exportCell.CellText	= rows.GetFooterText( colDesc.Index );	
						else
							exportCell.CellText	= colDesc.FooterText;
					}
					else
						exportCell.CellText	= colDesc.FooterText;

					exportCell.CellStyle = colDesc.FooterStyle;

					exportCell.Export( exportHelper, null );
					this.Cursor.NextColumn();
				}
				this.Cursor.CarriageReturn();

				SummaryCellExportedEventArgs sCellExportedArgs 
					= new SummaryCellExportedEventArgs( exportHelper, this.Cursor.OutlineLevel );

				this.fireEvent[(int)ExportEvent.SummaryCellExported]( sCellExportedArgs );
			}
		}

		/// <summary>
		/// The row events carry the band's index as the level, unlike the cell events. A false
		/// SummaryRowExporting result leaves the cursor where it was.
		/// </summary>
		public override void ProcessRows( UltraGridExporterHelper exportHelper, UltraGridRow row, UltraGridBand band ) 
		{
			exportHelper.currentPos.X	= Cursor.Column;
			exportHelper.currentPos.Y	= Cursor.Row;

			SummaryRowExportingEventArgs sRowArgs 
				= new SummaryRowExportingEventArgs( exportHelper, band.Index );

			bool continueExport = this.fireEvent[(int)ExportEvent.SummaryRowExporting]( sRowArgs );
			if ( continueExport ) 
			{
				InitCollapsableRow( exportHelper.CurrentWorksheet.Rows[Cursor.Row], Cursor.OutlineLevel );

				ExportColumnCells( exportHelper, row, band );
				
				SummaryRowExportedEventArgs sRowExportedArgs 
					= new SummaryRowExportedEventArgs( exportHelper, band.Index );

				this.fireEvent[(int)ExportEvent.SummaryRowExported]( sRowExportedArgs );
			}
		}
	}
}
