// Stand-in for the visual-programming host's model: the open workspace, its scheduler, paths, extensions,
// custom node definitions and package loading. A graph runs synchronously, so no task is ever left pending.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dynamo.Configuration;
using Dynamo.Core;
using Dynamo.Extensions;
using Dynamo.Graph.Workspaces;
using Dynamo.Interfaces;
using Dynamo.PackageManager;
using Dynamo.Scheduler;

namespace Dynamo.Models
{
    public partial class DynamoModel
    {
        public DynamoModel()
        {
            CurrentWorkspace = new HomeWorkspaceModel();
            PathManager = new PathManager();
            CustomNodeManager = new CustomNodeManager();
            ExtensionManager = new ExtensionManager();
            ExtensionManager.Add(new PackageManagerExtension());
            this.GetPackageManagerExtension().PackageLoader.PackagesLoaded += LoadPackageDefinitions;
        }

        public event Action<WorkspaceModel> WorkspaceAdded;

        public event Action<WorkspaceModel> WorkspaceRemoved;

        public event Action WorkspaceClearing;

        public event Action<WorkspaceModel> WorkspaceSaved;


        public Dynamo.Logging.DynamoLogger Logger { get; } = new Dynamo.Logging.DynamoLogger();

        public WorkspaceModel CurrentWorkspace { get; private set; }

        public IPathManager PathManager { get; }

        public CustomNodeManager CustomNodeManager { get; }

        public ExtensionManager ExtensionManager { get; }

        public DynamoScheduler Scheduler { get; } = new DynamoScheduler();

        /// <summary>Replaces the open workspace with an empty one.</summary>
        public void ClearCurrentWorkspace()
        {
            ReplaceCurrentWorkspace(new HomeWorkspaceModel());
        }

        /// <summary>Opens a graph file (the stand-in's JSON graph) as the current workspace.</summary>
        public void OpenFileFromPath(string path)
        {
            ReplaceCurrentWorkspace(HomeWorkspaceModel.Load(path, CustomNodeManager));
        }

        /// <summary>The open workspace is cleared, the new one added and then the old one removed.</summary>
        private void ReplaceCurrentWorkspace(WorkspaceModel workspace)
        {
            var old = CurrentWorkspace;
            WorkspaceClearing?.Invoke();
            CurrentWorkspace = workspace;
            WorkspaceAdded?.Invoke(workspace);
            WorkspaceRemoved?.Invoke(old);
        }

        internal void OnWorkspaceSaved(WorkspaceModel workspace)
        {
            WorkspaceSaved?.Invoke(workspace);
        }

        /// <summary>Restarts the engine; the stand-in keeps no compiled state, so the next run starts afresh.</summary>
        public void ResetEngine()
        {
            foreach (var node in CurrentWorkspace.Nodes) node.CachedValue = null;
        }

        private void LoadPackageDefinitions(IEnumerable<Package> packages)
        {
            foreach (var package in packages) CustomNodeManager.AddUninitializedCustomNodesInPath(Path.Combine(package.Path, "dyf"), false);
        }
    }
}

namespace Dynamo.Applications.Models
{
    /// <summary>The model as the CAD host's add-in runs it.</summary>
    public class RevitDynamoModel : Dynamo.Models.DynamoModel
    {
    }
}

namespace Dynamo.Scheduler
{
    public class DynamoScheduler
    {
        /// <summary>Graphs are evaluated at once on the calling thread, so nothing waits in this scheduler.</summary>
        public bool HasPendingTasks => false;
    }
}

namespace Dynamo.Interfaces
{
    public interface IPathManager
    {
        string SamplesDirectory { get; }

        string CommonDataDirectory { get; }

        string DefaultPackagesDirectory { get; }

        string DefaultUserDefinitions { get; }

        IEnumerable<string> PackagesDirectories { get; }

        IEnumerable<string> DefinitionDirectories { get; }
    }
}

namespace Dynamo.Core
{
    /// <summary>The model's folders: the samples lie in "samples" beside the stand-in's assembly.</summary>
    public class PathManager : IPathManager
    {
        public string SamplesDirectory =>
            Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "samples");

        /// <summary>The user's folder: packages and definitions lie below it.</summary>
        public string UserDataDirectory { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dynamo");

        public string CommonDataDirectory =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dynamo");

        public string DefaultPackagesDirectory => Path.Combine(UserDataDirectory, "packages");

        public string DefaultUserDefinitions => Path.Combine(UserDataDirectory, "definitions");

        public IEnumerable<string> PackagesDirectories => new[] { DefaultPackagesDirectory, Path.Combine(CommonDataDirectory, "packages") };

        public IEnumerable<string> DefinitionDirectories => new[] { DefaultUserDefinitions, Path.Combine(CommonDataDirectory, "definitions") };
    }

    /// <summary>Custom node definitions (*.dyf files) known to the model, by name.</summary>
    public class CustomNodeManager
    {
        public Dictionary<string, string> Definitions { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Registers every definition file in the folder (and below) without loading it yet.</summary>
        public bool AddUninitializedCustomNodesInPath(string path, bool isTestMode, bool isDesignScriptFile = false)
        {
            if (!Directory.Exists(path)) return false;
            string pattern = isDesignScriptFile ? "*.ds" : "*.dyf";
            var files = Directory.GetFiles(path, pattern, SearchOption.AllDirectories);
            foreach (string file in files) Definitions[Path.GetFileNameWithoutExtension(file)] = file;
            return files.Length > 0;
        }

        /// <summary>Registers one definition file without loading it yet.</summary>
        public bool AddUninitializedCustomNode(string file, bool isTestMode, out CustomNodeInfo info)
        {
            info = null;
            if (!File.Exists(file)) return false;
            info = new CustomNodeInfo(Path.GetFileNameWithoutExtension(file));
            Definitions[info.Name] = file;
            return true;
        }

        public bool IsCustomNodeLoaded(string file)
        {
            return Definitions.Values.Any(f => string.Equals(Path.GetFullPath(f), Path.GetFullPath(file), StringComparison.OrdinalIgnoreCase));
        }
    }
}

namespace Dynamo.Extensions
{
    public interface IExtension
    {
    }

    public class ExtensionManager
    {
        private readonly List<IExtension> extensions = new List<IExtension>();

        public IEnumerable<IExtension> Extensions => extensions;

        public void Add(IExtension extension) { extensions.Add(extension); }
    }
}

namespace Dynamo.Configuration
{
    public class PreferenceSettings : IPreferences
    {
        public List<string> CustomPackageFolders { get; set; } = new List<string>();
    }
}

namespace Dynamo.PackageManager
{
    public class PackageManagerExtension : IExtension
    {
        public PackageLoader PackageLoader { get; } = new PackageLoader();
    }

    public class LoadPackageParams
    {
        public IPathManager PathManager { get; set; }

        public PreferenceSettings Preferences { get; set; }
    }

    /// <summary>Loads packages: each sub-folder of a package folder is a package whose "dyf" folder holds its custom nodes
    /// and whose "bin" folder holds its libraries (*.dll), loaded as the package is taken in.</summary>
    public class PackageLoader
    {
        public List<Package> LocalPackages { get; } = new List<Package>();

        public event Action<IEnumerable<Package>> PackagesLoaded;

        public void LoadPackages(IEnumerable<Package> packages)
        {
            var loaded = packages.Where(p => !LocalPackages.Any(l => l.Path == p.Path)).ToList();
            foreach (Package package in loaded) Add(package);
            PackagesLoaded?.Invoke(loaded);
        }

        private void Add(Package package)
        {
            LocalPackages.Add(package);
            string bin = Path.Combine(package.Path, "bin");
            if (Directory.Exists(bin)) foreach (string library in Directory.GetFiles(bin, "*.dll")) Assembly.LoadFrom(library);
        }

        public void LoadCustomNodesAndPackages(LoadPackageParams loadPackageParams, CustomNodeManager customNodeManager)
        {
            foreach (string folder in loadPackageParams.Preferences.CustomPackageFolders.Where(Directory.Exists))
            {
                foreach (string package in Directory.GetDirectories(folder))
                {
                    if (LocalPackages.Any(l => l.Path == package)) continue;
                    Add(Package.FromDirectory(package, null));
                    customNodeManager.AddUninitializedCustomNodesInPath(Path.Combine(package, "dyf"), false);
                }
            }
        }
    }
}

namespace Dynamo.UI.Commands
{
    /// <summary>Part 016 imports this namespace and calls nothing in it; the marker lets the import resolve.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace ProtoCore
{
    /// <summary>Part 016 imports this namespace and calls nothing in it; the marker lets the import resolve.</summary>
    internal static class NamespaceMarker
    {
    }
}
