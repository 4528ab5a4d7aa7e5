/*
 * Wraps a native applicability condition as a RuleApplicabilityProperty by casting its pointer to
 * the base type. Disposing runs the empty OnDispose hook, and the finally block makes sure the
 * base Dispose still runs if that hook throws.
 */
namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
public partial class RuleApplicabilityCondition
: RuleApplicabilityProperty
{
public unsafe RuleApplicabilityCondition(AstRuleApplicabilityCondition* pCondition) : base((AstRuleApplicabilityProperty*)pCondition) { }
private void OnDispose()
{ }
[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
try
{
OnDispose();
}
finally
{
base.Dispose(true);
}
}
else
{
base.Dispose(false);
}
 }
/// <summary>
/// kPassed is 0 and the later members count upward from 1 in declaration order, ending at
/// kNotPassed; NONE stands apart at -1.
/// </summary>
public enum eValidationResult : int
{
kPassed = 0,
kErr_CondCannotBeCopied,
kErr_InvalidInputArrays,
kErr_InvalidObjectIdx,
kErr_PropertyNotFound,
kErr_DiffUnits,
kErr_DiffObjIdx,
kErr_DiffPropId,
kErr_CondListEmpty,
kErr_DiffDataType,
kNotPassed,
NONE = -1,
};
}
}
