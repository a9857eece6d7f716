using System.Collections;
using System.Drawing;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// An internal cursor object that is used to track current positions in the
	/// Excel spreadsheet.   The top-left corner position is represented by 0,0.
	/// </summary>
	internal partial class ExportCursor
	{
		#region Member variables

		/// <summary>
		/// The outlineLevel property
		/// </summary>
		protected int outlineLevel;

		/// <summary>
		/// The origin property
		/// </summary>
		protected Point origin;

		/// <summary>
		/// The current property
		/// </summary>
		protected Point current;

		/// <summary>
		/// The saved origins of the indent operations
		/// </summary>
		protected Stack scope;

		/// <summary>
		/// The suppressEvt attribute
		/// </summary>
		private bool suppressEvt;

		/// <summary>
		/// The startX attribute
		/// </summary>
		private int startX;

		/// <summary>
		/// The startY attribute
		/// </summary>
		private int startY;

		/// <summary>
		/// A field to hold the Event Handler delegate of the IndentChanged event
		/// </summary>
		private IndentChangedEventHandler indentChangedHandler;

		#endregion

		/// <summary>
		/// Outline level property
		/// </summary>
		public int OutlineLevel
		{
			get
			{
				return outlineLevel;
			}
		}

		/// <summary>
		/// Current Column Property
		/// </summary>
		public int Column
		{
			get
			{
				return this.current.X;
			}
		}

		/// <summary>
		/// The current row
		/// </summary>
		public int Row
		{
			get
			{
				return this.current.Y;
			}
		}

		/// <summary>
		/// Returns the starting column
		/// </summary>
		internal int StartingColumn
		{
			get
			{
				return startX;
			}
		}

		/// <summary>
		/// Returns the current position as a relative offset to the cursor's
		/// starting position.
		/// </summary>
		public int Position
		{
			get
			{
				return current.X - origin.X;
			}
		}		
		/// <summary>
		/// Returns a new Cursor object based off it's current properties with a new offset.
		/// </summary>
		/// <param name="offset">The value to offset the new column's position.</param>
		/// <returns>A new ExportCursor.</returns>
		public ExportCursor Reposition(int offset)
		{
			// The new cursor starts at the shifted column with the same row and outline level.
			return new ExportCursor(Row, Column + offset, OutlineLevel);
		}

		/// <summary>
		/// Moves this cursor back to it's original position.
		/// </summary>
		public void Home()
		{
			this.current = this.origin;
		}

		/// <summary>
		/// Allows the row and column to be set manually
		/// </summary>
		/// <param name="row"></param>
		/// <param name="column"></param>
		public void SetOrigin(int row, int column)
		{
			this.origin.X = column;
			this.origin.Y = row;
		}

		/// <summary>
		/// Allows the row and column to be set manually
		/// </summary>
		/// <param name="row"></param>
		/// <param name="column"></param>
		public void SetCurrent(int row, int column)
		{
			this.current.X = column;
			this.current.Y = row;
		}
		/// <summary>
		/// Moves the cursor to the next column to the right.
		/// </summary>
		public void NextColumn()
		{
			current.X++;
		}
		/// <summary>
		/// Moves the cursor to the next row to the down one level.
		/// </summary>
		public void CarriageReturn()
		{
			// A new row starts at the current origin, so indented rows keep their indent.
			current.X = origin.X;
			current.Y++;
		}
		/// <summary>
		/// This is a temporary indenting operation.  This will move the cursor to
		/// this.origin.X plus one.  The original origin position is store for
		/// when an outdent operation is performed.
		/// </summary>
		public void Indent()
		{
			// Without a scope stack indenting does nothing and no event fires.
			if (this.scope != null)
			{
				// The old origin is pushed so Outdent can restore it exactly.
				this.scope.Push(origin);
				this.origin.X++;
				this.current.X++;
				this.outlineLevel++;
				OnIndentChanged(new IndentChangedEventArgs(this.outlineLevel - 1, this.outlineLevel));
			}
		}
		/// <summary>
		/// This is a temporary outdenting operation this will move the cursor to
		/// the last place it was, prior to it's indent operation.   It is invalid to
		/// perform an OutdentMethod (true) without having performed an Indent (true)
		/// operation.
		/// </summary>
		public void Outdent()
		{
			if (scope == null)
				return;
			
			// Outdenting with nothing on the stack does nothing, so the level never goes below the
			// first pushed origin.
			if (scope.Count != 0)
			{
				origin.X = ((Point)scope.Pop()).X;
				// The column returns to the restored origin, dropping any position within the row.
				current.X = origin.X;
				outlineLevel--;
				if (!suppressEvt)
					OnIndentChanged(new IndentChangedEventArgs(outlineLevel + 1, outlineLevel));
			}
		}
		/// <summary>
		/// Performs the specified number of outdent operations.  This will fire the
		/// IndentChanged event with the difference between the number of indent
		/// operations.
		/// </summary>
		/// <param name="indentingDifference">The relative positional difference after calling this method.</param>
		public void Outdent(int indentingDifference)
		{
			int savedIndent = this.outlineLevel;

			// Single events are suppressed so listeners see one change covering all levels.
			suppressEvt = true;
			for (; indentingDifference > 0; indentingDifference--)
			{
				Outdent();
			}
			suppressEvt = false;

			// The old level is the one saved before outdenting, so outdents that did nothing on
			// an empty stack are not counted.
			OnIndentChanged(new IndentChangedEventArgs(savedIndent, outlineLevel));
		}
		/// <summary>
		/// Invokes the IndentChanged event when an Indent operation is performed.
		/// </summary>
		/// <param name="e">An IndentChangedEventArgs object containing the relevant information for this message.</param>
		protected virtual void OnIndentChanged(IndentChangedEventArgs e)
		{
			if (indentChangedHandler != null)
			{
				indentChangedHandler(this, e);
			}
		}


		/// <summary>
		/// Declares a new event called IndentChanged.
		/// This is used by the ColumnManager class to maintain css information for each row.
		/// </summary>		
		public event IndentChangedEventHandler IndentChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				indentChangedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				indentChangedHandler -= value;
			}
		}

	}
}
