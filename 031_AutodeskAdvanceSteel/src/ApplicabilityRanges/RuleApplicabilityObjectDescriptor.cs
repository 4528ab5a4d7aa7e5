/*
 * Keeps a native object-descriptor pointer exactly as the caller supplies it. The base Dispose
 * only calls empty hooks, so it releases nothing. RuleApplicabilityBeamDescriptor adds a call to
 * gfs on both Dispose paths and then hands over to the base class.
 */
namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
public partial class RuleApplicabilityObjectDescriptor
: System.IDisposable
{
unsafe protected AstRuleApplicabilityObjectDescriptor* m_pNative;
unsafe public RuleApplicabilityObjectDescriptor(AstRuleApplicabilityObjectDescriptor* A_0)
{
m_pNative = A_0;
}
private void OnDispose()
{ }
private void OnFinalize()
{ }
/// <summary>
/// Returns the stored pointer unchanged, which is null if the object was constructed with null.
/// </summary>
unsafe public AstRuleApplicabilityObjectDescriptor* getNative()
{
return m_pNative;
}
[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
try
{
OnDispose();
}
finally
{
}
}
else
{
OnFinalize();
}
}
public void Dispose()
{
Dispose(true );
System.GC.SuppressFinalize(this);
}
}
}
namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
public partial class RuleApplicabilityBeamDescriptor
: RuleApplicabilityObjectDescriptor
{
/// <summary>
/// gfs runs whether or not disposing is true, and each finally makes sure the base Dispose still
/// runs if gfs throws.
/// </summary>
[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
try
{
gfs();
}
finally
{
base.Dispose(true);
}
}
else
{
try
{
gfs();
}
finally
{
base.Dispose(false);
}
}
 }
 }
}
