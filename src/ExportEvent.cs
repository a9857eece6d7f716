namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// The slots of the exporter's event table, in the order of its entries.
	/// </summary>
	internal enum ExportEvent
	{
		BeginExport = 0,
		InitializeRow,
		InitializeColumn,
		RowExporting,
		RowExported,
		SummaryRowExporting,
		SummaryRowExported,
		HeaderRowExporting,
		HeaderRowExported,
		CellExporting,
		CellExported,
		HeaderCellExporting,
		HeaderCellExported,
		SummaryCellExporting,
		SummaryCellExported,
		EndExport = 15,
	}
}
