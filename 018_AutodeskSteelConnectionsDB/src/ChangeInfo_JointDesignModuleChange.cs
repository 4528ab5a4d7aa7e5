namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The record of a kJointDesignModuleChanged change (ChangeInfoFactory): its type and target steel elements, read back from the byte
    /// stream by the base class.
    /// </summary>
    internal class ChangeInfo_JointDesignModuleChange : ChangeInfo_BasicChange
    {
        public ChangeInfo_JointDesignModuleChange() : base(SteelElementChangeType.kJointDesignModuleChanged, null)
        { }
    }
}
