using System;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// Fires one of the exporter's events; returns false when the item is to be left out.
	/// </summary>
	internal delegate bool FireExportEvent( EventArgs e );

	/// <summary>
	/// Handles the cursor's IndentChanged event.
	/// </summary>
	internal delegate void IndentChangedEventHandler( object sender, IndentChangedEventArgs e );

	/// <summary>
	/// Handles the exporter's BeginExport event.
	/// </summary>
	public delegate void BeginExportEventHandler( object sender, BeginExportEventArgs e );

	/// <summary>
	/// Handles the exporter's InitializeRow event.
	/// </summary>
	public delegate void InitializeRowEventHandler( object sender, ExcelExportInitializeRowEventArgs e );

	/// <summary>
	/// Handles the exporter's InitializeColumn event.
	/// </summary>
	public delegate void InitializeColumnEventHandler( object sender, InitializeColumnEventArgs e );

	/// <summary>
	/// Handles the exporter's RowExporting event.
	/// </summary>
	public delegate void RowExportingEventHandler( object sender, RowExportingEventArgs e );

	/// <summary>
	/// Handles the exporter's RowExported event.
	/// </summary>
	public delegate void RowExportedEventHandler( object sender, RowExportedEventArgs e );

	/// <summary>
	/// Handles the exporter's SummaryRowExporting event.
	/// </summary>
	public delegate void SummaryRowExportingEventHandler( object sender, SummaryRowExportingEventArgs e );

	/// <summary>
	/// Handles the exporter's SummaryRowExported event.
	/// </summary>
	public delegate void SummaryRowExportedEventHandler( object sender, SummaryRowExportedEventArgs e );

	/// <summary>
	/// Handles the exporter's HeaderRowExporting event.
	/// </summary>
	public delegate void HeaderRowExportingEventHandler( object sender, HeaderRowExportingEventArgs e );

	/// <summary>
	/// Handles the exporter's HeaderRowExported event.
	/// </summary>
	public delegate void HeaderRowExportedEventHandler( object sender, HeaderRowExportedEventArgs e );

	/// <summary>
	/// Handles the exporter's CellExporting event.
	/// </summary>
	public delegate void CellExportingEventHandler( object sender, CellExportingEventArgs e );

	/// <summary>
	/// Handles the exporter's CellExported event.
	/// </summary>
	public delegate void CellExportedEventHandler( object sender, CellExportedEventArgs e );

	/// <summary>
	/// Handles the exporter's HeaderCellExporting event.
	/// </summary>
	public delegate void HeaderCellExportingEventHandler( object sender, HeaderCellExportingEventArgs e );

	/// <summary>
	/// Handles the exporter's HeaderCellExported event.
	/// </summary>
	public delegate void HeaderCellExportedEventHandler( object sender, HeaderCellExportedEventArgs e );

	/// <summary>
	/// Handles the exporter's SummaryCellExporting event.
	/// </summary>
	public delegate void SummaryCellExportingEventHandler( object sender, SummaryCellExportingEventArgs e );

	/// <summary>
	/// Handles the exporter's SummaryCellExported event.
	/// </summary>
	public delegate void SummaryCellExportedEventHandler( object sender, SummaryCellExportedEventArgs e );

	/// <summary>
	/// Handles the exporter's EndExport event.
	/// </summary>
	public delegate void EndExportEventHandler( object sender, EndExportEventArgs e );
}
