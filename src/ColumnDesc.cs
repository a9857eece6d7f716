using System;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// An structure type used by GatherColumnInfo to retain a particular
	/// column's style sheet information for use during our export
	/// process.  This information can be swapped in/out during the
	/// export as needed.
	/// </summary>
	internal class ColumnDesc
	{
		public ColumnDesc(IResolveStyles resolver, UltraGridColumn src)
		{
			Resolver = resolver;
			MultiLine = src.CellMultiline;
			Case = src.Case;

			CellStyle = null;
			// The shared resolver's context is switched before each Resolve, so header and footer
			// styles come from the same column.
			resolver.Context = StyleContext.Header;
			HeaderStyle = Resolver.Resolve(src);
			HeaderText = src.HeaderText;

			resolver.Context = StyleContext.Footer;
			FooterStyle = Resolver.Resolve(src);
			FooterText = src.FooterText;

			// DataType is built from the column's data type string.
			DataType = ColumnDataType.FromString(src.DataType);
			Format = src.Format;
			HasValueList = src.HasValueList;
			ValueList = src.ValueList;
			// Width and Index are copied from the grid column here; Width is later overwritten by
			// ExportCell with the measured width.
			Width = src.Width;
			Index = src.Index;
			Hidden = src.Hidden;
			Key = src;
		}

		/// <summary>
		/// Constant value used when query the width of a column.
		/// </summary>
		public const int DEFAULT_WIDTH = 16;

		/// <summary>
		/// A reference to the column manager that created this descriptor
		/// </summary>
		public ColumnSet Container;

		/// <summary>
		/// The Column Header Text
		/// </summary>
		public string HeaderText;

		/// <summary>
		/// The Column Footer Text
		/// </summary>
		public string FooterText;

		/// <summary>
		/// The hidden state of the column
		/// </summary>
		public bool Hidden;

		/// <summary>
		/// The Data Type of the Column
		/// </summary>
		public System.Type DataType;

		/// <summary>
		/// The Width of the Column
		/// </summary>
		public System.Web.UI.WebControls.Unit Width;

		/// <summary>
		/// The Column's Index
		/// </summary>
		public int Index;

		/// <summary>
		/// Cell Mulitline property
		/// </summary>
		public CellMultiline MultiLine;

		/// <summary>
		/// The Case of the Cell
		/// </summary>
		public Case Case;

		/// <summary>
		///  The style to use for the cell
		/// </summary>
		public GridItemStyle CellStyle;
		
		/// <summary>
		///  The style to use for the header
		/// </summary>
		public GridItemStyle HeaderStyle;

		/// <summary>
		///  The style to use for the footer
		/// </summary>
		public GridItemStyle FooterStyle;

		/// <summary>
		/// The format string for the cell
		/// </summary>
		public string Format;

		/// <summary>
		/// Is there a  ValueList?
		/// </summary>
		public bool HasValueList;

		/// <summary>
		/// The ValueList 
		/// </summary>
		public ValueList ValueList;

		/// <summary>
		/// The Resolver used to resolve the importance of styles
		/// </summary>
		public IResolveStyles Resolver;

		/// <summary>
		/// The backing UltraWebGrid Column
		/// </summary>
		public UltraGridColumn Key;

		/// <summary>
		/// Retrieves the next higher column
		/// </summary>
		public ColumnDesc NextHigher
		{
			get
			{
				ColumnDesc returnValue = null;

				ColumnSet higher = Container.Higher;
				if (higher != null)
				{
					// The lookup uses this column's position in the sheet, that is its position in
					// this set shifted by this set's depth, so the matching column above is the one
					// in the same sheet column.
					returnValue = higher[new ColumnSet.ColumnIndex(Container.IndexOf(this) + Container.Depth)];
				}

				return returnValue;
			}
		}

		/// <summary>
		/// Returns the maximum column width for this column looking up the tree
		/// </summary>
		public int MaxWidth
		{
			get
			{
				ColumnDesc next = this.NextHigher;
				// The width is rounded to whole units before comparing.
				int maxWidth = (int)(Math.Round(this.Width.Value));

				if (null != next)
				{
					// Recurses to the top band, so the result is the largest width along the chain
					// of higher sets.
					maxWidth = Math.Max(maxWidth , next.MaxWidth);
				}

				return maxWidth;
			}
		}
	}
}
