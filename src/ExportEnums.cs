namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// How the exported workbook is delivered.
	/// </summary>
	public enum ExportMode
	{
		/// <summary>
		/// Sent to the browser as a file attachment.
		/// </summary>
		Download,

		/// <summary>
		/// Sent to the browser to be shown inline.
		/// </summary>
		InBrowser,

		/// <summary>
		/// Only returned to the caller; nothing is sent to the browser.
		/// </summary>
		API,
	}

	/// <summary>
	/// The kind of header being exported.
	/// </summary>
	public enum HeaderTypes
	{
		/// <summary>
		/// A row of column headers.
		/// </summary>
		ColumnHeader,

		/// <summary>
		/// A band header.
		/// </summary>
		BandHeader,
	}
}
