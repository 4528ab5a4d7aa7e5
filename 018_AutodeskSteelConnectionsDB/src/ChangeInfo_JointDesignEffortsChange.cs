namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The record of a kJointDesignEffortsChanged change (ChangeInfoFactory): its type and target steel elements, read back from the byte
    /// stream by the base class.
    /// </summary>
    internal class ChangeInfo_JointDesignEffortsChange : ChangeInfo_BasicChange
    {
        public ChangeInfo_JointDesignEffortsChange() : base(SteelElementChangeType.kJointDesignEffortsChanged, null)
        { }
    }
}
