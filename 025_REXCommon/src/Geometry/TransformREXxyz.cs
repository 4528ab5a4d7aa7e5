namespace REX.Common.Geometry
{
    /// <summary>
    /// A coordinate system given by its origin and its three (orthonormal) basis vectors in global coordinates.
    /// </summary>
    public class TransformREXxyz
    {
        public REXxyz Origin { get; set; } = new REXxyz();
        public REXxyz BasisX { get; set; } = new REXxyz(1, 0, 0);
        public REXxyz BasisY { get; set; } = new REXxyz(0, 1, 0);
        public REXxyz BasisZ { get; set; } = new REXxyz(0, 0, 1);
    }
}
