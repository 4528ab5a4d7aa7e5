using System;
using System.IO;

namespace GenerativeDesign.Dynamo.PackAndGo.Extensions
{
    public static class DirectoryInfoExtensions
    {
        /// <summary>
        /// Copies the folder's files and sub-folders into the target, which is created when missing.
        /// </summary>
        public static void CopyTo(this DirectoryInfo source, DirectoryInfo target, bool overwrite)
        {
            target.Create();
            foreach (var file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(target.FullName, file.Name), overwrite);
            }
            foreach (var directory in source.GetDirectories())
            {
                directory.CopyTo(new DirectoryInfo(Path.Combine(target.FullName, directory.Name)), overwrite);
            }
        }

        public static bool TryCopyTo(this DirectoryInfo source, DirectoryInfo target, bool overwrite)
        {
            try
            {
                source.CopyTo(target, overwrite);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the folder with all it holds; false when that fails.
        /// </summary>
        public static bool TryDelete(this DirectoryInfo directory)
        {
            try
            {
                directory.Delete(true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
