namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The record of a kJointDlgChange change (ChangeInfoFactory): its type and target steel elements, read back from the byte
    /// stream by the base class.
    /// </summary>
    internal class ChangeInfo_JointDialogChange : ChangeInfo_BasicChange
    {
        public ChangeInfo_JointDialogChange() : base(SteelElementChangeType.kJointDlgChange, null)
        { }
    }
}
