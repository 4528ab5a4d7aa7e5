/*
 * Base for the curve shapes here, adding no members of its own.
 */
namespace PrimitiveGeometry.Geo
{
    public class Curve : Geometry
    {
        public Curve() { }

    }
}
