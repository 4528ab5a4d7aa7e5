namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The record of a kSetUserPointPosition change (ChangeInfoFactory): its type and target steel elements, read back from the byte
    /// stream by the base class.
    /// </summary>
    internal class ChangeInfo_UserPointPosition : ChangeInfo_BasicChange
    {
        public ChangeInfo_UserPointPosition() : base(SteelElementChangeType.kSetUserPointPosition, null)
        { }
    }
}
