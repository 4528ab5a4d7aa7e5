/*
 * Wraps a native 2D line. Two Set overloads define it from two points or from a point and a
 * direction, each through one ADUI call on m_pNative followed by GC.KeepAlive(this) and return
 * this for chaining. PointOnLine and Direction build new managed wrappers from the native results
 * on each read, and IsColinearTo compares this line with another under a caller-supplied
 * tolerance.
 */
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public partial class Line2d : Curve2d
    {
        #region Fields

        #endregion

        #region Constructors

        #endregion

        #region Methods
        unsafe public Line2d Set(Point2d ptOnLine1, Point2d ptOnLine2)
        {
            ADUI.Line2dSetByTwoPoints((AstGeomLine2d*)this.m_pNative, ptOnLine1.Native, ptOnLine2.Native);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public Line2d Set(Point2d ptOnLine, Vector2d vDir)
        {
            ADUI.Line2dSetByPointAndDir((AstGeomLine2d*)this.m_pNative, ptOnLine.Native, vDir.Native);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public bool IsColinearTo(Line2d other, Tol tol)
        {
            // The other line's protected pointer can be read here because other is typed Line2d,
            // the same class as the caller.
            AstGeomLine2d* pOLine = (AstGeomLine2d*)other.m_pNative;
            bool getRet = ADUI.Line2dIsColinearTo((AstGeomLine2d*)this.m_pNative, pOLine, tol.Native);
            GC.KeepAlive(this);
            return getRet;
        }
        #endregion

        #region Properties
        unsafe public Point2d PointOnLine
        {
            get
            {
                Point2d getRet = new Point2d(ADUI.Line2dGetPointOn((AstGeomLine2d*)this.m_pNative));
                GC.KeepAlive(this);
                return getRet;
            }
        }
        unsafe public Vector2d Direction
        {
            get
            {
                Vector2d getRet = new Vector2d(ADUI.Line2dGetDir((AstGeomLine2d*)this.m_pNative));
                GC.KeepAlive(this);
                return getRet;
            }
        }
        /// <summary>
        /// Hides Curve2d.Native with a typed pointer; the setter passes the current and new
        /// pointers to Line2dSetCAD and leaves m_pNative unchanged.
        /// </summary>
        unsafe public new AstGeomLine2d* Native
        {
            get
            {
                return (AstGeomLine2d*)this.m_pNative;
            }
            set
            {
                ADUI.Line2dSetCAD((AstGeomLine2d*)this.m_pNative, value);
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region Dispose Pattern
        // This code added to correctly implement the disposable pattern.
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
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
