/*
 * Tracks the study tied to the active Dynamo home workspace, loads the study's recorded package
 * and custom node dependencies when a graph is opened, and exports a study with its dependencies
 * to a folder. The constructor subscribes to workspace events. Each added home workspace goes
 * through SetWorkspace, which builds a Study from the file name and compares its dependency data
 * with what is already loaded. It asks the host through OnResolveDependencies how to load the rest
 * and passes that choice to ResolveDependencies. The current study is cached in a field shared by
 * the event handlers and GetCurrentStudy, and Dispose detaches the event handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dynamo.Core;
using Dynamo.Extensions;
using Dynamo.Graph.Notes;
using Dynamo.Graph.Workspaces;
using Dynamo.Interfaces;
using Dynamo.Logging;
using Dynamo.Models;
using Dynamo.PackageManager;
using Dynamo.ViewModels;
using Dynamo.Wpf;
using GenerativeDesign.Dynamo.Interfaces;
using GenerativeDesign.Dynamo.PackAndGo.Enums;
using GenerativeDesign.Dynamo.PackAndGo.Extensions;
using GenerativeDesign.Dynamo.PackAndGo.Interfaces;
using GenerativeDesign.Dynamo.PackAndGo.Models;
using GenerativeDesign.Dynamo.PackAndGo.Properties;
using GenerativeDesign.Dynamo.PackAndGo.Studies;

namespace GenerativeDesign.Dynamo.PackAndGo
{
    public class StudiesManager : IStudiesManager, IDisposable
    {
        private readonly DynamoModel dynamoModel;
        private readonly PackageLoader packageLoader;
        private readonly CustomNodeManager customNodeManager;
        private readonly DynamoViewModel dynamoViewModel;
        private readonly IPreferences preferences;
        private readonly IPathManager pathManager;
        private readonly ILogger log;
        /// <summary>
        /// Last home workspace seen; custom node workspaces are skipped by SetWorkspace, so
        /// GetCurrentStudy reads the file name of the home graph.
        /// </summary>
        private WorkspaceModel workspaceModel;
        /// <summary>
        /// Cached study for the file of workspaceModel; GetCurrentStudy replaces it when the file
        /// path differs, and workspace clearing sets it to null.
        /// </summary>
        private Study currentStudy;

        /// <summary>
        /// Called only when an opened study has dependencies that are not loaded yet; its answer
        /// picks transient, permanent or no loading. When it is unset, SetWorkspace skips the
        /// dependency check entirely.
        /// </summary>
        public Func<DependenciesResolveType> OnResolveDependencies { get; set; }
        /// <summary>
        /// Invoked directly from the catch block of ResolveDependencies before the failure is
        /// logged, so it must be set whenever dependency resolution can run.
        /// </summary>
        public Action OnResolveDependenciesFail { get; set; }

        public StudiesManager(DynamoModel dynamoModel, DynamoViewModel dynamoViewModel, CustomNodeManager customNodeManager,
            IPreferences preferences, IPathManager pathManager, ILogger logger)
        {
            this.dynamoModel = dynamoModel ?? throw new ArgumentNullException(nameof(dynamoModel));
            this.dynamoViewModel = dynamoViewModel ?? throw new ArgumentNullException(nameof(dynamoViewModel));
            this.customNodeManager = customNodeManager ?? throw new ArgumentNullException(nameof(customNodeManager));
            this.preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
            this.pathManager = pathManager ?? throw new ArgumentNullException(nameof(pathManager));
            this.log = logger ?? throw new ArgumentNullException(nameof(logger));

            //Retrieving PackageLoader from dynamoModel, if fail Study Manager cannot be used
            packageLoader = dynamoModel.GetPackageManagerExtension()?.PackageLoader;
            // Without a package loader neither the dependency check nor package loading is
            // possible, so construction fails.
            if (packageLoader == null)
            {
                throw new DllNotFoundException("Cannot use StudiesManager without PackageLoader");
            }

            RegisterEvents();
            // The workspace already open at construction raised no WorkspaceAdded for this
            // instance, so it is processed directly after the handlers are attached.
            SetWorkspace(this.dynamoModel.CurrentWorkspace);
        }

        /// <summary>
        /// Raised with the study, or null, after each home workspace is set, when the workspace is
        /// cleared, and when a save yields a different study.
        /// </summary>
        public EventHandler<Study> CurrentStudyChanged { get; set; }
        protected void OnCurrentStudyChanged(Study study)
        {
            CurrentStudyChanged?.Invoke(this, study);
        }

        private void RegisterEvents()
        {
            dynamoModel.WorkspaceAdded += SetWorkspace;
            dynamoModel.WorkspaceRemoved += RemoveWorkspace;
            dynamoModel.WorkspaceClearing += OnWorkspaceClearing;
            dynamoModel.WorkspaceSaved += OnWorkspaceSaved;
        }

        private void UnregisterEvents()
        {
            dynamoModel.WorkspaceAdded -= SetWorkspace;
            dynamoModel.WorkspaceRemoved -= RemoveWorkspace;
            dynamoModel.WorkspaceClearing -= OnWorkspaceClearing;
            dynamoModel.WorkspaceSaved -= OnWorkspaceSaved;
        }

        /// <summary>
        /// Removing a custom node workspace can leave the stored workspace out of step with the
        /// current one; resyncing re-runs SetWorkspace, which returns early if the current one is
        /// also a custom node workspace.
        /// </summary>
        private void RemoveWorkspace(WorkspaceModel obj)
        {
            //Checking for custom node clear
            if (workspaceModel != dynamoModel.CurrentWorkspace)
            {
                SetWorkspace(dynamoModel.CurrentWorkspace);
            }
        }

        private void OnWorkspaceClearing()
        {
            // Dropping the cached study means listeners see no study until a workspace is set
            // again.
            currentStudy = null;
            OnCurrentStudyChanged(currentStudy);
        }

        private void OnWorkspaceSaved(WorkspaceModel workspace)
        {
            //If we didn't find a Study earlier we need to check it now
            if (!Equals(currentStudy, GetCurrentStudy()))
            {
                OnCurrentStudyChanged(GetCurrentStudy());
            }
        }

        private void SetWorkspace(IWorkspaceModel workspace)
        {
            // Opening a custom node for editing leaves the home workspace and its study unchanged.
            if (workspace is CustomNodeWorkspaceModel)
            {
                return;
            }
            workspaceModel = workspace as WorkspaceModel;

            var study = GetCurrentStudy();
            // The finally block raises CurrentStudyChanged on every path past this point,
            // including the early returns and any exception from the host callback.
            try
            {
                // The host is not asked when there is no saved file, no resolver is set, or the
                // study carries no dependency data.
                if (study == null
                    || OnResolveDependencies == null
                    || !study.TryGetDependenciesData(out var sdd))
                {
                    return;
                }

                var loadedPackages = packageLoader.LocalPackages;

                // A required package counts as present if IsEquivalentOrPreviousTo holds against
                // any loaded local package; only the rest must be loaded.
                var missingPackages = sdd.Packages
                    .Where(p => !loadedPackages.Any(lp => p.IsEquivalentOrPreviousTo(lp)))
                    .ToList();

                // Definitions are checked against the custom node manager by the full path of each
                // file.
                var missingDefinitions = sdd.Definitions
                    .Where(f => !customNodeManager.IsCustomNodeLoaded(f.FullName))
                    .ToList();

                var unloadedDependencyData = new StudyDependencyData(missingPackages, missingDefinitions);

                // When everything is already loaded the host is not prompted.
                if (!unloadedDependencyData.HasDependencies()) { return; }

                var dependenciesResolving = OnResolveDependencies.Invoke();

                ResolveDependencies(study, unloadedDependencyData, dependenciesResolving);
            }
            finally
            {
                OnCurrentStudyChanged(study);
            }
        }

        /// <summary>
        /// Paths are compared case-insensitively, so reopening the same graph keeps the same Study
        /// instance, while a different path or an empty file name replaces the cache. Requires that
        /// a home workspace has been stored.
        /// </summary>
        public Study GetCurrentStudy()
        {
            var currentFile = workspaceModel.FileName;

            //If Study exists and file path equals return existing study
            if (currentStudy?.File != null &&
                currentStudy.File.FullName.Equals(currentFile, StringComparison.InvariantCultureIgnoreCase))
            {
                return currentStudy;
            }

            //If currentFile is null we return null
            currentStudy = !string.IsNullOrEmpty(currentFile) ? new Study(currentFile) : null;

            return currentStudy;
        }

        /// <summary>
        /// Transient mode loads packages and definitions from where the study keeps them, and
        /// permanent mode first copies them into user directories. Any exception, including missing
        /// write access, triggers OnResolveDependenciesFail and a log entry instead of propagating.
        /// </summary>
        public void ResolveDependencies(Study study, StudyDependencyData dependencyData, DependenciesResolveType resolveType)
        {
            log.Log("Pack'N'Go",
                $"Loading {dependencyData.Packages.Count} packages and {dependencyData.Definitions.Count} definition dependencies for study {study.File.Name} as {resolveType}");

            ICollection<Package> packages = null;
            ICollection<FileInfo> definintions = null;
            try
            {
                switch (resolveType)
                {
                    case DependenciesResolveType.Transient:
                        (packages, definintions) = ResolveTransientDependencies(dependencyData);
                        break;
                    case DependenciesResolveType.Permanent:
                        (packages, definintions) = ResolvePermanentDependencies(dependencyData);
                        break;
                    // None leaves both collections null, which the empty check below turns into an
                    // early return without resetting the engine.
                    case DependenciesResolveType.None:
                        break;
                }

                //Packages and Definitions are both null OR empty
                if ((packages == null || packages.Count == 0) && (definintions == null || definintions.Count == 0))
                    return;

                // Reset so we have a clean slate to load into.
                dynamoModel.ResetEngine();

                packageLoader.LoadPackages(packages);

                foreach (var definition in definintions)
                {
                    // Each definition is registered by its full path outside test mode; the
                    // returned info is discarded.
                    customNodeManager.AddUninitializedCustomNode(definition.FullName, isTestMode: false, info: out _);
                }
            }
            catch (Exception ex)
            {
                OnResolveDependenciesFail();
                log.Log("Pack'N'Go", $"Loading dependencies for study {study.File.Name} failed.  Exception: {ex.Message}");
            }
        }

        private (ICollection<Package> Packages, ICollection<FileInfo> Definitions) ResolveTransientDependencies(StudyDependencyData dependencyData)
        {
            // Packages are built from the paths recorded in the study, leaving files in place, and
            // definitions pass through unchanged.
            return (dependencyData.Packages.Select(p => Package.FromDirectory(p.Path, log)).ToList(), dependencyData.Definitions);
        }

        /// <summary>
        /// Picks a writable packages directory and definitions directory, preferring the defaults
        /// and otherwise the first configured path with Modify rights outside the common data
        /// directory, then copies each dependency there.
        /// </summary>
        private (ICollection<Package> Packages, ICollection<FileInfo> Definitions) ResolvePermanentDependencies(StudyDependencyData dependencyData)
        {
            var currentSecurity = new FileSystemCurrentUserSecurity();
            var packagesDir = new DirectoryInfo(pathManager.DefaultPackagesDirectory);

            //If default package dir is not accessible, we get first accessible directory from configuration
            if (!currentSecurity.HasAccess(packagesDir, System.Security.AccessControl.FileSystemRights.Modify))
            {
                packagesDir = pathManager.PackagesDirectories
                    .Where(path => !path.Contains(pathManager.CommonDataDirectory))
                    .Where(path => !path.Contains(pathManager.DefaultPackagesDirectory))
                    .Select(path => new DirectoryInfo(path))
                    .FirstOrDefault(d => currentSecurity.HasAccess(d, System.Security.AccessControl.FileSystemRights.Modify));
            }

            var definitionsDir = new DirectoryInfo(pathManager.DefaultUserDefinitions);

            //If default definitions dir is not accessible, we get first accessible directory from configuration
            if (!currentSecurity.HasAccess(definitionsDir, System.Security.AccessControl.FileSystemRights.Modify))
            {
                definitionsDir = pathManager.DefinitionDirectories
                    .Where(path => !path.Contains(pathManager.CommonDataDirectory))
                    .Select(path => new DirectoryInfo(path))
                    .FirstOrDefault(d => currentSecurity.HasAccess(d, System.Security.AccessControl.FileSystemRights.Modify));
            }

            // A missing writable directory is an error only when there is something of that kind
            // to copy.
            if ((packagesDir == null && dependencyData.Packages.Count > 0)
                || (definitionsDir == null && dependencyData.Definitions.Count > 0))
            {
                throw new UnauthorizedAccessException(Resources.Exception_Unauthorized_DirectoryWriteAccess);
            }

            var packages = new List<Package>();
            var definitions = new List<FileInfo>();

            //Copy package directories if not located in default package directory
            foreach (var package in dependencyData.Packages)
            {
                var packageDir = new DirectoryInfo(package.Path);

                // A folder with the same name already in the target counts as installed: it is
                // neither copied nor returned, so this call does not load it.
                if (Directory.Exists(Path.Combine(packagesDir.FullName, packageDir.Name)))
                {
                    continue;
                }

                var targetDirInfo = packagesDir.CreateSubdirectory(packageDir.Name);
                packageDir.CopyTo(targetDirInfo, true);

                // The package is loaded from its copied location, not from the study folder.
                packages.Add(Package.FromDirectory(targetDirInfo.FullName, log));
            }

            //Copy definitions to default definitions directory
            foreach (var definition in dependencyData.Definitions)
            {
                var definitionFilePath = Path.Combine(definitionsDir.FullName, definition.Name);

                // An existing file with the same name is kept and skipped, so it is not returned
                // for loading.
                if (File.Exists(definitionFilePath))
                {
                    continue;
                }

                definition.CopyTo(definitionFilePath);
                definitions.Add(new FileInfo(definitionFilePath));
            }

            return (packages, definitions);
        }

        /// <summary>
        /// Collects the graph and external file dependencies, backs up an existing dependencies
        /// folder, and optionally clears cached inputs. It then packs files, exports the study,
        /// saves the graph and packs node dependencies. The first failure restores the backup and
        /// returns a failed result carrying its exception.
        /// </summary>
        public StudyExportResult Export(Study study, DirectoryInfo target, bool clearCachedData, bool fileDependencyPacking)
        {
            if (study == null) throw new ArgumentNullException(nameof(study));
            if (target == null) throw new ArgumentNullException(nameof(target));

            //Temporary directory which stays in OS file structure, when exported to last target exists
            DirectoryInfo tempDirectory = null;
            try
            {
                // Dependencies come from the stored workspace, not from the study argument, so the
                // study should belong to the open graph.
                var model = workspaceModel;

                //Collecting dependencies
                var dependencyManager = new NodeDependencyManager(model, customNodeManager, preferences);
                var fileDependencyManager = new ExternalFileDependencyManager(model);
                dependencyManager.CollectGraphDependencies();
                fileDependencyManager.CollectExternalFileDependencies();

                var dependenciesDir = target.CreateSubdirectory(Study.GetDependenciesDirectoryName(study));

                //If target exists we backup existing up to temp directory
                if (dependenciesDir.Exists)
                {
                    // The backup goes to a randomly named folder under the system temp path, so a
                    // failed export can put the previous contents back.
                    tempDirectory = new DirectoryInfo(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
                    dependenciesDir.CopyTo(tempDirectory, true);
                }

                if (clearCachedData)
                {
                    // Clearing runs before the graph is saved, so the saved study omits remembered
                    // values and input selections.
                    ClearCachedData(dynamoViewModel);
                }

                Exception exception = null;
                // External files are packed only on request; a failure here stops before the study
                // itself is exported.
                if (fileDependencyPacking && !fileDependencyManager.TryPackExternalFiles(dependenciesDir, out exception))
                {
                    RunPostFailedExportActions(tempDirectory, dependenciesDir);
                    return StudyExportResult.Failed(exception);
                }

                // Each step runs only if the earlier ones succeeded, so exception holds the error
                // of the step that failed.
                if (!study.TryExport(dependenciesDir, log, out exception)
                    || !study.TrySaveStudyGraph(target, dynamoViewModel, out exception)
                    || !dependencyManager.TryPackDependencies(dependenciesDir, out exception))
                {
                    RunPostFailedExportActions(tempDirectory, dependenciesDir);
                    return StudyExportResult.Failed(exception);
                }

                return StudyExportResult.Completed("Study " + study.File.Name + " succesfully exported to " + target.FullName, target.FullName);
            }
            finally
            {
                // The backup is deleted on every outcome, after RunPostFailedExportActions has had
                // the chance to restore from it.
                if (tempDirectory != null && tempDirectory.Exists)
                {
                    tempDirectory.TryDelete();
                }
            }
        }

        /// <summary>
        /// Deletes the partial target folder and then copies the backup into its place; each step
        /// is skipped when its directory is null or absent.
        /// </summary>
        public static void RunPostFailedExportActions(DirectoryInfo tempDirectory, DirectoryInfo targetDir)
        {
            //If target exists, we cleanup
            if (targetDir != null && targetDir.Exists)
            {
                targetDir.TryDelete();
            }

            //If backup exists, we move it to original location
            if (tempDirectory != null && tempDirectory.Exists)
            {
                tempDirectory.TryCopyTo(targetDir, true);
            }
        }

        /// <summary>
        /// Empties the cached values of remembering nodes and, for nodes set as input, clears
        /// selection state and resets dropdowns to no selection.
        /// </summary>
        public static void ClearCachedData(DynamoViewModel dynamoViewModel)
        {
            var selectionBaseType = typeof(CoreNodeModels.SelectionBase<,>);
            foreach (var node in dynamoViewModel.CurrentSpaceViewModel.Nodes)
            {
                var nodeModel = node.NodeModel;

                if (nodeModel is IRemember memory)
                {
                    memory.Cache = "";
                }

                var nodeModelType = nodeModel.GetType();

                if (node.IsSetAsInput)
                {
                    if (selectionBaseType.IsRawGenericAssignableFrom(nodeModelType))
                    {
                        // dynamic lets the selection members be called without knowing the generic
                        // type arguments; exceptions from these calls are swallowed, so the loop
                        // goes on to the next node.
                        dynamic model = nodeModel;
                        try
                        {
                            model.ClearSelections();
                            model.Selection.Clear();
                            model.SelectionIdentifier.Clear();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (nodeModel is CoreNodeModels.DSDropDownBase dsdropDown)
                    {
                        // An index of -1 together with an empty string leaves the dropdown with no
                        // item selected.
                        dsdropDown.SelectedIndex = -1;
                        dsdropDown.SelectedString = "";
                        continue;
                    }
                }
            }
        }

        public void Dispose()
        {
            // Detaches only the model event handlers attached in the constructor; subscribers to
            // CurrentStudyChanged are left as they are.
            UnregisterEvents();
        }
    }
}
