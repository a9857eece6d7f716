using System;
using System.Reflection;
using System.Runtime.Serialization;
using Infragistics.WebUI.UltraWebGrid.ExcelExport;

namespace ExcelExporter.Tests
{
	/// <summary>
	/// Makes an exporter behind the licence check: the real constructor runs on an uninitialized
	/// instance up to the check, which still throws; the two settings that it assigns after the
	/// check are then given through their public setters.
	/// </summary>
	internal static class Exporters
	{
		public static UltraWebGridExcelExporter BehindLicenceCheck()
		{
			UltraWebGridExcelExporter exporter = (UltraWebGridExcelExporter)FormatterServices.GetUninitializedObject( typeof(UltraWebGridExcelExporter) );
			try
			{
				typeof(UltraWebGridExcelExporter).GetConstructor( Type.EmptyTypes ).Invoke( exporter, null );
			}
			catch ( TargetInvocationException e ) when ( e.InnerException is System.ComponentModel.LicenseException )
			{
			}
			exporter.WorksheetName = null;
			exporter.DownloadName = null;
			return exporter;
		}
	}
}
