/// <summary>
/// Reserves fixed-size managed storage for native C++ objects whose contents only native code
/// reads. Each struct holds one private field that sets its leading type, while StructLayout Size
/// fixes its total byte count, so managed code can hold, copy or point at a block of the right
/// length without naming any of its parts. NativeCppClass marks each as a native class, the AstGeom
/// types are marked CLSCompliant(false), and UnsafeValueType flags the ones treated as overrunnable
/// buffers. Ray2d and Ray3d cast their m_pNative to pointers of AstGeomRay2d, AstGeomRay3d and
/// AstGeomLine3d.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 33)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlock33
{
    private long _value;
}

/// <summary>
/// Same shape as NativeBlock33 with Size = 35: the long covers the first 8 bytes and the remaining
/// 27 have no managed name, so they are reachable only through a pointer.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 35)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlock35
{
    private long _value;
}

/// <summary>
/// 36 bytes in total; NativeIntBlock36 below has the same size but leads with an int and lacks
/// UnsafeValueType, so the two are distinct and not interchangeable.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlock36
{
    private long _value;
}

/// <summary>
/// From here to NativeBlock46 only the Size value changes, and it alone decides how many bytes each
/// block reserves: 37 here, 29 of them beyond the long.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 37)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlock37
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 38)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlock38
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 39)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlock39
{
    private long _value;
}

/// <summary>
/// 40 bytes, a whole multiple of the 8-byte field, unlike the sizes 33 to 39 above.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlock40
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 42)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlock42
{
    private long _value;
}

/// <summary>
/// The largest long-led buffer block: 46 bytes, 38 of them beyond the field.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 46)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlock46
{
    private long _value;
}

/// <summary>
/// The NativeIntBlock types lead with a 4-byte int instead of a long and carry no UnsafeValueType;
/// 20 bytes here, 16 of them unnamed.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 20)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeIntBlock20
{
    private int _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 28)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeIntBlock28
{
    private int _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeIntBlock36
{
    private int _value;
}

/// <summary>
/// The smallest int-led block: 12 bytes, 8 beyond the int.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 12)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeIntBlock12
{
    private int _value;
}

/// <summary>
/// NativeBlock32A through NativeBlock32I are public and share one 32-byte long-led layout, yet each
/// is its own type, so a pointer to one does not convert to another without an explicit cast.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct NativeBlock32A
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct NativeBlock32B
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct NativeBlock32C
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct NativeBlock32D
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct NativeBlock32E
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct NativeBlock32F
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct NativeBlock32G
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct NativeBlock32H
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct NativeBlock32I
{
    private long _value;
}

/// <summary>
/// 80 bytes; AstGeomCircArc2d, AstGeomCompositeCurve3d and AstGeomRay3d reserve the same, but equal
/// size gives no conversion between them.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 80)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomBoundBlock2d
{
    private long _value;
}

/// <summary>
/// 128 bytes, matching AstGeomMatrix3d and AstGeomPlane in length only.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 128)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomBoundBlock3d
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 80)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public partial struct AstGeomCircArc2d
{
    /// <summary>
    /// Though partial, the struct's layout is set by Size = 80 on its declaration: one long, then
    /// 72 unnamed bytes.
    /// </summary>
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 144)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public partial struct AstGeomCircArc3d
{
    /// <summary>
    /// 144 bytes, the same length as AstGeomPolyline3d.
    /// </summary>
    private long _value;
}

/// <summary>
/// The 2D composite block is 8 bytes shorter than the 3D one, 72 against 80.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomCompositeCurve2d
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 80)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomCompositeCurve3d
{
    private long _value;
}

/// <summary>
/// Size = 8 equals the long itself, so AstGeomCurve2d and AstGeomCurve3d have no bytes beyond their
/// field.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomCurve2d
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomCurve3d
{
    private long _value;
}

/// <summary>
/// Elliptical arc blocks take 112 bytes for 2D and 160 for 3D, the 3D one being the largest type
/// declared here.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 112)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomEllipArc2d
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 160)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomEllipArc3d
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 56)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomExtents
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomLine2d
{
    private long _value;
}

/// <summary>
/// Ray3d.Set views its m_pNative as a pointer to this type when calling Module1.xz.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomLine3d
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 88)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomLineSeg2d
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 96)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomLineSeg3d
{
    private long _value;
}

/// <summary>
/// A double-led block with UnsafeValueType: one double field within 72 bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomMatrix2d
{
    private double _value;
}

/// <summary>
/// Same pattern at 128 bytes; AstGeomPlane has that length too but leads with a long.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 128)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomMatrix3d
{
    private double _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 128)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomPlane
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomPoint2d
{
    private long _value;
}

/// <summary>
/// AstGeomPoint3d leads with a double while AstGeomPoint2d leads with a long; both fields are 8
/// bytes wide and both types reserve 24 bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomPoint3d
{
    private double _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 144)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public partial struct AstGeomPolyline3d
{
    /// <summary>
    /// The outer field and Size set the 144-byte layout; the nested struct declarations below add
    /// nothing to it, since a nested type is not a field.
    /// </summary>
    private long _value;

    /// <summary>
    /// Each nested type has its own Size and is named through the outer type, as
    /// AstGeomPolyline3d.ContourPtsIdx; this one is int-led at 20 bytes with UnsafeValueType.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 20)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    [System.CLSCompliant(false)]
    public struct ContourPtsIdx
    {
        private int _value;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    [System.CLSCompliant(false)]
    public struct EdgeHeight
    {
        private long _value;
    }

    /// <summary>
    /// 32 bytes, and the only nested type led by a double.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.CLSCompliant(false)]
    public struct Extremes
    {
        private double _value;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 48)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.CLSCompliant(false)]
    public struct HorizontalArea
    {
        private long _value;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.CLSCompliant(false)]
    public struct IntersectionInfo
    {
        private long _value;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.CLSCompliant(false)]
    public struct vertData
    {
        private long _value;
    }
}

/// <summary>
/// Ray2d.Native returns its m_pNative as a pointer to this 64-byte type, and Ray2d.Set passes that
/// same pointer to Module1.adf.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomRay2d
{
    private long _value;
}

/// <summary>
/// Used by Ray3d.Native and its setter; the order of the attributes has no effect on layout.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 80)]
[System.CLSCompliant(false)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct AstGeomRay3d
{
    private long _value;
}

/// <summary>
/// AstGeomTol, AstGeomVector2d and AstGeomVertexInfo each reserve 24 bytes, AstGeomVector3d 32.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomTol
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomVector2d
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomVector3d
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomVertexInfo
{
    private long _value;
}

/// <summary>
/// Like the curve blocks, AstGeomVertexTag is exactly its 8-byte field.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.CLSCompliant(false)]
public struct AstGeomVertexTag
{
    private long _value;
}

/// <summary>
/// ICLRRuntimeHost, ICorRuntimeHost and IUnknown are internal 8-byte types without CLSCompliant;
/// their Size matches the long, leaving no unnamed bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct ICLRRuntimeHost
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct ICorRuntimeHost
{
    private long _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct IUnknown
{
    private long _value;
}

/// <summary>
/// 16 bytes, twice the width of its field.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
    private long _value;
}

/// <summary>
/// _GUID and __s_GUID are separate int-led 16-byte types with UnsafeValueType and identical layout.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct _GUID
{
    private int _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct __s_GUID
{
    private int _value;
}

/// <summary>
/// The three RTTI-named structs are int-led at 36, 20 and 36 bytes, and only this first one carries
/// UnsafeValueType.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct _s__RTTIBaseClassDescriptor
{
    private int _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 20)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct _s__RTTIClassHierarchyDescriptor
{
    private int _value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct _s__RTTICompleteObjectLocator2
{
    private int _value;
}

/// <summary>
/// Exactly its 8-byte field, with nothing beyond it.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeBlock8
{
    private long _value;
}

namespace f
{
    /// <summary>
    /// Declared inside namespace f rather than the global namespace used by the structs above; 8
    /// bytes, no unnamed part.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct LanguageSupport
    {
        private long _value;
    }
}
