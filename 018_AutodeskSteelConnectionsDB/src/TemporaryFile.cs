using System;
using System.IO;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// A file written for one use (SteelDwgServices.SafeSaveDwg): deleted when disposed. An empty
    /// path stands for no file.
    /// </summary>
    internal class TemporaryFile : IDisposable
    {
        internal TemporaryFile(string filePath)
        {
            FilePath = filePath;
        }

        internal string FilePath { get; private set; }

        public void Dispose()
        {
            if (!string.IsNullOrWhiteSpace(FilePath) && File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            FilePath = "";
        }
    }
}
