/*
 * Hosts the Advance Steel engine inside the Revit process as one shared instance and keeps its DWG
 * databases in step with Revit. The first read of Instance runs InitFramework. It prepares the
 * local SQL databases while holding a named mutex, starts the managed and native DWG layers,
 * registers the Revit modeler, and creates a default database with its enabler. LoadDwg opens or
 * creates a DWG for each attachment document, hooks database and construction events, and aligns
 * the stored project id with the external model id; CloseDwg undoes this. The event handlers
 * record appended, modified, erased and transferred objects in the shared ChangesFromExt, filtered
 * by cached ClassTypeFilter instances. They also clear or post connection warnings on the matching
 * Revit element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;

using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Modeler;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.BoundaryRepresentation;

using Point3d = Autodesk.AutoCAD.Geometry.Point3d;
using Database = Autodesk.AdvanceSteel.CADLink.Database.Database;
using ObjectId = Autodesk.AdvanceSteel.CADLink.Database.ObjectId;
using Document = Autodesk.AdvanceSteel.DocumentManagement.Document;

using Autodesk.Revit.DB;
using RevitPoint3d = Autodesk.Revit.DB.XYZ;

using MathUtility = Autodesk.AdvanceSteel.Geometry.MathLib<double>;
using Autodesk.SteelConnectionsDB.Utils;
using System.Windows.Forms;
using Autodesk.SteelConnections.ASRvtModeler;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Singleton that owns engine start-up and shutdown, the default database and the per-document
    /// database wiring. It implements the standard dispose pattern, with a finalizer as a fallback.
    /// </summary>
    internal class SteelDwgServices : IDisposable
    {
        /// <summary>
        /// Created when the type is initialised. Stop sets it to null, so after Stop, Instance
        /// returns null and PrepareDatabases dereferences null.
        /// </summary>
        static SteelDwgServices _has = new SteelDwgServices();
        /// <summary>
        /// A named mutex is shared by every process that opens the same name, so database unpacking
        /// and migration run in one process at a time.
        /// </summary>
        Mutex _prepareDatabasesMutex;
        /// <summary>
        /// Set at the start of InitFramework, before any work is done, so a failed start is not
        /// retried on the next Instance read. Dispose also checks it to decide whether the external
        /// DWG host must be stopped.
        /// </summary>
        bool _bInitialized = false;
        /// <summary>
        /// True only while InitFramework is running. It lets InitFramework assert that it is never
        /// re-entered.
        /// </summary>
        bool _bDuringASInitialization = false;
        /// <summary>
        /// Created in InitFramework and bound to DefaultDb. LoadDwg uses it to switch the current
        /// database and to enable undo.
        /// </summary>
        Autodesk.AdvanceSteel.ASRealDWGLoader.ASRealDWGEnabler _enabler;
        /// <summary>
        /// Handle returned by LoadLibrary in InitializeRevitModeler. It is IntPtr.Zero if the
        /// library could not be loaded.
        /// </summary>
        IntPtr _hDLL;

        // note AS will not properly shut down if we don't do this the exact right way
        [DllImport("acdb24.dll", EntryPoint = "?acdbInitializeManagedLayer@@YAJXZ")]
        static extern Int32 acdbInitializeManagedLayer();
        [DllImport("acdbmgd.dll")]
        static extern Int32 Initialize();

        /// <summary>
        /// Win32 LoadLibrary. The string is marshalled as ANSI, and the call returns a module
        /// handle or IntPtr.Zero.
        /// </summary>
        [DllImport("Kernel32.dll",
        CharSet = CharSet.Ansi,
        CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpFileName);

        [DllImport("Kernel32.dll",
         CharSet = CharSet.Ansi,
         CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)]string lpProcName);

        /// <summary>
        /// Called once in InitFramework with IntPtr.Zero, after the managed layer has started.
        /// </summary>
        [DllImport("acdb24.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr acdbSetDefaultAcGiContext(IntPtr context);

        /// <summary>
        /// Native set-up call. InitFramework makes it even when the inner start-up block has
        /// failed.
        /// </summary>
        [DllImport("ASRealDWGLoaderMgd.dll")]
        public static extern Int32 SetupEnvironmentForRevit();

        /// <summary>
        /// Change record shared by every loaded document. The database event handlers append to it,
        /// keyed by external model id, and other code reads it through Changes.
        /// </summary>
        ChangesFromExt _extChanges = new ChangesFromExt();

        #region construction, destruction, singleton
        /// <summary>
        /// Private, so _has is the only instance. The mutex is created without initial ownership;
        /// LockMutex takes it.
        /// </summary>
        SteelDwgServices()
        {
            _prepareDatabasesMutex = new Mutex(false, "Autodesk_Revit_SteelConnections_SHARED_Mutex_PrepareDatabases_{9A8D4C77-3C30-4AE3-B8BB-76293B5BFCE3}");
        }
        /// <summary>
        /// Each read calls InitFramework. That method returns at once after the first run, because
        /// _bInitialized stays true even when start-up failed.
        /// </summary>
        public static SteelDwgServices Instance
        {
            get
            {
                if (_has != null)
                {
                    _has.InitFramework();
                }
                return _has;
            }
        }
        /// <summary>
        /// Disposes the instance and clears the static reference. Later reads of Instance get null.
        /// </summary>
        public static void Stop()
        {
            if (_has != null)
            {
                _has.Dispose();
                _has = null;
            }
        }
        /// <summary>
        /// Uses _has directly rather than Instance. InitFramework calls this method, and going
        /// through Instance would re-enter InitFramework and trip its assertion.
        /// </summary>
        internal static void PrepareDatabases()
        {
            _has.PrepareAdvanceSteelDatabases();
        }

        /// <summary>
        /// Makes Dispose idempotent: the second and later calls do nothing.
        /// </summary>
        bool _disposedValue = false;

        /// <summary>
        /// Managed resources, meaning the mutex and DefaultDb, are released only when disposing is
        /// true. The external DWG host is stopped on both paths if start-up ever began. DefaultDb
        /// is closed, destroyed and then released, the same order CloseDwg uses for document
        /// databases.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {                   
                    if (_prepareDatabasesMutex != null)
                    {
                        _prepareDatabasesMutex.Dispose();
                        _prepareDatabasesMutex = null;
                    }

                    if (DefaultDb != null)
                    {
                        DefaultDb.CloseInput(true);
                        DocumentManager.DestroyDatabase(DefaultDb);
                        DefaultDb.ReleaseDatabase();
                        DefaultDb = null;
                    }
                }

                // Also reached from the finalizer, so the host is stopped even if Dispose was
                // never called.
                if (_bInitialized)
                    Autodesk.Revit.DB.Steel.ExtRevitDwgHost.StopExtRealDWG();
            }

            _disposedValue = true;
        }
        
        /// <summary>
        /// Finalizer fallback. It passes false so managed objects, which may already be finalized,
        /// are not touched.
        /// </summary>
        ~SteelDwgServices()
        {
            Dispose(false);
        }

        /// <summary>
        /// SuppressFinalize stops the finalizer from running Dispose again after an explicit
        /// dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region properties
        /// <summary>
        /// Created near the end of InitFramework and destroyed in Dispose. It stays null if
        /// start-up failed before that point.
        /// </summary>
        internal Database DefaultDb { get; set; }

        internal ChangesFromExt Changes
        {
            get { return _extChanges; }
        }

        /// <summary>
        /// Null until InitFramework reaches the enabler's creation.
        /// </summary>
        internal Autodesk.AdvanceSteel.ASRealDWGLoader.ASRealDWGEnabler Enabler
        {
            get { return _enabler; }
        }
        #endregion

        #region AS framework initialization and modeling
        /// <summary>
        /// Starts the engine in a fixed order: databases, managed components, the external DWG
        /// host, the managed layer, Advance Steel loading, modeler registration, validators. After
        /// that come the environment set-up, the default database and its enabler. Failures are
        /// reported but never rethrown. Each Instance read calls this method, but only the first
        /// call does any work.
        /// </summary>
        void InitFramework()
        {
            // Nested Instance reads made by any call below would land here while the flag is set.
            SCAssert.Assert(!_bDuringASInitialization, "How did we end up here while initializing the AS Framework");
            if (!_bInitialized)
            {
                // The start-up time is measured only when IsPrimaryProcess returns false. The same
                // test guards the stopwatch at the end, so sw is never null there.
                var isRevitSteelWorksetProcess = Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().IsPrimaryProcess();
                Stopwatch sw = null;
                if (!isRevitSteelWorksetProcess)
                {
                    sw = Stopwatch.StartNew();
                }

                // Set before the work so that a failure is not retried on later Instance reads.
                _bInitialized = true;
                _bDuringASInitialization = true;
                try
                {
                    HelperMethods.EnsureAddinEnvironmentSet();
                    
                    // Failures in this inner block are reported, but execution goes on to
                    // SetupEnvironmentForRevit and the default database creation below.
                    try
                    {
                        // Runs under the named mutex before any engine component starts, because
                        // later steps use these databases.
                        PrepareDatabases();

                        Autodesk.AdvanceSteel.ASServicesMgd.InitializeManagedComponents();
                        Autodesk.Revit.DB.Steel.ExtRevitDwgHost.StartExtRealDwg();

                        // The thread's culture and UI culture are cloned before
                        // acdbInitializeManagedLayer and restored after it. Whatever culture that
                        // call leaves on the thread is therefore discarded.
                        var backCulture = Thread.CurrentThread.CurrentCulture.Clone() as System.Globalization.CultureInfo;
                        var backCultureUI = Thread.CurrentThread.CurrentUICulture.Clone() as System.Globalization.CultureInfo;

                        acdbInitializeManagedLayer();
                        Thread.CurrentThread.CurrentCulture = backCulture;
                        Thread.CurrentThread.CurrentUICulture = backCultureUI;

                        acdbSetDefaultAcGiContext(IntPtr.Zero);

                        Loader.LoadAdvanceSteel(false);

                       // Here _has is the same object as this, because InitFramework is reached
                       // only through Instance.
                       _has.InitializeRevitModeler();

                        Autodesk.AdvanceSteel.ConstructionTypes.ActiveConstructionElement.setConstructionUpdateValidator(new Autodesk.SteelConnectionsDB.Utils.SteelModelUpdateValidator());
                        Autodesk.AdvanceSteel.Utils.Utils.ForceOnFeaturesVisibility();

                        // Debug switch that throws on purpose. The catch below then shows the
                        // load-failure message in the primary process.
                        if (SteelConnectionsDB.Utils.ApplicationUtilities.IsDebugModeEnabled("SteelConnectionsSimulateSteelInitFailure"))
                            throw (new Exception("Simulate failure to initialize the Steel services to verify that user gets a warning."));
                    }
                    catch (Exception ex)
                    {
                        // The primary process shows a message box. Any other process only asserts,
                        // so no dialog appears there.
                        if (Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().IsPrimaryProcess())
                        {
                            MessageBox.Show(SteelConnectionsDB.Properties.Resources.RvtExtWarning_ASEngineFailedToLoad, "",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            SCAssert.Assert(false, ex);
                        }
                    }

                    // Reached after either success or a caught failure of the inner block. Only an
                    // exception from here onward goes to the outer catch.
                    SetupEnvironmentForRevit();

                    // The default database and its enabler are created last. They are bound
                    // together: the enabler receives this database.
                    _has.DefaultDb = Database.CreateDatabase(true, true);
                    _has._enabler = new Autodesk.AdvanceSteel.ASRealDWGLoader.ASRealDWGEnabler(_has.DefaultDb, false);
                    Autodesk.AdvanceSteel.ConstructionTypes.ExternalConElement.RegisterExternalResolver(new ExternalElementResolverImpl());
                }
                catch (Exception e)
                {
                    if (Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().IsPrimaryProcess())
                    {
                        MessageBox.Show(SteelConnectionsDB.Properties.Resources.RvtExtWarning_ASEngineFailedToLoad, "",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        SCAssert.Assert(false, e);
                    }
                }

                // The factor is the start-up time in units of 2000 ms, rounded up, with a floor of
                // 1. For example, 4500 ms gives 2.25, which rounds up to 3. A run of 0 ms gives 0,
                // which is raised to 1.
                if (!isRevitSteelWorksetProcess)
                {
                    sw.Stop();
                    SteelHeart.Instance.MachinePerformanceFactor = Math.Ceiling(sw.ElapsedMilliseconds / 2000d);
                    if (SteelHeart.Instance.MachinePerformanceFactor < 1)
                        SteelHeart.Instance.MachinePerformanceFactor = 1;
                }

                // Cleared only here. Every exception above is caught, so this line is always
                // reached once the initial check passes.
                _bDuringASInitialization = false;
            }
        }

        /// <summary>
        /// Loads the facet library ahead of other loaders, then registers the Revit modeler factory
        /// and selects modeler type 1.
        /// </summary>
        private void InitializeRevitModeler()
        {
            //Load Revit Dscutilfacet explicitly to improve performance. When Revit loads this dll before DscUtilDLL,
            //AS enters a pathological case where it loads dscutilfacet for every API call leading to poor performance
            _hDLL = LoadLibrary("DscUtilFacet_ADESK.dll"); //BIMU-416063
            // A negative ModelerType means the factory is not yet registered, so registration
            // happens once per process and the returned type is kept.
            if (RevitModeler.ModelerType < 0)
            {
                RevitModeler.ModelerType = Utilities.RegisterExternalModelerFactory(new RevitModelerFactory());
            }
            Utilities.SetModelerType(1);
        }

        /// <summary>
        /// Waits in 500 ms slices until this thread owns the mutex. If WaitOne throws, for example
        /// because a previous owner exited without releasing, the inner catch releases the mutex,
        /// asserts and loops again. If that release itself throws, the outer catch ends the method.
        /// </summary>
        private void LockMutex()
        {
            try
            {
                bool gotMutex = false;
                while (!gotMutex)
                {
                    try
                    {
                        gotMutex = _prepareDatabasesMutex.WaitOne(500);
                    }
                    catch (Exception e)
                    {
                        _prepareDatabasesMutex.ReleaseMutex();
                        SCAssert.Assert(false, e);
                    }
                }
            }
            catch(Exception e)
            {
                SCAssert.Assert(false, e);
            }
        }

        /// <summary>
        /// Must be called on the thread that called LockMutex. ReleaseMutex throws if the calling
        /// thread does not own the mutex.
        /// </summary>
        private void UnlockMutex()
        {
            _prepareDatabasesMutex.ReleaseMutex();
        }
        
        /// <summary>
        /// Returns the first line of the file with trailing spaces removed. It returns an empty
        /// string when the file is missing or cannot be read. An empty file makes ReadLine return
        /// null; the resulting exception is caught and the result is also empty.
        /// </summary>
        private string GetBuildNumber(string fullFilePath)
        {
            string buildnumber = "";
            
            try
            {
                if (File.Exists(fullFilePath))
                {
                    using (StreamReader sr = new StreamReader(fullFilePath))
                    {
                        buildnumber = sr.ReadLine().TrimEnd(' ');
                    }
                }
            }
            catch (Exception e)
            {
                SCAssert.Assert(false, e);
            }
            return buildnumber;
        }

        /// <summary>
        /// Unpacks the bundled database zip when the read-only build number differs from both local
        /// build numbers. It then tests every database connection and runs the migration updates
        /// and patches, all under the cross-process mutex. For example, DataPath "D:\Root\V1\" is
        /// trimmed to "D:\Root\V1", whose last segment is "V1". That gives the zip
        /// "D:\Root\V1\SteelConnections_V1.zip", the read-only build file
        /// "D:\Root\AS_ContentBuildNumber.txt" and the writable one
        /// "D:\Root\V1\AS_ContentBuildNumber.txt".
        /// </summary>
        private void PrepareAdvanceSteelDatabases()
        {
            char slash = Path.DirectorySeparatorChar;
            string sSlash = slash.ToString();
            char[] splitters = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

            string roamingDataPath = Autodesk.AdvanceSteel.ASSettings.ASSettingsHandler.Instance.GetValue(Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.ASSettingsPath_MachineEnvironment, @"DataPath", "").ToString().TrimEnd(splitters);
            // If DataPath is empty, Split returns no entries and Last throws. That happens before
            // the mutex is taken, and the exception reaches InitFramework's inner catch.
            string versionSpecificDataPath = roamingDataPath.Split(splitters, StringSplitOptions.RemoveEmptyEntries).Last();
            
            // the zipped database file containing template and empty databases: SteelConnections_<version folder>.zip
            string expandedDatabasesSrc = roamingDataPath + sSlash + "SteelConnections_" + versionSpecificDataPath + ".zip";

            // The Build Number File
            string strBuildNumberFileName = "AS_ContentBuildNumber.txt";

            // The Read Only Version
            string strFilePathForROBuildNumber = Directory.GetParent(roamingDataPath).FullName + sSlash + strBuildNumberFileName;

            // The Write Version
            string strFilePathForRWBuildNumber = roamingDataPath + sSlash + strBuildNumberFileName;

            // Both build numbers are read before taking the mutex, so another process may update
            // the writable file while this one waits.
            string newBuildNumber = GetBuildNumber(strFilePathForROBuildNumber);
            string currBuildNumber = GetBuildNumber(strFilePathForRWBuildNumber);

            // Everything up to the finally runs while this process owns the mutex, and the finally
            // releases it even on an exception.
            LockMutex();
            try
            {

            // An unhealthy SQL instance only raises an assertion; unpacking, testing and migration
            // still run.
            bool bCheckState = CheckSQLInstance();
            SCAssert.Assert(bCheckState,
                "SQLLocalDB instance is malfunctioning.\nExpect crashes when using steel functionalities in Revit.\n Please stop the current Revit session !");

            // A blank read-only build number never triggers unpacking. The archive is extracted
            // only when that number differs from the content build file here and from
            // AS_BuildNumber.txt below. For example, new "123", content "122" and AS "123" skip
            // extraction.
            if (!string.IsNullOrWhiteSpace(newBuildNumber) && !newBuildNumber.Equals(currBuildNumber, StringComparison.InvariantCultureIgnoreCase))
            {
                try
                {
                    currBuildNumber = GetBuildNumber(roamingDataPath + sSlash + "AS_BuildNumber.txt");
                    if (!string.IsNullOrWhiteSpace(newBuildNumber) && !newBuildNumber.Equals(currBuildNumber, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // If the zip is missing, the writable build number is not updated, so the
                        // same comparison runs again on the next start.
                        if (File.Exists(expandedDatabasesSrc))
                        {
                            // Existing database files are removed first. Each archive entry is
                            // then written into the data folder, overwriting files with the same
                            // name.
                            CleanUpExistingDataBases(roamingDataPath);
                            using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(expandedDatabasesSrc))
                            {
                                foreach (ZipArchiveEntry entry in archive.Entries)
                                {
                                    entry.ExtractToFile(roamingDataPath + sSlash + entry.FullName, true);
                                }
                            }
                            // Copying the build number marks the unpack as done. An exception
                            // during extraction skips this step, so the unpack is attempted again
                            // next time.
                            CopyFile(strFilePathForROBuildNumber, strFilePathForRWBuildNumber);

                        }
                    }
                }
                catch (Exception ex)
                {
                   SCAssert.Assert(false, "Database unpacking error", ex);
                }
            }

            // Connection testing and migration run on every call, whether or not anything was
            // unpacked.
            TestDatabaseConnections();

            ASRepository.Migration.DatabaseUpdater.Instance.UpdateAllASDatabases();
            ASRepository.Migration.DatabaseUpdater.Instance.PatchAllASDatabases();
            }
            finally
            {
                UnlockMutex();
            }
        }

        /// <summary>
        /// For each top-level .ldf file and its matching .mdf, the method tries to delete the log
        /// file. If that fails, it detaches the database and then deletes both files. Errors are
        /// only asserted.
        /// </summary>
        private void CleanUpExistingDataBases(string strPath)
        {
            try
            {
                string[] dbFiles = Directory.GetFiles(strPath, "*.ldf", SearchOption.TopDirectoryOnly);
                ASRepository.IDatabase dbHandler = ASRepository.DatabaseFactory.CreateDatabase();
                foreach (string ldfPath in dbFiles)
                {
                    // The .mdf path is derived by text replacement on the .ldf path.
                    string mdfPath = ldfPath.Replace(".ldf", ".mdf");

                    // DeleteFile returns false when the file cannot be deleted. In that case the
                    // database is detached first so the files can be removed.
                    if (DeleteFile(ldfPath) == false)
                    {
                        int iDetachResult = dbHandler.DetachDatabase(new ASRepository.DbFile(mdfPath), false);
                        // A non-zero detach result is taken as success here, and only then are
                        // both files deleted.
                        if (iDetachResult != 0)
                        {
                            DeleteFile(mdfPath);
                            DeleteFile(ldfPath);
                        }
                    }
                    else
                    {
                        DeleteFile(mdfPath);
                    }
                }
            }
            catch (Exception e)
            {
                SCAssert.Assert(false, "Database cleanup error", e);
            }
        }

        /// <summary>
        /// Tests nine database connections. A failed connection gets one detach-and-retest. If that
        /// also fails, or the file is missing, and auditing is on, a connection diagnosis is run.
        /// Any diagnosis text or exception leads to the SQL error log being copied and the
        /// collected messages being asserted.
        /// </summary>
        internal void TestDatabaseConnections()
        {
            bool bSuccess = true;
            StringBuilder sb = new StringBuilder();
            try
            {
                List<ASRepository.eDatabase> checkDatabases = new List<ASRepository.eDatabase>() {
                    ASRepository.eDatabase.TemplateConnection,
                    ASRepository.eDatabase.ContentConnection, ASRepository.eDatabase.WorkingConnection, ASRepository.eDatabase.TempConnection,
                    ASRepository.eDatabase.ModelManageConnection, ASRepository.eDatabase.ViewFilterConnection, ASRepository.eDatabase.IdTrackerConnection,
                    ASRepository.eDatabase.LandingDocsConnection, ASRepository.eDatabase.Procedures
                };

                ASRepository.IDatabase dbHandler = ASRepository.DatabaseFactory.CreateDatabase();

                foreach (var databaseType in checkDatabases)
                {
                    string strError = "";
                    int iConnectionTest = dbHandler.TestConnection(databaseType, ref strError);
                    // TestConnection returns 0 on failure, and strError then carries the reason.
                    if (iConnectionTest == 0)
                    {
                        sb.AppendLine("Test connection exception 1 error for " + databaseType.ToString() + " database: " + strError);
                        // retry attaching the database, detach and attach again
                        bool bIsAttemptingRetryOfAttach = false;
                        string sPath = dbHandler.GetDatabasePath(databaseType);
                        if (File.Exists(sPath))
                        {
                            bIsAttemptingRetryOfAttach = true;

                            // The retest follows the detach. If it passes, the retry flag stays
                            // true and no diagnosis is run for this database.
                            int iDetachResult = dbHandler.DetachDatabase(new ASRepository.DbFile(sPath), false);

                            // retest the connection
                            iConnectionTest = dbHandler.TestConnection(databaseType, ref strError);
                            if (iConnectionTest == 0)
                            {
                                sb.AppendLine("Test connection exception 2 error for " + databaseType.ToString() + " database: " + strError);
                                bIsAttemptingRetryOfAttach = false;
                            }
                        }
                        else
                        {
                            SCAssert.Assert(false, "Database connection error for " + databaseType.ToString() + "; could not find file here: " + sPath);
                        }

                        // Diagnosis runs only with auditing enabled and when the retry was not
                        // possible or the retest failed.
                        if (bIsAttemptingRetryOfAttach == false && SteelDwgSettingsManager.Instance.EnableAudit)
                        {
                            string connectionString = ASRepository.DatabaseDiagnose.GetConnectionString(databaseType);
                            if (!string.IsNullOrWhiteSpace(connectionString))
                            {
                                string diagnoseResult = ASRepository.DatabaseDiagnose.Diagnose(connectionString);
                                if (!string.IsNullOrWhiteSpace(diagnoseResult))
                                {
                                    sb.AppendLine("Database connection error for " + databaseType.ToString() + " database: " + diagnoseResult);
                                    // Only diagnosis output or an exception clears bSuccess.
                                    // Connection failures alone are logged to sb but do not clear
                                    // it.
                                    bSuccess = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                sb.AppendLine("Database connections diagnose error: " + e.Message);
                bSuccess = false;
            }

            // On failure with auditing on, the LocalDB error.log under local application data is
            // copied as sqlerror.log into the current directory, a journal comment is written, and
            // the collected messages are asserted. If the copy fails, only the exception message
            // is asserted.
            if (bSuccess == false && SteelDwgSettingsManager.Instance.EnableAudit)
            {
                try
                {
                    string roamingdir = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    string fileToCopyPath = "Microsoft\\Microsoft SQL Server Local DB\\Instances\\MSSQLLOCALDB\\error.log";
                    string sourcepath = Path.Combine(roamingdir, fileToCopyPath);
                    string logSourcePath = string.Format("Copying sql instance error log from \"{0}\" to \"{1}\\sqlerror.log\"",
                                                       sourcepath, Path.Combine(Directory.GetCurrentDirectory()).ToString());
                    ApplicationUtilities.WriteJournalComment("Cyborg: " + logSourcePath, true);
                    File.Copy(sourcepath, "sqlerror.log", true);

                    SCAssert.Assert(false, sb.ToString());
                }
                catch (Exception e)
                {
                    SCAssert.Assert(false, e.Message);
                }
            }
        }

        /// <summary>
        /// Checks the health of the default LocalDB instance and tries a repair when the check
        /// fails or throws. Returns the repair result in that case, otherwise true.
        /// </summary>
        internal bool CheckSQLInstance()
        {
            bool retval = false;
            string instanceName = Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.DefaultSQLServerLocalDbInstanceName;

            var ilocaldb = new Autodesk.AdvanceSteel.SqlLocalDB.LocalDbInstanceManagerMgd(instanceName);
            try
            {
                retval = ilocaldb.verifyInstanceHealth();
            }
            catch (Exception e)
            {
                retval = false;
                SCAssert.Assert(false, "Failed to verify SQLLocalDb instance", e);
            }

            if (retval == false)
            {
                try
                {
                    retval = ilocaldb.repairInstance();
                }
                catch (Exception e)
                {
                    retval = false;
                    SCAssert.Assert(false, "Failed to repair SQLLocalDb instance", e);
                }
            }
            return retval;
        }

        /// <summary>
        /// File.Delete does not throw for a file that does not exist, so this returns true for a
        /// missing file. It returns false on any exception, such as a file held open.
        /// </summary>
        private static bool DeleteFile(string strPath)
        {
            bool bDeleted = false;
            try
            {
                // if the file exists, it will get deleted
                File.Delete(strPath);
                bDeleted = true;
            }
            catch (Exception)
            {
            }
            return bDeleted;
        }
        /// <summary>
        /// The read-only flag is cleared on an existing destination because File.Copy with
        /// overwrite fails on a read-only target. Failures are asserted, not thrown.
        /// </summary>
        private static void CopyFile(string strSourcePath, string strDestPath)
        {
            try
            {
                if (File.Exists(strDestPath))
                {
                    // jump threw a few hoops to remove a readonly flag if it's there
                    FileAttributes attributes = File.GetAttributes(strDestPath);
                    attributes &= ~FileAttributes.ReadOnly;
                    File.SetAttributes(strDestPath, attributes);
                }

                File.Copy(strSourcePath, strDestPath, true);
            }
            catch (Exception e)
            {
                SCAssert.Assert(false, "Failed to copy " + strSourcePath, e);
            }
        }
        #endregion

        #region loading db files

        /// <summary>
        /// Creates a new empty database when the path does not exist, otherwise opens the file. It
        /// makes that database current through the enabler, binds it to the attachment document,
        /// hooks the events, stores the model id, enables undo and, in the primary process, makes a
        /// temporary saved copy. Returns the stored model id, or an empty string if opening failed
        /// or threw.
        /// </summary>
        internal string LoadDwg(SteelAttDocument att, string strFullFilePath, string strExtModelId)
        {
            string strModelId = "";
            bool bNewFile = false;

            if (File.Exists(strFullFilePath) == false)
            {
                bNewFile = true;  // create empty file
            }

            try
            {
                Database dataBase = Database.CreateDatabase(bNewFile, true);
                // A new database is never opened from disk; for an existing file, a failed Open
                // goes to the error branch.
                if (bNewFile || (bNewFile == false && dataBase.Open(strFullFilePath)))
                {
                    Enabler.SetCurrentDatabase(dataBase);
                    Document doc = DocumentManager.GetCurrentDocument();
                    if (doc != null)
                    {
                        att.ASDoc = doc;
                        doc.CurrentCADDatabase = dataBase;
                        att.Db = doc.CurrentDatabase;
                        // These handlers are added on each call. CloseDwg removes the static
                        // construction-event handlers once per call, so loads and closes must be
                        // paired.
                        att.Db.ObjectAppended += OpDb_ObjectAppended;
                        att.Db.ObjectModified += OpDb_ObjectModified;
                        att.Db.ObjectErased += OpDb_ObjectErased;
                        att.Db.ObjectsTransferred += Db_ObjectsTransferred;

                        Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject.UpdateFailed += UserAutoConstructionObject_Failed;
                        Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject.QueryFailed += UserAutoConstructionObject_QueryFailed;
                        Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject.BeginUpdate += UserAutoConstructionObject_BeginUpdate;

                        using (DocumentAccess docAccess = new DocumentAccess(doc, false))
                        { 
                            // now get the model guid for Revit or create a new one
                            Autodesk.AdvanceSteel.Modelling.ProjectData pd = Autodesk.AdvanceSteel.Modelling.ProjectDataManager.GetProjectData();
                            strModelId = pd.GetProjectId();
                            bool bDataChanged = false;
                            // The external id wins whenever it is not blank. When it is blank, a
                            // new GUID is generated even if the project already stores an id. For
                            // example, stored "A" and external "B" give "B"; stored "A" and
                            // external "" give a new GUID.
                            if (string.IsNullOrWhiteSpace(strModelId) || string.IsNullOrWhiteSpace(strExtModelId))
                            {
                                if (string.IsNullOrWhiteSpace(strExtModelId))
                                    strModelId = Guid.NewGuid().ToString();
                                else
                                    strModelId = strExtModelId;
                                bDataChanged = true;
                            }
                            else if (strModelId != strExtModelId)
                            {
                                strModelId = strExtModelId;
                                bDataChanged = true;
                            }

                            #region CYB-52612 workaround to ensure the new template takes a valid model id from Revit every time
                            // Forces the write below on every load, whatever the branches above
                            // decided.
                            bDataChanged = true;
                            #endregion

                            if (bDataChanged)
                            {
                                pd.SetProjectId(strModelId);
                            }
                            // The project id change is kept only once Commit is called inside this
                            // access scope.
                            docAccess.Commit();
                        }

                        // At this point hijack AS undo implementation to undo also any AR commands
                        bool enableUndoResult = _enabler.EnableUndo(dataBase);
                        SCAssert.Assert(enableUndoResult, "Failed to activate undo / redo for: " + strFullFilePath);

                        if (Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().IsPrimaryProcess())
                        {
                            // The temporary copy is produced and then disposed at once by the
                            // using block.
                            using (var tempFile = SafeSaveDwg(att))
                            {
                                //Removed previously present code that made chart dimstyle of source doc same as dest
                                //As while loading DWG, Steel Connections already has implicit mechanism to handle this
                            }
                        }
                    }
                }
                else
                {
                    SCAssert.Assert(false, "Error opening dwg: " + strFullFilePath);
                }
            }
            catch (Exception e)
            {
                SCAssert.Assert(false, e);
            }

            return strModelId;
        }

        /// <summary>
        /// Records a transfer only for relevant objects in databases that have an attachment. It
        /// maps the old handle to the new handle and unique id in that model's change set. Nothing
        /// is recorded if no change set exists yet for the model id.
        /// </summary>
        private void Db_ObjectsTransferred(object source, ObjectsTransferredEventArgs args)
        {
            SteelHeart.Instance.ImAlive();
            var database = args.Db;
            var attDoc = SteelModelManager.Instance.GetAttachments(database);
            if (attDoc != null)
            {
                var objectBefore = args.ObjOld;
                var objectAfter = args.ObjNew;
                if (IsAnyRelevantObject(objectBefore))
                {
                    string sExtId = attDoc.ExtModelId;
                    SteelModelChanges changes = Instance.Changes.GetChanges(sExtId);
                    if (changes != null)
                        changes.ItemTransferred(objectBefore.Handle, objectAfter.Handle, objectAfter.GetUniqueId());
                }
            }
        }
        #endregion

        #region file operations
        /// <summary>
        /// Writes a copy of the attachment's database to a GUID-named .dwg in the temp folder and
        /// returns it as a TemporaryFile. If the attachment, its document or its database is null,
        /// it returns the TemporaryFile made with an empty path. The document that was current
        /// before the call is made current again afterwards.
        /// </summary>
        internal static TemporaryFile SafeSaveDwg(SteelAttDocument att)
        {
            var wrFile = new TemporaryFile("");

            if (att != null && att.ASDoc != null && att.Db != null)
            {
                // create a temp dwg file
                string strFilename = Path.GetTempPath();
                strFilename = Path.Combine(strFilename, Guid.NewGuid() + ".dwg");

                using (Document currentDoc = DocumentManager.GetCurrentDocument())
                {
                    OpenDatabase docBefore = null;
                    if (currentDoc != null)
                    {
                        // store current document for not bugging released exam
                        docBefore = currentDoc.CurrentDatabase;
                    }

                    // save and access it via ASObjectManager through the steel doc
                    DocumentManager.SetCurrentDocument(att.ASDoc);
                    // The attachment's document and database must be current so that
                    // WorkingDatabase below refers to them.
                    att.ASDoc.CurrentDatabase = att.Db;

                    Autodesk.AutoCAD.DatabaseServices.Database currdb = HostApplicationServices.WorkingDatabase;
                    // Wblock copies the working database into a separate in-memory database, which
                    // is what gets saved.
                    using (Autodesk.AutoCAD.DatabaseServices.Database tempDb = currdb.Wblock())
                    {
                        // this avoids an access violation in transaction manager surrounding DocumentLock
                        HostApplicationServices.WorkingDatabase = tempDb;

                        tempDb.SaveAs(strFilename, DwgVersion.Current);

                        // create file for temporary file
                        wrFile = new TemporaryFile(strFilename);

                        // cleanup temp doc
                        Database tempDoc = DocumentManager.GetCurrentDatabase();
                        if (tempDoc != null)
                        {
                            tempDoc.CloseInput(true);

                            DocumentManager.DestroyDatabase(tempDoc);
                        }
                        else
                        {
                            SCAssert.Assert(false, "temp copy database assumption fail");
                        }

                        // return previous document for not bugging released exam
                        DocumentManager.SetCurrentDocument(currentDoc);
                        if (currentDoc != null)
                        {
                            currentDoc.CurrentDatabase = docBefore;
                        }
                    }
                }
            }
            return wrFile;
        }

        /// <summary>
        /// Removes the static construction-event handlers, then closes the database in the order
        /// close input, destroy, release, and clears the attachment. Finally it cleans up every
        /// custom connection template database the attachment still lists.
        /// </summary>
        internal void CloseDwg(SteelAttDocument att)
        {
            Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject.UpdateFailed -= UserAutoConstructionObject_Failed;
            Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject.QueryFailed -= UserAutoConstructionObject_QueryFailed;
            Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject.BeginUpdate -= UserAutoConstructionObject_BeginUpdate;

            if (att.Db != null)
            {
                // The CAD database is read before att.Db is disposed, because it is needed after
                // the disposal.
                Database dataBase = att.Db.CADDatabase;
                att.Db.Dispose();
                dataBase.CloseInput(true);
                DocumentManager.DestroyDatabase(dataBase);
                dataBase.ReleaseDatabase();
                att.Db = null;
                att.ASDoc = null;
            }

            // The assertion after the loop expects each cleanup call to remove its GUID, so the
            // loop walks a copy of the collection.
            List<Guid> ctUidList = att.CustomConnectionTemplateUids.ToList();
            foreach (Guid ctGuid in ctUidList)
            {
                 CustomConnectionUtils.cleanupDbAndFile(att, ctGuid);
            }

            #region CRASH
            //If there are any custom connection template databases that have not been closed, there is a memory leak.
            SCAssert.Assert(att.CustomConnectionTemplateUids.Count == 0, "There are custom connection template databases not closed!\nPossible memory leak.");
            #endregion
        }
        #endregion

        #region events

        /// <summary>
        /// Records an erase only for relevant objects with a non-empty unique id, in a database
        /// that has an attachment. The entry is keyed by the attachment's external model id and the
        /// object handle.
        /// </summary>
        private void OpDb_ObjectErased(object source, DatabaseEventArgs args)
        {
            SteelHeart.Instance.ImAlive();

            var database = args.Db;
            var attDoc = SteelModelManager.Instance.GetAttachments(database);
            if (attDoc != null)
            {
                var erasedObject = args.Obj;
                if (IsAnyRelevantObject(erasedObject))
                {
                    var id = erasedObject.GetUniqueId();
                    if (Guid.Empty != id)
                    {
                        _extChanges.AddErasedItem(this, attDoc.ExtModelId, erasedObject.Handle, id);
                    }
                }
            }
        }

        /// <summary>
        /// Same filtering as the erase handler, recorded as a changed item.
        /// </summary>
        private void OpDb_ObjectModified(object source, DatabaseEventArgs args)
        {
            SteelHeart.Instance.ImAlive();

            var database = args.Db;
            var attDoc = SteelModelManager.Instance.GetAttachments(database);
            if (attDoc != null)
            {
                var modifiedObject = args.Obj;
                if (IsAnyRelevantObject(modifiedObject))
                {
                    var id = modifiedObject.GetUniqueId();
                    if (Guid.Empty != id)
                    {
                        _extChanges.AddChangedItem(this, attDoc.ExtModelId, modifiedObject.Handle, id);
                    }
                }
            }
        }

        /// <summary>
        /// Same filtering as the erase handler, recorded as a new item.
        /// </summary>
        private void OpDb_ObjectAppended(object source, DatabaseEventArgs args)
        {
            SteelHeart.Instance.ImAlive();

            var database = args.Db;
            var attDoc = SteelModelManager.Instance.GetAttachments(database);
            if (attDoc != null)
            {
                var newObject = args.Obj;
                if (IsAnyRelevantObject(newObject))
                {
                    var id = newObject.GetUniqueId();
                    if (Guid.Empty != id)
                    {
                        _extChanges.AddNewItem(this, attDoc.ExtModelId, newObject.Handle, id);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the object handle to its external id. If that id is a sub-element, the main element
        /// is used instead; otherwise the id itself is used. Warnings for that element are then
        /// cleared. In the primary process, a Revit element id is preferred: warnings are cleared
        /// and flushed for a valid id, and only cleared by GUID otherwise.
        /// </summary>
        private void UserAutoConstructionObject_BeginUpdate(OpenDatabase db, ObjectId id)
        {
            SteelHeart.Instance.ImAlive();
            var att = SteelModelManager.Instance.GetAttachments(db.CADDatabase);
            if (att != null)
            {
                var stantId = att.RevitLink.GetExtUniqueId(id.Handle);

                Guid mainElementId = att.SubelementsInfo.GetMainElement(stantId);
                if (Guid.Empty == mainElementId)
                {
                    mainElementId = stantId;
                }



                if (Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().IsPrimaryProcess())
                {
                    var rvtId = att.RevitLink.GetRevitId(mainElementId);
                    if (ElementId.InvalidElementId != rvtId)
                    {
                        RvtExtWarnings.ClearWarnings(att.RvtDoc, rvtId);
                        RvtExtWarnings.FlushWarnings(att.RvtDoc, rvtId);
                    }
                    else
                    {
                        RvtExtWarnings.ClearWarnings(att.RvtDoc, mainElementId);
                    }
                }
                else
                {
                    RvtExtWarnings.ClearWarnings(att.RvtDoc, mainElementId);
                }
            }
        }

        /// <summary>
        /// Resolves the main element the same way as BeginUpdate and posts the connection-failed
        /// warning on it. The Revit element id is used when the primary process can find one,
        /// otherwise the GUID.
        /// </summary>
        private void UserAutoConstructionObject_Failed(OpenDatabase db, ObjectId id)
        {
            SteelHeart.Instance.ImAlive();
            var att = SteelModelManager.Instance.GetAttachments(db.CADDatabase);
            if (att != null)
            {
                var stantId = att.RevitLink.GetExtUniqueId(id.Handle);

                Guid mainElementId = att.SubelementsInfo.GetMainElement(stantId);
                if (Guid.Empty == mainElementId)
                {
                    mainElementId = stantId;
                }



                if (Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().IsPrimaryProcess())
                {
                    var rvtId = att.RevitLink.GetRevitId(mainElementId);
                    if (ElementId.InvalidElementId != rvtId)
                    {
                        RvtExtWarnings.PostWarning(att.RvtDoc, rvtId, RvtExtWarnings.ConnectionFailedWarning);
                    }
                    else
                    {
                        RvtExtWarnings.PostWarning(att.RvtDoc, mainElementId, RvtExtWarnings.ConnectionFailedWarning);
                    }
                }
                else
                {
                    RvtExtWarnings.PostWarning(att.RvtDoc, mainElementId, RvtExtWarnings.ConnectionFailedWarning);
                }
            }
        }

        /// <summary>
        /// A failed query is reported exactly like a failed update.
        /// </summary>
        private void UserAutoConstructionObject_QueryFailed(OpenDatabase db, ObjectId id)
        {
            SteelHeart.Instance.ImAlive();
            // same action
            UserAutoConstructionObject_Failed(db, id);
        }
        #endregion

        #region filters and groupings
        /// <summary>
        /// Lazily built, cached filters. Each is built on first request and then shared by every
        /// later check.
        /// </summary>
        static ClassTypeFilter _sFilter = null;
        static ClassTypeFilter _sFilterAdditional = null;
        static ClassTypeFilter _sFilterComplete = null;

        /// <summary>
        /// The object is relevant when it is not null and the Revit user filter returns a non-zero
        /// result for its type.
        /// </summary>
        public static bool IsUserRelevantObject(FilerObject fo)
        {
            return (fo != null) && (0 != GetFilterForRvtUserRelevantObjects().Filter(fo.Type()));
        }

        /// <summary>
        /// Uses the complete filter, which the database event handlers rely on to decide what is
        /// recorded.
        /// </summary>
        public static bool IsAnyRelevantObject(FilerObject fo)
        {
            // "Any" is basically "User" + all workset-dependencies
            return (fo != null) && (0 != GetFilterForAllRelevantObjectsInAllCases().Filter(fo.Type()));
        }

        /// <summary>
        /// basic filter of the object types to exchange
        /// </summary>
        /// <returns></returns>
        static ClassTypeFilter GetBaseFilterForUserRelevantObjects()
        {
            // Accepts supports, construction elements, user pieces and 3d/2d lines. It rejects
            // annotation, dimension, printing, viewport and similar base classes.
            ClassTypeFilter ctfAccepted = new ClassTypeFilter();
            ctfAccepted.AppendAcceptedBaseClass(FilerObject.eObjectType.eSupport);
            ctfAccepted.AppendAcceptedBaseClass(FilerObject.eObjectType.eConElement);
            ctfAccepted.AppendAcceptedBaseClass(FilerObject.eObjectType.eUserPieceSC);
            ctfAccepted.AppendAcceptedBaseClass(FilerObject.eObjectType.eLine3d2d);

            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.eInvalid);
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.eAnnotationBase);
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.eSymbol);
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.eAnnotationHolder); // We don't wish to copy annotations
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.eLinkAnnotation); // We don't wish to copy annotations
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.eDimObject);
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.eDimText);
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.ePrinterInfoExtraData);
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.ePrinterInfo);
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.ePrinterFile);
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.ePrinterInfoProvider);
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.eCuttingPlane);
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.eDimDataObject);
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.eViewport);
            ctfAccepted.AppendRejectedBaseClass(FilerObject.eObjectType.eDctTextInfo);
            return ctfAccepted;
        }

        /// <summary>
        /// filter of the object types to exchange in Revit
        /// </summary>
        /// <returns></returns>
        static public ClassTypeFilter GetFilterForRvtUserRelevantObjects()
        {
            // The user filter is the base filter plus rejections for view pages and plot settings.
            if (_sFilter == null)
            {
                _sFilter = GetBaseFilterForUserRelevantObjects();

                _sFilter.AppendRejectedBaseClass(FilerObject.eObjectType.eViewPage);  // we don't copy pages so we don't copy view pages
                _sFilter.AppendRejectedBaseClass(FilerObject.eObjectType.ePlotSettings);
            }
            return _sFilter;
        }

        /// <summary>
        /// common filter of the object types Revit workset handler needs, but Revit itself may not be using
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static void EnhanceFilterForAdditionalWorksharingDependencies(ClassTypeFilter filter)
        {
            // Changes the filter passed in; a null filter is ignored. Applying it to a cached
            // filter changes every later check that uses that filter.
            if (filter != null)
            {
                filter.AppendAcceptedBaseClass(FilerObject.eObjectType.eDimensionStyle); //CYB-871
                // Accepted here, although the user filter rejects it. The complete filter starts
                // from the base filter rather than the user filter, so view pages pass the
                // complete filter.
                filter.AppendAcceptedBaseClass(FilerObject.eObjectType.eViewPage);
                filter.AppendAcceptedBaseClass(FilerObject.eObjectType.ePgObject);
                filter.AppendAcceptedBaseClass(FilerObject.eObjectType.eTextStyle);
                filter.AppendAcceptedBaseClass(FilerObject.eObjectType.eExtradimension);
                filter.AppendAcceptedBaseClass(FilerObject.eObjectType.eLine3d2d);
            }
        }

        /// <summary>
        /// this is how we helped the change recorder to capture views
        /// </summary>
        /// <returns></returns>
        public static ClassTypeFilter GetFilterForAdditionalWorksharingDependencies()
        {
            // Holds only the workset-dependency types, with no base types and no rejections.
            if (_sFilterAdditional == null)
            {
                _sFilterAdditional = new ClassTypeFilter();
                EnhanceFilterForAdditionalWorksharingDependencies(_sFilterAdditional);
            }
            return _sFilterAdditional;
        }

        /// <summary>
        /// filter of the object types Revit workset handler needs
        /// </summary>
        /// <returns></returns>
        public static ClassTypeFilter GetFilterForAllRelevantObjectsInAllCases()
        {
            // Base filter plus the workset-dependency types. The event handlers use this wider
            // set.
            if (_sFilterComplete == null)
            {
                _sFilterComplete = GetBaseFilterForUserRelevantObjects();
                EnhanceFilterForAdditionalWorksharingDependencies(_sFilterComplete);
            }
            return _sFilterComplete;
        }
        #endregion
    }
}
