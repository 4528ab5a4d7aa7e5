/*
 * Wraps a native 2D circular arc and exposes it through builders and geometry queries. Each Set
 * overload hands its inputs (two end points and a bulge, three points, or center, radius and
 * angles) to one ADUI call on the arc's own pointer, then returns this so calls can be chained.
 * Properties read center, radius, angles, direction and arc type from the native object on each
 * access, so nothing is cached on the managed side. Every native call is followed by
 * GC.KeepAlive(this) so the wrapper cannot be finalized, and its native memory released, while the
 * call is still using m_pNative.
 */
using System;
using System.Runtime.ExceptionServices;

namespace Autodesk.AdvanceSteel.Geometry
{
    public partial class CircArc2d : Curve2d
    {
        #region Enums
        /// <summary>
        /// Type converts the native arc type to this enum by a plain numeric cast, so these values
        /// must keep the same numbering and order as the native enumeration.
        /// </summary>
        public enum ArcType
        {
            FullCircle = 0,
            SimpleArc = 1,
            BadArc = 2
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds the arc from two end points and a bulge, always passing true for the flag that
        /// the four-argument overload lets the caller choose.
        /// </summary>
        unsafe public CircArc2d Set(Point2d ptStart, Point2d ptEnd, double dBulge)
        {
            ADUI.CircArc2dSetByBulge((AstGeomCircArc2d*)this.m_pNative, ptStart.Native, ptEnd.Native, dBulge, true);
            // Keeps the wrapper reachable until the native call returns; without it the finalizer
            // could release m_pNative while the call is still using it.
            GC.KeepAlive(this);
            return this;
        }
        unsafe public CircArc2d Set(Point2d ptStart, Point2d ptEnd, double dBulge, bool dBulgeFlag)
        {
            ADUI.CircArc2dSetByBulge((AstGeomCircArc2d*)this.m_pNative, ptStart.Native, ptEnd.Native, dBulge, dBulgeFlag);
            GC.KeepAlive(this);
            return this;
        }
        /// <summary>
        /// Defines the arc through three points, with ptOnArc passed between the two end points to
        /// match the native call's argument order.
        /// </summary>
        unsafe public CircArc2d Set(Point2d ptStart, Point2d ptOnArc, Point2d ptEnd)
        {
            ADUI.CircArc2dSetByThreePoints((AstGeomCircArc2d*)this.m_pNative, ptStart.Native, ptOnArc.Native, ptEnd.Native);
            GC.KeepAlive(this);
            return this;
        }
        /// <summary>
        /// Uses a fresh X-axis vector as the angle reference and passes false for the clockwise
        /// flag, which gives the same call as the six-argument overload with Vector2d.kXAxis and
        /// false.
        /// </summary>
        unsafe public CircArc2d Set(Point2d ptCenter, double dRadius, double dAng1, double dAng2)
        {
            Vector2d kXAxis = Vector2d.kXAxis;
            ADUI.CircArc2dSetByCenterRadiusAngles((AstGeomCircArc2d*)this.m_pNative, ptCenter.Native, dRadius, dAng1, dAng2, kXAxis.Native, false);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public CircArc2d Set(Point2d ptCenter, double dRadius, double dAng1, double dAng2, Vector2d vReference)
        {
            ADUI.CircArc2dSetByCenterRadiusAngles((AstGeomCircArc2d*)this.m_pNative, ptCenter.Native, dRadius, dAng1, dAng2, vReference.Native, false);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public CircArc2d Set(Point2d ptCenter, double dRadius, double dAng1, double dAng2, Vector2d vReference, bool bIsClockWise)
        {
            ADUI.CircArc2dSetByCenterRadiusAngles((AstGeomCircArc2d*)this.m_pNative, ptCenter.Native, dRadius, dAng1, dAng2, vReference.Native, bIsClockWise);
            GC.KeepAlive(this);
            return this;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Builds a new Point2d wrapper around the native result on every read.
        /// </summary>
        unsafe public Point2d Center
        {
            get
            {
                Point2d getRet = new Point2d(ADUI.CircArc2dGetCenter((AstGeomCircArc2d*)this.m_pNative));
                GC.KeepAlive(this);
                return getRet;
            }
        }
        unsafe public double Radius
        {
            get
            {
                double getRet = ADUI.CircArc2dGetRadius((AstGeomCircArc2d*)this.m_pNative);
                GC.KeepAlive(this);
                return getRet;
            }
            // Writes straight through to the native arc; there is no managed copy of the radius to
            // keep in sync.
            set
            {
                ADUI.CircArc2dSetRadius((AstGeomCircArc2d*)this.m_pNative, value);
                GC.KeepAlive(this);
            }
        }
        unsafe public double StartAngle
        {
            get
            {
                double getRet = ADUI.CircArc2dGetStartAngle((AstGeomCircArc2d*)this.m_pNative);
                GC.KeepAlive(this);
                return getRet;
            }
        }
        unsafe public double EndAngle
        {
            get
            {
                double getRet = ADUI.CircArc2dGetEndAngle((AstGeomCircArc2d*)this.m_pNative);
                GC.KeepAlive(this);
                return getRet;
            }
        }
        unsafe public double IncludedAngle
        {
            get
            {
                double getRet = ADUI.CircArc2dGetIncludedAngle((AstGeomCircArc2d*)this.m_pNative);
                GC.KeepAlive(this);
                return getRet;
            }
        }
        unsafe public bool IsClockWise
        {
            get
            {
                bool getRet = ADUI.CircArc2dIsClockWise((AstGeomCircArc2d*)this.m_pNative);
                GC.KeepAlive(this);
                return getRet;
            }
        }
        unsafe public Vector2d StartVector
        {
            get
            {
                Vector2d getRet = new Vector2d(ADUI.CircArc2dGetStartVector((AstGeomCircArc2d*)this.m_pNative));
                GC.KeepAlive(this);
                return getRet;
            }
        }
        unsafe public ArcType Type
        {
            get
            {
                // The native value is cast to ArcType by number: a native 1 becomes SimpleArc.
                // Adding or reordering members on either side breaks this mapping.
                AstGeomCircArc2d.arcType getRet = ADUI.CircArc2dGetType((AstGeomCircArc2d*)this.m_pNative);
                GC.KeepAlive(this);
                return (ArcType)getRet;
            }
        }
        /// <summary>
        /// Hides Curve2d.Native with a typed pointer. Through a Curve2d reference the base property
        /// runs instead, and its setter calls CurveSetNative rather than CircArc2dSetCAD.
        /// </summary>
        unsafe public new AstGeomCircArc2d* Native
        {
            get
            {
                return (AstGeomCircArc2d*)this.m_pNative;
            }
            set
            {
                // m_pNative itself is not reassigned: the current pointer and the incoming one are
                // both passed to the native call, so the wrapper keeps the same native object it
                // had before.
                ADUI.CircArc2dSetCAD((AstGeomCircArc2d*)this.m_pNative, value);
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region Dispose Pattern
        // This code added to correctly implement the disposable pattern.
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource. 
            if (disposing)
            {
                //call the base class dispose method
                base.Dispose(true);
            }
            else
            {
                // Do Finalization
                //call the base class dispose method
                base.Dispose(false);
            }
        }
        #endregion
    }
}
