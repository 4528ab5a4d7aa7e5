[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
[System.Runtime.CompilerServices.NativeCppClass]
unsafe public partial struct AstRuleApplicabilityPropertyId
{
/// <summary>
/// Only the first 8 bytes carry a field; Size = 24 makes the struct occupy 24 bytes wherever it is
/// laid out or allocated.
/// </summary>
private long opaqueData;
[System.Runtime.CompilerServices.SpecialName]
public static void DestroyNative(AstRuleApplicabilityPropertyId* thisObj)
{
Module1.dzy(thisObj);
}
}
namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
public partial class RuleApplicabilityPropertyId
: System.IDisposable
{
/// <summary>
/// Every property below checks this pointer for null before making a native call.
/// </summary>
unsafe protected AstRuleApplicabilityPropertyId* m_pNative;
/// <summary>
/// gfh is reached on both Dispose paths: here for explicit disposal and directly in the
/// non-disposing branch.
/// </summary>
private void OnDispose()
{
gfh();
}
/// <summary>
/// With a null pointer the getter returns 0, which matches no eObjects member because kBeam is 1,
/// and the setter does nothing. KeepAlive keeps the wrapper reachable until the native call has
/// returned.
/// </summary>
public unsafe RuleApplicabilityPropertyId.eObjects Object
{
get
{
int result = default;
if (m_pNative != null)
{
result = (int)Module1.dzq(m_pNative);
}
System.GC.KeepAlive(this);
return (RuleApplicabilityPropertyId.eObjects)result;
}
set
{
if (m_pNative != null)
{
Module1.eaf(m_pNative, (AstRuleApplicabilityPropertyId.eObjects)value);
}
System.GC.KeepAlive(this);
}
}
/// <summary>
/// Like Object, this returns 0 and ignores writes when the native pointer is null.
/// </summary>
public unsafe int ObjectPropertyGroup
{
get
{
int result = default;
if (m_pNative != null)
{
result = Module1.dzr(m_pNative);
}
System.GC.KeepAlive(this);
return result;
}
set
{
if (m_pNative != null)
{
Module1.eae(m_pNative, (int)value);
}
System.GC.KeepAlive(this);
}
}
/// <summary>
/// Same null handling as the other properties: reads give 0 and writes are dropped.
/// </summary>
public unsafe int ObjectPropertySubGroup
{
get
{
int result = default;
if (m_pNative != null)
{
result = Module1.dzs(m_pNative);
}
System.GC.KeepAlive(this);
return result;
}
set
{
if (m_pNative != null)
{
Module1.ead(m_pNative, (int)value);
}
System.GC.KeepAlive(this);
}
}
/// <summary>
/// Same null handling: with no native pointer the getter yields 0 and the setter is skipped.
/// </summary>
public unsafe int ObjectProperty
{
get
{
int result = default;
if (m_pNative != null)
{
result = Module1.dzt(m_pNative);
}
System.GC.KeepAlive(this);
return result;
}
set
{
if (m_pNative != null)
{
Module1.eac(m_pNative, (int)value);
}
System.GC.KeepAlive(this);
}
}
unsafe public AstRuleApplicabilityPropertyId* getNative()
{
return m_pNative;
}
/// <summary>
/// Only when both sides are non-null and hold native pointers does the comparison go to
/// Module1.eaa. In every other case it falls back to reference identity, so null == null is true, a
/// wrapper against null is false, and two distinct wrappers with null pointers are unequal.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
public static unsafe bool operator ==(RuleApplicabilityPropertyId a, RuleApplicabilityPropertyId b)
{
if ((object)a != null)
{
if (a.m_pNative != null && (object)b != null && b.m_pNative != null)
{
return Module1.eaa(a.m_pNative, b.m_pNative);
}
}
return (object)a == (object)b;
}
/// <summary>
/// Uses its own native call, Module1.dzz, rather than negating ==, and falls back to reference
/// inequality in the same cases as ==.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
public static unsafe bool operator !=(RuleApplicabilityPropertyId a, RuleApplicabilityPropertyId b)
{
if ((object)a != null)
{
if (a.m_pNative != null && (object)b != null && b.m_pNative != null)
{
return Module1.dzz(a.m_pNative, b.m_pNative);
}
}
return (object)a != (object)b;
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
gfh();
}
}
public void Dispose()
{
Dispose(true );
System.GC.SuppressFinalize(this);
}
/// <summary>
/// kBeam = 1 is the only member, so the getter's default of 0 when no native pointer is present is
/// not a named value.
/// </summary>
public enum eObjects : int
{
kBeam = 1,
};
/// <summary>
/// Values run from 1 to 3, and kNotSet is an explicit member rather than 0.
/// </summary>
public enum eLocation : int
{
kStart = 1,
kEnd = 2,
kNotSet = 3,
};
/// <summary>
/// All members start at 1, so 0 matches no named beam property.
/// </summary>
public enum eBeamProperties : int
{
kSectionShape = 1,
kSectionName = 2,
kSectionWeight = 3,
kMaterialName = 4,
kMaterialProperties = 5,
kLoadProperties = 6,
kSectionShapeProperties = 7,
kSectionClass = 8,
};
/// <summary>
/// kFy here and kFy in eLoadProperties share the name and the value 2 but belong to separate enums.
/// </summary>
public enum eMaterialProperties : int
{
kFu = 1,
kFy = 2,
kE = 3,
};
/// <summary>
/// Values run from 1 to 7 in declaration order.
/// </summary>
public enum eSectionShapeProperties : int
{
kNominalHeight = 1,
kNominalWidth = 2,
kHeight = 3,
kWidth = 4,
kWebThickness = 5,
kFlageThickness = 6,
kHallowSectionThickness = 7,
};
/// <summary>
/// Force components are 1 to 3 and moment components are 4 to 6.
/// </summary>
public enum eLoadProperties : int
{
kFx = 1,
kFy = 2,
kFz = 3,
kMx = 4,
kMy = 5,
kMz = 6,
};
}
}
