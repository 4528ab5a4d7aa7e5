namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The record of a kJointTypeOrInputChanged change (ChangeInfoFactory): its type and target steel elements, read back from the byte
    /// stream by the base class.
    /// </summary>
    internal class ChangeInfo_JointTypeOrInputChange : ChangeInfo_BasicChange
    {
        public ChangeInfo_JointTypeOrInputChange() : base(SteelElementChangeType.kJointTypeOrInputChanged, null)
        { }
    }
}
