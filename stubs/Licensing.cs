// Stand-in for the outside licensing types that the exporter names. The licence provider
// refuses every licence, so the exporter's licence check always fails; nothing here grants one.
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Infragistics.WebUI.Shared
{
	/// <summary>
	/// A licence provider that never grants a licence: LicenseManager.Validate throws.
	/// </summary>
	public class UltraLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Always refuses.
		/// </summary>
		public override License GetLicense( LicenseContext context, Type type, object instance, bool allowExceptions )
		{
			return null;
		}
	}

	/// <summary>
	/// A licence that a licensed component holds.
	/// </summary>
	public class UltraLicense : License
	{
		/// <summary>
		/// The licence key.
		/// </summary>
		public override string LicenseKey
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Releases the licence.
		/// </summary>
		public override void Dispose()
		{
		}
	}

	/// <summary>
	/// A component that holds a licence.
	/// </summary>
	public interface IUltraLicensedComponent
	{
		UltraLicense License
		{
			get;
		}
	}

	/// <summary>
	/// Names the product that a licensed component belongs to.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class UltraGridExcelExporterLicenseAttribute : Attribute
	{
		/// <summary>
		/// Creates the attribute for the named component.
		/// </summary>
		public UltraGridExcelExporterLicenseAttribute( string componentName )
		{
		}
	}

	/// <summary>
	/// The design-time editor of the About property; it shows nothing.
	/// </summary>
	public class AboutDialogEditor : UITypeEditor
	{
	}
}

namespace Infragistics.WebUI.Design
{
	/// <summary>
	/// Names the XML namespace that design-time markup help uses for a control.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class IntellisenseTargetNamespaceAttribute : Attribute
	{
		/// <summary>
		/// Creates the attribute for the given namespace URI.
		/// </summary>
		public IntellisenseTargetNamespaceAttribute( string namespaceUri )
		{
		}
	}
}
