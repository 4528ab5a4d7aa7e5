using System;
namespace WSMDotNetWrapper
{
    /// <summary>
    /// Affine 3D transform: a 3x3 linear part and a translation. op_FunctionCall(row, col) reads
    /// the 3x4 matrix; column 0..2 are the images of the X, Y and Z axes, column 3 the origin.
    /// </summary>
    public class APITransf3d
    {
        private readonly double[,] m = new double[3, 4];

        public APITransf3d(APIVector3d xDir, APIVector3d yDir, APIVector3d zDir, APIPoint3d origin)
        {
            for (int row = 0; row < 3; row++)
            {
                m[row, 0] = xDir[row];
                m[row, 1] = yDir[row];
                m[row, 2] = zDir[row];
                m[row, 3] = origin[row];
            }
        }

        public double op_FunctionCall(int row, int col)
        {
            return m[row, col];
        }

        public APIVector3d xDir()
        {
            return new APIVector3d(m[0, 0], m[1, 0], m[2, 0]);
        }

        public APIVector3d yDir()
        {
            return new APIVector3d(m[0, 1], m[1, 1], m[2, 1]);
        }

        public APIVector3d zDir()
        {
            return new APIVector3d(m[0, 2], m[1, 2], m[2, 2]);
        }

        public APIPoint3d origin()
        {
            return new APIPoint3d(m[0, 3], m[1, 3], m[2, 3]);
        }
    }

    /// <summary>
    /// 3D point; [0], [1] and [2] read x, y and z.
    /// </summary>
    public class APIPoint3d
    {
        public double x;
        public double y;
        public double z;

        public APIPoint3d(double xx, double yy, double zz)
        {
            x = xx;
            y = yy;
            z = zz;
        }

        public double this[int i]
        {
            get { return i == 0 ? x : i == 1 ? y : z; }
        }
    }
}
