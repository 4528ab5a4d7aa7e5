// Stand-in for the steel host's repository library (its SQL databases of templates, content and working data). There
// is no SQL server here: a database is its data file, <name>.mdf, in the data folder that the settings name
// (ASSettings DataPath); a connection to it succeeds when the file is there.
using System.IO;
using Autodesk.AdvanceSteel.ASSettings;

namespace ASRepository
{
    public enum eDatabase
    {
        TemplateConnection,
        ContentConnection,
        WorkingConnection,
        TempConnection,
        ModelManageConnection,
        ViewFilterConnection,
        IdTrackerConnection,
        LandingDocsConnection,
        Procedures
    }

    public class DbFile
    {
        public DbFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public interface IDatabase
    {
        /// <summary>1 when the database can be reached, else 0 with the reason in the error text.</summary>
        int TestConnection(eDatabase database, ref string strError);

        string GetDatabasePath(eDatabase database);

        /// <summary>Non-zero when the file was detached from the server.</summary>
        int DetachDatabase(DbFile file, bool bUpdateStatistics);
    }

    public static class DatabaseFactory
    {
        public static IDatabase CreateDatabase()
        {
            return new FileDatabase();
        }
    }

    internal sealed class FileDatabase : IDatabase
    {
        internal static string DataPath
        {
            get { return ASSettingsHandler.Instance.GetValue(ASSettingsUtils.ASSettingsPath_MachineEnvironment, "DataPath", "").ToString(); }
        }

        public int TestConnection(eDatabase database, ref string strError)
        {
            string path = GetDatabasePath(database);
            if (File.Exists(path))
            {
                return 1;
            }
            strError = "database file not found: " + path;
            return 0;
        }

        public string GetDatabasePath(eDatabase database)
        {
            return Path.Combine(DataPath, database + ".mdf");
        }

        /// <summary>No server holds the files here: every file is detached already.</summary>
        public int DetachDatabase(DbFile file, bool bUpdateStatistics)
        {
            return 1;
        }
    }

    public static class DatabaseDiagnose
    {
        public static string GetConnectionString(eDatabase database)
        {
            return @"Data Source=(localdb)\" + ASSettingsUtils.DefaultSQLServerLocalDbInstanceName + ";AttachDbFilename=" +
                DatabaseFactory.CreateDatabase().GetDatabasePath(database);
        }

        /// <summary>What is wrong with the connection: its data file missing, or nothing ("").</summary>
        public static string Diagnose(string connectionString)
        {
            const string attach = "AttachDbFilename=";
            string path = connectionString.Substring(connectionString.IndexOf(attach) + attach.Length);
            return File.Exists(path) ? "" : "cannot open the database file " + path;
        }
    }
}

namespace ASRepository.Migration
{
    public sealed class DatabaseUpdater
    {
        public static DatabaseUpdater Instance { get; } = new DatabaseUpdater();

        /// <summary>Brings the databases' schemas up to date: the data files here have no schema to update.</summary>
        public void UpdateAllASDatabases()
        {
        }

        /// <summary>Applies the content patches: none are shipped here.</summary>
        public void PatchAllASDatabases()
        {
        }
    }
}
