/*
 * Holds the package folders and custom node definition files a study depends on, as read by
 * Study.TryGetDependenciesData; HasDependencies reports whether either collection has any entry.
 */
using System.Collections.Generic;
using System.IO;
using Dynamo.PackageManager;

namespace GenerativeDesign.Dynamo.PackAndGo.Models
{
    /// <summary>
    /// The packages and custom node definitions that a study depends on.
    /// </summary>
    public class StudyDependencyData
    {
        /// <summary>
        /// Both collections must be non-null, since HasDependencies reads their counts.
        /// </summary>
        public StudyDependencyData(ICollection<Package> packages, ICollection<FileInfo> definitions)
        {
            Packages = packages;
            Definitions = definitions;
        }

        public ICollection<Package> Packages { get; }

        public ICollection<FileInfo> Definitions { get; }

        public bool HasDependencies()
        {
            // Zero packages with one definition still gives true.
            return Packages.Count > 0 || Definitions.Count > 0;
        }
    }
}
