using System.Collections.Generic;
using Autodesk.REX.Framework;
using REX.ContentGenerator.Families;

namespace REX.DContentMapperLT.Main
{
    /// <summary>
    /// The databases of each category (the regional settings' database files) and the choice of their content.
    /// </summary>
    internal class DBManager
    {
        private readonly Extension extension;
        private readonly Dictionary<ECategoryType, List<string>> databases = new Dictionary<ECategoryType, List<string>>();

        public DBManager(Extension ext)
        {
            extension = ext;
        }

        /// <summary>
        /// A copy of the category's databases, so that a control changes them only through SetDatabases.
        /// </summary>
        public List<string> GetDatabases(ECategoryType category)
        {
            List<string> list;
            return databases.TryGetValue(category, out list) ? new List<string>(list) : new List<string>();
        }

        public void SetDatabases(ECategoryType category, List<string> list)
        {
            databases[category] = new List<string>(list);
        }

        /// <summary>
        /// Opens the regional settings' content dialog on the category's databases; returns the element chosen,
        /// or current when the dialog is cancelled.
        /// </summary>
        public REXElement LoadContentDialog(ECategoryType category, REXElement current)
        {
            return extension.System.RegionalSettings.RegionalSettingsBase.ShowContentDialog(General.GetCategory(category), GetDatabases(category), current);
        }
    }
}
