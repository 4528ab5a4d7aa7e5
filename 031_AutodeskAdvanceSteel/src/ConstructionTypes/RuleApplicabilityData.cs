/*
 * Owns a 184-byte native data item that holds an int, double or string, or starts empty or from
 * another native item. Every constructor allocates the block and runs a Module1.doy overload on
 * it, then stores the result. FreeNative runs Module1.dox before deleting the block.
 */
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
public class RuleApplicabilityData
: System.IDisposable
{
/// <summary>
/// kEmpty is 0, then kInt 1, kDouble 2 and kString 3.
/// </summary>
public enum eType : int
{
kEmpty,
kInt,
kDouble,
kString,
};
/// <summary>
/// Null when allocation returned null, and null again after FreeNative.
/// </summary>
unsafe private AstDataItem* m_pNative;
unsafe public RuleApplicabilityData(AstString* strValue)
{
AstDataItem* result = null;
AstDataItem* _this = (AstDataItem*)Module1.@new(184ul);
bool local = false;
// local is set only after Module1.doy returns, so a throwing constructor call leads the finally to
// delete the raw 184 bytes instead of leaking them.
try
{
AstDataItem* result2;
if (_this != null)
{
result2 = Module1.doy(_this, strValue);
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
Module1.delete((void*)_this, 184ul);
}
}
m_pNative = result;
System.GC.KeepAlive(this);
}
unsafe public RuleApplicabilityData(double dfValue)
{
AstDataItem* result = null;
AstDataItem* _this = (AstDataItem*)Module1.@new(184ul);
bool local = false;
// Same guarded allocation as the string constructor, using the double overload of Module1.doy.
try
{
AstDataItem* result2;
if (_this != null)
{
result2 = Module1.doy(_this, dfValue);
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
Module1.delete((void*)_this, 184ul);
}
}
m_pNative = result;
System.GC.KeepAlive(this);
}
unsafe public RuleApplicabilityData(int nValue)
{
AstDataItem* result = null;
AstDataItem* _this = (AstDataItem*)Module1.@new(184ul);
bool local = false;
// Same guarded allocation, using the int overload of Module1.doy.
try
{
AstDataItem* result2;
if (_this != null)
{
result2 = Module1.doy(_this, nValue);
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
Module1.delete((void*)_this, 184ul);
}
}
m_pNative = result;
System.GC.KeepAlive(this);
}
unsafe public RuleApplicabilityData(AstDataItem* pNative)
{
AstDataItem* result = null;
AstDataItem* _this = (AstDataItem*)Module1.@new(184ul);
bool local = false;
try
{
AstDataItem* result2;
if (_this != null)
{
result2 = Module1.doy(_this);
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
Module1.delete((void*)_this, 184ul);
}
}
m_pNative = result;
// The new item is first built empty, then Module1.dyx is called with it as the first argument and
// the caller's pointer as the second.
Module1.dyx(result, pNative);
System.GC.KeepAlive(this);
}
/// <summary>
/// Builds an item with the parameterless Module1.doy, like the pointer constructor does before its
/// Module1.dyx step.
/// </summary>
unsafe public RuleApplicabilityData()
{
AstDataItem* result = null;
AstDataItem* _this = (AstDataItem*)Module1.@new(184ul);
bool local = false;
try
{
AstDataItem* result2;
if (_this != null)
{
result2 = Module1.doy(_this);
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
Module1.delete((void*)_this, 184ul);
}
}
m_pNative = result;
System.GC.KeepAlive(this);
}
private unsafe void FreeNative()
{
AstDataItem* pointer = m_pNative;
// Module1.dox runs on the item before its 184 bytes are deleted. Nulling the field makes a
// repeated Dispose do nothing.
if (pointer != null)
{
AstDataItem* _this = pointer;
Module1.dox(_this);
Module1.delete((void*)_this, 184ul);
m_pNative = null;
}
System.GC.KeepAlive(this);
}
unsafe public AstDataItem* getNative()
{
return m_pNative;
}
/// <summary>
/// Only explicit disposal frees the native item; the non-disposing path leaves it alone.
/// </summary>
protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
FreeNative();
}
}
 public void Dispose()
{
this.Dispose(true );
System.GC.SuppressFinalize(this);
}
}
}
