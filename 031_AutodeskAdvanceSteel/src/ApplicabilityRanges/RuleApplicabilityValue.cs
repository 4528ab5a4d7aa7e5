/*
 * Value subtype of RuleApplicabilityProperty. The constructor casts its pointer to the base type,
 * and disposing runs an empty hook and then the base Dispose, which the finally guarantees.
 */
namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
public partial class RuleApplicabilityValue
: RuleApplicabilityProperty
{
public unsafe RuleApplicabilityValue(AstRuleApplicabilityValue* pNative) : base((AstRuleApplicabilityProperty*)pNative) { }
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
 }
}
