/*
 * Root type of every shape here; JsonCore deserializes only types assignable to it.
 */
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class Geometry
    {
        public Geometry() { }
    }
}
