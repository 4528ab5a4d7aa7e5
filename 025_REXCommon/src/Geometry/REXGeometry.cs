using System.Collections.Generic;

namespace REX.Common.Geometry
{
    /// <summary>
    /// Moves points between global coordinates and the local coordinates of a transform.
    /// </summary>
    public static class REXGeometry
    {
        /// <summary>The point's coordinates along the transform's basis, measured from its origin.</summary>
        public static REXxyz TransformSinglePt2Local(REXxyz point, TransformREXxyz transform)
        {
            double dx = point.x - transform.Origin.x;
            double dy = point.y - transform.Origin.y;
            double dz = point.z - transform.Origin.z;
            return new REXxyz(
                dx * transform.BasisX.x + dy * transform.BasisX.y + dz * transform.BasisX.z,
                dx * transform.BasisY.x + dy * transform.BasisY.y + dz * transform.BasisY.z,
                dx * transform.BasisZ.x + dy * transform.BasisZ.y + dz * transform.BasisZ.z);
        }

        /// <summary>The global point whose local coordinates in the transform are the given ones.</summary>
        public static REXxyz TransformSinglePt2Global(REXxyz point, TransformREXxyz transform)
        {
            return new REXxyz(
                transform.Origin.x + point.x * transform.BasisX.x + point.y * transform.BasisY.x + point.z * transform.BasisZ.x,
                transform.Origin.y + point.x * transform.BasisX.y + point.y * transform.BasisY.y + point.z * transform.BasisZ.y,
                transform.Origin.z + point.x * transform.BasisX.z + point.y * transform.BasisY.z + point.z * transform.BasisZ.z);
        }

        /// <summary>Each point in the transform's local coordinates, in order (a List).</summary>
        public static IList<REXxyz> TransformManyPt2Local(IEnumerable<REXxyz> points, TransformREXxyz transform)
        {
            List<REXxyz> result = new List<REXxyz>();
            foreach (REXxyz point in points)
                result.Add(TransformSinglePt2Local(point, transform));
            return result;
        }
    }
}
