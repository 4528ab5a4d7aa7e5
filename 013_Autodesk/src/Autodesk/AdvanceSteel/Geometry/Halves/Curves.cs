/*
 * Wraps native 2D and 3D curves. Each concrete curve class passes its kind to the abstract base
 * constructor, which asks ADUI for a new native curve of that kind and keeps its pointer in
 * m_pNative. The Curve2d queries hand that pointer, the other operand's native block and the
 * tolerance's native block to ADUI, and DoDispose deletes the native curve.
 * GeInteropServices.MgdCurve works in the other direction: it picks the managed class from a
 * native curve's kind.
 */
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    /// <summary>
    /// The other half of Curve2d: distances, closest points and parameters, and the release of the native curve.
    /// </summary>
    public abstract partial class Curve2d
    {
        /// <summary>
        /// The native library receives the kind as its int value, so the native curve it creates
        /// matches the managed class that called this constructor.
        /// </summary>
        unsafe protected Curve2d(EntityType type)
        {
            this.m_pNative = ADUI.Curve2dNew((int)type);
        }

        unsafe public double DistanceTo(Curve2d crvTo, Tol tol)
        {
            // The other curve goes in as its native pointer and the tolerance as its native block;
            // the distance comes straight back from ADUI.
            double getRet = ADUI.Curve2dDistTo(this.m_pNative, crvTo.m_pNative, tol.Native);
            // Keeps this wrapper reachable until the native call returns, so it cannot be
            // collected, and its native curve released, while the pointer is still in use.
            GC.KeepAlive(this);
            return getRet;
        }

        unsafe public double DistanceTo(Point2d ptTo, Tol tol)
        {
            double getRet = ADUI.Curve2dDistToPoint(this.m_pNative, ptTo.Native, tol.Native);
            GC.KeepAlive(this);
            return getRet;
        }

        /// <summary>
        /// Where the curves cross, both points are the crossing.
        /// </summary>
        unsafe public Point2d GetClosestPointTo(Curve2d crvTo, out Point2d ptOnOtherCrv, Tol tol)
        {
            // Both result points are allocated here, and the native call writes into their blocks;
            // the point on this curve is returned and the other leaves through ptOnOtherCrv.
            Point2d ptOnThis = new Point2d();
            ptOnOtherCrv = new Point2d();
            ADUI.Curve2dGetClosestPointTo(this.m_pNative, crvTo.m_pNative, ptOnThis.Native, ptOnOtherCrv.Native, tol.Native);
            GC.KeepAlive(this);
            return ptOnThis;
        }

        unsafe public double GetParamOf(Point2d ptOf, Tol tol)
        {
            double getRet = ADUI.Curve2dGetParamOf(this.m_pNative, ptOf.Native, tol.Native);
            GC.KeepAlive(this);
            return getRet;
        }

        unsafe private void DoDispose()
        {
            // The null check and the reset below make a second call do nothing, so the native
            // curve is deleted at most once.
            if (this.m_pNative != null)
            {
                ADUI.Curve2dDelete(this.m_pNative);
                this.m_pNative = null;
            }
        }
    }

    public partial class Line2d
    {
        public Line2d()
            : base(EntityType.Line)
        {
        }
    }

    public partial class LineSeg2d
    {
        public LineSeg2d()
            : base(EntityType.LineSeg)
        {
        }
    }

    public partial class Ray2d
    {
        public Ray2d()
            : base(EntityType.Ray)
        {
        }
    }

    public partial class CircArc2d
    {
        public CircArc2d()
            : base(EntityType.CircArc)
        {
        }
    }

    public partial class EllipArc2d
    {
        public EllipArc2d()
            : base(EntityType.EllipArc)
        {
        }
    }

    public partial class CompositeCurve2d
    {
        public CompositeCurve2d()
            : base(EntityType.CompCurve)
        {
        }
    }

    /// <summary>
    /// The other half of Curve3d: the release of the native curve.
    /// </summary>
    public abstract partial class Curve3d
    {
        unsafe protected Curve3d(EntityType type)
        {
            this.m_pNative = ADUI.Curve3dNew((int)type);
        }

        unsafe private void DoDispose()
        {
            if (this.m_pNative != null)
            {
                ADUI.Curve3dDelete(this.m_pNative);
                this.m_pNative = null;
            }
        }
    }

    public partial class Line3d
    {
        public Line3d()
            : base(EntityType.Line)
        {
        }
    }

    public partial class LineSeg3d
    {
        public LineSeg3d()
            : base(EntityType.LineSeg)
        {
        }
    }

    public partial class Ray3d
    {
        public Ray3d()
            : base(EntityType.Ray)
        {
        }
    }

    public partial class CircArc3d
    {
        public CircArc3d()
            : base(EntityType.CircArc)
        {
        }
    }

    public partial class EllipArc3d
    {
        public EllipArc3d()
            : base(EntityType.EllipArc)
        {
        }
    }

    public partial class CompositeCurve3d
    {
        public CompositeCurve3d()
            : base(EntityType.CompCurve)
        {
        }
    }

    /// <summary>
    /// The other half of GeInteropServices: a managed curve for a native one.
    /// </summary>
    public sealed partial class GeInteropServices
    {
        /// <summary>
        /// A new wrapper of the curve's own kind, holding a copy of the native curve; null for null.
        /// </summary>
        public static unsafe Curve3d MgdCurve(AstGeomCurve3d* curve)
        {
            if (curve == null)
            {
                return null;
            }
            Curve3d result;
            // The native curve reports its kind as an int, which is read as a Curve3d.EntityType;
            // each constructor below first creates its own native curve of that same kind.
            switch ((Curve3d.EntityType)ADUI.Curve3dKind(curve))
            {
                case Curve3d.EntityType.Line:
                    result = new Line3d();
                    break;
                case Curve3d.EntityType.LineSeg:
                    result = new LineSeg3d();
                    break;
                case Curve3d.EntityType.CircArc:
                    result = new CircArc3d();
                    break;
                case Curve3d.EntityType.EllipArc:
                    result = new EllipArc3d();
                    break;
                case Curve3d.EntityType.Ray:
                    result = new Ray3d();
                    break;
                case Curve3d.EntityType.CompCurve:
                    result = new CompositeCurve3d();
                    break;
                default:
                    // A kind that has no managed class here gives null rather than an exception.
                    return null;
            }
            // Only once the matching class is chosen is the native curve handed to the wrapper
            // through its Native property.
            result.Native = curve;
            return result;
        }
    }
}
