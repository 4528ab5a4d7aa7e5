namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Which copy of the attached model's data is saved into or read from the document
    /// (SteelModelManager): the full model, or the model with the changes of this session.
    /// </summary>
    internal enum SteelModelFlavour
    {
        AttachFull,
        AttachIncremental
    }
}
