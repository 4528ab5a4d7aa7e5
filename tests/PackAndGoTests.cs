// Part 015: the studies manager on study folders made for each test (a graph, a package, a definition, a data file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dynamo.Core;
using Dynamo.Models;
using Dynamo.PackageManager;
using Dynamo.ViewModels;
using GenerativeDesign.Dynamo.PackAndGo;
using GenerativeDesign.Dynamo.PackAndGo.Enums;
using GenerativeDesign.Dynamo.PackAndGo.Studies;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>A study folder: the graph "Tower.dyn" (an input, a package's custom node, a plain custom node, a file
    /// path node, a drop-down input and an output), a package folder and a definition folder beside it.</summary>
    class StudyFolder
    {
        /// <summary>
        /// A unique GUID-named root per instance; nothing here deletes it.
        /// </summary>
        public string Root = Path.Combine(Path.GetTempPath(), "study-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The graph lives in a study subfolder. The packages, definitions and data.csv therefore
        /// sit one level up, outside the graph's folder.
        /// </summary>
        public string Graph => Path.Combine(Root, "study", "Tower.dyn");
        public string PackagesFolder => Path.Combine(Root, "packages");
        public string DefinitionsFolder => Path.Combine(Root, "definitions");

        /// <summary>
        /// extraNodes is spliced in raw after the Area node inside the Nodes array, so non-empty
        /// text must begin with a comma.
        /// </summary>
        public StudyFolder(string extraNodes = "")
        {
            Directory.CreateDirectory(Path.Combine(PackagesFolder, "Shapes", "dyf"));
            Directory.CreateDirectory(DefinitionsFolder);
            Directory.CreateDirectory(Path.GetDirectoryName(Graph));
            // The package manifest names the package Shapes; LocalPackages is later checked
            // against this folder.
            File.WriteAllText(Path.Combine(PackagesFolder, "Shapes", "pkg.json"), "{\"name\": \"Shapes\", \"version\": \"1.2.0\"}");
            // The two definitions hand their input on (their one node is set as input and output).
            const string definition = @"{""Nodes"": [{""ConcreteType"": ""CoreNodeModels.Input.DoubleInput, VisualProgramming"", ""Id"": ""00000000-0000-0000-0000-0000000000f1"", ""IsSetAsInput"": true, ""IsSetAsOutput"": true}]}";
            // One definition text serves both files: Double.dyf inside the package's dyf folder,
            // and Half.dyf as a loose definition.
            File.WriteAllText(Path.Combine(PackagesFolder, "Shapes", "dyf", "Double.dyf"), definition);
            File.WriteAllText(Path.Combine(DefinitionsFolder, "Half.dyf"), definition);
            // The Data node refers to this file by absolute path. Export is expected to copy it
            // into the dependencies folder.
            File.WriteAllText(Path.Combine(Root, "data.csv"), "1,2");
            // Connectors chain Width to Double to Half to Area; Data and Level have no
            // connections. Level's SelectedIndex of 0 is what a packing export resets to -1.
            File.WriteAllText(Graph, @"{""Name"": ""Tower"", ""Nodes"": [
  {""ConcreteType"": ""CoreNodeModels.Input.DoubleInput, VisualProgramming"", ""Id"": ""00000000-0000-0000-0000-000000000001"", ""Name"": ""Width"", ""IsSetAsInput"": true, ""Value"": ""2.5""},
  {""ConcreteType"": ""Dynamo.Graph.Nodes.CustomNodes.Function, VisualProgramming"", ""Id"": ""00000000-0000-0000-0000-000000000002"", ""Name"": ""Double"", ""Definition"": ""Double""},
  {""ConcreteType"": ""Dynamo.Graph.Nodes.CustomNodes.Function, VisualProgramming"", ""Id"": ""00000000-0000-0000-0000-000000000003"", ""Name"": ""Half"", ""Definition"": ""Half""},
  {""ConcreteType"": ""CoreNodeModels.Input.Filename, VisualProgramming"", ""Id"": ""00000000-0000-0000-0000-000000000004"", ""Name"": ""Data"", ""Value"": """ + Path.Combine(Root, "data.csv") + @"""},
  {""ConcreteType"": ""CoreNodeModels.DSDropDownBase, VisualProgramming"", ""Id"": ""00000000-0000-0000-0000-000000000005"", ""Name"": ""Level"", ""IsSetAsInput"": true, ""SelectedIndex"": 0, ""Items"": [{""Name"": ""L1"", ""Item"": 1}]},
  {""ConcreteType"": ""CoreNodeModels.Watch, VisualProgramming"", ""Id"": ""00000000-0000-0000-0000-000000000006"", ""Name"": ""Area"", ""IsSetAsOutput"": true}" + extraNodes + @"],
 ""Connectors"": [{""Start"": ""00000000-0000-0000-0000-000000000001"", ""End"": ""00000000-0000-0000-0000-000000000002""},
  {""Start"": ""00000000-0000-0000-0000-000000000002"", ""End"": ""00000000-0000-0000-0000-000000000003""},
  {""Start"": ""00000000-0000-0000-0000-000000000003"", ""End"": ""00000000-0000-0000-0000-000000000006""}]}");
        }

        /// <summary>A model that knows the package folder and the definition (as the user's session would).</summary>
        public DynamoModel SessionModel()
        {
            var model = new DynamoModel();
            // The package folder must be added before LoadCustomNodesAndPackages so that the
            // loader finds Shapes. Half is registered from the definitions folder afterwards.
            model.PreferenceSettings.CustomPackageFolders.Add(PackagesFolder);
            model.GetPackageManagerExtension().PackageLoader.LoadCustomNodesAndPackages(new LoadPackageParams { Preferences = model.PreferenceSettings }, model.CustomNodeManager);
            model.CustomNodeManager.AddUninitializedCustomNodesInPath(DefinitionsFolder, false);
            UseUserFolders(model);
            return model;
        }

        /// <summary>The session's user folders, as an installed host has them.</summary>
        public PathManager UseUserFolders(DynamoModel model)
        {
            // The cast reaches the settable UserDataDirectory. The two default folders derived
            // from it are then created, so later copies and read-only flags have a directory to
            // act on.
            var paths = (PathManager)model.PathManager;
            paths.UserDataDirectory = Path.Combine(Root, "user");
            Directory.CreateDirectory(paths.DefaultPackagesDirectory);
            Directory.CreateDirectory(paths.DefaultUserDefinitions);
            return paths;
        }

        public static StudiesManager Manager(DynamoModel model, DynamoViewModel viewModel = null)
        {
            // A new view model is made when none is given. The manager receives the model's own
            // node manager, preferences, paths and logger.
            return new StudiesManager(model, viewModel ?? new DynamoViewModel(model), model.CustomNodeManager, model.PreferenceSettings, model.PathManager, model.Logger);
        }
    }

    public class PackAndGoTests
    {
        [Fact]
        public void CurrentStudyFollowsTheWorkspace()
        {
            var folder = new StudyFolder();
            var model = folder.SessionModel();
            var viewModel = new DynamoViewModel(model);
            var manager = StudyFolder.Manager(model, viewModel);
            var announced = new List<Study>();
            // Every announcement is recorded, including null ones, so the last entry shows the
            // most recent current study.
            manager.CurrentStudyChanged += (s, study) => announced.Add(study);
            Assert.Null(manager.GetCurrentStudy());

            model.OpenFileFromPath(folder.Graph);
            Assert.Equal(folder.Graph, manager.GetCurrentStudy().File.FullName);
            Assert.Same(manager.GetCurrentStudy(), announced.Last());

            string copy = Path.Combine(folder.Root, "Copy.dyn");
            // Saving under another name must announce a study for the new file.
            viewModel.SaveAs(copy);
            Assert.Equal(copy, announced.Last().File.FullName);

            // Clearing the workspace announces null and leaves no current study.
            model.ClearCurrentWorkspace();
            Assert.Null(announced.Last());
            Assert.Null(manager.GetCurrentStudy());
        }

        [Fact]
        public void ExportWritesTheGraphAndItsDependencies()
        {
            var folder = new StudyFolder();
            var model = folder.SessionModel();
            var manager = StudyFolder.Manager(model);
            model.OpenFileFromPath(folder.Graph);
            var study = manager.GetCurrentStudy();
            // Before export the study is not valid; after a packing export it is.
            Assert.False(study.IsValidStudy);

            // The export goes into the graph's own folder, with cached data cleared and file
            // dependencies packed.
            var result = manager.Export(study, study.File.Directory, clearCachedData: true, fileDependencyPacking: true);

            Assert.Equal(ExportStatus.Completed, result.Status);
            Assert.Equal(study.File.DirectoryName, result.Directory);
            // The dependencies folder is the graph name plus _Dependencies. Packages go under
            // Packages with their own layout, loose definitions under Definitions, and data files
            // at its top.
            string dependencies = Path.Combine(study.File.DirectoryName, "Tower_Dependencies");
            Assert.True(File.Exists(Path.Combine(dependencies, "Packages", "Shapes", "dyf", "Double.dyf")));
            Assert.True(File.Exists(Path.Combine(dependencies, "Definitions", "Half.dyf")));
            Assert.True(File.Exists(Path.Combine(dependencies, "data.csv")));
            Assert.True(study.IsValidStudy);
            // The graph is saved again, with the drop-down input's choice cleared.
            var saved = JObject.Parse(File.ReadAllText(folder.Graph));
            Assert.Equal(-1, (int)saved["Nodes"].Single(n => (string)n["Name"] == "Level")["SelectedIndex"]);
        }

        [Fact]
        public void ExportIntoAReadOnlyFolderFailsAndRestoresTheOldDependencies()
        {
            var folder = new StudyFolder();
            var model = folder.SessionModel();
            var manager = StudyFolder.Manager(model);
            model.OpenFileFromPath(folder.Graph);
            var target = Directory.CreateDirectory(Path.Combine(folder.Root, "target"));
            var old = Directory.CreateDirectory(Path.Combine(target.FullName, "Tower_Dependencies"));
            File.WriteAllText(Path.Combine(old.FullName, "old.txt"), "before");
            // The target folder is made read-only so the export cannot write there. Finally
            // restores it whether or not the export throws.
            File.SetAttributes(target.FullName, FileAttributes.Directory | FileAttributes.ReadOnly);
            try
            {
                var result = manager.Export(manager.GetCurrentStudy(), target, false, true);

                Assert.Equal(ExportStatus.Failed, result.Status);
                // After the failure, the pre-existing dependencies folder holds exactly its old
                // file, and no graph was written into the target.
                Assert.Equal(new[] { "old.txt" }, Directory.GetFiles(old.FullName).Select(Path.GetFileName));
                Assert.False(File.Exists(Path.Combine(target.FullName, "Tower.dyn")));
            }
            finally
            {
                File.SetAttributes(target.FullName, FileAttributes.Directory);
            }
        }

        /// <summary>A study exported with its dependencies, opened in a session that lacks them.</summary>
        private static (StudyFolder, DynamoModel, StudiesManager) ExportedStudyInANewSession()
        {
            var folder = new StudyFolder();
            var first = folder.SessionModel();
            var exporter = StudyFolder.Manager(first);
            first.OpenFileFromPath(folder.Graph);
            // Packed into the graph's own folder without clearing cached data or packing file
            // dependencies. The assertion makes every caller stop here if that export fails.
            Assert.Equal(ExportStatus.Completed, exporter.Export(exporter.GetCurrentStudy(), new DirectoryInfo(Path.GetDirectoryName(folder.Graph)), false, false).Status);

            // The second model gets only the user folders: no custom package folder and no
            // definitions. Opening the graph therefore finds its dependencies missing.
            var model = new DynamoModel();
            folder.UseUserFolders(model);
            return (folder, model, StudyFolder.Manager(model));
        }

        [Fact]
        public void TransientResolutionLoadsFromTheStudyFolder()
        {
            var (folder, model, manager) = ExportedStudyInANewSession();
            int asked = 0;
            // The counter records how often the manager asks how to resolve; Transient is always
            // the answer.
            manager.OnResolveDependencies = () => { asked++; return DependenciesResolveType.Transient; };

            model.OpenFileFromPath(folder.Graph);

            string dependencies = Path.Combine(Path.GetDirectoryName(folder.Graph), "Tower_Dependencies");
            // Exactly one package is loaded, straight from the study's dependencies folder. The
            // user's packages folder stays empty, so nothing was copied.
            var package = model.GetPackageManagerExtension().PackageLoader.LocalPackages.Single();
            Assert.Equal(Path.Combine(dependencies, "Packages", "Shapes"), package.Path);
            Assert.True(model.CustomNodeManager.IsCustomNodeLoaded(Path.Combine(dependencies, "Definitions", "Half.dyf")));
            Assert.True(model.CustomNodeManager.IsCustomNodeLoaded(Path.Combine(package.Path, "dyf", "Double.dyf")));
            Assert.Empty(Directory.GetFileSystemEntries(((PathManager)model.PathManager).DefaultPackagesDirectory));

            // Everything is loaded now, so opening the study again asks nothing.
            model.OpenFileFromPath(folder.Graph);
            // The second open finds everything loaded and asks nothing, so the count stays at one.
            Assert.Equal(1, asked);
        }

        [Fact]
        public void PermanentResolutionCopiesIntoTheUserFoldersOrFailsWithoutWriteAccess()
        {
            var (folder, model, manager) = ExportedStudyInANewSession();
            // Permanent resolution copies the package and the definition into the user's default
            // folders and loads them from there.
            manager.OnResolveDependencies = () => DependenciesResolveType.Permanent;

            model.OpenFileFromPath(folder.Graph);

            var paths = (PathManager)model.PathManager;
            Assert.Equal(Path.Combine(paths.DefaultPackagesDirectory, "Shapes"), model.GetPackageManagerExtension().PackageLoader.LocalPackages.Single().Path);
            Assert.True(model.CustomNodeManager.IsCustomNodeLoaded(Path.Combine(paths.DefaultUserDefinitions, "Half.dyf")));

            // A separate exported study and session. Its user packages folder is made read-only so
            // the permanent copy cannot be written.
            var (other, readOnlyModel, readOnlyManager) = ExportedStudyInANewSession();
            var user = (PathManager)readOnlyModel.PathManager;
            File.SetAttributes(user.DefaultPackagesDirectory, FileAttributes.Directory | FileAttributes.ReadOnly);
            bool failed = false;
            readOnlyManager.OnResolveDependencies = () => DependenciesResolveType.Permanent;
            readOnlyManager.OnResolveDependenciesFail = () => failed = true;
            try
            {
                readOnlyModel.OpenFileFromPath(other.Graph);
            }
            finally
            {
                // Write access is restored before the assertions so later cleanup of the folder is
                // not blocked.
                File.SetAttributes(user.DefaultPackagesDirectory, FileAttributes.Directory);
            }
            Assert.True(failed);
            // After the failed copy, no package is loaded in that session.
            Assert.Empty(readOnlyModel.GetPackageManagerExtension().PackageLoader.LocalPackages);

            // A definition already in the user's folder is kept, and the rest still resolves.
            var (again, againModel, againManager) = ExportedStudyInANewSession();
            // Half.dyf is placed in the user's definitions folder beforehand. Permanent resolution
            // must not fail on it and still loads the Shapes package.
            File.Copy(Path.Combine(again.DefinitionsFolder, "Half.dyf"), Path.Combine(((PathManager)againModel.PathManager).DefaultUserDefinitions, "Half.dyf"));
            bool againFailed = false;
            againManager.OnResolveDependencies = () => DependenciesResolveType.Permanent;
            againManager.OnResolveDependenciesFail = () => againFailed = true;
            againModel.OpenFileFromPath(again.Graph);
            Assert.False(againFailed);
            Assert.Single(againModel.GetPackageManagerExtension().PackageLoader.LocalPackages);
        }
    }
}
