namespace REX.Common.Geometry
{
    /// <summary>
    /// A point or vector in space.
    /// </summary>
    public class REXxyz
    {
        public double x;
        public double y;
        public double z;

        public REXxyz()
        {
        }

        public REXxyz(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
