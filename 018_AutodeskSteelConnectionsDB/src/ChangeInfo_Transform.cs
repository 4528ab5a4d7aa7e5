namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The record of a kTransformBy change (ChangeInfoFactory): its type and target steel elements, read back from the byte
    /// stream by the base class.
    /// </summary>
    internal class ChangeInfo_Transform : ChangeInfo_BasicChange
    {
        public ChangeInfo_Transform() : base(SteelElementChangeType.kTransformBy, null)
        { }
    }
}
