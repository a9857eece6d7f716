/*
 * Records a change of outline level. IsIndented and IsOutdented compare the two levels, and both
 * are false when the levels are equal.
 */
using System;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	
	internal class IndentChangedEventArgs : EventArgs
	{
		public int OldIndent;

		public int NewIndent;

		public IndentChangedEventArgs( int oldLevel, int newLevel )
		{
			this.OldIndent = oldLevel;
			this.NewIndent = newLevel;
		}

		public bool IsIndented
		{
			get{ return this.OldIndent < this.NewIndent; }
		}

		public bool IsOutdented
		{
			get{ return this.NewIndent < this.OldIndent; }
		}
	}
}
