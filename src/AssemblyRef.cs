namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// Class used to reference our Assembly
	/// </summary>
	internal class AssemblyRef
	{
		/// <summary>
		/// The base Assembly FileName
		/// </summary>
		public const string AssemblyFileName = "Infragistics.WebUI.UltraWebGrid.ExcelExporter.v3";

		/// <summary>
		/// The base resource name
		/// </summary>
		public const string BaseResourceName = "Infragistics.WebUI.UltraWebGrid.ExcelExporter.Strings";

		/// <summary>
		/// Creates a new AssemblyRef instance
		/// </summary>
		public AssemblyRef()
		{

		}
	}
}
