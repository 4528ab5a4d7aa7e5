using Autodesk.AdvanceSteel.DotNetRoots.Units;

namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
/// <summary>
/// The other halves of the properties: release, the values that callers build, and validation against the
/// descriptors of a connection's objects and the locations where they meet it.
/// </summary>
public partial class RuleApplicabilityProperty
{
unsafe private void gfi()
{
Module1.ReleaseApplicabilityObject(m_pNative);
m_pNative = null;
System.GC.KeepAlive(this);
}
/// <summary>
/// Hands the descriptors and locations to the native check of a condition, row or table.
/// </summary>
unsafe internal static int Validate(void* pNative, RuleApplicabilityObjectDescriptor[] descs, RuleApplicabilityPropertyId.eLocation[] ends)
{
int count = descs == null ? 0 : descs.Length;
AstRuleApplicabilityObjectDescriptor** nativeDescs = stackalloc AstRuleApplicabilityObjectDescriptor*[count];
AstRuleApplicabilityPropertyId.eLocation* nativeEnds = stackalloc AstRuleApplicabilityPropertyId.eLocation[ends == null ? 0 : ends.Length];
for (int i = 0; i < count; i++)
{
nativeDescs[i] = descs[i].getNative();
}
for (int i = 0; ends != null && i < ends.Length; i++)
{
nativeEnds[i] = (AstRuleApplicabilityPropertyId.eLocation)ends[i];
}
return Module1.ValidateApplicability(pNative, nativeDescs, descs == null ? -1 : count, nativeEnds, ends == null ? -1 : ends.Length);
}
}
public partial class RuleApplicabilityValue
{
public unsafe RuleApplicabilityValue(double value, Unit.eUnitType unit, RuleApplicabilityPropertyId id) : base(null)
{
m_pNative = (AstRuleApplicabilityProperty*)Module1.NewApplicabilityValue(value, (int)unit, id.getNative());
}
public unsafe RuleApplicabilityValue(string value, Unit.eUnitType unit, RuleApplicabilityPropertyId id) : base(null)
{
m_pNative = (AstRuleApplicabilityProperty*)Module1.NewApplicabilityValue(value, (int)unit, id.getNative());
}
}
public partial class RuleApplicabilityCondition
{
public unsafe eValidationResult Validate(RuleApplicabilityObjectDescriptor[] descs, RuleApplicabilityPropertyId.eLocation[] ends)
{
eValidationResult result = (eValidationResult)Validate(m_pNative, descs, ends);
System.GC.KeepAlive(this);
return result;
}
}
}
