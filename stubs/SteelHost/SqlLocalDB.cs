// Stand-in for the steel host's SQL Server LocalDB instance manager. There is no LocalDB here: an instance is the
// folder that LocalDB keeps for it in the user's local application data (where its error log stands); it is healthy
// when that folder exists, and repairing it makes the folder.
using System;
using System.IO;

namespace Autodesk.AdvanceSteel.SqlLocalDB
{
    public sealed class LocalDbInstanceManagerMgd
    {
        private readonly string m_folder;

        public LocalDbInstanceManagerMgd(string instanceName)
        {
            m_folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Microsoft", "Microsoft SQL Server Local DB", "Instances", instanceName);
        }

        public bool verifyInstanceHealth()
        {
            return Directory.Exists(m_folder);
        }

        public bool repairInstance()
        {
            Directory.CreateDirectory(m_folder);
            return verifyInstanceHealth();
        }
    }
}
