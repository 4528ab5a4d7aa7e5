/*
 * Represents a general 3D vector or point with Euclidean, squared and sum-of-absolute-values
 * lengths, distances and equality tests. Methods that change the receiver, such as `set`, `zero`,
 * `negate`, `normalize`, `scale` and the compound assignments, return this or nothing. Other
 * arithmetic writes a newly allocated `APIVector3d` into a `ref` parameter. `getNormalized`
 * underlies `angle`, `perpend`, `isParallel` and `isPerpend`. Those methods therefore treat any
 * vector no longer than `APIWSM_MACHINE_TOL` as zero. `APIUnitVector3d` is accepted wherever only
 * its x, y and z are read.
 */
using System;
namespace WSMDotNetWrapper
{
    public class APIVector3d
    {   
        public double x;   // The x coordinate.  
        public double y;   // The y coordinate.  
        public double z;   // The z coordinate.  
        /// <summary>
        /// Has no range check: any index other than 0 or 1, including negatives, returns z.
        /// </summary>
        public double this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }   // [0], [1], [2] read x, y, z.
        /// <summary>
        /// Like the unit constants, these are shared instances with public fields, so an in-place
        /// method called on one of them changes it everywhere.
        /// </summary>
        public static readonly APIVector3d kNull=  new APIVector3d(0.0, 0.0, 0.0);
        public static readonly APIVector3d kXDir = new APIVector3d(1.0,0.0,0.0);
        public static readonly APIVector3d kYDir = new APIVector3d(0.0, 1.0, 0.0);
        public static readonly APIVector3d kZDir = new APIVector3d(0.0, 0.0, 1.0);

        public APIVector3d(APIUnitVector3d v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }
        public APIVector3d(APIVector3d v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }
        public APIVector3d(double xx, double yy, double zz)
        {
            x = xx;
            y = yy;
            z = zz;
        }

        // Constructor: create vector (0,0, 0).  
        public APIVector3d()
        {
            x = 0;
            y = 0;
            z = 0;
        }

        /// <summary>
        /// Returns at once when v is this same instance, otherwise it copies the components. It
        /// returns this for chaining.
        /// </summary>
        public APIVector3d op_Assign(APIVector3d v)
        {
            if (this == v) return this;
            x = v.x;
            y = v.y;
            z = v.z;
            return this;

        }

        /// <summary>
        /// Whatever `a` referenced is replaced by a new vector, so null is an acceptable input.
        /// </summary>
        public void op_Addition(ref APIVector3d a, APIVector3d v)
        {
            a = new APIVector3d(v.x + this.x, v.y + this.y, v.z + this.z);
        }
        public void op_UnaryNegation(ref APIVector3d a)
        {
            a = new APIVector3d(-this.x, -this.y, -this.z);
        }
        public void op_Subtraction(ref APIVector3d a, APIVector3d v)
        {
            a = new APIVector3d(this.x - v.x, this.y - v.y, this.z - v.z);
        }

        /// <summary>
        /// The dot product overloads differ only in the argument type.
        /// </summary>
        public double op_Modulus(APIUnitVector3d v)
        {
            return (v.y * this.y) + (v.x * this.x) + (v.z * this.z);
        }

        public double op_Modulus(APIVector3d v)
        {
            return (v.y * this.y) + (v.x * this.x) + (v.z * this.z);
        }
        public void op_Multiply(ref APIVector3d a, double scalar)
        {
            a = new APIVector3d(this.x * scalar, this.y * scalar, this.z * scalar);
        }

        /// <summary>
        /// Computes the cross product this × v, despite the permuted temporaries: x1,y1 are
        /// this.x,this.y; x2,y2 are v.y,v.x; z1 is v.z and z2 is this.z. Example: X × Y gives
        /// (0*0-0*1, 0*0-0*1, 1*1-0*0) = (0,0,1).
        /// </summary>
        public void op_Multiply(ref APIVector3d a, APIUnitVector3d v)
        {
            double x2, x1, y2, y1, z2, z1;
            x2 = v.y; x1 = this.x;
            y2 = v.x; y1 = this.y;
            z2 = this.z; z1 = v.z;
            APIVector3d temp = new APIVector3d((z1 * y1 - z2 * x2), (z2 * y2 - z1 * x1), (x1 * x2 - y1 * y2));
            a = new APIVector3d(temp);
        }

        public void op_Multiply(ref APIVector3d a, APIVector3d v)
        {
            double x2, x1, y2, y1, z2, z1;
            x2 = v.y; x1 = this.x;
            y2 = v.x; y1 = this.y;
            z2 = this.z; z1 = v.z;
            a = new APIVector3d((z1 * y1 - z2 * x2), (z2 * y2 - z1 * x1), (x1 * x2 - y1 * y2));
        }
        /// <summary>
        /// A zero scalar yields infinities or NaN under IEEE double rules, not an exception.
        /// </summary>
        public void op_Division(ref APIVector3d a, double scalar)
        {
            a = new APIVector3d(this.x / scalar, this.y / scalar, this.z / scalar);
        }

        /// <summary>
        /// Example for (3,-4,0): `length` is 5, `lengthSqrd` is 25 and `lengthRect` is 3+4+0 = 7.
        /// </summary>
        public double length()
        {
            double x1, y1, z1;
            x1 = this.x;
            y1 = this.y;
            z1 = this.z;
            return (System.Math.Sqrt((x1 * x1) + (y1 * y1) + (z1 * z1)));
        }

        public double lengthSqrd()
        {
            double x1, y1, z1;
            x1 = this.x;
            y1 = this.y;
            z1 = this.z;
            return ((x1 * x1) + (y1 * y1) + (z1 * z1));
        }

        public double lengthRect()
        {
            return (System.Math.Abs(this.y) + System.Math.Abs(this.x) + System.Math.Abs(this.z));
        }

        /// <summary>
        /// Normalizes in place. A length of at most 1e-12 zeroes the vector instead of dividing, so
        /// nothing becomes NaN.
        /// </summary>
        public APIVector3d normalize()
        {
            double length_ = this.length();

            if (length_ > APIWSMConstants.APIWSM_MACHINE_TOL)
            {
                this.x = (this.x / length_);
                this.y = (this.y / length_);
                this.z = (this.z / length_);
            }
            else
            {
                this.zero();
            }
            return this;
        }

        /// <summary>
        /// Leaves this unchanged and puts the result in `a`, using the same 1e-12 rule as
        /// `normalize`. A degenerate input yields a new zero vector.
        /// </summary>
        public void getNormalized(ref APIVector3d a)
        {
            double length_ = this.length();

            if (length_ > APIWSMConstants.APIWSM_MACHINE_TOL)
            {
                a = new APIVector3d((this.x / length_), (this.y / length_), (this.z / length_));
            }
            else
            {
                a = new APIVector3d(0.0, 0.0, 0.0);
            }
        }

        public double dist(APIVector3d v)
        {
            APIVector3d temp = new APIVector3d();
            this.op_Subtraction(ref temp, v);
            return (temp.length());
        }

        public double distSqrd(APIVector3d v)
        {
            APIVector3d temp = new APIVector3d();
            this.op_Subtraction(ref temp, v);
            return (temp.lengthSqrd());
        }

        public double distRect(APIVector3d v)
        {
            APIVector3d temp = new APIVector3d();
            this.op_Subtraction(ref temp, v);
            return (temp.lengthRect());
        }

        /// <summary>
        /// `epsSqrd` bounds the squared distance, so the tolerance must be squared.
        /// </summary>
        public bool isEqual(APIVector3d v, double epsSqrd)
        {
            APIVector3d temp = new APIVector3d();

            this.op_Subtraction(ref temp, v);
            int b = ((temp.lengthSqrd() <= epsSqrd) ? 1 : 0);
            return (b != 0);

        }

        /// <summary>
        /// The fixed squared tolerance of 1e-5 allows a distance up to about 0.00316.
        /// </summary>
        public bool isAlmostEqual(APIVector3d v)
        {
            APIVector3d temp = new APIVector3d();

            this.op_Subtraction(ref temp, v);
            int b = ((temp.lengthSqrd() <= 1e-5) ? 1 : 0);
            return (b != 0);
        }

        public bool isEqualRect(APIVector3d v, double epsRect)
        {
            APIVector3d temp = new APIVector3d();

            this.op_Subtraction(ref temp, v);
            int b = ((temp.lengthRect() <= epsRect) ? 1 : 0);
            return (b != 0);
        }

        /// <summary>
        /// Works on normalized copies. If either one came back degenerate, the method returns 0.0
        /// rather than failing. Example: (1,0,0) and (0,2,0) give a dot product of 0, so the result
        /// is π/2.
        /// </summary>
        public double angle(APIVector3d A_0)
        {
            double res_;
            APIVector3d myVector = null;
            APIVector3d V2 = null;
            this.getNormalized(ref myVector);
            A_0.getNormalized(ref V2);
            if (myVector.lengthSqrd() > APIWSMConstants.APIWSM_MACHINE_TOL2 && V2.lengthSqrd() > APIWSMConstants.APIWSM_MACHINE_TOL2)
            {
                res_ = myVector.op_Modulus(V2);
                if (res_ <= -0.9999999999)
                {
                    return APIWSMConstants.APIWSM_PI;
                }
                else if (res_ >= 0.9999999999)
                {
                    return 0.0;
                }
                return System.Math.Acos(res_);
            }
            return 0.0;
        }

        /// <summary>
        /// Skips normalization, so the result is only an angle when both vectors are already unit.
        /// The clamping to π and 0 matches `angle`.
        /// </summary>
        public double angleBetweenNormalized(APIVector3d A_0)
        {
            double res_ = (A_0.y * this.y) + (A_0.x * this.x) + (A_0.z * this.z);

            if (res_ <= -0.9999999999)
            {
                return APIWSMConstants.APIWSM_PI;
            }
            else if (res_ >= 0.9999999999)
            {
                return 0.0;
            }
            return System.Math.Acos(res_);
        }

        public void op_AdditionAssignment(APIVector3d v)
        {
            x = v.x + x;
            y = v.y + y;
            z = v.z + z;
        }

        public void op_SubtractionAssignment(APIVector3d v)
        {
            this.x = this.x - v.x;
            this.y = this.y - v.y;
            this.z = this.z - v.z;
        }

        /// <summary>
        /// Applies the same 3×3 block of `A_0` as the unit version, but without renormalizing, so
        /// scaling in the matrix changes the length.
        /// </summary>
        public void op_MultiplicationAssignment(APITransf3d A_0)
        {
            APIVector3d temp = new APIVector3d();
            double tmpX = 0.0;
            double tmpY = 0.0;
            double tmpZ = 0.0;

            tmpZ = (A_0.op_FunctionCall(2, 1) * this.y) + (A_0.op_FunctionCall(2, 0) * this.x);
            tmpY = (A_0.op_FunctionCall(1, 1) * this.y) + (A_0.op_FunctionCall(1, 0) * this.x);
            tmpX = (A_0.op_FunctionCall(0, 1) * this.y) + (A_0.op_FunctionCall(0, 0) * this.x);
            temp = new APIVector3d(A_0.op_FunctionCall(0, 2) * this.z + tmpX,
                                    A_0.op_FunctionCall(1, 2) * this.z + tmpY,
                                    A_0.op_FunctionCall(2, 2) * this.z + tmpZ);
            op_Assign(temp);
        }

        /// <summary>
        /// Scales each component in place. Division by zero follows the same IEEE rules as
        /// `op_Division`.
        /// </summary>
        public void op_MultiplicationAssignment(double scalar)
        {
            this.x = this.x * scalar;
            this.y = this.y * scalar;
            this.z = this.z * scalar;
        }

        public void op_DivisionAssignment(double scalar)
        {
            this.x = this.x / scalar;
            this.y = this.y / scalar;
            this.z = this.z / scalar;
        }

        /// <summary>
        /// Normalizes this, picks Y as the helper near the z axis and Z otherwise, then stores
        /// normalized helper × this in `a`. Example: (0,0,5) normalizes to Z, the helper is Y, and
        /// Y × Z = (1,0,0). A zero input yields a zero result.
        /// </summary>
        public void perpend(ref APIVector3d a)
        {
            APIVector3d myVector = null;
            APIVector3d abpV = null;
            APIVector3d temp = new APIVector3d();

            this.getNormalized(ref myVector);
            if (System.Math.Abs(myVector.x) < 0.015625 && System.Math.Abs(myVector.y) < 0.015625)
            {
                abpV = new APIVector3d(0.0, 1.0, 0.0);
            }
            else
            {
                abpV = new APIVector3d(0.0, 0.0, 1.0);
            }
            temp = new APIVector3d(abpV);
            APIVector3d tempA0 = new APIVector3d();
            temp.op_Multiply(ref tempA0, myVector);
            temp.op_Assign(tempA0);
            temp.getNormalized(ref a);
        }

        /// <summary>
        /// Compares the squared length, inclusively, with `epsSqrd`.
        /// </summary>
        public bool isNull(double epsSqrd)
        {
            int b = (this.lengthSqrd() <= epsSqrd ? 1 : 0);
            return (b != 0);
        }

        /// <summary>
        /// Normalizes both vectors first, so their lengths do not matter. Both the same and the
        /// opposite direction count as parallel. A vector normalized to zero gives false.
        /// </summary>
        public bool isParallel(APIVector3d __unnamed000, double epsNorSqrd)
        {
            APIVector3d myVector = null;
            APIVector3d iVector = null;
            this.getNormalized(ref myVector);
            __unnamed000.getNormalized(ref iVector);

            if (!myVector.isExactNull() && !iVector.isExactNull())
            {
                APIVector3d temp = new APIVector3d();
                APIVector3d temp2 = new APIVector3d();
                myVector.op_Subtraction(ref temp, iVector);
                int res = (temp.lengthSqrd() <= epsNorSqrd ? 1 : 0);
                if (res == 0)
                {
                    myVector.op_Addition(ref temp2, iVector);
                    res = (temp2.lengthSqrd() <= epsNorSqrd ? 1 : 0);
                }
                return (res != 0);
            }
            return false;
        }

        /// <summary>
        /// Runs the same difference/sum test as `isParallel` without normalizing, so the tolerance
        /// only means a direction gap for unit inputs.
        /// </summary>
        public bool isParallelNorm(APIVector3d __unnamed000, double epsNorSqrd)
        {
            APIVector3d tempV = new APIVector3d();
            APIVector3d tempV2 = new APIVector3d();


            if (!this.isExactNull() && !__unnamed000.isExactNull())
            {
                this.op_Subtraction(ref tempV, __unnamed000);
                int res = (tempV.lengthSqrd() <= epsNorSqrd ? 1 : 0);

                if (res == 0)
                {
                    this.op_Addition(ref tempV2, __unnamed000);
                    res = (tempV2.lengthSqrd() <= epsNorSqrd ? 1 : 0);
                }
                return (res != 0);
            }
            return false;
        }
        /// <summary>
        /// Normalizes only this, through `APIUnitVector3d.set`, which can also snap it to an axis.
        /// The argument's dot product is taken as it is.
        /// </summary>
        public bool isPerpend(APIUnitVector3d __unnamed000, double epsNor)
        {
            APIUnitVector3d temp = new APIUnitVector3d(this, true);
            if (!temp.isExactNull() && !__unnamed000.isExactNull())
            {
                int res = (Math.Abs(temp.op_Modulus(__unnamed000)) < epsNor ? 1 : 0);
                return (res != 0);
            }
            return false;

        }

        /// <summary>
        /// Normalizes both vectors, so the strict |dot| &lt; `epsNor` test bounds the cosine of the
        /// angle.
        /// </summary>
        public bool isPerpend(APIVector3d __unnamed000, double epsNor)
        {
            APIVector3d myVector = null;
            APIVector3d iVector = null;

            this.getNormalized(ref myVector);
            __unnamed000.getNormalized(ref iVector);

            if (!myVector.isExactNull() && !iVector.isExactNull())
            {
                int res = (Math.Abs(myVector.op_Modulus(iVector)) < epsNor ? 1 : 0);
                return (res != 0);
            }
            return false;

        }
        /// <summary>
        /// Uses exact comparison with no tolerance. Use `isNull` for a tolerant test.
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
        /// Returns the index of the largest absolute component, with ties going to x and then y.
        /// Example: (0,1,3) gives 2.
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
        /// Stores the values as given, with no normalization, and returns this.
        /// </summary>
        public APIVector3d set(double xx, double yy, double zz)
        {
            this.x = xx;
            this.y = yy;
            this.z = zz;
            return this;
        }
        public APIVector3d zero()
        {
            this.z = 0.0;
            this.y = 0.0;
            this.x = 0.0;
            return this;
        }
        public APIVector3d negate()
        {
            this.x = this.x * -1.0;
            this.y = this.y * -1.0;
            this.z = this.z * -1.0;
            return this;
        }
        /// <summary>
        /// Multiplies component by component in place. `getScaled` gives the same product as a new
        /// vector and leaves this unchanged.
        /// </summary>
        public APIVector3d scale(APIVector3d v)
        {
            this.x = v.x * this.x;
            this.y = v.y * this.y;
            this.z = v.z * this.z;
            return this;
        }

        public void getScaled(ref APIVector3d a, APIVector3d v)
        {

            a = new APIVector3d(v.x * this.x, v.y * this.y, v.z * this.z);

        }
    };


}
