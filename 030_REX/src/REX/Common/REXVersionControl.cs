using System;
using System.Collections.Generic;
using Autodesk.REX.Framework;

namespace REX.Common
{
    /// <summary>
    /// Provides the compatibility settings for the main engine
    /// </summary>
    internal static class REXVersionControl
	{
		private static DateTime? validity = null;

		public const string ENG_ValidityText = "The Beta version of Extensions {1} has expired on {0}";

		/// <summary>
		/// Defines whether the current architecture is X64
		/// </summary>
		public static bool IsX64Architecture { get { return IntPtr.Size == 8; } }

		/// <summary>
		/// Defines the main extension version release expiration date
		/// </summary>
		public static DateTime? ENG_Validity 
        { 
            // Always null, so no expiry applies.
            get 
            {
				return null;
			} 
        }

		/// <summary>
		/// Defines the current engine dedicated version name that matches with compiled framework version
		/// </summary>
		public static string ENG_DedicatedCompatibileVersionName 
        { 
            // Initialize runs on every read; the fallback is used when the configuration gives no
            // name.
            get 
            {
				REXConfiguration.Initialize(System.Reflection.Assembly.GetExecutingAssembly());
				if (string.IsNullOrEmpty(REXConfiguration.Control.CompatibileVersionName))
					return "2021";

                return REXConfiguration.Control.CompatibileVersionName;
            } 
        }

		/// <summary>
		/// Defines the current engine dedicated version name
		/// </summary>
		public static string ENG_DedicatedVersionName 
        { 
            get
            {
				REXConfiguration.Initialize(System.Reflection.Assembly.GetExecutingAssembly());
				if (string.IsNullOrEmpty(REXConfiguration.Control.VersionName))
					return "2022";

                return REXConfiguration.Control.VersionName;
            } 
        }

		/// <summary>
		/// Defines the AutoCAD Architecture compatibility version name
		/// </summary>
		public static string REX_ACadVersion 
        { 
            get
            {
                // Products are looked up by the lower-cased interface type name, so "arc" here.
                REXConfigurationProduct rcp = GetConfigurationProduct(REXInterfaceType.ARC);

                // Versions is a semicolon separated list.
                if (rcp == null || String.IsNullOrEmpty(rcp.Versions))
                    return "20.0;21.0";

                return rcp.Versions;
            }
        }

		/// <summary>
		/// Defines the AutoCAD Architecture compatibility version name
		/// </summary>
		public static List<string> REX_ACadVersions
		{
			// Example: "20.0;21.0" gives ["20.0", "21.0"]; a string with no semicolon gives a
			// one-item list, and empty items from "a;;b" are kept.
			get
			{
				string sVersions = REXVersionControl.REX_ACadVersion;
				List<string> tReturn = new List<string>();

				if (sVersions.IndexOf(';') == -1)
				{
					tReturn.Add(sVersions);
				}
				else
				{
					string[] sVersionsSplit = sVersions.Split(';');
					if (sVersionsSplit != null && sVersionsSplit.Length > 0)
					{
						foreach (string sCurrentVersion in sVersionsSplit)
							tReturn.Add(sCurrentVersion);
					}
				}

				return tReturn;
			}
		}

		/// <summary>
		/// Defines the Autodesk REX server RSA compatibility version name
		/// </summary>
		public static string REX_RSAVersion 
        { 
            get
            {
                REXConfigurationProduct rcp = GetConfigurationProduct(REXInterfaceType.RSA);

                if (rcp == null || String.IsNullOrEmpty(rcp.Versions))
                    return "29.3";

                return rcp.Versions;
            }
        }

		/// <summary>
		/// Defines the Autodesk REX server RSA compatibility version name as a list of strings
		/// </summary>
		public static List<string> REX_RSAVersions
		{
			// Splits the same way as REX_ACadVersions.
			get
			{
				string sVersions = REXVersionControl.REX_RSAVersion;
				List<string> tReturn = new List<string>();

				if (sVersions.IndexOf(';') == -1)
				{
					tReturn.Add(sVersions);
				}
				else
				{
					string[] sVersionsSplit = sVersions.Split(';');
					if (sVersionsSplit != null && sVersionsSplit.Length > 0)
					{
						foreach (string sCurrentVersion in sVersionsSplit)
							tReturn.Add(sCurrentVersion);
					}
				}

				return tReturn;
			}
		}

		/// <summary>
		/// Defines the AutoCAD Architecture accessible array Product Subnumber. 
		/// This number is contained in the HKLM Key for this product accessible via the regedit tool : HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD\R20.1\ACAD-9030:40A  with the field "Subnumber"
		/// </summary>
		public static string REX_ACadProductASD 
        { 
            get
            {
                REXConfigurationProduct rcp = GetConfigurationProduct(REXInterfaceType.ARC);

                if (rcp == null || String.IsNullOrEmpty(rcp.Platform))
                    return "9030";

                return rcp.Platform;
            }
        }

		/// <summary>
		/// Defines the Civil3D accessible array Product Subnumber. 
		/// This number is contained in the HKLM Key for this product accessible via the regedit tool : HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AeccXUiLand\R8.0\9000F9E:445804 with the field "Subnumber"
		/// </summary>
		public static string REX_ACadProductCivil3D 
        { 
            get
            {
                REXConfigurationProduct rcp = GetConfigurationProduct(REXInterfaceType.Civil3D);

                if (rcp == null || String.IsNullOrEmpty(rcp.Platform))
                    return "9000";

                return rcp.Platform;
            }
        }

		/// <summary>
		/// Defines the R-CAD Engine COM id
		/// </summary>
		public static string REX_RCadConnection 
        { 
            // The fallback depends on Platform being empty, but the value returned otherwise is
            // Connection, which may itself be empty.
            get
            {
                REXConfigurationProduct rcp = GetConfigurationProduct(REXInterfaceType.ARC);

                if (rcp == null || String.IsNullOrEmpty(rcp.Platform))
                    return "RCad2";

                return rcp.Connection;
            }
        }

		/// <summary>
		/// Defines the Civil3D Engine COM id then .NET serialization tag
		/// </summary>
		public static string REX_Civil3DConnection 
        { 
            get
            {
                // The fallback name is built from the dedicated version name, for example
                // "Civil3D2022".
                REXConfigurationProduct rcp = GetConfigurationProduct(REXInterfaceType.Civil3D);

                if (rcp == null || String.IsNullOrEmpty(rcp.Platform))
				    return "Civil3D" + REXVersionControl.ENG_DedicatedVersionName;

                return rcp.Connection;
            }
        }

        /// <summary>
        /// Returns null when the product has no entry in the configuration.
        /// </summary>
        public static REXConfigurationProduct GetConfigurationProduct(REXInterfaceType interfaceType)
        {
            REXConfigurationProduct p = null;

            REXConfiguration.Initialize(System.Reflection.Assembly.GetExecutingAssembly());

            REXConfiguration.Control.Products.TryGetValue(interfaceType.ToString().ToLower(), out p);

            return p;
        }

    }



}
