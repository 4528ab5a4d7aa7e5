using System;
using System.Runtime.ExceptionServices;

namespace Autodesk.AdvanceSteel.Geometry
{
    public abstract partial class Curve2d : IDisposable
    {
        #region Enums
        /// <summary>
        /// How two curves are joined: a round, a straight cut, or by lengthening.
        /// </summary>
        public enum ExtType
        {
            Fillet = 0,
            Chamfer = 1,
            Extend = 2
        }
        /// <summary>
        /// Values mirror the native curve kinds; keep the numbers in step when casting from native.
        /// </summary>
        public enum EntityType
        {
            Line = 0,
            LineSeg = 1,
            CircArc = 2,
            EllipArc = 3,
            Ray = 4,
            CompCurve = 5,
            Unknown = 6
        }
        #endregion

        #region Fields
        /// <summary>
        /// Native curve this wrapper drives; subclasses cast it to their own native type, so it
        /// must point to a matching object.
        /// </summary>
        protected unsafe AstGeomCurve2d* m_pNative;
        #endregion

        #region Constructors
        protected Curve2d()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Uses the global tolerance; pass a Tol to the overload to compare more loosely or
        /// strictly.
        /// </summary>
        unsafe public double DistanceTo(Curve2d crvTo)
        {
            return this.DistanceTo(crvTo, Tol.globalTol);
        }
        unsafe public double DistanceTo(Point2d ptTo)
        {
            return this.DistanceTo(ptTo, Tol.globalTol);
        }
        /// <summary>
        /// The point on this curve is returned, and the matching point on the other curve comes
        /// back through the out argument.
        /// </summary>
        unsafe public Point2d GetClosestPointTo(Curve2d crvTo, out Point2d ptOnOtherCrv)
        {
            return this.GetClosestPointTo(crvTo, out ptOnOtherCrv, Tol.globalTol);
        }
        /// <summary>
        /// The point is matched to the curve within the global tolerance.
        /// </summary>
        unsafe public double GetParamOf(Point2d ptOf)
        {
            return this.GetParamOf(ptOf, Tol.globalTol);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reading hands out the raw pointer without a copy, so it is only valid while this wrapper
        /// lives.
        /// </summary>
        unsafe public AstGeomCurve2d* Native
        {
            get
            {
                return this.m_pNative;
            }
            set
            {
                // The native side replaces the curve held by m_pNative with the given one, and the
                // pointer itself stays the same.
                ADUI.CurveSetNative(this.m_pNative, value);
                // Keeps this wrapper from being finalized while the native call still uses its
                // memory.
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region Dispose Pattern
        // This code added to correctly implement the disposable pattern.
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource. 
            if (disposing)
            {
                // Both branches run the same release, so the finalizer and Dispose free native
                // memory the same way.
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
        ~Curve2d()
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
            // After this the finalizer must not run, or the native object would be released twice.
            Dispose(true);
            // This object will be cleaned up by the Dispose method, so take  
            // the object off the finalization queue and prevent finalization 
            // code for this object from executing a second time.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
