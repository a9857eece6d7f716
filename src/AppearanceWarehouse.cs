using System.Drawing;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// The appearance of one cell, gathered from its style before it is turned into a cell
	/// format. A width of -1 in BorderWidth means that the per-side widths apply.
	/// </summary>
	internal struct AppearanceWarehouse
	{
		public Color BackColor;
		public Color ForeColor;

		public Color BorderColor;
		public Color TopBorderColor;
		public Color LeftBorderColor;
		public Color BottomBorderColor;
		public Color RightBorderColor;

		public int BorderWidth;
		public int TopBorderWidth;
		public int LeftBorderWidth;
		public int BottomBorderWidth;
		public int RightBorderWidth;

		public BorderStyle BorderStyle;

		public FontInfo FontData;

		public HorizontalAlign TextHAlign;
		public VerticalAlign TextVAlign;
	}
}
