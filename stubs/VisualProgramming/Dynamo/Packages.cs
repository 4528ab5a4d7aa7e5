// Stand-in for the visual-programming host's packages as the studies (015) use them: a package is a folder whose
// pkg.json names it and its version ({"name": ..., "version": "1.2.0"}); the model's package manager extension;
// the preferences that list the package folders.
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Dynamo.Logging;
using Dynamo.Models;
using Newtonsoft.Json.Linq;

namespace Dynamo.PackageManager
{
    public class Package
    {
        public string Name { get; private set; }

        public string VersionName { get; private set; }

        /// <summary>The package's folder.</summary>
        public string Path { get; private set; }

        /// <summary>Reads the package in a folder; a folder without pkg.json is a package named after the folder.</summary>
        public static Package FromDirectory(string rootPath, ILogger logger)
        {
            var root = new DirectoryInfo(rootPath);
            if (!root.Exists) throw new DirectoryNotFoundException("no package folder " + rootPath);
            string header = System.IO.Path.Combine(root.FullName, "pkg.json");
            var json = File.Exists(header) ? JObject.Parse(File.ReadAllText(header)) : new JObject();
            return new Package { Path = root.FullName, Name = (string)json["name"] ?? root.Name, VersionName = (string)json["version"] ?? "" };
        }

        /// <summary>True when the other package is this one, in this version or a later one.</summary>
        public bool IsEquivalentOrPreviousTo(Package other)
        {
            if (other == null || !string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase)) return false;
            if (Version.TryParse(VersionName, out Version mine) && Version.TryParse(other.VersionName, out Version theirs)) return mine <= theirs;
            return VersionName == other.VersionName;
        }
    }

    public static class PackageManagerExtensionHelpers
    {
        public static PackageManagerExtension GetPackageManagerExtension(this DynamoModel model)
        {
            return model.ExtensionManager.Extensions.OfType<PackageManagerExtension>().FirstOrDefault();
        }
    }
}

namespace Dynamo.Interfaces
{
    public interface IPreferences
    {
        /// <summary>The folders whose sub-folders are packages.</summary>
        List<string> CustomPackageFolders { get; }
    }
}
