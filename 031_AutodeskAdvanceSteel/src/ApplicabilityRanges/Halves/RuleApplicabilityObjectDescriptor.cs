namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
/// <summary>
/// The other halves of the descriptors: the values an object is described by.
/// </summary>
public partial class RuleApplicabilityObjectDescriptor
{
/// <summary>
/// The descriptor keeps the value's native object; the wrapper may be disposed after.
/// </summary>
public unsafe void AddValue(RuleApplicabilityValue value)
{
Module1.AddApplicabilityValue(m_pNative, (AstRuleApplicabilityValue*)value.getNative());
System.GC.KeepAlive(this);
}
}
public partial class RuleApplicabilityBeamDescriptor
{
/// <summary>
/// A beam, by its host element id and its steel object id (null when it has none).
/// </summary>
public unsafe RuleApplicabilityBeamDescriptor(int elementId, Autodesk.AdvanceSteel.CADLink.Database.ObjectId steelId)
: base(Module1.NewApplicabilityBeamDescriptor(elementId, (object)steelId == null ? 0L : (long)steelId.AsOldId()))
{
}
unsafe private void gfs()
{
Module1.ReleaseApplicabilityObject(m_pNative);
m_pNative = null;
System.GC.KeepAlive(this);
}
}
}
