using System.ComponentModel;
using Infragistics.WebUI.UltraWebGrid.ExcelExport;
using Xunit;

namespace ExcelExporter.Tests
{
	public class DesignerTests
	{
		[Fact]
		public void CategoriesAndDescriptionsComeFromTheStringsResource()
		{
			// The category and description are read through TypeDescriptor, as a designer's
			// property grid sees them, not from attributes given as literals.
			PropertyDescriptor startRow = TypeDescriptor.GetProperties( typeof(UltraWebGridExcelExporter) )["ExcelStartRow"];
			Assert.Equal( "Behavior", startRow.Category );
			Assert.Equal( "Worksheet row, counted from 1, at which the export starts.", startRow.Description );
			Assert.Equal( "Design", TypeDescriptor.GetProperties( typeof(UltraWebGridExcelExporter) )["About"].Category );
			Assert.Equal( "Fires once the export has completed.", TypeDescriptor.GetEvents( typeof(UltraWebGridExcelExporter) )["EndExport"].Description );
		}
	}
}
