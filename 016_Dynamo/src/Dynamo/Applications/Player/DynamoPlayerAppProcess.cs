/*
 * Starts the player executable, found in a "resource" folder beside the executing assembly, with a
 * command line built from the given document name, language, samples directory and help link, the
 * port from the base class and the ".dyn" extension. Before launching, it unpacks a Samples.zip
 * found in the samples directory and then deletes the archive. Each launch also gets a user data
 * directory. The directory remembered from the previous launch is reused when its lock file is
 * absent; otherwise the first numbered instance folder without a lock file is chosen and
 * remembered.
 */
using System;
using System.IO;
using System.Reflection;
using System.IO.Compression;
using System.Text;

namespace Dynamo.Applications.Player
{
    internal class DynamoPlayerAppProcess : PlayerAppProcess
    {
        private string appName;
        private string extensions;
        /// <summary>
        /// Full path of the "lockFile" inside the user data directory chosen on the last launch;
        /// empty until the first launch picks one.
        /// </summary>
        private string lastUsedUserDataDirFileLock;

        public DynamoPlayerAppProcess() : base()
        {
            var assemblyName = Assembly.GetExecutingAssembly().Location;
            var location = Path.GetDirectoryName(assemblyName);
            this.appName = Path.Combine(location, "resource", "dynamoplayer.exe");
            this.lastUsedUserDataDirFileLock = "";
            this.extensions = ".dyn";
        }

        public void StartPlaylistApp(string rvtVersion, string docname, string lang, 
            string samplesDir, string helplink)
        {
            // base.StartApp runs before base.Port is read into the command line below.
            base.StartApp();
            string appDataDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            string tmpPath = Path.Combine(appDataDir, "dynamoplayer-4", rvtVersion, "User data");
            // The document name, samples directory and help link are wrapped in double quotes so
            // that a space in them stays inside one argument; lang and ext are not quoted.
            string commandLine = "--port=" + base.Port + " --docname=\"" + docname + "\" " +
                                 "--lang=" + lang + " --samples=\"" + samplesDir + "\" "+
                                 "--helplink=\"" + helplink + "\" " +
                                 "--ext=" + extensions;

            // Extract samples zip if needed
            string samplesPath = Path.Combine(samplesDir, "Samples.zip");
            if (File.Exists(samplesPath))
            {
                try
                {
                    // If extraction throws, for example because a target file already exists,
                    // File.Delete is skipped and the failure is only logged, so the zip stays and
                    // extraction is tried again on the next launch.
                    ZipFile.ExtractToDirectory(samplesPath, samplesDir, Encoding.UTF8);
                    File.Delete(samplesPath);
                }
                catch
                {
                    Logger.reportError("sample extraction failed");
                }
            }

            /* Try to use the same directory where last instance was created, and that was by that instance locked.
               If not, find a free one and lock it for the future. */
            if ((!string.IsNullOrEmpty(lastUsedUserDataDirFileLock)) && (!File.Exists(lastUsedUserDataDirFileLock)))
            {
                // Reached only when an earlier launch stored a lock path and that lock file does
                // not exist right now; an empty field sends the first launch to the search branch.
                commandLine = commandLine + " --user-data-dir=\"" + Path.GetDirectoryName(lastUsedUserDataDirFileLock) + "\"";
                StartNewProcess(appName, commandLine);
            }
            else
            {
                string tmpNamePart1 = "dynamoplayerinstance";
                int freeUserDataPathCount = 1;
                // Tries "dynamoplayerinstance 1", "dynamoplayerinstance 2", and so on under
                // tmpPath; if folders 1 and 2 hold a lockFile and folder 3 does not, folder 3 is
                // passed and its lock path is stored. The loop has no upper bound, and this method
                // only checks the lock file without creating it.
                while (true)
                {
                    string tmpFolder = tmpNamePart1 + " " + freeUserDataPathCount;
                    string tmpDir = Path.Combine(tmpPath, tmpFolder);
                    // look for an existing lock file
                    string fileLock = Path.Combine(tmpDir, "lockFile");
                    if (!File.Exists(fileLock))
                    {
                        commandLine = commandLine + " --user-data-dir=\"" + tmpDir + "\"";
                        lastUsedUserDataDirFileLock = fileLock;
                        break;
                    }
                    freeUserDataPathCount = freeUserDataPathCount + 1;
                }
                StartNewProcess(appName, commandLine);
            }
        }
    }
}
