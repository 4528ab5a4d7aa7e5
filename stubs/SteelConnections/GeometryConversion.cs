// Stand-in for the steel connections' geometry conversions library (ASRvtGeomConversions): between the steel
// engine's points, in millimetres, and the host's, in feet.
using Autodesk.Revit.DB;
using Point3d = Autodesk.AdvanceSteel.Geometry.Point3d;
using Polyline3d = Autodesk.AdvanceSteel.Geometry.Polyline3d;

namespace Autodesk.SteelConnections.ASRvtGeomConversions
{
    public static class GeometryConversion
    {
        /// <summary>Millimetres in a foot.</summary>
        private const double MmPerFoot = 304.8;

        /// <summary>The host's point as a steel point, in the same units.</summary>
        public static Point3d ToPoint(XYZ point)
        {
            return new Point3d(point.X, point.Y, point.Z);
        }

        /// <summary>The steel point as the host's point, in the same units.</summary>
        public static XYZ ToXYZ(this Point3d point)
        {
            return new XYZ(point.x, point.y, point.z);
        }

        /// <summary>A steel point given in feet, in millimetres.</summary>
        public static Point3d ScaleToMM(Point3d point)
        {
            return new Point3d(point).ScaleBy(MmPerFoot, Point3d.kOrigin);
        }

        /// <summary>A length in millimetres, in feet.</summary>
        public static double ScaleToFeet(double length)
        {
            return length / MmPerFoot;
        }

        /// <summary>A point in millimetres, in feet.</summary>
        public static XYZ ScaleToFeet(XYZ point)
        {
            return new XYZ(point.X / MmPerFoot, point.Y / MmPerFoot, point.Z / MmPerFoot);
        }

        /// <summary>
        /// The polyline's outline, in millimetres, as a loop of lines in feet: from each vertex to the next, and from
        /// the last back to the first when the polyline is closed.
        /// </summary>
        public static CurveLoop ToCurveLoop(Polyline3d polyline)
        {
            CurveLoop loop = new CurveLoop();
            int count = polyline.VertexCount;
            int segments = polyline.IsClosed ? count : count - 1;
            for (int i = 0; i < segments; i++)
            {
                Point3d start, end;
                polyline.GetVertexAt(i, out start);
                polyline.GetVertexAt((i + 1) % count, out end);
                loop.Append(Line.CreateBound(ScaleToFeet(start.ToXYZ()), ScaleToFeet(end.ToXYZ())));
            }
            return loop;
        }

        public static CurveArray ToCurveArray(CurveLoop loop)
        {
            CurveArray curves = new CurveArray();
            foreach (Curve curve in loop)
            {
                curves.Append(curve);
            }
            return curves;
        }
    }
}
