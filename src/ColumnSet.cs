using System;
using System.Collections;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{

	/// <summary>
	/// The column descriptions of a single band level.
	/// </summary>
	internal class ColumnSet : ArrayList
	{
		#region ColumnIndex Subclass

		/// <summary>
		/// Wraps a column position used to index a ColumnSet.
		/// </summary>
		public class ColumnIndex
		{
			private int id;

			/// <summary>
			/// Gets the ID property
			/// </summary>
			/// <value>System.Int32</value>
			public int ID
			{
				get { return id; }
			}

			/// <summary>
			/// Initializes a new instance of the ColumnIndex class
			/// </summary>
			/// <param name="indexNo"></param>
			public ColumnIndex(int indexNo)
			{
				id = indexNo;
			}
		}

		#endregion

		#region Members

		/// <summary>
		/// The Depth property
		/// </summary>
		internal int Depth;

		/// <summary>
		/// The Higher property
		/// </summary>
		public ColumnSet Higher;

		/// <summary>
		/// The Lower property
		/// </summary>
		public ColumnSet Lower;

		#endregion

		/// <summary>
		/// Initializes a new instance of the ColumnSet class
		/// </summary>
		/// <param name="superior"></param>
		/// <param name="initialCapacity"></param>
		public ColumnSet(ColumnSet superior, int initialCapacity)
			: base(initialCapacity)
		{
			if (superior == null)
			{
				this.Depth = 0;
			}
			else
			{
				this.Depth = superior.Depth + 1;
			}
			this.Higher = superior;
			this.Lower = null;
		}

		#region Public Members

		/// <summary>
		/// Retrieves the column at the given index if the index
		/// is larger than the beginning of the indent, otherwise
		/// it returns null.
		/// </summary>
		public ColumnDesc this[ColumnIndex column]
		{
			get
			{
				// The ID is shifted by depth; IDs left of the indent or beyond the end give null
				// rather than throwing.
				int nIndex = Math.Max(-1, column.ID - this.Depth);
				if (nIndex < 0 || nIndex >= this.Count)
				{
					return null;
				}

				return this[nIndex] as ColumnDesc;
			}

			set
			{
				int nIndex = Math.Max(-1, column.ID - Depth);

				// Out-of-range assignments are ignored.
				if (nIndex >= 0 && nIndex < this.Count)
				{
					this[nIndex] = value;
				}
			}
		}

		/// <summary>
		/// Retrieves the ColumnDesc information at the given column
		/// </summary>
		public ColumnDesc this[int index]
		{
			get
			{
				return base[index] as ColumnDesc;
			}
			set
			{
				base[index] = value;
			}
		}

		/// <summary>
		/// Performs an add and sets the container to the new column.
		/// </summary>
		public void Add(ColumnDesc newColumn)
		{
			base.Add(newColumn);

			// Container is set so NextHigher can walk up to the set above.
			newColumn.Container = this;
		}

		/// <summary>
		/// Removes a single indent transition
		/// </summary>
		public void Outdent()
		{
			// Depth never drops below zero; lower sets shift only when this one did.
			if (this.Depth > 0)
			{
				Depth--;
				if (Lower != null)
				{
					Lower.Outdent();
				}
			}
		}

		/// <summary>
		/// Adds an indent transition
		/// </summary>
		public void Indent()
		{
			// Indenting shifts every lower set by the same amount, keeping their relative depths.
			Depth++;

			if (Lower != null)
			{
				Lower.Indent();
			}
		}

		#endregion
	}
}
