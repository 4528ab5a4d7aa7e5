/*
 * Exposes its native row pointer as a public field. Explicit disposal calls gfk, the non-disposing
 * path does nothing, and the public Dispose suppresses finalization.
 */
namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
public partial class RuleApplicabilityRangeRow
: System.IDisposable
{
unsafe public AstRuleApplicabilityRangeRow* m_pNativeRow;
protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
gfk();
}
}
public void Dispose()
{
this.Dispose(true );
System.GC.SuppressFinalize(this);
}
}
}
