namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The record of a kCreateJoint change (ChangeInfoFactory): its type and target steel elements, read back from the byte
    /// stream by the base class.
    /// </summary>
    internal class ChangeInfo_CreateJoint : ChangeInfo_BasicChange
    {
        public ChangeInfo_CreateJoint() : base(SteelElementChangeType.kCreateJoint, null)
        { }
    }
}
