namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// Creates the export cell of a column.
	/// </summary>
	internal interface IExportCellFactory
	{
		ExportCell CreateExportCell( ColumnDesc desc );
	}

	/// <summary>
	/// Describes the columns at the cursor's current indent level.
	/// </summary>
	internal interface IDescribeColumnSet
	{
		ExportCursor Cursor
		{
			get;
			set;
		}

		ColumnDesc CurrentColumn
		{
			get;
		}

		int Count
		{
			get;
		}
	}
}
