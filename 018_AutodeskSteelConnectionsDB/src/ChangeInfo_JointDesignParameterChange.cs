namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The record of a kJointDesignParameterChanged change (ChangeInfoFactory): its type and target steel elements, read back from the byte
    /// stream by the base class.
    /// </summary>
    internal class ChangeInfo_JointDesignParameterChange : ChangeInfo_BasicChange
    {
        public ChangeInfo_JointDesignParameterChange() : base(SteelElementChangeType.kJointDesignParameterChanged, null)
        { }
    }
}
