/*
 * Owns an 8-byte native connection object built from the filer object of an
 * AutoConstructionObject, and frees it on Dispose. The pointer is set only once the native
 * construction has returned, and FreeNative is the single place that releases it.
 */
namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
public partial class RuleApplicabilityConnection
: System.IDisposable
{
unsafe private AstRuleApplicabilityConnection* m_pRuleApplicConn;
unsafe public RuleApplicabilityConnection(Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject pConnObj)
{
m_pRuleApplicConn = null;
AstRuleApplicabilityConnection* result = null;
AstRuleApplicabilityConnection* _this = (AstRuleApplicabilityConnection*)Module1.@new(8ul);
bool local = false;
// local turns true only after Module1.dzh returns, so if it throws, the finally deletes the raw
// 8-byte block instead of leaking it; a null allocation leaves the field null.
try
{
AstRuleApplicabilityConnection* result2;
if (_this != null)
{
result2 = Module1.dzh(_this, (AstAutoConObj*)Module1.dex(pConnObj.GetFilerObject()));
local = true;
}
else
{
result2 = null;
local = true;
}
result = result2;
}
finally
{
if (!local)
{
Module1.delete((void*)_this, 8ul);
}
}
m_pRuleApplicConn = result;
System.GC.KeepAlive(this);
}
unsafe private void FreeNative()
{
AstRuleApplicabilityConnection* pointer = m_pRuleApplicConn;
// Nulling the field after delete turns a second Dispose into a no-op instead of a double free.
if (pointer != null)
{
Module1.delete((void*)pointer, 8ul);
m_pRuleApplicConn = null;
}
System.GC.KeepAlive(this);
}
[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
try
{
FreeNative();
}
finally
{
}
}
else
{
// Unlike the sibling wrappers, the non-disposing path also frees the native block.
FreeNative();
}
}
public void Dispose()
{
Dispose(true );
System.GC.SuppressFinalize(this);
}
}
}
