using System.ComponentModel;
using Infragistics.WebUI.UltraWebGrid.ExcelExport;
using Xunit;

namespace ExcelExporter.Tests
{
	public class LicenceTests
	{
		[Fact]
		public void ThePlainConstructorIsRefusedALicence()
		{
			// The other tests build exporters through Exporters.BehindLicenceCheck, not through
			// this constructor.
			Assert.Throws<LicenseException>( () => new UltraWebGridExcelExporter() );
		}
	}
}
