using System;
using System.ComponentModel;
using Infragistics.Excel;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// Event Argument definition, base class for other events.
	/// </summary>
	public class ExcelExportEventArgs : EventArgs
	{
		UltraGridExporterHelper exporterHelper;

		internal ExcelExportEventArgs( UltraGridExporterHelper exporterHelper )
		{
			this.exporterHelper = exporterHelper;
		}

		/// <summary>
		/// Workbook of the current anchor worksheet
		/// </summary>
		public Workbook Workbook
		{
			// Throws when no worksheet is set, because the Workbook is read through
			// CurrentWorksheet.
			get
			{
				return exporterHelper.CurrentWorksheet.Workbook;
			}
		}

		/// <summary>
		/// Setting this moves later output to another worksheet, because the helper is shared by
		/// the whole export.
		/// </summary>
		public Worksheet CurrentWorksheet
		{
			get
			{
				return exporterHelper.CurrentWorksheet;
			}

			set
			{
				exporterHelper.CurrentWorksheet = value;
			}
		}

		/// <summary>
		/// Row and column setters write into the shared position and so change where the export
		/// writes next.
		/// </summary>
		public int CurrentRowIndex
		{
			get
			{
				return this.exporterHelper.currentPos.Y;
			}
			set
			{
				this.exporterHelper.currentPos.Y = value;
			}
		}

		public int CurrentColumnIndex
		{
			get
			{
				return this.exporterHelper.currentPos.X;
			}
			set
			{
				this.exporterHelper.currentPos.X = value;
			}
		}

		/// <summary>
		/// depth of indentation for the current row
		/// </summary>
		public int CurrentOutlineLevel
		{
			// Level as last stored by the exporter; an InitializeRow handler's change is taken
			// over right after the event returns.
			get
			{
				return exporterHelper.HierarchyLevel;
			}
		}
	}

	/// <summary>
	/// Event Argument definition, base class for events that can be cancelled.
	/// </summary>
	public class ExcelExportCancelEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Repeats the members of ExcelExportEventArgs because this class must derive from
		/// CancelEventArgs instead.
		/// </summary>
		UltraGridExporterHelper exporterHelper;

		internal ExcelExportCancelEventArgs( UltraGridExporterHelper exporterHelper )
		{
			this.exporterHelper = exporterHelper;
		}

		/// <summary>
		/// Workbook of the current anchor worksheet
		/// </summary>
		public Workbook Workbook
		{
			get
			{
				return this.exporterHelper.CurrentWorksheet.Workbook;
			}
		}

		public Worksheet CurrentWorksheet
		{
			get
			{
				return this.exporterHelper.CurrentWorksheet;
			}

			set
			{
				this.exporterHelper.CurrentWorksheet = value;
			}
		}

		public int CurrentRowIndex
		{
			get
			{
				return this.exporterHelper.currentPos.Y;
			}
			set
			{
				this.exporterHelper.currentPos.Y = value;
			}
		}

		public int CurrentColumnIndex
		{
			get
			{
				return this.exporterHelper.currentPos.X;
			}
			set
			{
				this.exporterHelper.currentPos.X = value;
			}
		}

		/// <summary>
		/// depth of indentation for the current row
		/// </summary>
		public int CurrentOutlineLevel
		{
			get
			{
				return this.exporterHelper.HierarchyLevel;
			}
		}
	}

	/// <summary>
	/// Event Arguments for the Exporter's InitializeRow event.
	/// </summary>
	public class ExcelExportInitializeRowEventArgs : ExcelExportEventArgs
	{
		UltraGridRow				row;
		ProcessRowParams			processRowParams;
		bool						skipRow;

		internal ExcelExportInitializeRowEventArgs( UltraGridExporterHelper exporterHelper, ProcessRowParams processRowParams, 
													UltraGridRow row ) : base( exporterHelper )
		{
			this.row				= row;
			this.processRowParams	= processRowParams;
			this.skipRow			= false;
		}

		/// <summary>
		/// The row being exported
		/// </summary>
		public UltraGridRow Row
		{
			get
			{
				return this.row;
			}
		}

		/// <summary>
		/// If true then the current row and its descendants, if any, will not be put into the Excel file.
		/// if SkipRow is true then currentOutlineLevel remains unchanged.
		/// </summary>
		public bool SkipRow
		{
			get
			{
				return this.skipRow;
			}
			set
			{
				this.skipRow = value;
			}
		}

		/// <summary>
		/// if true then the current row's descendant(s) if any, will not be exported
		/// </summary>
		public bool SkipDescendants
		{
			// Writes through to processRowParams so the row walker sees it after the event; the
			// exporter presets it true for hidden rows.
			get
			{
				return this.processRowParams.SkipDescendants;
			}
			set
			{
				this.processRowParams.SkipDescendants = value;
			}
		}

		/// <summary>
		/// If true then the current row and its descendants, if any, will not be put into the Excel file.
		/// SkipSiblings applys only while the current row is being processed, when we start processing the
		/// next row SkipSibling will be false unless set in the InitializeRow event of that next row.
		/// </summary>
		public bool SkipSiblings
		{
			// Stored in skipSiblings at the row's hierarchy level after the event.
			get
			{
				return this.processRowParams.SkipSiblings;
			}
			set
			{
				this.processRowParams.SkipSiblings = value;
			}
		}

		/// <summary>
		/// if true, terminates the export process.
		/// </summary>
		public bool TerminateExport
		{
			get
			{
				return this.processRowParams.TerminateExport;
			}
			// When set, the exporter writes no row and makes no level changes for the current row.
			set
			{
				this.processRowParams.TerminateExport = value;
			}
		}
	}

	/// <summary>
	/// Event Arguments definition for SummaryRowExporting.
	/// </summary>
	public class SummaryRowExportingEventArgs : ExcelExportCancelEventArgs
	{
		private int		summaryLevel;

		internal SummaryRowExportingEventArgs( UltraGridExporterHelper exporterHelper, int summaryLevel ) : 
			base( exporterHelper )
		{
			// Holds the band index of the footer, not the outline depth.
			this.summaryLevel = summaryLevel;
		}

		/// <summary>
		/// equal to the band from which footer is calculated
		/// </summary>
		public int SummaryLevel
		{
			get
			{
				return this.summaryLevel;
			}
		}
	}

	/// <summary>
	/// Event Arguments definition for SummaryRowExported.
	/// </summary>
	public class SummaryRowExportedEventArgs : ExcelExportEventArgs
	{
		private int		summaryLevel;

		internal SummaryRowExportedEventArgs( UltraGridExporterHelper exporterHelper, int summaryLevel ) : 
			base( exporterHelper )
		{
			this.summaryLevel = summaryLevel;
		}

		/// <summary>
		/// equal to the band from which footer is calculated
		/// </summary>
		public int SummaryLevel
		{
			get
			{
				return this.summaryLevel;
			}
		}
	}

	/// <summary>
	/// Event Arguments definition for CellExporting.
	/// </summary>
	public class CellExportingEventArgs : ExcelExportCancelEventArgs
	{
		private UltraGridRow		gridRow;
		private UltraGridColumn		gridColumn;

		internal CellExportingEventArgs( UltraGridExporterHelper exporterHelper, UltraGridRow gridRow, 
										 UltraGridColumn gridColumn ) : base( exporterHelper )
		{
			this.gridRow = gridRow;
			this.gridColumn = gridColumn;
		}

		/// <summary>
		/// The row that this cell belongs to
		/// </summary>
		public UltraGridRow GridRow
		{
			get
			{
				return this.gridRow;
			}
		}

		/// <summary>
		/// The column that this cell belongs to
		/// </summary>
		public UltraGridColumn GridColumn
		{
			get
			{
				return this.gridColumn;
			}
		}

		/// <summary>
		/// The value to be exported to the Anchor Worksheets current cell, current column and current row
		/// </summary>
		public object Value
		{
			get
			{
				// A null row means a header cell: the value is the column header text, or null
				// when there is also no column.
				if ( this.gridRow == null )
				{
					if ( this.gridColumn != null )
						return ( this.gridColumn.HeaderText );
					return null;
				}
				else 
					return this.gridRow.GetCellValue( gridColumn );
			}

			set
			{
				if ( this.gridRow == null )
				{
					if ( this.gridColumn != null )
					{
						try
						{
							// A non-string value is dropped without an error, and the header text
							// stays as it was.
							this.gridColumn.HeaderText = (string)value;
						}
						catch( InvalidCastException ) 
						{}
					}
				}
				else
				{
					if ( this.gridColumn != null )
					{
						// This writes into the grid row itself, not only into the exported copy.
						this.gridRow.Cells[gridColumn.Index].Value = value;
					}
				}
			}
		}
	}

	/// <summary>
	/// Event Arguments defintion for HeaderCellExporting.
	/// </summary>
	public class HeaderCellExportingEventArgs : ExcelExportCancelEventArgs
	{
		private UltraGridRow	gridRow;
		private HeaderTypes		headerType;

		internal HeaderCellExportingEventArgs( UltraGridExporterHelper exporterHelper, UltraGridRow gridRow, HeaderTypes headerType )
			: base( exporterHelper )
		{
			this.gridRow = gridRow;
			this.headerType = headerType; 
		}

		/// <summary>
		/// The row that this cell belongs to
		/// </summary>
		public UltraGridRow GridRow
		{
			get
			{
				return this.gridRow;
			}
		}

		/// <summary>
		/// Is this a column header or a Band header?
		/// </summary>
		public HeaderTypes HeaderType
		{
			get
			{
				return this.headerType;
			}
		}
	}

	/// <summary>
	/// Event Arguments definition for HeaderCellExported.
	/// </summary>
	public class HeaderCellExportedEventArgs : ExcelExportEventArgs
	{
		private UltraGridRow	gridRow;
		private HeaderTypes		headerType;

		internal HeaderCellExportedEventArgs( UltraGridExporterHelper exporterHelper, UltraGridRow gridRow, HeaderTypes headerType ) : base( exporterHelper )
		{
			this.gridRow = gridRow;
			this.headerType = headerType; 
		}

		/// <summary>
		/// The row that this cell belongs to
		/// </summary>
		public UltraGridRow GridRow
		{
			get
			{
				return this.gridRow;
			}
		}

		/// <summary>
		/// Is this a column header or a Band header?
		/// </summary>
		public HeaderTypes HeaderType
		{
			get
			{
				return this.headerType;
			}
		}
	}

	/// <summary>
	/// Event Arguments definition for SummaryCellExporting.
	/// </summary>
	public class SummaryCellExportingEventArgs : ExcelExportCancelEventArgs
	{
		private int		summaryLevel;

		/// <summary>
		/// Here the level is the cursor's outline depth, while the summary row events carry the
		/// band index.
		/// </summary>
		internal SummaryCellExportingEventArgs( UltraGridExporterHelper exporterHelper, int summaryLevel )
			: base( exporterHelper )
		{ this.summaryLevel = summaryLevel; 	}

		/// <summary>
		/// equal to the band from which footer is calculated
		/// </summary>
		public int SummaryLevel
		{
			get{ return this.summaryLevel; }
		}
	}

	/// <summary>
	/// Event Arguments definition for SummaryCellExported.
	/// </summary>
	public class SummaryCellExportedEventArgs : ExcelExportEventArgs
	{
		private int		summaryLevel;

		internal SummaryCellExportedEventArgs( UltraGridExporterHelper exporterHelper, int summaryLevel )
			: base( exporterHelper )
		{ this.summaryLevel = summaryLevel; 	}

		/// <summary>
		/// equal to the band from which footer is calculated
		/// </summary>
		public int SummaryLevel
		{
			get{ return this.summaryLevel;	}
		}
	}

	/// <summary>
	/// Event Arguments definition for EndExport
	/// </summary>
	public class EndExportEventArgs : ExcelExportEventArgs
	{
		private bool		cancelled;

		internal EndExportEventArgs( UltraGridExporterHelper exporterHelper, bool cancelled )
			: base( exporterHelper )
		{ this.cancelled = cancelled;	}

		/// <summary>
		/// Indicates if the export was cancelled
		/// </summary>
		public bool Cancelled
		{
			get
			{
				return this.cancelled;
			}
		}
	}

	/// <summary>
	/// Event Arguments definition for BeginExport.
	/// </summary>
	public class BeginExportEventArgs : ExcelExportEventArgs
	{
		private UltraGridLayout		layout;
		private RowsCollection		rows;

		internal BeginExportEventArgs( UltraGridExporterHelper exporterHelper, UltraGridLayout layout, 
									   RowsCollection rows ) : base( exporterHelper )
		{
			this.layout = layout;
			this.rows = rows;
		}

		/// <summary>
		/// The layout of the grid being exported
		/// </summary>
		public UltraGridLayout Layout
		{
			get
			{
				return this.layout;
			}
		}

		/// <summary>
		/// The root rows of the grid being exported
		/// </summary>
		public RowsCollection Rows
		{
			get
			{
				return this.rows;
			}
		}
	}

	/// <summary>
	/// Event Arguments definition for RowExporting.
	/// </summary>
	public class RowExportingEventArgs : ExcelExportCancelEventArgs
	{
		private UltraGridRow		gridRow;

		internal RowExportingEventArgs( UltraGridExporterHelper exporterHelper, UltraGridRow gridRow ) 
			: base( exporterHelper )
		{ this.gridRow = gridRow;	}

		/// <summary>
		/// The row being exported
		/// </summary>
		public UltraGridRow GridRow
		{
			get
			{
				return this.gridRow;
			}
		}
	}

	/// <summary>
	/// Event Arguments definition for RowExported.
	/// </summary>
	public class RowExportedEventArgs : ExcelExportEventArgs
	{
		private UltraGridRow		gridRow;

		internal RowExportedEventArgs( UltraGridExporterHelper exporterHelper, UltraGridRow gridRow ) 
			: base( exporterHelper )
		{ this.gridRow = gridRow;	}

		/// <summary>
		/// The row that was exported
		/// </summary>
		public UltraGridRow GridRow
		{
			get
			{
				return this.gridRow;
			}
		}
	}

	/// <summary>
	/// Event Arguments definition for HeaderRowExporting.
	/// </summary>
	public class HeaderRowExportingEventArgs : ExcelExportCancelEventArgs
	{
		private UltraGridBand	band;
		private UltraGridRow	gridRow;
		private HeaderTypes		headerType;

		internal HeaderRowExportingEventArgs( UltraGridExporterHelper exporterHelper, UltraGridBand band, UltraGridRow gridRow, 
											  HeaderTypes headerType ) : base( exporterHelper )
		{
			this.band = band;
			this.gridRow = gridRow;
			this.headerType = headerType; 
		}

		/// <summary>
		/// The band whose headers are exported
		/// </summary>
		public UltraGridBand Band
		{
			get
			{
				return this.band;
			}
		}

		/// <summary>
		/// The first row under the header; null for the root band's header
		/// </summary>
		public UltraGridRow GridRow
		{
			get
			{
				return this.gridRow;
			}
		}

		/// <summary>
		/// Is this a column header or a Band header?
		/// </summary>
		public HeaderTypes HeaderType
		{
			get
			{
				return this.headerType;
			}
		}
	}

	/// <summary>
	/// Event Arguments definition for HeaderRowExported.
	/// </summary>
	public class HeaderRowExportedEventArgs : ExcelExportEventArgs
	{
		private UltraGridBand	band;
		private UltraGridRow	gridRow;
		private HeaderTypes		headerType;

		internal HeaderRowExportedEventArgs( UltraGridExporterHelper exporterHelper, UltraGridBand band, UltraGridRow gridRow, 
											 HeaderTypes headerType ) : base( exporterHelper )
		{
			this.band = band;
			this.gridRow = gridRow;
			this.headerType = headerType; 
		}

		/// <summary>
		/// The band whose headers were exported
		/// </summary>
		public UltraGridBand Band
		{
			get
			{
				return this.band;
			}
		}

		/// <summary>
		/// The first row under the header; null for the root band's header
		/// </summary>
		public UltraGridRow GridRow
		{
			get
			{
				return this.gridRow;
			}
		}

		/// <summary>
		/// Is this a column header or a Band header?
		/// </summary>
		public HeaderTypes HeaderType
		{
			get
			{
				return this.headerType;
			}
		}
	}

	/// <summary>
	/// Event Arguments definition for CellExported.
	/// </summary>
	public class CellExportedEventArgs : ExcelExportEventArgs
	{
		private UltraGridRow		gridRow;
		private UltraGridColumn		gridColumn;
		private object				value;

		internal CellExportedEventArgs( UltraGridExporterHelper exporterHelper, UltraGridRow gridRow, 
										UltraGridColumn gridColumn, object value ) : base( exporterHelper )
		{
			this.gridRow = gridRow;
			this.gridColumn = gridColumn;
			this.value = value;
		}

		/// <summary>
		/// The row that this cell belongs to; null for header and summary cells
		/// </summary>
		public UltraGridRow GridRow
		{
			get
			{
				return this.gridRow;
			}
		}

		/// <summary>
		/// The column that this cell belongs to
		/// </summary>
		public UltraGridColumn GridColumn
		{
			get
			{
				return this.gridColumn;
			}
		}

		/// <summary>
		/// The value that was written into the worksheet cell
		/// </summary>
		public object Value
		{
			get
			{
				return this.value;
			}
		}
	}

	/// <summary>
	/// Event Arguments definition for InitializeColumn.
	/// </summary>
	public class InitializeColumnEventArgs : EventArgs
	{
		private string				frameworkFormatString;
		private string				excelFormatString;
		private UltraGridColumn		column;

		internal InitializeColumnEventArgs( string frameworkFormatString, string excelFormatString, UltraGridColumn column )
		{
			this.frameworkFormatString = frameworkFormatString;
			this.excelFormatString = excelFormatString;
			this.column = column;
		}

		/// <summary>
		/// The column being initialized
		/// </summary>
		public UltraGridColumn Column
		{
			get
			{
				return this.column;
			}
		}

		/// <summary>
		/// The column's .NET format string
		/// </summary>
		public string FrameworkFormatString
		{
			get
			{
				return this.frameworkFormatString;
			}
		}

		/// <summary>
		/// The Excel number format of the column's cells; null or empty for none
		/// </summary>
		public string ExcelFormatString
		{
			get
			{
				return this.excelFormatString;
			}
			set
			{
				this.excelFormatString = value;
			}
		}
	}
}
