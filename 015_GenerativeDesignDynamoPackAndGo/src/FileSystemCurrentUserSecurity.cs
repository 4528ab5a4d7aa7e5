using System.IO;
using System.Security.AccessControl;

namespace GenerativeDesign.Dynamo.PackAndGo
{
    /// <summary>
    /// Whether the current user may change a folder. A folder that does not exist yet is judged by the nearest
    /// folder above it that does; a read-only folder refuses every right that writes.
    /// </summary>
    public class FileSystemCurrentUserSecurity
    {
        private const FileSystemRights WriteRights = FileSystemRights.WriteData | FileSystemRights.AppendData
            | FileSystemRights.WriteExtendedAttributes | FileSystemRights.WriteAttributes | FileSystemRights.Delete
            | FileSystemRights.DeleteSubdirectoriesAndFiles;

        public bool HasAccess(DirectoryInfo directory, FileSystemRights rights)
        {
            if (directory == null)
            {
                return false;
            }

            var existing = directory;
            while (existing != null && !Directory.Exists(existing.FullName))
            {
                existing = existing.Parent;
            }
            if (existing == null)
            {
                return false;
            }

            existing.Refresh();
            return (rights & WriteRights) == 0 || (existing.Attributes & FileAttributes.ReadOnly) == 0;
        }
    }
}
