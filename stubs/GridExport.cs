// Stand-in for the outside grid's export plumbing: the helper that carries an export's state
// between the grid and the exporter, the per-row parameters, and the exporter's interface.
using System.Collections;
using System.Drawing;
using Infragistics.Excel;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The three steps through which the grid drives an export.
	/// </summary>
	public interface IGenerateGridExportEvents
	{
		void BeginExport( UltraGridExporterHelper exportHelper, UltraGridLayout exportLayout, RowsCollection rows );

		void ProcessGridRow( UltraGridExporterHelper exportHelper, UltraGridRow row, ProcessRowParams processRowParams );

		void EndExport( UltraGridExporterHelper exportHelper, bool cancelled );
	}

	/// <summary>
	/// What the exporter asks of the grid after a row: skip its children, its further siblings,
	/// or stop.
	/// </summary>
	public class ProcessRowParams
	{
		public bool SkipDescendants;
		public bool SkipSiblings;
		public bool TerminateExport;
	}

	/// <summary>
	/// The state of one export, shared by the grid and the exporter.
	/// </summary>
	public class UltraGridExporterHelper
	{
		/// <summary>
		/// The position being written: X the column, Y the row.
		/// </summary>
		public Point currentPos;

		/// <summary>
		/// For each hierarchy level, whether the current row asked to skip its further siblings.
		/// </summary>
		public BitArray skipSiblings;

		/// <summary>
		/// The Excel number format of each column, once asked for.
		/// </summary>
		public Hashtable columnExcelFormats;

		/// <summary>
		/// The band of the last row exported.
		/// </summary>
		public UltraGridBand lastBand;

		/// <summary>
		/// Creates the state of an export into the worksheet at the given start.
		/// </summary>
		public UltraGridExporterHelper( IGenerateGridExportEvents exporter, Worksheet worksheet, int startRow, int startColumn )
		{
			this.Exporter = exporter;
			this.CurrentWorksheet = worksheet;
			this.currentPos = new Point( startColumn, startRow );
		}

		/// <summary>
		/// The exporter that the grid drives.
		/// </summary>
		public IGenerateGridExportEvents Exporter { get; private set; }

		/// <summary>
		/// The worksheet being written.
		/// </summary>
		public Worksheet CurrentWorksheet { get; set; }

		/// <summary>
		/// The hierarchy level of the row being exported.
		/// </summary>
		public int HierarchyLevel { get; set; }
	}
}
