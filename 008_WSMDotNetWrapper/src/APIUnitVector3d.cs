/*
 * Represents a 3D direction that is scaled to unit length only when `set` runs with
 * `bVerifyLength` true. With false, components are stored exactly as given. Operations that can
 * leave unit length, such as sum, difference, scaling and cross product, write a new `APIVector3d`
 * into a `ref` parameter. Any earlier value of that parameter is replaced, so callers may pass
 * null. Distance, equality and parallel tests build such a vector and then call its `length`,
 * `lengthSqrd`, `lengthRect` or `isParallel`. Tolerances and π come from `APIWSMConstants`.
 */
using System;
using System.Runtime.InteropServices;
namespace WSMDotNetWrapper
{
    public class APIUnitVector3d
    {
        public double x;    // The x coordinate.  
        public double y;    // The y coordinate.  
        public double z;    // The z coordinate.  
        /// <summary>
        /// The four direction constants are built with `bVerifyLength` false, so their components
        /// are stored as written. The fields are public, so `set`, `zero`, `negate` or `op_Assign`
        /// on one of these shared instances changes it for every reader.
        /// </summary>
        public static readonly APIUnitVector3d kNull = new APIUnitVector3d(0.0, 0.0, 0.0,false);
        public static readonly APIUnitVector3d kXDir = new APIUnitVector3d(1.0, 0.0, 0.0,false);
        public static readonly APIUnitVector3d kYDir = new APIUnitVector3d(0.0, 1.0, 0.0,false);
        public static readonly APIUnitVector3d kZDir = new APIUnitVector3d(0.0, 0.0, 1.0,false);

        /// <summary>
        /// Copies the components through `set`. With `bVerifyLength` true they are normalized or
        /// snapped to an axis; with false a non-unit vector is kept as it is.
        /// </summary>
        public APIUnitVector3d(APIVector3d v, [MarshalAs(UnmanagedType.U1)] bool bVerifyLength)
        {
            set(v.x, v.y, v.z, bVerifyLength);
        }
        /// <summary>
        /// Copies the components directly, with no length check.
        /// </summary>
        public APIUnitVector3d(APIUnitVector3d v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }
        public APIUnitVector3d(double xx, double yy, double zz, [MarshalAs(UnmanagedType.U1)] bool bVerifyLength)
        {
            set(xx, yy, zz, bVerifyLength);
        }
        public APIUnitVector3d()
        {
            x = 0;
            y = 0;
            z = 0;
        }

        /// <summary>
        /// Copies the components into this and returns this, so calls can be chained. No
        /// renormalization is done.
        /// </summary>
        public APIUnitVector3d op_Assign(APIUnitVector3d v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
            return this;
        }

        /// <summary>
        /// The sum of two unit vectors is generally not unit length, so the result is an
        /// `APIVector3d`.
        /// </summary>
        public void op_Addition(ref APIVector3d a, APIUnitVector3d v)
        {
            a = new APIVector3d(v.x + this.x, v.y + this.y, v.z + this.z);
        }
        /// <summary>
        /// Negation keeps the length, so the result is built without verification.
        /// </summary>
        public void op_UnaryNegation(ref APIUnitVector3d a)
        {
            a = new APIUnitVector3d(-this.x, -this.y, -this.z, false);
        }
        public void op_Subtraction(ref APIVector3d a, APIUnitVector3d v)
        {
            a = new APIVector3d(this.x - v.x, this.y - v.y, this.z - v.z);
        }
        /// <summary>
        /// Dot product. For two unit vectors it equals the cosine of the angle between them.
        /// </summary>
        public double op_Modulus(APIVector3d v)
        {
            return (v.y * this.y) + (v.x * this.x) + (v.z * this.z);
        }


        public double op_Modulus(APIUnitVector3d v)
        {
            return (v.y * this.y) + (v.x * this.x) + (v.z * this.z);
        }
        public void op_Multiply(ref APIVector3d a, double scalar)
        {
            a = new APIVector3d(this.x * scalar, this.y * scalar, this.z * scalar);
        }

        /// <summary>
        /// Cross product this × v, so the order of operands matters. Example: (1,0,0) × (0,1,0)
        /// gives (0, 0*0-0*1, 1*1-0*0) = (0,0,1).
        /// </summary>
        public void op_Multiply(ref APIVector3d a, APIVector3d v)
        {
            double v2_y, tmp_x, v2_x, tmp_y, tmp_z, v2_z;
            tmp_x = this.x;
            tmp_y = this.y;
            tmp_z = this.z;

            v2_x = v.x;
            v2_y = v.y;
            v2_z = v.z;

            a = new APIVector3d((v2_z * tmp_y - tmp_z * v2_y), (tmp_z * v2_x - v2_z * tmp_x), (tmp_x * v2_y - tmp_y * v2_x));
        }

        /// <summary>
        /// Same cross product for a unit argument. The result is not normalized, and its length is
        /// the sine of the angle between the two vectors.
        /// </summary>
        public void op_Multiply(ref APIVector3d a, APIUnitVector3d v)
        {
            double v2_y, tmp_x, v2_x, tmp_y, tmp_z, v2_z;
            tmp_x = this.x;
            tmp_y = this.y;
            tmp_z = this.z;

            v2_x = v.x;
            v2_y = v.y;
            v2_z = v.z;

            a = new APIVector3d((v2_z * tmp_y - tmp_z * v2_y), (tmp_z * v2_x - v2_z * tmp_x), (tmp_x * v2_y - tmp_y * v2_x));
        }
        /// <summary>
        /// Division by zero gives infinities or NaN under IEEE double rules, not an exception.
        /// </summary>
        public void op_Division(ref APIVector3d a, double scalar)
        {
            a = new APIVector3d(this.x / scalar, this.y / scalar, this.z / scalar);
        }

        /// <summary>
        /// `dist`, `distSqrd` and `distRect` all subtract v from this and then measure the
        /// difference. `distSqrd` skips the square root, and `distRect` sums the absolute component
        /// differences.
        /// </summary>
        public double dist(APIUnitVector3d v)
        {
            APIVector3d temp = new APIVector3d();
            this.op_Subtraction(ref temp, v);
            return (temp.length());
        }

        public double distSqrd(APIUnitVector3d v)
        {
            APIVector3d temp = new APIVector3d();
            this.op_Subtraction(ref temp, v);
            return (temp.lengthSqrd());
        }

        public double distRect(APIUnitVector3d v)
        {
            APIVector3d temp = new APIVector3d();
            this.op_Subtraction(ref temp, v);
            return (temp.lengthRect());
        }

        /// <summary>
        /// The inclusive test is on squared distance, so `epsSqrd` must be squared. For a distance
        /// tolerance of 1e-6, pass 1e-12.
        /// </summary>
        public bool isEqual(APIUnitVector3d v, double epsSqrd)
        {
            APIVector3d temp = new APIVector3d();

            this.op_Subtraction(ref temp, v);
            int b = ((temp.lengthSqrd() <= epsSqrd) ? 1 : 0);
            return (b != 0);

        }

        /// <summary>
        /// Passes when the sum of the absolute component differences is at most `epsRect`.
        /// </summary>
        public bool isEqualRect(APIUnitVector3d v, double epsRect)
        {
            APIVector3d temp = new APIVector3d();

            this.op_Subtraction(ref temp, v);
            int b = ((temp.lengthRect() <= epsRect) ? 1 : 0);
            return (b != 0);
        }

        /// <summary>
        /// Neither vector is normalized, so the result is only an angle for unit inputs. A dot
        /// product at or beyond ±0.9999999999 maps straight to π or 0, which keeps `Acos` from
        /// seeing rounding results outside [-1,1].
        /// </summary>
        public double angle(APIUnitVector3d A_0)
        {
            double res;
            res = A_0.y * this.y + A_0.x * this.x + A_0.z * this.z;
            if (res <= -0.9999999999)
            {
                return APIWSMConstants.APIWSM_PI;
            }
            else if (res >= 0.9999999999)
            {
                return 0.0;
            }
            return Math.Acos(res);
        }

        public void perpend(ref APIUnitVector3d a)
        {

            APIVector3d vPerpend = null;
            APIUnitVector3d uPerpend = null;

            // When x and y are both under 0.015625 the vector lies near the z axis, so Y is the
            // helper. Otherwise Z is used, so the helper is never close to parallel with this.
            if (Math.Abs(this.x) < 0.015625 && Math.Abs(this.y) < 0.015625)
            {
                uPerpend = new APIUnitVector3d(0.0, 1.0, 0.0,false);
            }
            else
            {
                uPerpend = new APIUnitVector3d(0.0, 0.0, 1.0,false);
            }
            // Computes helper × this and normalizes it. Example: for (1,0,0) the helper is Z, and
            // Z × X = (0,1,0).
            uPerpend.op_Multiply(ref vPerpend, this);
            a = new APIUnitVector3d(vPerpend, true);
        }

        /// <summary>
        /// Treats `A_0.op_FunctionCall(r,c)` for r,c in 0..2 as a 3×3 matrix. The new x is
        /// m(0,0)x+m(0,1)y+m(0,2)z, and likewise for y and z, with no translation term. The result
        /// is renormalized through `set` before being copied back.
        /// </summary>
        public void op_MultiplicationAssignment(APITransf3d A_0)
        {
            APIUnitVector3d temp = null;
            double temp_x = 0.0;
            double temp_y = 0.0;
            double temp_z = 0.0;

            temp_z = (A_0.op_FunctionCall(2, 1) * this.y) + (A_0.op_FunctionCall(2, 0) * this.x);
            temp_y = (A_0.op_FunctionCall(1, 1) * this.y) + (A_0.op_FunctionCall(1, 0) * this.x);
            temp_x = (A_0.op_FunctionCall(0, 1) * this.y) + (A_0.op_FunctionCall(0, 0) * this.x);
            temp = new APIUnitVector3d(A_0.op_FunctionCall(0, 2) * this.z + temp_x,
                                                  A_0.op_FunctionCall(1, 2) * this.z + temp_y,
                                                  A_0.op_FunctionCall(2, 2) * this.z + temp_z, true);

            op_Assign(temp);
        }

        public bool isParallel(APIVector3d __unnamed000, double epsNorSqrd)
        {
            // Delegates to `APIVector3d.isParallel`, which normalizes both vectors, so the
            // argument need not be unit. An exactly zero this returns false.
            if (this != null && !this.isExactNull())
            {
                return new APIVector3d(this).isParallel(__unnamed000, epsNorSqrd);
            }
            return false;
        }

        /// <summary>
        /// Assumes both vectors are unit. The test passes when |this−v|² ≤ eps (same direction) or
        /// |this+v|² ≤ eps (opposite). Example: (1,0,0) against (-1,0,0) gives a difference of 4
        /// but a sum of 0, so the result is true.
        /// </summary>
        public bool isParallel(APIUnitVector3d __unnamed000, double epsNorSqrd)
        {
            APIVector3d tempV = new APIVector3d();
            APIVector3d tempV2 = new APIVector3d();


            if (!this.isExactNull() && !__unnamed000.isExactNull())
            {
                this.op_Subtraction(ref tempV2, __unnamed000);
                int res = (tempV2.lengthSqrd() <= epsNorSqrd ? 1 : 0);

                if (res == 0)
                {
                    this.op_Addition(ref tempV, __unnamed000);
                    res = (tempV.lengthSqrd() <= epsNorSqrd ? 1 : 0);
                }
                return (res != 0);
            }
            return false;
        }

        /// <summary>
        /// Uses a strict, unsquared test: |dot| &lt; `epsNor`. Either vector being exactly zero
        /// returns false.
        /// </summary>
        public bool isPerpend(APIUnitVector3d __unnamed000, double epsNor)
        {
            int res;
            if (!this.isExactNull() && !__unnamed000.isExactNull())
            {
                res = (Math.Abs(this.op_Modulus(__unnamed000)) < epsNor ? 1 : 0);
                return (res != 0);
            }
            return false;
        }

        /// <summary>
        /// Uses exact comparison with no tolerance. -0.0 also equals 0.0.
        /// </summary>
        public bool isExactNull()
        {
            int b;
            if (this.x == 0.0 && this.y == 0.0 && this.z == 0.0)
            {
                b = 1;
            }
            else
            {
                b = 0;
            }
            return (b != 0);
        }

        /// <summary>
        /// Returns 0, 1 or 2 for the component with the largest absolute value, with ties favouring
        /// x and then y. Examples: (1,1,0) gives 0, (0,2,2) gives 1 and (0,1,3) gives 2.
        /// </summary>
        public int dominantDirection()
        {
            double tempX = System.Math.Abs(x);
            double tempY = System.Math.Abs(y);

            if (tempX >= tempY)
            {
                if (tempX >= System.Math.Abs(z))
                {
                    return 0;
                }
            }
            else if (tempY >= System.Math.Abs(z))
            {
                return 1;
            }
            return 2;
        }

        /// <summary>
        /// Uses k = X, or Y if this is parallel to X under the very tight 1e-20 tolerance. (this ×
        /// k) × this equals k|this|² − this(this·k), the part of k perpendicular to this, and it is
        /// then normalized. A zero this gives a zero cross product, which `set` turns into a zero
        /// result.
        /// </summary>
        public void CreateArbitraryPerpendicularVector3D(ref APIUnitVector3d rkResult)
        {
            APIVector3d kVector = new APIVector3d(1.0, 0.0, 0.0);
            int parallel = 0;
            
                if (this != null && !this.isExactNull())
                {
                    parallel = (new APIVector3d(this).isParallel(kVector, 1.0E-20) ? 1 : 0);
                    if (parallel != 0)
                    {
                        kVector = new APIVector3d(0.0, 1.0, 0.0);
                    }
                }

                APIVector3d vector_tmp = null;
                APIVector3d vector_tmp2 = null;
                this.op_Multiply(ref vector_tmp, kVector);
                vector_tmp.op_Multiply(ref vector_tmp2, this);

                rkResult = new APIUnitVector3d(vector_tmp2, true);                       
            
        }

        /// <summary>
        /// With `bVerifyLength` true, a squared length ≤ `APIWSM_MACHINE_TOL2` zeroes the vector.
        /// If a component's absolute value reaches the full length, the vector snaps to that signed
        /// axis, so (-3,0,0) becomes (-1,0,0). Otherwise each component is divided by the length,
        /// so (3,4,0) becomes (0.6,0.8,0). Returns this.
        /// </summary>
        public APIUnitVector3d set(double xx, double yy, double zz, [MarshalAs(UnmanagedType.U1)] bool bVerifyLength)
        {
            x = xx;
            y = yy;
            z = zz;

            if (bVerifyLength)
            {
                double fLength2;

                fLength2 = xx * xx + yy * yy + zz * zz;
                if ((fLength2 > APIWSMConstants.APIWSM_MACHINE_TOL2))
                {
                    double fLength;
                    fLength = Math.Sqrt(fLength2);
                    if (Math.Abs(xx) >= fLength)
                    {
                        x = (double)((xx < 0.0) ? -1 : 1);
                        z = 0.0;
                        y = 0.0;
                    }
                    else if (Math.Abs(yy) >= fLength)
                    {
                        y = (double)((yy < 0.0) ? -1 : 1);
                        z = 0.0;
                        x = 0.0;
                    }
                    else if (Math.Abs(zz) >= fLength)
                    {
                        z = (double)((zz < 0.0) ? -1 : 1);
                        y = 0.0;
                        x = 0.0;
                    }
                    else
                    {
                        this.x = xx / fLength;
                        this.y = yy / fLength;
                        this.z = zz / fLength;
                    }
                }
                else
                {
                    this.zero();
                }
            }
            return this;
        }

        public APIUnitVector3d zero()
        {
            this.z = 0.0f;
            this.y = 0.0f;
            this.x = 0.0f;
            return this;

        }
        /// <summary>
        /// Negates in place and returns this, whereas `op_UnaryNegation` produces a new vector.
        /// </summary>
        public APIUnitVector3d negate()
        {
            this.x = this.x * -1.0f;
            this.y = this.y * -1.0f;
            this.z = this.z * -1.0f;
            return this;
        }
    }
}
