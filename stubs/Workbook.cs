// Stand-in for the outside Excel object model that the exporter writes into: workbooks, worksheets,
// rows, columns and cells with their formats, held in memory and written out by BIFF8Writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Infragistics.Excel
{
	/// <summary>
	/// A workbook: its worksheets and the formats and fonts made for its cells.
	/// </summary>
	public class Workbook
	{
		private WorksheetCollection worksheets;

		/// <summary>
		/// Creates an empty workbook.
		/// </summary>
		public Workbook()
		{
			this.worksheets = new WorksheetCollection( this );
		}

		/// <summary>
		/// The worksheets, in the order they were added.
		/// </summary>
		public WorksheetCollection Worksheets
		{
			get { return this.worksheets; }
		}

		/// <summary>
		/// The active worksheet: the first one added, null while there is none.
		/// </summary>
		public Worksheet ActiveWorksheet { get; set; }

		/// <summary>
		/// Creates a cell format that belongs to no cell.
		/// </summary>
		public IWorksheetCellFormat CreateNewWorksheetCellFormat()
		{
			return new WorksheetCellFormat();
		}

		/// <summary>
		/// Creates a font that belongs to no format.
		/// </summary>
		public IWorkbookFont CreateNewWorkbookFont()
		{
			return new WorkbookFont();
		}
	}

	/// <summary>
	/// The worksheets of a workbook.
	/// </summary>
	public class WorksheetCollection : ReadOnlyCollection<Worksheet>
	{
		private Workbook workbook;

		internal WorksheetCollection( Workbook workbook ) : base( new List<Worksheet>() )
		{
			this.workbook = workbook;
		}

		/// <summary>
		/// Adds a worksheet with the given name; the first one added becomes the active worksheet.
		/// </summary>
		public Worksheet Add( string name )
		{
			Worksheet worksheet = new Worksheet( name, this.workbook );
			this.Items.Add( worksheet );
			if ( null == this.workbook.ActiveWorksheet )
				this.workbook.ActiveWorksheet = worksheet;
			return worksheet;
		}
	}

	/// <summary>
	/// A worksheet: its rows and columns, each made when it is first used.
	/// </summary>
	public class Worksheet
	{
		internal Worksheet( string name, Workbook workbook )
		{
			this.Name = name;
			this.Workbook = workbook;
			this.Rows = new WorksheetItems<WorksheetRow>();
			this.Columns = new WorksheetItems<WorksheetColumn>();
		}

		/// <summary>
		/// The worksheet's name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The workbook that holds the worksheet.
		/// </summary>
		public Workbook Workbook { get; private set; }

		/// <summary>
		/// The rows, by zero-based index.
		/// </summary>
		public WorksheetItems<WorksheetRow> Rows { get; private set; }

		/// <summary>
		/// The columns, by zero-based index.
		/// </summary>
		public WorksheetItems<WorksheetColumn> Columns { get; private set; }
	}

	/// <summary>
	/// Rows, columns or cells by zero-based index, each made when it is first asked for and
	/// enumerated in index order.
	/// </summary>
	public class WorksheetItems<T> : IEnumerable<KeyValuePair<int, T>> where T : new()
	{
		private SortedDictionary<int, T> items = new SortedDictionary<int, T>();

		/// <summary>
		/// The item at the given index, made on first use.
		/// </summary>
		public T this[int index]
		{
			get
			{
				T item;
				if ( !this.items.TryGetValue( index, out item ) )
				{
					item = new T();
					this.items.Add( index, item );
				}
				return item;
			}
		}

		/// <summary>
		/// The items made so far, in index order.
		/// </summary>
		public IEnumerator<KeyValuePair<int, T>> GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}

	/// <summary>
	/// A worksheet row.
	/// </summary>
	public class WorksheetRow
	{
		/// <summary>
		/// Creates a visible row of the default height.
		/// </summary>
		public WorksheetRow()
		{
			this.Height = -1;
			this.Expanded = true;
			this.Cells = new WorksheetItems<WorksheetCell>();
		}

		/// <summary>
		/// The height in twentieths of a point; -1 for the default height.
		/// </summary>
		public int Height { get; set; }

		/// <summary>
		/// False when the row is collapsed into its outline group and so hidden.
		/// </summary>
		public bool Expanded { get; set; }

		/// <summary>
		/// The row's outline level, 0 for none.
		/// </summary>
		public int OutlineLevel { get; set; }

		/// <summary>
		/// The cells, by zero-based column index.
		/// </summary>
		public WorksheetItems<WorksheetCell> Cells { get; private set; }
	}

	/// <summary>
	/// A worksheet column.
	/// </summary>
	public class WorksheetColumn
	{
		/// <summary>
		/// Creates a column of the default width.
		/// </summary>
		public WorksheetColumn()
		{
			this.Width = -1;
		}

		/// <summary>
		/// The width in 1/256 of a character; -1 for the default width.
		/// </summary>
		public int Width { get; set; }
	}

	/// <summary>
	/// A worksheet cell: its value and its own format.
	/// </summary>
	public class WorksheetCell
	{
		private IWorksheetCellFormat cellFormat = new WorksheetCellFormat();

		/// <summary>
		/// The cell's value, null for an empty cell.
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// The cell's format.
		/// </summary>
		public IWorksheetCellFormat CellFormat
		{
			get { return this.cellFormat; }
		}

		/// <summary>
		/// Tells whether a value of the given type can be held in a cell: strings, booleans,
		/// DateTime and the numeric types.
		/// </summary>
		public static bool IsCellTypeSupported( Type type )
		{
			switch ( Type.GetTypeCode( type ) )
			{
				case TypeCode.String:
				case TypeCode.Boolean:
				case TypeCode.DateTime:
				case TypeCode.Byte:
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return !type.IsEnum;
				default:
					return false;
			}
		}
	}

	/// <summary>
	/// The format of a cell: fill, borders, font, alignments and number format.
	/// </summary>
	public interface IWorksheetCellFormat
	{
		Color FillPatternForegroundColor { get; set; }
		FillPatternStyle FillPattern { get; set; }
		Color LeftBorderColor { get; set; }
		Color RightBorderColor { get; set; }
		Color TopBorderColor { get; set; }
		Color BottomBorderColor { get; set; }
		CellBorderLineStyle LeftBorderStyle { get; set; }
		CellBorderLineStyle RightBorderStyle { get; set; }
		CellBorderLineStyle TopBorderStyle { get; set; }
		CellBorderLineStyle BottomBorderStyle { get; set; }
		IWorkbookFont Font { get; }
		HorizontalCellAlignment Alignment { get; set; }
		VerticalCellAlignment VerticalAlignment { get; set; }
		string FormatString { get; set; }

		/// <summary>
		/// Copies every setting of the given format, its font included, onto this one.
		/// </summary>
		void SetFormatting( IWorksheetCellFormat source );
	}

	/// <summary>
	/// A font: name, height in twentieths of a point, colour and styles.
	/// </summary>
	public interface IWorkbookFont
	{
		string Name { get; set; }
		int Height { get; set; }
		Color Color { get; set; }
		ExcelDefaultableBoolean Bold { get; set; }
		ExcelDefaultableBoolean Italic { get; set; }
		ExcelDefaultableBoolean Strikeout { get; set; }
		FontUnderlineStyle UnderlineStyle { get; set; }

		/// <summary>
		/// Copies every setting of the given font onto this one.
		/// </summary>
		void SetFontFormatting( IWorkbookFont source );
	}

	internal class WorksheetCellFormat : IWorksheetCellFormat
	{
		private IWorkbookFont font = new WorkbookFont();

		public Color FillPatternForegroundColor { get; set; }
		public FillPatternStyle FillPattern { get; set; }
		public Color LeftBorderColor { get; set; }
		public Color RightBorderColor { get; set; }
		public Color TopBorderColor { get; set; }
		public Color BottomBorderColor { get; set; }
		public CellBorderLineStyle LeftBorderStyle { get; set; }
		public CellBorderLineStyle RightBorderStyle { get; set; }
		public CellBorderLineStyle TopBorderStyle { get; set; }
		public CellBorderLineStyle BottomBorderStyle { get; set; }
		public HorizontalCellAlignment Alignment { get; set; }
		public VerticalCellAlignment VerticalAlignment { get; set; }
		public string FormatString { get; set; }

		public IWorkbookFont Font
		{
			get { return this.font; }
		}

		public void SetFormatting( IWorksheetCellFormat source )
		{
			this.FillPatternForegroundColor = source.FillPatternForegroundColor;
			this.FillPattern = source.FillPattern;
			this.LeftBorderColor = source.LeftBorderColor;
			this.RightBorderColor = source.RightBorderColor;
			this.TopBorderColor = source.TopBorderColor;
			this.BottomBorderColor = source.BottomBorderColor;
			this.LeftBorderStyle = source.LeftBorderStyle;
			this.RightBorderStyle = source.RightBorderStyle;
			this.TopBorderStyle = source.TopBorderStyle;
			this.BottomBorderStyle = source.BottomBorderStyle;
			this.Alignment = source.Alignment;
			this.VerticalAlignment = source.VerticalAlignment;
			this.FormatString = source.FormatString;
			this.font.SetFontFormatting( source.Font );
		}
	}

	internal class WorkbookFont : IWorkbookFont
	{
		public string Name { get; set; }
		public int Height { get; set; }
		public Color Color { get; set; }
		public ExcelDefaultableBoolean Bold { get; set; }
		public ExcelDefaultableBoolean Italic { get; set; }
		public ExcelDefaultableBoolean Strikeout { get; set; }
		public FontUnderlineStyle UnderlineStyle { get; set; }

		public void SetFontFormatting( IWorkbookFont source )
		{
			this.Name = source.Name;
			this.Height = source.Height;
			this.Color = source.Color;
			this.Bold = source.Bold;
			this.Italic = source.Italic;
			this.Strikeout = source.Strikeout;
			this.UnderlineStyle = source.UnderlineStyle;
		}
	}

	/// <summary>
	/// The line of a cell border.
	/// </summary>
	public enum CellBorderLineStyle
	{
		Default, None, Thin, Medium, Dashed, Dotted, Thick, Double, Hair, MediumDashed
	}

	/// <summary>
	/// The fill of a cell.
	/// </summary>
	public enum FillPatternStyle
	{
		Default, None, Solid
	}

	/// <summary>
	/// A setting that is on, off or left to its default.
	/// </summary>
	public enum ExcelDefaultableBoolean
	{
		Default, True, False
	}

	/// <summary>
	/// The underline of a font.
	/// </summary>
	public enum FontUnderlineStyle
	{
		Default, None, Single
	}

	/// <summary>
	/// The horizontal alignment of a cell's text.
	/// </summary>
	public enum HorizontalCellAlignment
	{
		Default, General, Left, Center, Right, Justify
	}

	/// <summary>
	/// The vertical alignment of a cell's text.
	/// </summary>
	public enum VerticalCellAlignment
	{
		Default, Top, Center, Bottom
	}
}
