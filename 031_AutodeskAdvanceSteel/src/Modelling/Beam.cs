using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.ConstructionTypes;

#if false // 013's public copies of these three native structs build (stubs/NativeGeometry); no line calls the helpers
/// <summary>
/// Size fixes this managed view at 24 bytes so it matches the native layout; the field only anchors
/// the storage.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct AstGeomPoint3d
{
	private double firstValue;

	/// <summary>
	/// Frees the native point through the native helper; it takes a raw pointer and does no null
	/// check.
	/// </summary>
	[SpecialName]
	public static unsafe void ReleaseNative(AstGeomPoint3d* pThis)
	{
		Module1.dgz(pThis);
	}
}
/// <summary>
/// Layout size is pinned at 24 bytes to match the native type.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct AstGeomVector2d
{
	private long firstValue;

	[SpecialName]
	public static unsafe void ReleaseNative(AstGeomVector2d* pThis)
	{
		Module1.dht(pThis);
	}
}
/// <summary>
/// Layout size is pinned at 32 bytes to match the native type.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct AstGeomVector3d
{
	private long firstValue;

	[SpecialName]
	public static unsafe void ReleaseNative(AstGeomVector3d* pThis)
	{
		Module1.dhl(pThis);
	}
}

#endif
namespace Autodesk.AdvanceSteel.Modelling
{
public partial class Beam : MainAlias {
	/// <summary>
	/// kNoEnd comes last, after the middle, start and end positions.
	/// </summary>
	public enum eEnd
	{
		kMid,
		kStart,
		kEnd,
		kNoEnd,
		// The names part 018 uses for the start and the end, and both ends at once.
		_kStart = kStart,
		_kEnd = kEnd,
		kBoth = 4
	}

	/// <summary>
	/// kCountGId counts the geometry ids before it, which is 2.
	/// </summary>
	public enum eGeomId
	{
		kStartGId,
		kEndGId,
		kCountGId
	}

	/// <summary>
	/// The web variants are 100 above their counterparts: kUpperWeb 101 = kUpperSys 1, kSysWeb 104
	/// = kSysSys 4, kLowerWeb 107 = kLowerSys 7.
	/// </summary>
	public enum eRefAxis
	{
		kUpperLeft,
		kUpperSys,
		kUpperRight,
		kMidLeft,
		kSysSys,
		kMidRight,
		kLowerLeft,
		kLowerSys,
		kLowerRight,
		kContourCenter,
		kUpperWeb = 101,
		kSysWeb = 104,
		kLowerWeb = 107
	}

	/// <summary>
	/// Starts at 1, so kUpper is 1 and kLower is 2, and zero is no valid side.
	/// </summary>
	public enum eSide
	{
		kUpper = 1,
		kLower
	}

	public enum eTag
	{
		kThisSide,
		kOtherSide
	}

    public override eObjectType Type() {
        return eObjectType.kBeam;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(eObjectType objType) {
        bool isKindOf;
        if (objType == eObjectType.kBeam)
        {
            isKindOf = true;
        }
        else
        {
            isKindOf = base.IsKindOf(objType);
        }
        return isKindOf;
    }

    protected unsafe Beam(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) {
    }
    protected Beam() : base() {
    }
    private void ReleaseManaged() {
    }
    /// <summary>
    /// Measures in the kNormal body context.
    /// </summary>
    public double GetLength() {
        return GetLength(BodyContext.eBodyContext.kNormal);
    }

    /// <summary>
    /// Zero offset means the point lies exactly at the start.
    /// </summary>
    public Point3d GetPointAtStart() {
        double dblOffset = 0d;
        return GetPointAtStart(dblOffset);
    }

    public Point3d GetPointAtEnd() {
        double dblOffset = 0d;
        return GetPointAtEnd(dblOffset);
    }

    public void GetLengthOffset(out double dStart, out double dEnd) {
        GetLengthOffset(out dStart, out dEnd, BodyContext.eBodyContext.kNormal);
    }

    /// <summary>
    /// Defaults to not in WCS, with geometry transformations considered.
    /// </summary>
    public void GetSystemlineCurve(out Curve3d sysCurve) {
        bool bInWCS = false;
        bool bConsiderGeometryTransformations = true;
        GetSystemlineCurve(out sysCurve, bInWCS, bConsiderGeometryTransformations);
    }

    /// <summary>
    /// Only bInWCS is chosen here; transformations are still considered.
    /// </summary>
    public void GetSystemlineCurve(out Curve3d sysCurve, [MarshalAs(UnmanagedType.U1)] bool bInWCS) {
        bool bConsiderGeometryTransformations = true;
        GetSystemlineCurve(out sysCurve, bInWCS, bConsiderGeometryTransformations);
    }

    public override void Accept(IVisitor visitor) {
        visitor.visit_Beam(this);
    }
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        // Base disposal with true always runs, even if ReleaseManaged throws.
        if (disposing)
        {
            try
            {
                ReleaseManaged();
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
