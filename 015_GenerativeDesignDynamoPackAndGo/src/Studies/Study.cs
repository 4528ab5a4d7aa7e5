using System;
using System.IO;
using System.Security.AccessControl;
using System.Windows.Media.Imaging;
using Dynamo.Logging;
using Dynamo.PackageManager;
using Dynamo.ViewModels;
using GenerativeDesign.Dynamo.PackAndGo.Models;
using GenerativeDesign.Dynamo.PackAndGo.Properties;
using System.Linq;

namespace GenerativeDesign.Dynamo.PackAndGo.Studies
{
    /// <summary>
    /// A study: a graph file and, beside it, its dependencies folder ("Packages" and "Definitions" sub-folders,
    /// packed file dependencies, and the study's info file). A study counts as valid once it has been exported.
    /// </summary>
    public class Study
    {
        public const string InfoFileName = "study.json";
        public const string PackagesDirectoryName = "Packages";
        public const string DefinitionsDirectoryName = "Definitions";

        private BitmapImage image;

        public Study(string file)
        {
            File = new FileInfo(file);
            Info = StudyInfo.Load(InfoPath);
        }

        public FileInfo File { get; }

        public StudyInfo Info { get; }

        /// <summary>The image shown for the study in the panel.</summary>
        public BitmapImage Image
        {
            get => image;
            set => image = value;
        }

        public bool IsValidStudy => File.Exists && System.IO.File.Exists(InfoPath);

        private string DependenciesPath => Path.Combine(File.DirectoryName, GetDependenciesDirectoryName(this));

        private string InfoPath => Path.Combine(DependenciesPath, InfoFileName);

        public static string GetDependenciesDirectoryName(Study study)
        {
            return Path.GetFileNameWithoutExtension(study.File.Name) + "_Dependencies";
        }

        /// <summary>
        /// Reads the packages and definitions in the study's dependencies folder; false when it has none.
        /// </summary>
        public bool TryGetDependenciesData(out StudyDependencyData dependencyData)
        {
            dependencyData = null;
            var dependencies = new DirectoryInfo(DependenciesPath);
            if (!dependencies.Exists)
            {
                return false;
            }

            var packagesDir = new DirectoryInfo(Path.Combine(dependencies.FullName, PackagesDirectoryName));
            var definitionsDir = new DirectoryInfo(Path.Combine(dependencies.FullName, DefinitionsDirectoryName));
            var packages = packagesDir.Exists
                ? packagesDir.GetDirectories().Select(d => Package.FromDirectory(d.FullName, null)).ToList()
                : new System.Collections.Generic.List<Package>();
            var definitions = definitionsDir.Exists
                ? definitionsDir.GetFiles("*.dyf").ToList()
                : new System.Collections.Generic.List<FileInfo>();
            dependencyData = new StudyDependencyData(packages, definitions);
            return true;
        }

        /// <summary>
        /// Writes the study's info into its dependencies folder.
        /// </summary>
        public bool TryExport(DirectoryInfo dependenciesDir, ILogger log, out Exception exception)
        {
            return Try(() =>
            {
                CheckWriteAccess(dependenciesDir);
                Info.Save(Path.Combine(dependenciesDir.FullName, InfoFileName));
                log.Log("Pack'N'Go", $"Study info of {File.Name} written to {dependenciesDir.FullName}");
            }, out exception);
        }

        /// <summary>
        /// Saves the open graph into the target folder under the study's file name.
        /// </summary>
        public bool TrySaveStudyGraph(DirectoryInfo target, DynamoViewModel dynamoViewModel, out Exception exception)
        {
            return Try(() =>
            {
                CheckWriteAccess(target);
                dynamoViewModel.SaveAs(Path.Combine(target.FullName, File.Name));
            }, out exception);
        }

        /// <summary>
        /// Runs a step of an export; false, with the exception it threw, when it fails.
        /// </summary>
        internal static bool Try(Action step, out Exception exception)
        {
            exception = null;
            try
            {
                step();
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        private static void CheckWriteAccess(DirectoryInfo directory)
        {
            if (!new FileSystemCurrentUserSecurity().HasAccess(directory, FileSystemRights.Write))
            {
                throw new UnauthorizedAccessException(Resources.Exception_Unauthorized_DirectoryWriteAccess);
            }
        }
    }
}
