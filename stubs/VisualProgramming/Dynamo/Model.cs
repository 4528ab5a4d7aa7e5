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
        }

        public WorkspaceModel CurrentWorkspace { get; private set; }

        public IPathManager PathManager { get; }

        public CustomNodeManager CustomNodeManager { get; }

        public ExtensionManager ExtensionManager { get; }

        public DynamoScheduler Scheduler { get; } = new DynamoScheduler();

        /// <summary>Replaces the open workspace with an empty one.</summary>
        public void ClearCurrentWorkspace()
        {
            CurrentWorkspace = new HomeWorkspaceModel();
        }

        /// <summary>Opens a graph file (the stand-in's JSON graph) as the current workspace.</summary>
        public void OpenFileFromPath(string path)
        {
            CurrentWorkspace = HomeWorkspaceModel.Load(path, CustomNodeManager);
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
    }
}

namespace Dynamo.Core
{
    /// <summary>The model's folders: the samples lie in "samples" beside the stand-in's assembly.</summary>
    public class PathManager : IPathManager
    {
        public string SamplesDirectory =>
            Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "samples");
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
    public class PreferenceSettings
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

    /// <summary>Loads packages: each sub-folder of a package folder is a package whose "dyf" folder holds its custom nodes.</summary>
    public class PackageLoader
    {
        public List<string> LocalPackages { get; } = new List<string>();

        public void LoadCustomNodesAndPackages(LoadPackageParams loadPackageParams, CustomNodeManager customNodeManager)
        {
            foreach (string folder in loadPackageParams.Preferences.CustomPackageFolders.Where(Directory.Exists))
            {
                foreach (string package in Directory.GetDirectories(folder))
                {
                    if (LocalPackages.Contains(package)) continue;
                    LocalPackages.Add(package);
                    customNodeManager.AddUninitializedCustomNodesInPath(Path.Combine(package, "dyf"), false);
                }
            }
        }
    }
}

namespace Dynamo.ViewModels
{
    /// <summary>Part 016 imports this namespace and calls nothing in it; the marker lets the import resolve.</summary>
    internal static class NamespaceMarker
    {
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
