using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{	
	/// <summary>
	/// An internal appearance resolver for grid rows
	/// </summary>
	internal class AppearanceResolver
	{
		/// <summary>
		/// Creates a new AppearanceResolver
		/// </summary>
		public AppearanceResolver()
		{
		}

		/// <summary>
		/// Resolves the appearance for the specified Row
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public AppearanceWarehouse Resolve(UltraGridRow row)
		{
			// Build the appearance
			AppearanceWarehouse apData = new AppearanceWarehouse();
			// Only the back colour is carried over from the row style; every other appearance
			// field keeps the default of a new AppearanceWarehouse.
			apData.BackColor = row.Style.BackColor;
			return apData;
		}	
	}
}
