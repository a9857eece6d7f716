/*
 * Drives the export of grid rows into a worksheet. BeginExport sets up shared state and writes the
 * root header, ProcessGridRow is called once per row in export order, and EndExport closes any
 * open levels with footers and raises EndExport. The header, footer and row writers all move one
 * ExportCursor, which tracks the worksheet row, column and outline level. Each writer gets its own
 * copy of the handler table in which events outside its group answer true without reaching the
 * caller. A stack of trailing rows remembers the last row of each parent level, so footers can be
 * written for it when the export climbs back out.
 */
using System;
using System.Collections;
using Infragistics.Excel;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// Also serves as the cell factory handed to the header, footer and row writers, so every
	/// exported cell is built against the current worksheet's workbook with only cell events
	/// enabled.
	/// </summary>
	internal class ExcelExporterImpl : IExportCellFactory
	{
		private UltraGridExporterHelper	   exportHelper;
		private UltraGridLayout			   defaultLayout;
		/// <summary>
		/// Last row taken at the current level; footers read it when a level is closed. It is null
		/// until the first row is processed.
		/// </summary>
		private UltraGridRow			   trailingRow = null;
		private FireExportEvent[]		   fireEvent;
		private ExportHeader			   header;
		private ExportFooter			   footer;
		private ExportCursor			   cursor;
		private IResolveStyles			   resolver;
		/// <summary>
		/// Saved trailing rows: one is pushed on each step down into a child level and popped when
		/// that level is closed.
		/// </summary>
		private Stack					   trailerHopper;
		/// <summary>
		/// When true, stepping down into a child level does not push the current trailing row.
		/// </summary>
		private bool					   justPopped = false;

		/// <summary>
		/// Identifies which main exporting events to apply when filtering event firewall is applied.
		/// </summary>
		[Flags]
		private enum EvtFilter
		{
			/// <summary>
			/// The values are separate bits, so groups can be combined; Cell | Row (0x05) enables
			/// both groups in Filter.
			/// </summary>
			Cell		= 0x01,
			Header		= 0x02,
			Row			= 0x04,
			Summary		= 0x08,
		}
		
		/// <summary>
		/// class for filtering which events the wizard is to respond to
		/// </summary>
		private class EvtFirewall
		{
			/// <summary>
			/// Four groups of event indices, in the order Cell, Header, Row, Summary, matching the
			/// four branches in Filter.
			/// </summary>
			public static ExportEvent[][] fwConfig;

			/// <summary>
			/// Handler for disabled events. It reports true, so callers that test the result carry
			/// on as if nothing had been cancelled.
			/// </summary>
			bool BlackHole( EventArgs e )
			{
				return true;
			}

			/// <summary>
			/// Builds a new table of 16 slots, all set to the always-true handler, then copies from
			/// incoming only the slots listed in each group whose bit is set in constraints. With
			/// EvtFilter.Cell, for example, only the CellExported, CellExporting and
			/// InitializeColumn slots keep the caller's handlers. The incoming table itself is left
			/// unchanged.
			/// </summary>
			public static FireExportEvent[] Filter( FireExportEvent[] incoming, EvtFilter constraints )
			{
				EvtFirewall filter = new EvtFirewall();
				FireExportEvent blackHoleEvt = new FireExportEvent(filter.BlackHole);
				FireExportEvent[] evts = new FireExportEvent[16];
				for ( int i = 0; i < 16; i++ )
					evts[i] = blackHoleEvt;

				int j;
				if ( EvtFilter.Cell == (constraints & EvtFilter.Cell) )
				{
					for ( int i = 0; i < fwConfig[0].Length; i++ )
					{
						j = (int)fwConfig[0][i];
						evts[j] = incoming[j];
					}
				}

				if ( EvtFilter.Header == (constraints & EvtFilter.Header) )
				{
					for ( int i = 0; i < fwConfig[1].Length; i++ )
					{
						j = (int)fwConfig[1][i];
						evts[j] = incoming[j];
					}
				}

				if ( EvtFilter.Row == (constraints & EvtFilter.Row) )
				{
					for ( int i = 0; i < fwConfig[2].Length; i++ )
					{
						j = (int)fwConfig[2][i];
						evts[j] = incoming[j];
					}
				}

				if ( EvtFilter.Summary == ( constraints & EvtFilter.Summary ) )
				{
					for ( int i = 0; i < fwConfig[3].Length; i++ )
					{
						j = (int)fwConfig[3][i];
						evts[j] = incoming[j];
					}
				}
				return evts;
			}

			static EvtFirewall()
			{
				fwConfig = new ExportEvent[4][]
				{ 
					new ExportEvent[]
					{
						ExportEvent.CellExported, ExportEvent.CellExporting, ExportEvent.InitializeColumn } 
					,
					new ExportEvent[]
					{
						ExportEvent.HeaderCellExported, ExportEvent.HeaderCellExporting, ExportEvent.HeaderRowExported, ExportEvent.HeaderRowExporting  } 
					,
					new ExportEvent[]
					{
						ExportEvent.RowExported, ExportEvent.RowExporting, ExportEvent.InitializeRow }
					,
					new ExportEvent[]
					{
						ExportEvent.SummaryCellExported, ExportEvent.SummaryCellExporting, ExportEvent.SummaryRowExported, ExportEvent.SummaryRowExporting }
				};
			}
		}

		/// <summary>
		/// Starts the cursor at row 0, column 0.
		/// </summary>
		public ExcelExporterImpl( UltraGridExporterHelper exportHelper, IResolveStyles exportResolver, FireExportEvent[] pfnOnEventMethods)
		{
			cursor = new ExportCursor( 0, 0 );
			fireEvent = pfnOnEventMethods;
			this.exportHelper = exportHelper;
			resolver = exportResolver;
			trailerHopper = new Stack();
		}

		/// <summary>
		/// Same as the other constructor, but writing starts at the given row and column.
		/// </summary>
		public ExcelExporterImpl( UltraGridExporterHelper exportHelper, IResolveStyles exportResolver, 
			FireExportEvent[] pfnOnEventMethods, int startingRow, int startingCol)
		{
			cursor = new ExportCursor( startingRow, startingCol );
			fireEvent = pfnOnEventMethods;
			this.exportHelper = exportHelper;
			resolver = exportResolver;
			trailerHopper = new Stack();
		}

		/// <summary>
		/// Called for each cell written; the filtered table is rebuilt on every call.
		/// </summary>
		ExportCell IExportCellFactory.CreateExportCell( ColumnDesc desc )
		{
			return new ExportCell( exportHelper.CurrentWorksheet.Workbook, EvtFirewall.Filter( fireEvent, EvtFilter.Cell ), desc );
		}

		/// <summary>
		/// Must run before ProcessGridRow. It creates the header and footer writers, which share
		/// one ColumnManager and therefore one cursor, and it resets the skip flags and format
		/// table on the helper.
		/// </summary>
		public void BeginExport( UltraGridLayout exportLayout, RowsCollection rows )
		{
			defaultLayout = exportLayout;

			// Holds one flag for each outline level from 0 through 63; ProcessGridRow writes the
			// flag for each processed row's level.
			exportHelper.skipSiblings = new BitArray(64, false);
			exportHelper.columnExcelFormats = new Hashtable(64);

			exportHelper.lastBand = exportLayout.Bands[0];
			ColumnManager columnManager = new ColumnManager( exportLayout, resolver, cursor );

			header = new ExportHeader( columnManager, EvtFirewall.Filter( fireEvent, EvtFilter.Header ), this );
			footer = new ExportFooter( columnManager, EvtFirewall.Filter( fireEvent, EvtFilter.Summary ), this );

			// The root header is written only when the BeginExport handler returns true, there is
			// at least one root row, and the first band's column headers are not hidden.
			bool continueExport = fireEvent[(int)ExportEvent.BeginExport]( new BeginExportEventArgs( exportHelper, exportLayout, rows ) );
			if ( continueExport && rows.Count > 0 )
			{
				UltraGridBand band = exportLayout.Bands[0];
				if ( band.ColHeadersVisibleResolved != ShowMarginInfo.No )
				{
					header.ProcessRows( exportHelper, null, band );
				}
			}
		}

		/// <summary>
		/// Worked example for rows A, B, C, D at levels 0, 1, 1, 0. A becomes the trailing row. B
		/// indents once, pushes A, writes B's band header and becomes trailing. C simply becomes
		/// trailing. D runs the closing loop: it writes C's footer if C's band shows footers, pops
		/// A back as trailing and outdents, so D does not replace A.
		/// </summary>
		public void ProcessGridRow( UltraGridRow row, ProcessRowParams processRowParams )
		{
			bool rolledBack = false;

			// Keep track which band we're exporting.
			//
			exportHelper.lastBand = row.Band;

			// initialize cell locations
			exportHelper.HierarchyLevel	= row.Level;
			exportHelper.currentPos.X   = cursor.Column;
			exportHelper.currentPos.Y   = cursor.Row;

			//  if we've moved into a child band indent it.
			//  if the child completed safely(no exception thrown) and
			//    does not have a footer band so outdent
			//  but before calling the child band, allow the parent
			//   to complete its footer
			//
			if ( row.Level != cursor.OutlineLevel )
			{
				// Closes each level being left. The footer, if any, goes first, at the inner indent;
				// then the stack is popped, footer or not, and the cursor outdents. The parent row
				// becomes the trailing row again, and rolledBack stops this row from replacing it below.
				while( row.Level < cursor.OutlineLevel )
				{
					if ( footer != null && trailingRow != null 
						&& trailingRow.Band.ColFootersVisibleResolved 
						   == ShowMarginInfo.Yes )
					{
						footer.ProcessRows( exportHelper, trailingRow, trailingRow.Band );
					}
					if ( trailerHopper.Count > 0 )
					{
						trailingRow = (UltraGridRow)trailerHopper.Pop();
						rolledBack = true;
					}
					cursor.Outdent();
				}

				if ( row.Level > cursor.OutlineLevel )
				{
					// Indents once for each level skipped. A row two levels below the cursor
					// therefore indents twice before its single band header is written.
					for ( int i = cursor.OutlineLevel, iMax = row.Level; i < iMax; i++ )
					{
						cursor.Indent();
					}

					if ( !justPopped )
					{
						trailerHopper.Push( trailingRow );
					}

					// The child band's header is written at the new indent, and the row is passed
					// so handlers can see the first row under that header.
					if ( row.Band.ColHeadersVisibleResolved != ShowMarginInfo.No )
					{
						header.ProcessRows( exportHelper, row, row.Band );
					}
				}
			}

			ExcelExportInitializeRowEventArgs initRowEvtArgs 
				= new ExcelExportInitializeRowEventArgs( exportHelper, processRowParams, row );

			// Hidden rows start out skipped together with their descendants, but the InitializeRow
			// handler can clear either flag.
			if ( row.Hidden )
			{
				initRowEvtArgs.SkipRow = true;
				initRowEvtArgs.SkipDescendants = true;
			}

			fireEvent[(int)ExportEvent.InitializeRow]( initRowEvtArgs );

			// When the handler asks to terminate, the trailing row and this level's skip flag are
			// left untouched.
			bool okToContinue = !initRowEvtArgs.TerminateExport;
			if ( okToContinue )
			{

				// Reads the level back through the event args and realigns the cursor to it. It
				// outdents by the whole difference in one call, or indents one step at a time.
				exportHelper.HierarchyLevel = initRowEvtArgs.CurrentOutlineLevel;

				if ( exportHelper.HierarchyLevel != cursor.OutlineLevel )
				{
					if ( exportHelper.HierarchyLevel < cursor.OutlineLevel )
					{
						cursor.Outdent( cursor.OutlineLevel - exportHelper.HierarchyLevel );
					}
					else
					{
						for ( int i = cursor.OutlineLevel, iMax = exportHelper.HierarchyLevel; i < iMax; i++ )
						{
							cursor.Indent();
						}
					}
				}

				if ( !rolledBack )
				{
					this.trailingRow = row;
				}
			
				// A skipped row still becomes the trailing row, so a later footer can use it.
				if ( !initRowEvtArgs.SkipRow )
				{
					ExportRow exportRow = new ExportRow( EvtFirewall.Filter( fireEvent, EvtFilter.Row ), header, this );

					exportRow.Cursor	= this.cursor;
					// The row writer's result is stored in processRowParams, which is where the
					// caller sees a termination request.
					processRowParams.TerminateExport 
						= !exportRow.ExportRowCells( exportHelper, this.defaultLayout, row );
				}
				//  this collection can be inspected by the end user
				exportHelper.skipSiblings[exportHelper.HierarchyLevel] = initRowEvtArgs.SkipSiblings;
			}
		}

		public void EndExport( bool cancelled )
		{
			// When cancelled, no footers are written, but EndExport is still raised.
			if ( !cancelled )
			{
				UltraGridBand band;
				// Unwinds each level still open. The band comes from the footer's current column
				// descriptor, not from the trailing row.
				while( cursor.OutlineLevel > 0 )
				{
					band = footer.CurrentColumn.Key.Band;
					if ( band.ColFootersVisibleResolved == ShowMarginInfo.Yes )
					{
						footer.ProcessRows( exportHelper, trailingRow, band );
					}
					if ( trailerHopper.Count > 0 )
					{
						trailingRow = (UltraGridRow)trailerHopper.Pop();
					}
					cursor.Outdent();
				}

				// Then writes the root-level footer, provided the column manager has a current
				// column and that column's band shows footers.
				ColumnDesc desc = footer.CurrentColumn;
				if ( null != desc )
				{
					band = footer.CurrentColumn.Key.Band;
					if ( band.ColFootersVisibleResolved == ShowMarginInfo.Yes )
					{
						footer.ProcessRows( exportHelper, trailingRow, band );
					}
				}
			}

			this.fireEvent[(int)ExportEvent.EndExport]( new EndExportEventArgs( exportHelper, cancelled ) );
		}

	}//	end of class ExcelExporterImpl
}
