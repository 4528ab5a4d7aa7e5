namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The record of a kJointDesignModuleUseDetailedTorsorsChanged change (ChangeInfoFactory): its type and target steel elements, read back from the byte
    /// stream by the base class.
    /// </summary>
    internal class ChangeInfo_JointDesignModuleUseDetailedTorsorsChange : ChangeInfo_BasicChange
    {
        public ChangeInfo_JointDesignModuleUseDetailedTorsorsChange() : base(SteelElementChangeType.kJointDesignModuleUseDetailedTorsorsChanged, null)
        { }
    }
}
