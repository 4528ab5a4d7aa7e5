namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    /// <summary>
    /// One file of a translated model: its URN (the download address) and its path relative to
    /// the manifest's URN.
    /// </summary>
    public class DerivativeResourceInfo
    {
        public string Urn { get; set; }

        public string LocalFileName { get; set; }
    }
}
