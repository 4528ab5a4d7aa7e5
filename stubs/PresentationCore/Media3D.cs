// Stand-in for WPF's 3D matrix (Mono has no WPF), for the local axes that part 004 computes: a new matrix is
// the identity, as in WPF; only the 3x3 part can be set here, so the rest of the 4x4 matrix stays that of the
// identity and a product's 3x3 part is the product of the 3x3 parts.
namespace System.Windows.Media.Media3D
{
    public struct Matrix3D
    {
        private bool set;
        private double m11, m12, m13, m21, m22, m23, m31, m32, m33;

        private void Set()
        {
            if (set) return;
            set = true;
            m11 = m22 = m33 = 1;
        }

        public double M11 { get { return set ? m11 : 1; } set { Set(); m11 = value; } }
        public double M12 { get { return m12; } set { Set(); m12 = value; } }
        public double M13 { get { return m13; } set { Set(); m13 = value; } }
        public double M21 { get { return m21; } set { Set(); m21 = value; } }
        public double M22 { get { return set ? m22 : 1; } set { Set(); m22 = value; } }
        public double M23 { get { return m23; } set { Set(); m23 = value; } }
        public double M31 { get { return m31; } set { Set(); m31 = value; } }
        public double M32 { get { return m32; } set { Set(); m32 = value; } }
        public double M33 { get { return set ? m33 : 1; } set { Set(); m33 = value; } }

        public static Matrix3D Identity { get { return new Matrix3D(); } }

        public static Matrix3D Multiply(Matrix3D a, Matrix3D b)
        {
            return new Matrix3D
            {
                M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31,
                M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32,
                M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33,
                M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31,
                M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32,
                M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33,
                M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31,
                M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32,
                M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33,
            };
        }
    }
}
