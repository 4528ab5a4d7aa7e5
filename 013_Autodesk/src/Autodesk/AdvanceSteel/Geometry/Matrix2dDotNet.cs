/*
 * Wraps a native 2D transformation matrix that the wrapper allocates and constructs itself, then
 * exposes element access, algebra and transform setup through Module1 calls on that pointer. The
 * three constructors share one pattern: allocate a block, construct in place (empty, from a native
 * matrix or from another wrapper's pointer), and free the block if construction throws. Most
 * operations change the matrix in place and return this for chaining, while predicates and scalar
 * queries return the native result. The equality operators add reference and null handling before
 * delegating.
 */
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public partial class Matrix2d : IDisposable
    {
        private unsafe AstGeomMatrix2d* m_pNative;

        public unsafe Matrix2d(AstGeomMatrix2d* ntvMatrix)
        {
            // The size 72 is passed to Module1.@new here and to Module1.delete below, so the two
            // values must stay equal.
            AstGeomMatrix2d* pMemory = (AstGeomMatrix2d*)Module1.@new(72ul);
            bool bConstructed = false;
            AstGeomMatrix2d* pCreated;
            try
            {
                // If Module1.@new returns null, construction is skipped and m_pNative is left
                // null.
                pCreated = pMemory != null ? Module1.zt(pMemory, ntvMatrix) : null;
                // bConstructed becomes true only after zt returns normally. If zt throws, it stays
                // false and the finally returns the block to Module1.delete before the exception
                // propagates.
                bConstructed = true;
            }
            finally
            {
                if (!bConstructed)
                {
                    Module1.delete((void*)pMemory, 72ul);
                }
            }
            m_pNative = pCreated;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// This constructor builds from source's pointer. A null source throws
        /// NullReferenceException inside the try, so the allocated block is still deleted.
        /// </summary>
        public unsafe Matrix2d(Matrix2d source)
        {
            AstGeomMatrix2d* pMemory = (AstGeomMatrix2d*)Module1.@new(72ul);
            bool bConstructed = false;
            AstGeomMatrix2d* pCreated;
            try
            {
                pCreated = pMemory != null ? Module1.zt(pMemory, source.m_pNative) : null;
                bConstructed = true;
            }
            finally
            {
                if (!bConstructed)
                {
                    Module1.delete((void*)pMemory, 72ul);
                }
            }
            m_pNative = pCreated;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Default construction calls zt with only the memory block.
        /// </summary>
        public unsafe Matrix2d()
        {
            AstGeomMatrix2d* pMemory = (AstGeomMatrix2d*)Module1.@new(72ul);
            bool bConstructed = false;
            AstGeomMatrix2d* pCreated;
            try
            {
                pCreated = pMemory != null ? Module1.zt(pMemory) : null;
                bConstructed = true;
            }
            finally
            {
                if (!bConstructed)
                {
                    Module1.delete((void*)pMemory, 72ul);
                }
            }
            m_pNative = pCreated;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Explicit disposal goes through Destroy, while finalization calls ReleaseNative directly;
        /// both paths end in ReleaseNative.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }
            else
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Destroy()
        {
            ReleaseNative();
        }

        /// <summary>
        /// Returns a fresh 3x3 jagged array, copied element by element through the pointer zr gives
        /// for row i, column j. Editing the returned array does not change the matrix; assign it
        /// back through the setter to apply changes.
        /// </summary>
        public unsafe double[][] Values
        {
            get
            {
                int i;
                var mdValues = new double[3][];
                for (i = 0; i < 3; ++i)
                {
                    mdValues[i] = new double[3];
                    int j;
                    for (j = 0; j < 3; ++j)
                    {
                        unsafe{ double*x = Module1.zr(m_pNative, i, j); mdValues[i][j] = *x; }
                    }
                }
                GC.KeepAlive(this);
                return mdValues;
            }
            set
            {
                int i;
                // An outer array whose length isn't 3 is ignored entirely. A row whose length
                // isn't 3 is skipped, and the other rows are still written. For example,
                // {{1,0,0},{0,1},{0,0,1}} writes rows 0 and 2 and leaves row 1 unchanged. A null
                // array or a null row throws NullReferenceException, and rows already written stay
                // written.
                if (value.Length == 3)
                {
                    for (i = 0; i < 3; ++i)
                    {
                        int j;
                        if (value[i].Length == 3)
                        {
                            for (j = 0; j < 3; ++j)
                            {
                                // Each write goes straight through the pointer returned by zr, the
                                // same accessor the getter reads from.
                                unsafe{ *Module1.zr(m_pNative, i, j) = value[i][j]; }
                            }
                        }
                    }
                }
                GC.KeepAlive(this);
            }
        }

        public Matrix2d SetToIdentity()
        {
            unsafe
            {
                Module1.zq(m_pNative); GC.KeepAlive(this); return this;
            }
        }

        /// <summary>
        /// Only matLeftSide's pointer is passed. This matrix is updated and returned, so
        /// a.PreMultBy(b).Invert() keeps operating on a.
        /// </summary>
        public Matrix2d PreMultBy(Matrix2d matLeftSide)
        {
            unsafe
            {
            {
                var pmatLeftSide_val = matLeftSide.m_pNative; Module1.zo(m_pNative, pmatLeftSide_val);
            } GC.KeepAlive(this); return this;
            }
        }

        public Matrix2d PostMultBy(Matrix2d matRightSide)
        {
            unsafe
            {
            {
                var pmatRightSide_val = matRightSide.m_pNative; Module1.zn(m_pNative, pmatRightSide_val);
            } GC.KeepAlive(this); return this;
            }
        }

        /// <summary>
        /// Both operands' pointers are read before the native call, so a null operand throws
        /// NullReferenceException before this matrix is touched.
        /// </summary>
        public Matrix2d SetToProduct(Matrix2d mat1, Matrix2d mat2)
        {
            unsafe
            {
            {
                var m1_val = mat1.m_pNative; var m2_val = mat2.m_pNative; Module1.zm(m_pNative, m1_val, m2_val);
            } GC.KeepAlive(this); return this;
            }
        }

        public Matrix2d Invert()
        {
            unsafe
            {
                Module1.zl(m_pNative); GC.KeepAlive(this); return this;
            }
        }

        /// <summary>
        /// Uses Tol.globalTol. The other parameterless IsEqualTo, IsUniScaledOrtho and
        /// IsScaledOrtho overloads use the same default.
        /// </summary>
        public bool IsSingular()
        {
            return IsSingular(Tol.globalTol);
        }

        public bool IsSingular(Tol tol)
        {
            unsafe
            {
                bool ret_val = Module1.zj(m_pNative, tol.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        public Matrix2d Transpose()
        {
            unsafe
            {
                Module1.zi(m_pNative); GC.KeepAlive(this); return this;
            }
        }

        /// <summary>
        /// Two references to the same object, including two nulls, give true, and exactly one null
        /// gives false. Otherwise Module1.zg decides. For example, m == null is false for any
        /// non-null m, and null == null is true.
        /// </summary>
        public static bool operator ==(Matrix2d matThis, Matrix2d matOther)
        {
            unsafe
            {
                if (Object.ReferenceEquals(matThis, matOther)) return true;
                if (!Object.ReferenceEquals(matThis, null) && !Object.ReferenceEquals(matOther, null))
                {
                    var pOther_val = matOther.m_pNative; return Module1.zg(matThis.m_pNative, pOther_val);
                }
                return false;
            }
        }

        /// <summary>
        /// Mirrors ==: the same reference gives false, and exactly one null gives true. Otherwise
        /// Module1.zf decides.
        /// </summary>
        public static bool operator !=(Matrix2d matThis, Matrix2d matOther)
        {
            unsafe
            {
                if (Object.ReferenceEquals(matThis, matOther)) return false;
                if (!Object.ReferenceEquals(matThis, null) && !Object.ReferenceEquals(matOther, null))
                {
                    var pOther_val = matOther.m_pNative; return Module1.zf(matThis.m_pNative, pOther_val);
                }
                return true;
            }
        }

        public bool IsEqualTo(Matrix2d matOther)
        {
            return IsEqualTo(matOther, Tol.globalTol);
        }

        public bool IsEqualTo(Matrix2d matOther, Tol tol)
        {
            unsafe
            {
                // Unlike ==, this dereferences matOther with no null check, so a null argument
                // throws NullReferenceException.
                var pOther_val = matOther.m_pNative; bool ret_val = Module1.ze(m_pNative, pOther_val, tol.Native);
                GC.KeepAlive(this); return ret_val;
            }
        }

        public bool IsUniScaledOrtho()
        {
            return IsUniScaledOrtho(Tol.globalTol);
        }

        public bool IsUniScaledOrtho(Tol tol)
        {
            unsafe
            {
                bool ret_val = Module1.zd(m_pNative, tol.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        public bool IsScaledOrtho()
        {
            return IsScaledOrtho(Tol.globalTol);
        }

        public bool IsScaledOrtho(Tol tol)
        {
            unsafe
            {
                bool ret_val = Module1.zd(m_pNative, tol.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        public double GetScale()
        {
            unsafe
            {
                double ret_val = Module1.zc(m_pNative); GC.KeepAlive(this); return ret_val;
            }
        }

        public double GetDet()
        {
            unsafe
            {
                double ret_val = Module1.zb(m_pNative); GC.KeepAlive(this); return ret_val;
            }
        }

        public Matrix2d SetTranslation(Vector2d vec)
        {
            unsafe
            {
                Module1.za(m_pNative, vec.Native); GC.KeepAlive(this); return this;
            }
        }

        public Matrix2d SetCoordSystem(Point2d ptOrig, Vector2d vE0, Vector2d vE1)
        {
            unsafe
            {
                Module1.yy(m_pNative, ptOrig.Native, vE0.Native, vE1.Native); GC.KeepAlive(this); return this;
            }
        }

        public Matrix2d SetToTranslation(Vector2d vTranslation)
        {
            unsafe
            {
                Module1.yw(m_pNative, vTranslation.Native); GC.KeepAlive(this); return this;
            }
        }

        /// <summary>
        /// Rotates about Point2d.kOrigin by delegating to the same native call as the two-argument
        /// overload.
        /// </summary>
        public Matrix2d SetToRotation(double dAngle)
        {
            unsafe
            {
            {
                var ptCenter_val = Point2d.kOrigin; Module1.yv(m_pNative, dAngle, ptCenter_val.Native);
            } GC.KeepAlive(this); return this;
            }
        }

        public Matrix2d SetToRotation(double dAngle, Point2d ptCenter)
        {
            unsafe
            {
                Module1.yv(m_pNative, dAngle, ptCenter.Native); GC.KeepAlive(this); return this;
            }
        }

        /// <summary>
        /// Scales about Point2d.kOrigin through the same native call the overload with an explicit
        /// center uses.
        /// </summary>
        public Matrix2d SetToScaling(double dScaleAll)
        {
            unsafe
            {
            {
                var ptCenter_val = Point2d.kOrigin; Module1.yu(m_pNative, dScaleAll, ptCenter_val.Native);
            } GC.KeepAlive(this); return this;
            }
        }

        public Matrix2d SetToScaling(double dScaleAll, Point2d ptCenter)
        {
            unsafe
            {
                Module1.yu(m_pNative, dScaleAll, ptCenter.Native); GC.KeepAlive(this); return this;
            }
        }

        /// <summary>
        /// Both SetToMirroring overloads call Module1.yt, and the argument type (line or point)
        /// picks the native overload.
        /// </summary>
        public Matrix2d SetToMirroring(Line2d lineMirror)
        {
            unsafe
            {
                Module1.yt(m_pNative, lineMirror.Native); GC.KeepAlive(this); return this;
            }
        }

        public Matrix2d SetToMirroring(Point2d ptMirror)
        {
            unsafe
            {
                Module1.yt(m_pNative, ptMirror.Native); GC.KeepAlive(this); return this;
            }
        }

        public Matrix2d SetToAlignCoordSys(Point2d ptFromOrigin, Vector2d vFromE0, Vector2d vFromE1, Point2d ptToOrigin, Vector2d ptToE0, Vector2d ptToE1)
        {
            unsafe
            {
                Module1.ys(m_pNative, ptFromOrigin.Native, vFromE0.Native, vFromE1.Native, ptToOrigin.Native, ptToE0.Native, ptToE1.Native); GC.KeepAlive(this); return this;
            }
        }

        public unsafe AstGeomMatrix2d* Native
        {
            get { return m_pNative; }
            set
            {
                // Passes the owned pointer and value to Module1.zs; the field keeps its current
                // address in managed code.
                Module1.zs(m_pNative, value); GC.KeepAlive(this);
            }
        }
    }
}
