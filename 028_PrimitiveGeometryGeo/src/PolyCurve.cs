/*
 * Groups other curves in an array; each element keeps its concrete type through the $type entries
 * JsonCore writes and reads.
 */
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class PolyCurve : Curve
    {
        public Curve[] Curves { get; set; } 

        public PolyCurve() { }

        [JsonConstructor] 
        public PolyCurve(Curve[] Curves) 
        { 
            this.Curves = Curves; 
        }
    }
}
