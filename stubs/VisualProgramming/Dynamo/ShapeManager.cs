// Stand-in for the visual-programming host's geometry-kernel lookup: the installed products that ship the
// kernel and the preload of its libraries. There is no installer database here: a product is a folder that
// holds the kernel's files (e.g. ASMAHL227A.dll, whose digits give the kernel's major version), and the
// setting GEOMETRY_KERNEL_PATH names the folder that the preload searches. The stand-in's geometry is managed
// code, so a preload only checks that the kernel is there.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DynamoInstallDetective;

namespace DynamoInstallDetective
{
    public class InstalledProduct
    {
        public string InstallLocation { get; set; }

        /// <summary>Major, minor and build.</summary>
        public Tuple<int, int, int> VersionInfo { get; set; }
    }

    public class InstalledProductLookUp
    {
        private readonly string fileSearchPattern;

        public InstalledProductLookUp(string productName, string fileSearchPattern)
        {
            this.fileSearchPattern = fileSearchPattern;
        }

        /// <summary>Finds a product by its installer code: no installer database here, so none is found.</summary>
        public InstalledProduct GetProductFromProductName(string productName)
        {
            return null;
        }

        /// <summary>The product installed in the folder, when the folder holds the kernel's files.</summary>
        public InstalledProduct GetProductFromInstallPath(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path)) return null;
            string file = Directory.GetFiles(path, fileSearchPattern).FirstOrDefault();
            if (file == null) return null;
            int major = int.Parse("0" + Regex.Match(Path.GetFileNameWithoutExtension(file), @"\d+").Value);
            return new InstalledProduct { InstallLocation = path, VersionInfo = Tuple.Create(major, 0, 0) };
        }
    }
}

namespace DynamoShapeManager
{
    public static class Utilities
    {
        public const string GeometryFactoryAssembly = "LibG.ProtoInterface.dll";

        /// <summary>The folder of the kernel's managed wrapper for a kernel version, below the root folder.</summary>
        public static string GetLibGPreloaderLocation(Version asmVersion, string rootFolder)
        {
            return Path.Combine(rootFolder, "libg_" + asmVersion.Major + "_" + asmVersion.Minor + "_" + asmVersion.Build);
        }

        /// <summary>Loads the kernel's libraries from the product folder; the managed stand-in only checks the folder.</summary>
        public static void PreloadAsmFromPath(string preloaderLocation, string asmLocation)
        {
            if (!Directory.Exists(asmLocation)) throw new DirectoryNotFoundException(asmLocation);
        }
    }
}

namespace Dynamo.Applications
{
    public static class StartupUtils
    {
        /// <summary>Finds the kernel in the folder that GEOMETRY_KERNEL_PATH names and preloads it; without one both paths stay empty.</summary>
        public static void PreloadShapeManager(ref string geometryFactoryPath, ref string preloaderLocation)
        {
            InstalledProduct product = new InstalledProductLookUp("Dynamo", "ASMAHL*.dll")
                .GetProductFromInstallPath(Environment.GetEnvironmentVariable("GEOMETRY_KERNEL_PATH"));
            if (product == null) return;
            var version = new Version(product.VersionInfo.Item1, product.VersionInfo.Item2, product.VersionInfo.Item3);
            preloaderLocation = DynamoShapeManager.Utilities.GetLibGPreloaderLocation(version, AppDomain.CurrentDomain.BaseDirectory);
            DynamoShapeManager.Utilities.PreloadAsmFromPath(preloaderLocation, product.InstallLocation);
            geometryFactoryPath = Path.Combine(preloaderLocation, DynamoShapeManager.Utilities.GeometryFactoryAssembly);
        }
    }
}
