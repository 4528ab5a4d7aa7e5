namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The record of a kPropChanged change (ChangeInfoFactory): its type and target steel elements, read back from the byte
    /// stream by the base class.
    /// </summary>
    internal class ChangeInfo_PropertyChange : ChangeInfo_BasicChange
    {
        public ChangeInfo_PropertyChange() : base(SteelElementChangeType.kPropChanged, null)
        { }
    }
}
