using System.Collections.Generic;
using REX.ContentGenerator.Families;
using REX.ContentGenerator.Map;
using REX.DContentMapperLT.Resources.Dialogs;
using REX.DContentMapperLT.Resources.Strings;

namespace REX.DContentMapperLT.Main
{
    /// <summary>
    /// The module's services: its databases, its settings and the texts of its grids.
    /// </summary>
    internal class Factory
    {
        public Factory(Extension ext)
        {
            Manager = new DBManager(ext);
            Settings = new REXContentMapSettings();
        }

        public DBManager Manager { get; }

        public REXContentMapSettings Settings { get; }

        public void GetHeaderText(out string sourceHeader, out string destHeader)
        {
            sourceHeader = Texts.RevitElement;
            destHeader = Texts.DBElement;
        }

        /// <summary>
        /// The light module maps onto the catalogue's databases only; it imports and exports none of the user's.
        /// </summary>
        public bool AreUserDatabasesSupported()
        {
            return false;
        }

        /// <summary>
        /// Keeps the list of databases that the catalogue control of the category now shows.
        /// </summary>
        public void ActualizeListOfDataBases(ECategoryType category, List<string> databases, ControlMapper control)
        {
            Manager.SetDatabases(category, databases);
        }
    }
}
