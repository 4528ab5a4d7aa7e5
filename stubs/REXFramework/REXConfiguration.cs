// Stand-in for the extension framework's configuration: the version names and the products that it supports,
// read from Configuration/REXConfiguration.xml beside the assembly that asks (where it was loaded from), e.g.
// <REXConfiguration VersionName="2023" CompatibileVersionName="2022">
//   <Product Name="arc" Versions="24.2;24.3" Platform="9031" Connection="RCad3" ProgId="AeccXUiLand.AeccApplication.9.0" />
// </REXConfiguration>
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Autodesk.REX.Framework
{
    /// <summary>The host products whose configuration the framework keeps (looked up by lower-case name).</summary>
    public enum REXInterfaceType
    {
        ARC,
        RSA,
        Civil3D
    }

    /// <summary>A product's entry of the configuration.</summary>
    public class REXConfigurationProduct
    {
        public string Versions { get; set; }
        public string Platform { get; set; }
        public string Connection { get; set; }
        public string ProgId { get; set; }
    }

    /// <summary>The configuration's data; a name that the file does not give stays null.</summary>
    public class REXConfigurationControl
    {
        public string VersionName { get; set; }
        public string CompatibileVersionName { get; set; }
        public Dictionary<string, REXConfigurationProduct> Products { get; } = new Dictionary<string, REXConfigurationProduct>();
    }

    public static class REXConfiguration
    {
        public static REXConfigurationControl Control { get; private set; } = new REXConfigurationControl();

        /// <summary>Reads the configuration of the framework installed beside the assembly; without a file it is empty.</summary>
        public static void Initialize(Assembly assembly)
        {
            var control = new REXConfigurationControl();
            string file = Path.Combine(Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath), "Configuration", "REXConfiguration.xml");
            if (File.Exists(file))
            {
                XElement root = XDocument.Load(file).Root;
                control.VersionName = (string)root.Attribute("VersionName");
                control.CompatibileVersionName = (string)root.Attribute("CompatibileVersionName");
                foreach (XElement product in root.Elements("Product"))
                    control.Products[(string)product.Attribute("Name")] = new REXConfigurationProduct
                    {
                        Versions = (string)product.Attribute("Versions"),
                        Platform = (string)product.Attribute("Platform"),
                        Connection = (string)product.Attribute("Connection"),
                        ProgId = (string)product.Attribute("ProgId"),
                    };
            }
            Control = control;
        }
    }
}
