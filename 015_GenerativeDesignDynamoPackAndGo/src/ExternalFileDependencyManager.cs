/*
 * Gathers the files named by a graph's Filename nodes and copies them into a study's dependencies
 * folder. CollectExternalFileDependencies must run first, because TryPackExternalFiles copies only
 * the list that it filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreNodeModels.Input;
using Dynamo.Graph.Workspaces;
using GenerativeDesign.Dynamo.PackAndGo.Studies;

namespace GenerativeDesign.Dynamo.PackAndGo
{
    /// <summary>
    /// Finds the files that a graph's file path nodes name and packs them into a study's dependencies folder.
    /// </summary>
    public class ExternalFileDependencyManager
    {
        private readonly WorkspaceModel workspace;
        private readonly List<FileInfo> files = new List<FileInfo>();

        public ExternalFileDependencyManager(WorkspaceModel workspace)
        {
            this.workspace = workspace ?? throw new ArgumentNullException(nameof(workspace));
        }

        public void CollectExternalFileDependencies()
        {
            files.Clear();
            // Nodes with an empty value, or naming a file that does not exist at collection time,
            // are left out; the Clear above makes each collection replace the last.
            files.AddRange(workspace.Nodes.OfType<Filename>()
                .Where(n => !string.IsNullOrEmpty(n.Value) && File.Exists(n.Value))
                .Select(n => new FileInfo(n.Value)));
        }

        public bool TryPackExternalFiles(DirectoryInfo dependenciesDir, out Exception exception)
        {
            return Study.Try(() =>
            {
                foreach (var file in files)
                {
                    // The files are flattened by name and overwritten, so two files with the same
                    // name leave only the later one. The first failure stops the loop, and copies
                    // already made stay in place.
                    file.CopyTo(Path.Combine(dependenciesDir.FullName, file.Name), true);
                }
            }, out exception);
        }
    }
}
