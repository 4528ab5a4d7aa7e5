// Stand-in for the steel host's material mapping library (a COM library): material names of one application mapped
// to the common (GTC) names and back. The table is the text file GTCMaterialMapping.txt beside this assembly, one
// mapping a line: APPLICATION-ID <tab> APPLICATION'S NAME <tab> COMMON NAME; without the file nothing is mapped.
using System;
using System.Collections.Generic;
using System.IO;

namespace ASGTCMappingLib
{
    public interface GrMaterialMapping
    {
        /// <summary>The common name of the application's material; the name is left as it is when none is mapped.</summary>
        void GetGTCMaterial(int appId, string appMaterial, ref string gtcMaterial);

        /// <summary>The application's material of the common name; the name is left as it is when none is mapped.</summary>
        void GetAppMaterial(int appId, string gtcMaterial, ref string appMaterial);
    }

    public class GrMaterialMappingClass : GrMaterialMapping
    {
        private readonly List<string[]> m_table = new List<string[]>();

        public GrMaterialMappingClass()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(GrMaterialMappingClass).Assembly.Location), "GTCMaterialMapping.txt");
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] fields = line.Split('\t');
                    if (fields.Length == 3)
                    {
                        m_table.Add(fields);
                    }
                }
            }
        }

        public void GetGTCMaterial(int appId, string appMaterial, ref string gtcMaterial)
        {
            string[] row = m_table.Find(r => r[0] == appId.ToString() && string.Equals(r[1], appMaterial, StringComparison.OrdinalIgnoreCase));
            if (row != null)
            {
                gtcMaterial = row[2];
            }
        }

        public void GetAppMaterial(int appId, string gtcMaterial, ref string appMaterial)
        {
            string[] row = m_table.Find(r => r[0] == appId.ToString() && string.Equals(r[2], gtcMaterial, StringComparison.OrdinalIgnoreCase));
            if (row != null)
            {
                appMaterial = row[1];
            }
        }
    }
}
