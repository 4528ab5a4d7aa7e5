/*
 * Condition subtype for a native condition list that adds no state: the constructor passes the
 * pointer up as a condition, and both Dispose paths go straight to the base class.
 */
namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
public class RuleApplicabilityConditionList
: RuleApplicabilityCondition
{
public unsafe RuleApplicabilityConditionList(AstRuleApplicabilityConditionList* pNative) : base((AstRuleApplicabilityCondition*)pNative) { }
[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
try
{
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
 }
}
