/*
 * Wraps a native 2D vector and forwards arithmetic, comparison and measurement to ADUI calls on
 * its private m_pNative pointer. The mutating methods (Set, SetToSum, SetToProduct, TransformBy,
 * RotateBy, Mirror, Negate, Normalize) change this vector in place and return this, so they can be
 * chained but never yield a separate vector. Each tolerance-taking query has a short overload that
 * fills in Tol.globalTol. The static kXAxis, kYAxis and kIdentity properties build a new instance
 * on every read. Disposal releases the native vector through DoDispose, from either Dispose or the
 * finalizer.
 */
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public partial class Vector2d : IDisposable
    {
        #region Fields
        /// <summary>
        /// Private, yet the operators and methods below read it from other Vector2d instances,
        /// since C# access checks are per type, not per object.
        /// </summary>
        private unsafe AstGeomVector2d* m_pNative;
        #endregion

        #region Constructors

        #endregion

        #region Methods
        /// <summary>
        /// The same reference, including both null, gives true without a native call; exactly one
        /// null gives false; otherwise the native comparison decides, with no tolerance argument,
        /// unlike IsEqualTo.
        /// </summary>
        unsafe public static bool operator ==(Vector2d vThis, Vector2d vOther)
        {
            if (Object.ReferenceEquals(vThis, vOther))
                return true;
            if (!Object.ReferenceEquals(vThis, null) && !Object.ReferenceEquals(vOther, null))
            {
                AstGeomVector2d* pVOther = vOther.m_pNative;
                return ADUI.Vector2dAreEqual(vThis.m_pNative, pVOther);
            }
            return false;
        }
        /// <summary>
        /// Inverse of ==: the same reference or both null gives false, exactly one null gives true,
        /// and only two distinct non-null vectors reach the native call.
        /// </summary>
        unsafe public static bool operator !=(Vector2d vThis, Vector2d vOther)
        {
            if (Object.ReferenceEquals(vThis, vOther))
                return false;
            if (!Object.ReferenceEquals(vThis, null) && !Object.ReferenceEquals(vOther, null))
            {
                AstGeomVector2d* pVOther = vOther.m_pNative;
                return ADUI.Vector2dAreNotEqual(vThis.m_pNative, pVOther);
            }
            return true;
        }
        /// <summary>
        /// The result is stored in this vector, which is passed first; vec and dScale are the
        /// inputs.
        /// </summary>
        unsafe public Vector2d SetToProduct(Vector2d vec, double dScale)
        {
            ADUI.Vector2dSetToProd(this.m_pNative, vec.m_pNative, dScale);
            GC.KeepAlive(this);
            return this;
        }
        /// <summary>
        /// The matrix comes before the vector, matching matrix-times-vector order, and the result
        /// is stored in this.
        /// </summary>
        unsafe public Vector2d SetToProduct(Matrix2d mat, Vector2d vec)
        {
            AstGeomVector2d* pVec = vec.m_pNative;
            ADUI.Vector2dSetToProduct(this.m_pNative, mat.Native, pVec);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public Vector2d TransformBy(Matrix2d leftSide)
        {
            ADUI.Vector2dTransformBy(this.m_pNative, leftSide.Native);
            GC.KeepAlive(this);
            return this;
        }
        /// <summary>
        /// Only the angle is passed, so unlike Point2d.RotateBy there is no center of rotation to
        /// supply.
        /// </summary>
        unsafe public Vector2d RotateBy(double dAngle)
        {
            ADUI.Vector2dRotateBy(this.m_pNative, dAngle);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public Vector2d Mirror(Vector2d vLine)
        {
            ADUI.Vector2dMirror(this.m_pNative, vLine.m_pNative);
            GC.KeepAlive(this);
            return this;
        }
        public bool IsEqualTo(Vector2d vOther)
        {
            return this.IsEqualTo(vOther, Tol.globalTol);
        }
        unsafe public bool IsEqualTo(Vector2d vOther, Tol tol)
        {
            AstGeomVector2d* pVOther = vOther.m_pNative;
            bool getRet = ADUI.Vector2dIsEqualTo(this.m_pNative, pVOther, tol.Native);
            GC.KeepAlive(this);
            return getRet;
        }
        unsafe public Vector2d SetToSum(Vector2d vec1, Vector2d vec2)
        {
            ADUI.Vector2dSetToSum(this.m_pNative, vec1.m_pNative, vec2.m_pNative);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public Vector2d Negate()
        {
            ADUI.Vector2dNegate(this.m_pNative);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public double GetAngle()
        {
            double getRet = ADUI.Vector2dGetAngle(this.m_pNative);
            GC.KeepAlive(this);
            return getRet;
        }
        unsafe public double GetAngleTo(Vector2d vec)
        {
            AstGeomVector2d* pVec = vec.m_pNative;
            // Always passes true and false for the two trailing native flags, so callers cannot
            // change them through this method.
            double getRet = ADUI.Vector2dGetAngleTo(this.m_pNative, pVec, true, false);
            GC.KeepAlive(this);
            return getRet;
        }
        public Vector2d GetNormal()
        {
            return this.GetNormal(Tol.globalTol);
        }
        /// <summary>
        /// Reads Tol.globalTol at call time, so it behaves exactly like Normalize(Tol.globalTol).
        /// </summary>
        unsafe public Vector2d Normalize()
        {
            Tol tol = Tol.globalTol;
            ADUI.Vector2dNormalize(this.m_pNative, tol.Native);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public Vector2d Normalize(Tol tol)
        {
            ADUI.Vector2dNormalize(this.m_pNative, tol.Native);
            GC.KeepAlive(this);
            return this;
        }
        unsafe public double GetLength()
        {
            double getRet = ADUI.Vector2dGetLength(this.m_pNative);
            GC.KeepAlive(this);
            return getRet;
        }
        unsafe public double GetLengthSqrd()
        {
            double getRet = ADUI.Vector2dGetLengthSqrd(this.m_pNative);
            GC.KeepAlive(this);
            return getRet;
        }
        public bool IsUnitLength()
        {
            return this.IsUnitLength(Tol.globalTol);
        }
        unsafe public bool IsUnitLength(Tol tol)
        {
            // The Convert.ToInt32 round trip gives back the native result unchanged: true becomes
            // 1 and 1 != 0 yields true, false becomes 0 and yields false. The other Is... checks
            // below use the same pattern.
            bool getRet = (Convert.ToInt32(ADUI.Vector2dIsUnitLength(this.m_pNative, tol.Native) != false) != 0);
            GC.KeepAlive(this);
            return getRet;
        }
        public bool IsZeroLength()
        {
            return this.IsZeroLength(Tol.globalTol);
        }
        unsafe public bool IsZeroLength(Tol tol)
        {
            bool getRet = (Convert.ToInt32(ADUI.Vector2dIsZeroLength(this.m_pNative, tol.Native) != false) != 0);
            GC.KeepAlive(this);
            return getRet;
        }
        public bool IsParallelTo(Vector2d vec)
        {
            return this.IsParallelTo(vec, Tol.globalTol);
        }
        unsafe public bool IsParallelTo(Vector2d vec, Tol tol)
        {
            AstGeomVector2d* pVec = vec.m_pNative;
            bool getRet = (Convert.ToInt32(ADUI.Vector2dIsParallelTo(this.m_pNative, pVec, tol.Native) != false) != 0);
            GC.KeepAlive(this);
            return getRet;
        }
        public bool IsCodirectionalTo(Vector2d vec)
        {
            return this.IsCodirectionalTo(vec, Tol.globalTol);
        }
        unsafe public bool IsCodirectionalTo(Vector2d vec, Tol tol)
        {
            AstGeomVector2d* pVec = vec.m_pNative;
            bool getRet = (Convert.ToInt32(ADUI.Vector2dIsCodirectionalTo(this.m_pNative, pVec, tol.Native) != false) != 0);
            GC.KeepAlive(this);
            return getRet;
        }
        public bool IsPerpendicularTo(Vector2d vec)
        {
            return this.IsPerpendicularTo(vec, Tol.globalTol);
        }
        unsafe public bool IsPerpendicularTo(Vector2d vec, Tol tol)
        {
            AstGeomVector2d* pVec = vec.m_pNative;
            bool getRet = (Convert.ToInt32(ADUI.Vector2dIsPerpendicularTo(this.m_pNative, pVec, tol.Native) != false) != 0);
            GC.KeepAlive(this);
            return getRet;
        }
        unsafe public double DotProduct(Vector2d vec)
        {
            AstGeomVector2d* pVec = vec.m_pNative;
            double getRet = ADUI.Vector2dDotProduct(this.m_pNative, pVec);
            GC.KeepAlive(this);
            return getRet;
        }
        /// <summary>
        /// Overwrites both components in place and returns this, so a call such as v.Set(3,
        /// 4).GetLength() works in one expression.
        /// </summary>
        unsafe public Vector2d Set(double x, double y)
        {
            ADUI.Vector2dSet(this.m_pNative, x, y);
            GC.KeepAlive(this);
            return this;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Built from the parameterless constructor, giving a new object on each read.
        /// </summary>
        public static Vector2d kIdentity
        {
            get
            {
                return new Vector2d();
            }
        }
        /// <summary>
        /// A new (1, 0) vector on every read, so a caller that Negates or Normalizes the result
        /// cannot change what later reads return; CircArc2d.Set reads it for its default angle
        /// reference.
        /// </summary>
        public static Vector2d kXAxis
        {
            get
            {
                return new Vector2d(1,0);
            }
        }
        public static Vector2d kYAxis
        {
            get
            {
                return new Vector2d(0,1);
            }
        }
        unsafe public AstGeomVector2d* Native
        {
            get
            {
                return this.m_pNative;
            }
            // Passes both the current pointer and the incoming one to Vector2dSetCAD without
            // reassigning m_pNative, so the wrapper keeps its own native vector.
            set
            {
                ADUI.Vector2dSetCAD(this.m_pNative, value);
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
                // Both branches call DoDispose, so explicit disposal and finalization release the
                // native vector the same way.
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
        ~Vector2d()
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
