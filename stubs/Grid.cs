// Stand-in for the outside hierarchical web grid: a small working grid control with bands,
// columns, rows that may hold child rows of the next band, values, value lists and styles, and
// the walk through its rows that drives an export. It renders nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Gives the style of a column or a cell in the current context.
	/// </summary>
	public interface IResolveStyles
	{
		StyleContext Context { get; set; }

		GridItemStyle Resolve( UltraGridColumn column );

		GridItemStyle Resolve( UltraGridCell cell );
	}

	/// <summary>
	/// A hierarchical grid: its layout of bands and its root rows.
	/// </summary>
	public class UltraWebGrid : Control, IResolveStyles
	{
		private UltraGridLayout displayLayout = new UltraGridLayout();
		private RowsCollection rows;

		/// <summary>
		/// Creates an empty grid.
		/// </summary>
		public UltraWebGrid()
		{
			this.rows = new RowsCollection( this.displayLayout, null );
		}

		/// <summary>
		/// The layout: the bands, the root band first.
		/// </summary>
		public UltraGridLayout DisplayLayout
		{
			get { return this.displayLayout; }
		}

		/// <summary>
		/// The rows of the root band.
		/// </summary>
		public RowsCollection Rows
		{
			get { return this.rows; }
		}

		/// <summary>
		/// Which of a column's styles Resolve(column) gives.
		/// </summary>
		public new StyleContext Context { get; set; }

		/// <summary>
		/// The column's header, footer or cell style, as the context says.
		/// </summary>
		public GridItemStyle Resolve( UltraGridColumn column )
		{
			switch ( this.Context )
			{
				case StyleContext.Header:
					return column.HeaderStyle;
				case StyleContext.Footer:
					return column.FooterStyle;
				default:
					return column.CellStyle;
			}
		}

		/// <summary>
		/// The cell's own style, else its row's, else its column's cell style.
		/// </summary>
		public GridItemStyle Resolve( UltraGridCell cell )
		{
			return cell.style ?? cell.Row.style ?? cell.Column.CellStyle;
		}

		/// <summary>
		/// Drives an export: BeginExport, then every row depth first through ProcessGridRow, then
		/// EndExport, cancelled when a row asked to stop.
		/// </summary>
		public void Export( UltraGridExporterHelper exportHelper )
		{
			exportHelper.Exporter.BeginExport( exportHelper, this.displayLayout, this.rows );
			bool completed = this.ExportRows( exportHelper, this.rows );
			exportHelper.Exporter.EndExport( exportHelper, !completed );
		}

		private bool ExportRows( UltraGridExporterHelper exportHelper, RowsCollection rows )
		{
			foreach ( UltraGridRow row in rows )
			{
				ProcessRowParams processRowParams = new ProcessRowParams();
				exportHelper.Exporter.ProcessGridRow( exportHelper, row, processRowParams );
				if ( processRowParams.TerminateExport )
					return false;
				if ( !processRowParams.SkipDescendants && !this.ExportRows( exportHelper, row.Rows ) )
					return false;
				if ( processRowParams.SkipSiblings )
					break;
			}
			return true;
		}
	}

	/// <summary>
	/// The layout of a grid.
	/// </summary>
	public class UltraGridLayout
	{
		private OwnedCollection<UltraGridBand> bands;

		internal UltraGridLayout()
		{
			this.bands = new OwnedCollection<UltraGridBand>( band => band.Layout = this );
		}

		/// <summary>
		/// The bands; band i holds the rows of hierarchy level i.
		/// </summary>
		public OwnedCollection<UltraGridBand> Bands
		{
			get { return this.bands; }
		}
	}

	/// <summary>
	/// A collection that tells each item added who owns it: the bands of a layout, the columns
	/// of a band.
	/// </summary>
	public class OwnedCollection<T> : Collection<T>
	{
		private Action<T> adopt;

		internal OwnedCollection( Action<T> adopt )
		{
			this.adopt = adopt;
		}

		protected override void InsertItem( int index, T item )
		{
			this.adopt( item );
			base.InsertItem( index, item );
		}
	}

	/// <summary>
	/// A band: the columns of one hierarchy level.
	/// </summary>
	public class UltraGridBand
	{
		private OwnedCollection<UltraGridColumn> columns;

		/// <summary>
		/// Creates a band with no columns.
		/// </summary>
		public UltraGridBand()
		{
			this.columns = new OwnedCollection<UltraGridColumn>( column => column.Band = this );
		}

		internal UltraGridLayout Layout;

		/// <summary>
		/// The columns, in order.
		/// </summary>
		public OwnedCollection<UltraGridColumn> Columns
		{
			get { return this.columns; }
		}

		/// <summary>
		/// The band's position in the layout.
		/// </summary>
		public int Index
		{
			get { return this.Layout.Bands.IndexOf( this ); }
		}

		/// <summary>
		/// Whether the band shows its column headers.
		/// </summary>
		public ShowMarginInfo ColHeadersVisible { get; set; }

		/// <summary>
		/// Whether the band shows its column footers.
		/// </summary>
		public ShowMarginInfo ColFootersVisible { get; set; }

		/// <summary>
		/// ColHeadersVisible, with NotSet resolved to Yes.
		/// </summary>
		public ShowMarginInfo ColHeadersVisibleResolved
		{
			get { return ( ShowMarginInfo.NotSet == this.ColHeadersVisible ) ? ShowMarginInfo.Yes : this.ColHeadersVisible; }
		}

		/// <summary>
		/// ColFootersVisible, with NotSet resolved to No.
		/// </summary>
		public ShowMarginInfo ColFootersVisibleResolved
		{
			get { return ( ShowMarginInfo.NotSet == this.ColFootersVisible ) ? ShowMarginInfo.No : this.ColFootersVisible; }
		}
	}

	/// <summary>
	/// A column: its texts, data type, format, value list, kind and styles.
	/// </summary>
	public class UltraGridColumn
	{
		private GridItemStyle headerStyle = new GridItemStyle();
		private GridItemStyle footerStyle = new GridItemStyle();
		private GridItemStyle cellStyle = new GridItemStyle();

		/// <summary>
		/// Creates a visible string column.
		/// </summary>
		public UltraGridColumn()
		{
			this.DataType = "System.String";
		}

		public string HeaderText { get; set; }
		public string FooterText { get; set; }

		/// <summary>
		/// The name of the values' type, assembly-qualified where it is not in mscorlib.
		/// </summary>
		public string DataType { get; set; }

		/// <summary>
		/// The .NET format string that the cells' text is made with.
		/// </summary>
		public string Format { get; set; }

		public ValueList ValueList { get; set; }
		public Unit Width { get; set; }
		public bool Hidden { get; set; }
		public ColumnType Type { get; set; }
		public string EditorControlID { get; set; }

		/// <summary>
		/// When true, a hyperlink column keeps its style's colour instead of link blue.
		/// </summary>
		public bool ChangeLinksColor { get; set; }

		public CellMultiline CellMultiline { get; set; }
		public Case Case { get; set; }

		/// <summary>
		/// The band that holds the column.
		/// </summary>
		public UltraGridBand Band { get; internal set; }

		/// <summary>
		/// The column's position in its band.
		/// </summary>
		public int Index
		{
			get { return this.Band.Columns.IndexOf( this ); }
		}

		public bool HasValueList
		{
			get { return null != this.ValueList; }
		}

		public GridItemStyle HeaderStyle
		{
			get { return this.headerStyle; }
		}

		public GridItemStyle FooterStyle
		{
			get { return this.footerStyle; }
		}

		public GridItemStyle CellStyle
		{
			get { return this.cellStyle; }
		}
	}

	/// <summary>
	/// A collection of rows of one band: the root rows, or the child rows of a row.
	/// </summary>
	public class RowsCollection : Collection<UltraGridRow>
	{
		private UltraGridLayout layout;
		private UltraGridRow parentRow;

		internal RowsCollection( UltraGridLayout layout, UltraGridRow parentRow )
		{
			this.layout = layout;
			this.parentRow = parentRow;
		}

		internal UltraGridLayout Layout
		{
			get { return ( null == this.parentRow ) ? this.layout : this.parentRow.ParentCollection.Layout; }
		}

		/// <summary>
		/// The hierarchy level of the rows.
		/// </summary>
		public int Level
		{
			get { return ( null == this.parentRow ) ? 0 : this.parentRow.Level + 1; }
		}

		/// <summary>
		/// The band of the rows: the band at their level.
		/// </summary>
		public UltraGridBand Band
		{
			get { return this.Layout.Bands[this.Level]; }
		}

		/// <summary>
		/// The footer text of the band's column at the given index.
		/// </summary>
		public string GetFooterText( int index )
		{
			return this.Band.Columns[index].FooterText;
		}

		protected override void InsertItem( int index, UltraGridRow row )
		{
			row.ParentCollection = this;
			base.InsertItem( index, row );
		}
	}

	/// <summary>
	/// A row: its cells, its style and its child rows.
	/// </summary>
	public class UltraGridRow
	{
		internal GridItemStyle style;
		internal object[] values;
		private CellsCollection cells;
		private RowsCollection rows;

		/// <summary>
		/// Creates a row with the given values, one for each column of its band, in order.
		/// </summary>
		public UltraGridRow( params object[] values )
		{
			this.values = values;
			this.cells = new CellsCollection( this );
			this.rows = new RowsCollection( null, this );
		}

		/// <summary>
		/// The collection that holds the row.
		/// </summary>
		public RowsCollection ParentCollection { get; internal set; }

		public bool Hidden { get; set; }

		public CellsCollection Cells
		{
			get { return this.cells; }
		}

		/// <summary>
		/// The child rows, of the next band.
		/// </summary>
		public RowsCollection Rows
		{
			get { return this.rows; }
		}

		public UltraGridBand Band
		{
			get { return this.ParentCollection.Band; }
		}

		public int Level
		{
			get { return this.ParentCollection.Level; }
		}

		/// <summary>
		/// The row's own style, made on first use.
		/// </summary>
		public GridItemStyle Style
		{
			get { return this.style ?? ( this.style = new GridItemStyle() ); }
		}

		public object GetCellValue( UltraGridColumn column )
		{
			return this.cells[column.Index].Value;
		}

		public string GetCellText( UltraGridColumn column )
		{
			return this.cells[column.Index].GetText();
		}
	}

	/// <summary>
	/// The cells of a row, one for each column of its band, made on first use.
	/// </summary>
	public class CellsCollection
	{
		private UltraGridRow row;
		private Dictionary<int, UltraGridCell> cells = new Dictionary<int, UltraGridCell>();

		internal CellsCollection( UltraGridRow row )
		{
			this.row = row;
		}

		public int Count
		{
			get { return this.row.Band.Columns.Count; }
		}

		public UltraGridCell this[int index]
		{
			get
			{
				UltraGridCell cell;
				if ( !this.cells.TryGetValue( index, out cell ) )
				{
					cell = new UltraGridCell( this.row, this.row.Band.Columns[index] );
					if ( null != this.row.values && index < this.row.values.Length )
						cell.Value = this.row.values[index];
					this.cells.Add( index, cell );
				}
				return cell;
			}
		}
	}

	/// <summary>
	/// A cell: its value and its own style.
	/// </summary>
	public class UltraGridCell
	{
		internal GridItemStyle style;

		internal UltraGridCell( UltraGridRow row, UltraGridColumn column )
		{
			this.Row = row;
			this.Column = column;
		}

		public UltraGridRow Row { get; private set; }
		public UltraGridColumn Column { get; private set; }
		public object Value { get; set; }

		/// <summary>
		/// The cell's own style, made on first use.
		/// </summary>
		public GridItemStyle Style
		{
			get { return this.style ?? ( this.style = new GridItemStyle() ); }
		}

		/// <summary>
		/// The text shown: the value list's display text for the value, else the value formatted
		/// with the column's Format, else the value's string.
		/// </summary>
		public string GetText()
		{
			if ( null != this.Column.ValueList )
			{
				foreach ( ValueListItem item in this.Column.ValueList.ValueListItems )
				{
					if ( object.Equals( item.DataValue, this.Value ) )
						return item.DisplayText;
				}
			}
			IFormattable formattable = this.Value as IFormattable;
			if ( null != formattable && !string.IsNullOrEmpty( this.Column.Format ) )
				return formattable.ToString( this.Column.Format, CultureInfo.CurrentCulture );
			return ( null == this.Value ) ? string.Empty : this.Value.ToString();
		}
	}

	/// <summary>
	/// The values that a column's cells may take, each with its display text.
	/// </summary>
	public class ValueList
	{
		private Collection<ValueListItem> valueListItems = new Collection<ValueListItem>();

		public Collection<ValueListItem> ValueListItems
		{
			get { return this.valueListItems; }
		}
	}

	/// <summary>
	/// A value and its display text.
	/// </summary>
	public class ValueListItem
	{
		public object DataValue { get; set; }
		public string DisplayText { get; set; }
	}

	/// <summary>
	/// The style of a grid item, with the alignments of its text.
	/// </summary>
	public class GridItemStyle : Infragistics.WebUI.Shared.Style
	{
		public HorizontalAlign HorizontalAlign { get; set; }
		public VerticalAlign VerticalAlign { get; set; }
	}

	public enum ColumnType
	{
		NotSet, CheckBox, DropDownList, HyperLink, Button, Custom
	}

	public enum CellMultiline
	{
		NotSet, No, Yes
	}

	public enum Case
	{
		NotSet, LowerCase, UpperCase
	}

	public enum ShowMarginInfo
	{
		NotSet, No, Yes
	}

	/// <summary>
	/// Which of a column's styles is resolved.
	/// </summary>
	public enum StyleContext
	{
		CellAppearance, Header, Footer
	}
}
