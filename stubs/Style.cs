// Stand-in for the outside base style of the grid's styles: a web style with per-side borders.
using System.Drawing;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.Shared
{
	/// <summary>
	/// A web style that also holds the colour and width of each border side.
	/// </summary>
	public class Style : System.Web.UI.WebControls.Style
	{
		private BorderDetails borderDetails = new BorderDetails();

		/// <summary>
		/// The per-side border settings.
		/// </summary>
		public BorderDetails BorderDetails
		{
			get { return this.borderDetails; }
		}
	}

	/// <summary>
	/// The colour and width of each border side; Color.Empty and Unit.Empty where unset.
	/// </summary>
	public class BorderDetails
	{
		public Color ColorTop { get; set; }
		public Color ColorLeft { get; set; }
		public Color ColorBottom { get; set; }
		public Color ColorRight { get; set; }
		public Unit WidthTop { get; set; }
		public Unit WidthLeft { get; set; }
		public Unit WidthBottom { get; set; }
		public Unit WidthRight { get; set; }
	}
}
