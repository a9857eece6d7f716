// Stand-in for the outside .xls (BIFF8) writer of the Excel object model; it hands the work on
// to the NPOI package.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Infragistics.Excel
{
	/// <summary>
	/// Writes a workbook as an .xls file.
	/// </summary>
	public class BIFF8Writer
	{
		/// <summary>
		/// The widest column that .xls allows: 255 characters.
		/// </summary>
		private const int MaxColumnWidth = 255 * 256;

		private HSSFWorkbook book = new HSSFWorkbook();
		private Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
		private Dictionary<string, IFont> fonts = new Dictionary<string, IFont>();

		private BIFF8Writer()
		{
		}

		/// <summary>
		/// Writes the workbook into a new file, or over an existing one.
		/// </summary>
		public static void WriteWorkbookToFile( Workbook workbook, string fileName )
		{
			using ( FileStream file = File.Create( fileName ) )
			{
				WriteWorkbookToStream( workbook, file );
			}
		}

		/// <summary>
		/// Writes the workbook into the stream, which is left open.
		/// </summary>
		public static void WriteWorkbookToStream( Workbook workbook, Stream stream )
		{
			BIFF8Writer writer = new BIFF8Writer();
			foreach ( Worksheet worksheet in workbook.Worksheets )
				writer.WriteWorksheet( worksheet );
			writer.book.Write( stream );
		}

		private void WriteWorksheet( Worksheet worksheet )
		{
			ISheet sheet = this.book.CreateSheet( worksheet.Name );
			foreach ( KeyValuePair<int, WorksheetRow> rowItem in worksheet.Rows )
			{
				WorksheetRow row = rowItem.Value;
				IRow target = sheet.CreateRow( rowItem.Key );
				if ( row.Height >= 0 )
					target.Height = (short)row.Height;
				foreach ( KeyValuePair<int, WorksheetCell> cellItem in row.Cells )
					this.WriteCell( target.CreateCell( cellItem.Key ), cellItem.Value );
			}
			foreach ( KeyValuePair<int, WorksheetColumn> column in worksheet.Columns )
			{
				if ( column.Value.Width >= 0 )
					sheet.SetColumnWidth( column.Key, Math.Min( column.Value.Width, MaxColumnWidth ) );
			}
			this.WriteOutline( sheet, worksheet );
		}

		/// <summary>
		/// Groups each run of rows at level k or deeper once for every k, which gives each row its
		/// outline level; rows that are not expanded are hidden.
		/// </summary>
		private void WriteOutline( ISheet sheet, Worksheet worksheet )
		{
			for ( int level = 1; level <= 7; level++ )
			{
				int first = -1, last = -1;
				foreach ( KeyValuePair<int, WorksheetRow> rowItem in worksheet.Rows )
				{
					if ( rowItem.Value.OutlineLevel >= level && first >= 0 && rowItem.Key == last + 1 )
					{
						last = rowItem.Key;
						continue;
					}
					if ( first >= 0 )
						sheet.GroupRow( first, last );
					first = last = ( rowItem.Value.OutlineLevel >= level ) ? rowItem.Key : -1;
				}
				if ( first >= 0 )
					sheet.GroupRow( first, last );
			}
			foreach ( KeyValuePair<int, WorksheetRow> rowItem in worksheet.Rows )
				sheet.GetRow( rowItem.Key ).ZeroHeight = !rowItem.Value.Expanded;
		}

		private void WriteCell( ICell target, WorksheetCell cell )
		{
			object value = cell.Value;
			string formatString = cell.CellFormat.FormatString;
			if ( value is string )
				target.SetCellValue( (string)value );
			else if ( value is bool )
				target.SetCellValue( (bool)value );
			else if ( value is DateTime )
			{
				target.SetCellValue( (DateTime)value );
				if ( string.IsNullOrEmpty( formatString ) )
					formatString = "m/d/yy";
			}
			else if ( null != value && WorksheetCell.IsCellTypeSupported( value.GetType() ) )
				target.SetCellValue( Convert.ToDouble( value ) );
			else if ( null != value )
				target.SetCellValue( value.ToString() );
			target.CellStyle = this.GetStyle( cell.CellFormat, formatString );
		}

		/// <summary>
		/// One cell style for each distinct format: .xls holds only about 4000 of them.
		/// </summary>
		private ICellStyle GetStyle( IWorksheetCellFormat format, string formatString )
		{
			string key = string.Join( "|", new object[] { format.FillPatternForegroundColor, format.FillPattern,
				format.LeftBorderColor, format.RightBorderColor, format.TopBorderColor, format.BottomBorderColor,
				format.LeftBorderStyle, format.RightBorderStyle, format.TopBorderStyle, format.BottomBorderStyle,
				format.Alignment, format.VerticalAlignment, formatString, FontKey( format.Font ) } );
			ICellStyle style;
			if ( this.styles.TryGetValue( key, out style ) )
				return style;

			style = this.book.CreateCellStyle();
			if ( FillPatternStyle.Solid == format.FillPattern )
			{
				style.FillPattern = FillPattern.SolidForeground;
				style.FillForegroundColor = this.ColorIndex( format.FillPatternForegroundColor, style.FillForegroundColor );
			}
			style.BorderLeft = BorderOf( format.LeftBorderStyle );
			style.BorderRight = BorderOf( format.RightBorderStyle );
			style.BorderTop = BorderOf( format.TopBorderStyle );
			style.BorderBottom = BorderOf( format.BottomBorderStyle );
			style.LeftBorderColor = this.ColorIndex( format.LeftBorderColor, style.LeftBorderColor );
			style.RightBorderColor = this.ColorIndex( format.RightBorderColor, style.RightBorderColor );
			style.TopBorderColor = this.ColorIndex( format.TopBorderColor, style.TopBorderColor );
			style.BottomBorderColor = this.ColorIndex( format.BottomBorderColor, style.BottomBorderColor );
			if ( HorizontalCellAlignment.Default != format.Alignment )
				style.Alignment = (HorizontalAlignment)Enum.Parse( typeof(HorizontalAlignment), format.Alignment.ToString() );
			if ( VerticalCellAlignment.Default != format.VerticalAlignment )
				style.VerticalAlignment = (VerticalAlignment)Enum.Parse( typeof(VerticalAlignment), format.VerticalAlignment.ToString() );
			if ( !string.IsNullOrEmpty( formatString ) )
				style.DataFormat = this.book.CreateDataFormat().GetFormat( formatString );
			style.SetFont( this.GetFont( format.Font ) );

			this.styles.Add( key, style );
			return style;
		}

		private static string FontKey( IWorkbookFont font )
		{
			return string.Join( ",", new object[] { font.Name, font.Height, font.Color, font.Bold, font.Italic, font.Strikeout, font.UnderlineStyle } );
		}

		private IFont GetFont( IWorkbookFont source )
		{
			string key = FontKey( source );
			IFont font;
			if ( this.fonts.TryGetValue( key, out font ) )
				return font;

			font = this.book.CreateFont();
			if ( !string.IsNullOrEmpty( source.Name ) )
				font.FontName = source.Name;
			if ( source.Height > 0 )
				font.FontHeight = source.Height;
			font.Color = this.ColorIndex( source.Color, font.Color );
			font.IsBold = ExcelDefaultableBoolean.True == source.Bold;
			font.IsItalic = ExcelDefaultableBoolean.True == source.Italic;
			font.IsStrikeout = ExcelDefaultableBoolean.True == source.Strikeout;
			if ( FontUnderlineStyle.Single == source.UnderlineStyle )
				font.Underline = FontUnderlineType.Single;

			this.fonts.Add( key, font );
			return font;
		}

		private static BorderStyle BorderOf( CellBorderLineStyle style )
		{
			return ( CellBorderLineStyle.Default == style ) ? BorderStyle.None : (BorderStyle)Enum.Parse( typeof(BorderStyle), style.ToString() );
		}

		/// <summary>
		/// The index of the palette colour nearest to the given one; an empty colour keeps the
		/// index given.
		/// </summary>
		private short ColorIndex( Color color, short otherwise )
		{
			if ( color.IsEmpty )
				return otherwise;
			return this.book.GetCustomPalette().FindSimilarColor( color.R, color.G, color.B ).Indexed;
		}
	}
}
