/*
 * Loads localized strings from this assembly's resources through one lazily created
 * ResourceManager. It also supplies attributes that use their category or description text as a
 * resource key.
 */
using System;
using System.Resources;
using System.Globalization;
using System.ComponentModel;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	internal sealed class SR
	{
		private SR()
		{
			string baseName = "Infragistics.WebUI.UltraWebGrid.ExcelExporter.Strings";
			resources = new ResourceManager(baseName, this.GetType().Assembly);
		}

		/// <summary>
		/// The lock is double-checked, so concurrent first calls create only one instance.
		/// </summary>
		private static SR GetLoader()
		{
			if (loader == null)
			{
				lock (typeof(SR))
				{
					if (loader == null)
					{
						loader = new SR();
					}
				}
			}
    
			return loader;
		}

		public static string GetString(string name)
		{
			return GetString((CultureInfo)null, name);
		}

		public static string GetString( string name, params object[] args )
		{
			return GetString( (CultureInfo)null, name, args );
		}

		public static string GetString(CultureInfo culture, string name)
		{
			return GetString(culture, name, (object[])null);
		}

		/// <summary>
		/// A null culture makes ResourceManager use the current UI culture. string.Format runs only
		/// when arguments are given, so the overloads without arguments return braces in a resource
		/// as they are.
		/// </summary>
		public static string GetString(CultureInfo culture, string name, params object[] args)
		{
			SR sys = GetLoader();
			if (sys == null)
				return null;
			string res = sys.resources.GetString(name, culture);

			if (args != null && args.Length > 0)
				return string.Format(res, args);
			else
				return res;
		}

		private static SR loader = null;
        
		private ResourceManager resources = null;
	}

	[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute( string category ) : base( category )
		{}

		/// <summary>
		/// CategoryAttribute calls this to localize its category text, which is looked up as a
		/// resource key.
		/// </summary>
		protected override string GetLocalizedString( string value )
		{
			return SR.GetString(value);
		}
	}

	[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		public LocalizedDescriptionAttribute( string description ) : base( description )
		{}

		/// <summary>
		/// Descriptions are looked up as resource keys in the strings resource.
		/// </summary>
		public override string Description
		{
			get { return SR.GetString( this.DescriptionValue ); }
		}
	}
}
