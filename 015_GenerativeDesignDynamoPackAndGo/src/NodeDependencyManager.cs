/*
 * Sorts the custom nodes a graph uses into two case-insensitive sets: whole package folders, and
 * loose definition files. CollectGraphDependencies fills the sets, and TryPackDependencies, called
 * after it, copies them. The sets remove duplicates, so many nodes sharing one definition or
 * package are copied once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dynamo.Core;
using Dynamo.Graph.Nodes.CustomNodes;
using Dynamo.Graph.Workspaces;
using Dynamo.Interfaces;
using GenerativeDesign.Dynamo.PackAndGo.Extensions;
using GenerativeDesign.Dynamo.PackAndGo.Studies;

namespace GenerativeDesign.Dynamo.PackAndGo
{
    /// <summary>
    /// Finds the custom node definitions that a graph's nodes use, and the packages they come from (a definition
    /// lying in a package folder of the preferences belongs to that package), and packs them into a study's
    /// dependencies folder.
    /// </summary>
    public class NodeDependencyManager
    {
        private readonly WorkspaceModel workspace;
        private readonly CustomNodeManager customNodeManager;
        private readonly IPreferences preferences;
        private readonly HashSet<string> packages = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> definitions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public NodeDependencyManager(WorkspaceModel workspace, CustomNodeManager customNodeManager, IPreferences preferences)
        {
            this.workspace = workspace ?? throw new ArgumentNullException(nameof(workspace));
            this.customNodeManager = customNodeManager ?? throw new ArgumentNullException(nameof(customNodeManager));
            this.preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
        }

        public void CollectGraphDependencies()
        {
            packages.Clear();
            definitions.Clear();
            foreach (var node in workspace.Nodes.OfType<Function>())
            {
                // Nodes with no definition, or one the manager maps to no file, are skipped.
                if (node.Definition == null || !customNodeManager.Definitions.TryGetValue(node.Definition, out var file))
                {
                    continue;
                }

                var path = Path.GetFullPath(file);
                // Each package folder is made absolute and given exactly one trailing separator,
                // so C:\Pkgs becomes C:\Pkgs\ and cannot match a path in C:\PkgsOld. For
                // C:\Pkgs\Foo\dyf\Bar.dyf the remainder is Foo\dyf\Bar.dyf, its first segment is
                // Foo, and the package recorded is C:\Pkgs\Foo.
                var packageFolder = preferences.CustomPackageFolders
                    .Select(f => Path.GetFullPath(f).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar)
                    .FirstOrDefault(f => path.StartsWith(f, StringComparison.OrdinalIgnoreCase));
                if (packageFolder == null)
                {
                    definitions.Add(path);
                }
                else
                {
                    packages.Add(Path.Combine(packageFolder, path.Substring(packageFolder.Length).Split(Path.DirectorySeparatorChar)[0]));
                }
            }
        }

        public bool TryPackDependencies(DirectoryInfo dependenciesDir, out Exception exception)
        {
            return Study.Try(() =>
            {
                foreach (var package in packages)
                {
                    var source = new DirectoryInfo(package);
                    // Each package folder is copied whole, with overwrite, into Packages under its
                    // own folder name; the CopyTo extension creates the missing folders.
                    source.CopyTo(new DirectoryInfo(Path.Combine(dependenciesDir.FullName, Study.PackagesDirectoryName, source.Name)), true);
                }

                // The Definitions folder is created even when there are no loose definitions.
                var definitionsDir = dependenciesDir.CreateSubdirectory(Study.DefinitionsDirectoryName);
                foreach (var definition in definitions)
                {
                    // Definitions are flattened by file name, so two definitions with the same
                    // name leave only the last one copied.
                    File.Copy(definition, Path.Combine(definitionsDir.FullName, Path.GetFileName(definition)), true);
                }
            }, out exception);
        }
    }
}
