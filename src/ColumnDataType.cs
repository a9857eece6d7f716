using System;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// Turns a column's data type string into the type it names.
	/// </summary>
	internal sealed class ColumnDataType
	{
		private ColumnDataType()
		{
		}

		/// <summary>
		/// Returns the type that the name gives; a name that doesn't resolve gives System.String.
		/// </summary>
		/// <param name="typeName">A type name, assembly-qualified where the type is not in mscorlib</param>
		/// <returns>The named type, never null</returns>
		public static Type FromString( string typeName )
		{
			Type result = ( null == typeName ) ? null : Type.GetType( typeName, false, true );
			return ( null == result ) ? typeof(string) : result;
		}
	}
}
