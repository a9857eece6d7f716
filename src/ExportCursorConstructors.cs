using System.Collections;
using System.Drawing;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// The constructors of the export cursor.
	/// </summary>
	internal partial class ExportCursor
	{
		/// <summary>
		/// Creates a cursor at the given row and column, at outline level 0.
		/// </summary>
		/// <param name="row">The zero-based starting row</param>
		/// <param name="column">The zero-based starting column</param>
		public ExportCursor( int row, int column ) : this( row, column, 0 )
		{
		}

		/// <summary>
		/// Creates a cursor at the given row, column and outline level.
		/// </summary>
		/// <param name="row">The zero-based starting row</param>
		/// <param name="column">The zero-based starting column</param>
		/// <param name="outlineLevel">The starting outline level</param>
		public ExportCursor( int row, int column, int outlineLevel )
		{
			this.origin = new Point( column, row );
			this.current = this.origin;
			this.startX = column;
			this.startY = row;
			this.outlineLevel = outlineLevel;
			this.scope = new Stack();
		}
	}
}
