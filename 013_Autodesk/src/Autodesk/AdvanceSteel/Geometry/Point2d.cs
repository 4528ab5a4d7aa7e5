using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public partial class Point2d : IDisposable
    {
        #region Fields
        private unsafe AstGeomPoint2d* m_pNative;
        #endregion

        #region Constructors

        #endregion

        #region Methods
        /// <summary>
        /// Same reference, including two nulls, is equal; one null is never equal; otherwise the
        /// native comparison decides.
        /// </summary>
        unsafe public static bool operator ==(Point2d ptThis, Point2d ptOther)
        {
            if (Object.ReferenceEquals(ptThis, ptOther))
                return true;
            if (!Object.ReferenceEquals(ptThis, null) && !Object.ReferenceEquals(ptOther, null))
            {
                AstGeomPoint2d* pPtOther = ptOther.m_pNative;
                return ADUI.Point2dAreEqual(ptThis.m_pNative, pPtOther);
            }
            return false;
        }
        /// <summary>
        /// Mirrors == exactly, so the two operators never disagree on null handling.
        /// </summary>
        unsafe public static bool operator !=(Point2d ptThis, Point2d ptOther)
        {
            if (Object.ReferenceEquals(ptThis, ptOther))
                return false;
            if (!Object.ReferenceEquals(ptThis, null) && !Object.ReferenceEquals(ptOther, null))
            {
                AstGeomPoint2d* pPtOther = ptOther.m_pNative;
                return ADUI.Point2dAreNotEqual(ptThis.m_pNative, pPtOther);
            }
            return true;
        }
        unsafe public double DistanceTo(Point2d ptOther)
        {
            // ptOther must not be null; its pointer is read directly.
            AstGeomPoint2d* pPtOther = ptOther.m_pNative;
            double getRet = ADUI.Point2dDistTo(this.m_pNative, pPtOther);
            GC.KeepAlive(this);
            return getRet;
        }
        public bool IsEqualTo(Point2d ptOther)
        {
            // Compares within the global tolerance, unlike ==, which uses the native equality
            // test.
            return this.IsEqualTo(ptOther, Tol.globalTol);
        }
        unsafe public bool IsEqualTo(Point2d ptOther, Tol tol)
        {
            AstGeomPoint2d* pPtOther = ptOther.m_pNative;
            bool getRet = ADUI.Point2dIsEqualTo(this.m_pNative, pPtOther, tol.Native);
            GC.KeepAlive(this);
            return getRet;
        }
        unsafe public Point2d Set(double x, double y)
        {
            // Changes this point in place and returns it so calls can be chained.
            ADUI.Point2dSet(this.m_pNative, x, y);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public Point2d SetToSum(Point2d pnt, Vector2d vec)
        {
            AstGeomPoint2d* pPnt = pnt.m_pNative;
            // This point becomes pnt moved by vec; pnt itself is left alone.
            ADUI.Point2dSetToSum(this.m_pNative, pPnt, vec.Native);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public Point2d SetToProduct(Matrix2d mat, Point2d pnt)
        {
            AstGeomPoint2d* pPnt = pnt.m_pNative;
            // This point becomes mat applied to pnt; pnt is not changed.
            ADUI.Point2dSetToProduct(this.m_pNative, mat.Native, pPnt);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public Point2d TransformBy(Matrix2d matLeftSide)
        {
            ADUI.Point2dTransformBy(this.m_pNative, matLeftSide.Native);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public Point2d RotateBy(double angle)
        {
            // Rotates about a new default point, which kOrigin also returns.
            Point2d ptRotCenter = new Point2d();
            ADUI.Point2dRotateBy(this.m_pNative, angle, ptRotCenter.m_pNative);
            GC.KeepAlive(ptRotCenter);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public Point2d RotateBy(double angle, Point2d ptWrt)
        {
            ADUI.Point2dRotateBy(this.m_pNative, angle, ptWrt.m_pNative);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public Point2d ScaleBy(double scaleFactor)
        {
            // Scales about a new default point, as kOrigin gives.
            Point2d ptWrt = new Point2d();
            ADUI.Point2dScaleBy(this.m_pNative, scaleFactor, ptWrt.m_pNative);
            GC.KeepAlive(ptWrt);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public Point2d ScaleBy(double scaleFactor, Point2d ptWrt)
        {
            ADUI.Point2dScaleBy(this.m_pNative, scaleFactor, ptWrt.m_pNative);
            GC.KeepAlive(this);
            return this;
        }
        #endregion

        #region Properties
        public static Point2d kOrigin
        {
            get
            {
                // A new point each call, so changing it never alters a shared origin.
                return new Point2d();
            }
        }
        unsafe public AstGeomPoint2d* Native
        {
            get
            {
                return this.m_pNative;
            }
            set
            {
                // Copies the given native point into this wrapper's own point; the pointer does
                // not change.
                ADUI.Point2dSetCAD(this.m_pNative, value);
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region Dispose Pattern
        // This code added to correctly implement the disposable pattern.
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource. 
            if (disposing)
            {
                this.DoDispose();
            }
            else
            {
                // Do Finalization
                this.DoDispose();
            }
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method  
        // does not get called. 
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~Point2d()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of 
            // readability and maintainability.
            Dispose(false);
        }
        // Implement IDisposable. 
        // Do not make this method virtual. 
        // A derived class should not be able to override this method. 
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method, so take  
            // the object off the finalization queue and prevent finalization 
            // code for this object from executing a second time.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
