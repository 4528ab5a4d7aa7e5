namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    /// <summary>
    /// The cloud servers that ForgeAddresses names.
    /// </summary>
    public enum ForgeEnvironment
    {
        Production,
        Staging,
        QA,
        Development,
    }
}
