namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The record of a kUpdateBeam change (ChangeInfoFactory): its type and target steel elements, read back from the byte
    /// stream by the base class.
    /// </summary>
    internal class ChangeInfo_ObjectChange : ChangeInfo_BasicChange
    {
        public ChangeInfo_ObjectChange() : base(SteelElementChangeType.kUpdateBeam, null)
        { }
    }
}
