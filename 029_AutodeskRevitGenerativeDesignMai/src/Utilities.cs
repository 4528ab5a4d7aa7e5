using System;
using System.IO;
using System.Reflection;

namespace Autodesk.GenerativeDesign.Utilities
{
    /// <summary>
    /// Where the external Generative Design client lies.
    /// </summary>
    public static class Path
    {
        /// <summary>
        /// The setting GENERATIVE_DESIGN_CLIENT_PATH (also read from the .env file), else the client beside this
        /// assembly, resource/dynamoplayer.exe.
        /// </summary>
        public static string ClientPath =>
            Environment.GetEnvironmentVariable("GENERATIVE_DESIGN_CLIENT_PATH")
            ?? System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "resource", "dynamoplayer.exe");
    }

    /// <summary>
    /// The host release that this build belongs to, as the services beside the add-in find the host's program
    /// folder, its installer code and the user's data folder. The build is loaded by a 2022 host (see the loader,
    /// part 037); no installer code is known here.
    /// </summary>
    public static class Registry
    {
        public static string ReleaseYear => "2022";

        public static bool IsPreview => false;

        public static string RevitPackageCode => "";

        public static string ProductNameShort => "GenerativeDesign";
    }

    /// <summary>
    /// The sample studies that the client offers.
    /// </summary>
    public static class Samples
    {
        /// <summary>
        /// Copies the samples of the locale (e.g. "de-DE"; those of "en-US" where the locale has none) from the
        /// Samples folder beside this assembly into the user's samples folder, keeping files already there.
        /// </summary>
        public static void InitializeSamplesAndRegistry(string locale)
        {
            string root = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Samples");
            string source = System.IO.Path.Combine(root, locale);
            if (!Directory.Exists(source)) source = System.IO.Path.Combine(root, "en-US");
            string userSamples = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GenerativeDesign", "Samples");
            if (!Directory.Exists(source)) return;
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = System.IO.Path.Combine(userSamples, file.Substring(source.Length).TrimStart(System.IO.Path.DirectorySeparatorChar));
                if (File.Exists(target)) continue;
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
