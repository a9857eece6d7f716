using System;
using System.Collections;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// Manages the mapping between each band level and its column descriptions
	/// </summary>
	internal class ColumnManager : IDescribeColumnSet
	{
		/// <summary>
		/// The columnInfo property
		/// </summary>
		private Hashtable columnInfo;

		/// <summary>
		/// The fnIndentChanged attribute
		/// </summary>
		private IndentChangedEventHandler fnIndentChanged;

		/// <summary>
		/// The mCursor attribute
		/// </summary>
		private ExportCursor mCursor;

		/// <summary>
		/// The column set of the current indent level
		/// </summary>
		private ColumnSet currentColumns;

		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnManager"/> class.
		/// </summary>
		/// 
		/// <param name="exportLayout"></param>
		/// <param name="resolver"></param>
		/// <param name="cursor"></param>
		public ColumnManager(UltraGridLayout exportLayout, IResolveStyles resolver, ExportCursor cursor)
		{
			fnIndentChanged = new IndentChangedEventHandler(ChangeColumnContext);
			Cursor = cursor;
			this.columnInfo = new Hashtable();

			GatherColumnInfo(exportLayout, resolver);
			// Band index 0 is looked up first; if that band has no visible columns this is null.
			this.currentColumns = this.columnInfo[0] as ColumnSet;
		}

		/// <summary>
		/// This method accepts an instance of an UltraWebGrid (derived from Control) and retrieve each of the
		/// Column Styles and store out their descriptions for use during the export process to Excel.
		/// </summary>
		/// 
		/// 
		/// <param name="exportLayout">A valid instance of an UltraWebGrid Layout</param>
		protected virtual void GatherColumnInfo(UltraGridLayout exportLayout, IResolveStyles resolver)
		{
			ColumnSet columnSet = null;

			for (int i = 0; i < exportLayout.Bands.Count; i++)
			{
				ColumnSet lastSet = columnSet;
				UltraGridBand band = exportLayout.Bands[i];
				int bandsColumnCount = band.Columns.Count;
				// Each band is nested under the previous one, so band i has depth i and columns
				// shift right one per level.
				columnSet = new ColumnSet(lastSet, bandsColumnCount);

				if (lastSet != null)
				{
					lastSet.Lower = columnSet;
				}

				for (int j = 0; j < bandsColumnCount; j++)
				{
					// Hidden columns are left out, so positions in a set count visible columns
					// only.
					if (!band.Columns[j].Hidden)
					{
						columnSet.Add(new ColumnDesc(resolver, band.Columns[j]));
					}
				}

				// Bands with no visible columns are not stored; looking up their level gives null.
				if (columnSet.Count != 0)
				{
					this.columnInfo.Add(band.Index, columnSet);
				}
			}
		}

		/// <summary>
		/// Switches the current column set when the cursor's
		/// indent level changes.
		/// </summary>
		/// 
		/// <param name="sender">The message sender</param>
		/// <param name="e">An IndentChangedEventArgs containing the designated argments</param>
		protected virtual void ChangeColumnContext(object sender, IndentChangedEventArgs e)
		{
			// The new indent level is used as a band index; a level with no stored set makes
			// currentColumns null.
			this.currentColumns = this.columnInfo[e.NewIndent] as ColumnSet;
		}

		/// <summary>
		/// Retrieves the current column in the set
		/// </summary>
		public ColumnDesc CurrentColumn
		{
			get
			{
				if (this.currentColumns != null)
					return this.currentColumns[new ColumnSet.ColumnIndex(mCursor.Column - mCursor.StartingColumn)];
				return null;
			}
		}

		/// <summary>
		/// Gets / Sets the cursor usded to tag positioning in the Excel
		/// spreadsheet.
		/// </summary>
		public ExportCursor Cursor
		{
			get { return mCursor; }
			set
			{
				ExportCursor oldCursor = mCursor;

				mCursor = value;

				// The handler is moved from the old cursor to the new one so only one cursor
				// drives column switching.
				if (oldCursor != mCursor)
				{
					if (oldCursor != null)
					{
						oldCursor.IndentChanged -= fnIndentChanged;
					}
					if (mCursor != null)
					{
						mCursor.IndentChanged += fnIndentChanged;
					}
				}
			}
		}

		/// <summary>
		/// Returns the current count of columns at the level.
		/// </summary>
		public int Count
		{
			get
			{
				// This throws if the current level has no column set.
				return this.currentColumns.Count;
			}
		}
	}
}
