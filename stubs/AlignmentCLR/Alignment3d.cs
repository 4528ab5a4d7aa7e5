// Stand-in for the native alignment engine's managed wrapper (Aec.AlignmentCLR): an alignment read from
// the stand-in's JSON, its horizontal curves (lines and circular arcs) and its vertical profile (grade
// lines of elevation against distance), with stations measured from a start station. The JSON:
// {"Name": ..., "Description": ..., "GUID": ..., "ScaleFactor": 1.0, "StartStation": 0.0,
//  "Horizontal": [{"Type": "Line", "Start": [x, y], "End": [x, y]},
//                 {"Type": "Arc", "Start": [x, y], "End": [x, y], "Center": [x, y], "Clockwise": false}],
//  "Vertical": [{"Start": [distance, elevation], "End": [distance, elevation]}]}
// Lengths are in metres; "Vertical" may be left out (elevation 0, no vertical alignment).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Aec.AlignmentCLR
{
    public enum StatusCode { OK = 0, Success = 0, Failure = 1 }

    public enum HCurveType { Unknown, Line, Arc, Spiral }

    public class Vec2d
    {
        public Vec2d() { }

        public Vec2d(double x, double y) { X = x; Y = y; }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public class Vec3d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        internal void Set(double x, double y, double z) { X = x; Y = y; Z = z; }
    }

    /// <summary>A horizontal curve: a line, or a circular arc about Center (counter-clockwise unless Clockwise).</summary>
    public class HCurve
    {
        internal Vec2d Center;
        internal bool Clockwise;

        public HCurveType HCurveType { get; internal set; }
        public Vec2d StartPoint { get; internal set; }
        public Vec2d EndPoint { get; internal set; }

        /// <summary>The distance of the curve's start along the alignment.</summary>
        internal double StartDistance;

        private double Radius => Math.Sqrt(Sq(StartPoint.X - Center.X) + Sq(StartPoint.Y - Center.Y));

        private double Sweep
        {
            get
            {
                double a0 = Math.Atan2(StartPoint.Y - Center.Y, StartPoint.X - Center.X), a1 = Math.Atan2(EndPoint.Y - Center.Y, EndPoint.X - Center.X);
                double sweep = Clockwise ? a0 - a1 : a1 - a0;
                return sweep <= 0 ? sweep + 2 * Math.PI : sweep;
            }
        }

        internal double Length => HCurveType == HCurveType.Arc ? Radius * Sweep : Math.Sqrt(Sq(EndPoint.X - StartPoint.X) + Sq(EndPoint.Y - StartPoint.Y));

        /// <summary>The point and unit tangent at a length s along the curve.</summary>
        internal void Evaluate(double s, out double x, out double y, out double tx, out double ty)
        {
            if (HCurveType == HCurveType.Line)
            {
                double length = Length;
                tx = (EndPoint.X - StartPoint.X) / length; ty = (EndPoint.Y - StartPoint.Y) / length;
                x = StartPoint.X + tx * s; y = StartPoint.Y + ty * s;
                return;
            }
            double r = Radius, sign = Clockwise ? -1 : 1;
            double a = Math.Atan2(StartPoint.Y - Center.Y, StartPoint.X - Center.X) + sign * s / r;
            x = Center.X + r * Math.Cos(a); y = Center.Y + r * Math.Sin(a);
            tx = -sign * Math.Sin(a); ty = sign * Math.Cos(a);
        }

        /// <summary>The length along the curve of the point on it closest to (px, py), within the curve.</summary>
        internal double Project(double px, double py)
        {
            if (HCurveType == HCurveType.Line)
            {
                double length = Length;
                double s = ((px - StartPoint.X) * (EndPoint.X - StartPoint.X) + (py - StartPoint.Y) * (EndPoint.Y - StartPoint.Y)) / length;
                return Math.Max(0, Math.Min(length, s));
            }
            double a0 = Math.Atan2(StartPoint.Y - Center.Y, StartPoint.X - Center.X), a = Math.Atan2(py - Center.Y, px - Center.X);
            double turn = Clockwise ? a0 - a : a - a0;
            turn = ((turn % (2 * Math.PI)) + 2 * Math.PI) % (2 * Math.PI);
            double sweep = Sweep;
            if (turn > sweep) turn = turn - sweep < 2 * Math.PI - turn ? sweep : 0;
            return turn * Radius;
        }

        internal void Scale(double factor, Vec2d origin)
        {
            Func<Vec2d, Vec2d> f = p => p == null ? null : new Vec2d(origin.X + (p.X - origin.X) * factor, origin.Y + (p.Y - origin.Y) * factor);
            StartPoint = f(StartPoint); EndPoint = f(EndPoint); Center = f(Center);
            StartDistance *= factor;
        }

        private static double Sq(double v) { return v * v; }
    }

    /// <summary>The horizontal alignment: its curves one after the other.</summary>
    public class HAlignment
    {
        internal readonly List<HCurve> curves = new List<HCurve>();

        internal double Length => curves.Count == 0 ? 0 : curves[curves.Count - 1].StartDistance + curves[curves.Count - 1].Length;

        /// <summary>The curves that have a part between the two distances.</summary>
        public List<HCurve> GetCurves(double startDistance, double endDistance)
        {
            return curves.Where(c => c.StartDistance <= endDistance + Alignment3d.Tolerance && c.StartDistance + c.Length >= startDistance - Alignment3d.Tolerance).ToList();
        }

        /// <summary>The plan points at the given distances.</summary>
        public List<Vec2d> getPath(List<double> distances)
        {
            return distances.Select(d => { Evaluate(d, out double x, out double y, out _, out _); return new Vec2d(x, y); }).ToList();
        }

        internal void Evaluate(double distance, out double x, out double y, out double tx, out double ty)
        {
            HCurve curve = curves.LastOrDefault(c => c.StartDistance <= distance) ?? curves[0];
            curve.Evaluate(Math.Min(distance - curve.StartDistance, curve.Length), out x, out y, out tx, out ty);
        }
    }

    /// <summary>A vertical curve: a grade line from Start to End, points being (distance, elevation).</summary>
    public class VCurve
    {
        internal Vec2d Start, End;

        /// <summary>The parameter (0 at the start, 1 at the end) of the curve's point at a point's distance.</summary>
        public bool GetParamAtPoint(Vec2d point, ref double param, double? tolerance)
        {
            if (Start == null) return false;
            param = (point.X - Start.X) / (End.X - Start.X);
            return true;
        }

        /// <summary>The unit tangent (distance, elevation) at a parameter.</summary>
        public bool GetTangent(double param, Vec2d tangent)
        {
            if (Start == null) return false;
            double dx = End.X - Start.X, dy = End.Y - Start.Y, length = Math.Sqrt(dx * dx + dy * dy);
            tangent.X = dx / length; tangent.Y = dy / length;
            return true;
        }

        /// <summary>The unit normal at a parameter: the tangent turned a quarter to the left (upwards).</summary>
        public bool GetNormal(double param, Vec2d normal)
        {
            var tangent = new Vec2d();
            if (!GetTangent(param, tangent)) return false;
            normal.X = -tangent.Y; normal.Y = tangent.X;
            return true;
        }
    }

    /// <summary>The vertical alignment: elevation against distance along the horizontal alignment.</summary>
    public class VAlignment
    {
        internal readonly List<VCurve> curves = new List<VCurve>();

        /// <summary>Fills vCurve with the vertical curve at a distance.</summary>
        public StatusCode GetCurveAtDistance(double distance, VCurve vCurve)
        {
            VCurve found = curves.FirstOrDefault(c => c.Start.X - Alignment3d.Tolerance <= distance && distance <= c.End.X + Alignment3d.Tolerance);
            if (found == null || vCurve == null) return StatusCode.Failure;
            vCurve.Start = found.Start; vCurve.End = found.End;
            return StatusCode.Success;
        }

        internal double ElevationAt(double distance, out double grade)
        {
            VCurve c = curves.FirstOrDefault(v => distance <= v.End.X) ?? curves[curves.Count - 1];
            grade = (c.End.Y - c.Start.Y) / (c.End.X - c.Start.X);
            return c.Start.Y + (distance - c.Start.X) * grade;
        }
    }

    /// <summary>An alignment: horizontal and (optionally) vertical alignment, name, description, GUID and start station.</summary>
    public class Alignment3d : IDisposable
    {
        internal const double Tolerance = 1e-6;

        internal double StartStation;

        public string Name { get; internal set; }
        public string Description { get; internal set; }
        public string GUID { get; internal set; }
        public HAlignment Horizontal { get; } = new HAlignment();
        public VAlignment Vertical { get; internal set; }

        public double Length => Horizontal.Length;

        public double GetDistanceAtStation(double station) { return station - StartStation; }

        public double GetStationAtDistance(double distance) { return StartStation + distance; }

        /// <summary>Scales every length (plan coordinates about the origin, distances, elevations and the start station).</summary>
        public void Scale(double factor, Vec2d origin)
        {
            origin = origin ?? new Vec2d();
            foreach (HCurve c in Horizontal.curves) c.Scale(factor, origin);
            foreach (VCurve v in Vertical?.curves ?? new List<VCurve>())
            {
                v.Start = new Vec2d(v.Start.X * factor, v.Start.Y * factor);
                v.End = new Vec2d(v.End.X * factor, v.End.Y * factor);
            }
            StartStation *= factor;
        }

        /// <summary>The 3D point (with the profile's elevation), the tangent (with the grade as Z) and, with an offset, the point that far to the left.</summary>
        public StatusCode GetPointAtDistance(double distance, Vec3d point, Vec3d tangent = null, double? offset = null)
        {
            if (distance < -Tolerance || distance > Length + Tolerance || Horizontal.curves.Count == 0) return StatusCode.Failure;
            distance = Math.Max(0, Math.Min(Length, distance));
            Horizontal.Evaluate(distance, out double x, out double y, out double tx, out double ty);
            double grade = 0, z = Vertical == null ? 0 : Vertical.ElevationAt(distance, out grade);
            point?.Set(x - ty * (offset ?? 0), y + tx * (offset ?? 0), z);
            tangent?.Set(tx, ty, grade);
            return StatusCode.OK;
        }

        /// <summary>The distance of the alignment's point closest in plan to a point (the smallest one on a tie), and that 3D point.</summary>
        public StatusCode GetDistanceAtPoint(Vec2d point, out double distance, Vec3d pointOnAlignment, Vec3d tangent, bool? extend,
            double? offset, double? elevation, double? tolerance, bool? useVertical)
        {
            distance = 0;
            if (point == null || Horizontal.curves.Count == 0) return StatusCode.Failure;
            double best = double.MaxValue;
            foreach (HCurve c in Horizontal.curves)
            {
                double s = c.Project(point.X, point.Y);
                c.Evaluate(s, out double x, out double y, out _, out _);
                double d = Math.Sqrt((x - point.X) * (x - point.X) + (y - point.Y) * (y - point.Y));
                if (d < best - Tolerance) { best = d; distance = c.StartDistance + s; }
            }
            return GetPointAtDistance(distance, pointOnAlignment, tangent);
        }

        /// <summary>The plan perpendicular of a direction: turned a quarter to the left.</summary>
        public static Vec3d GetPerpendicular(Vec3d direction)
        {
            var v = new Vec3d();
            v.Set(-direction.Y, direction.X, 0);
            return v;
        }

        public void Dispose() { }
    }

    /// <summary>Reads an alignment from its JSON.</summary>
    public static class InfraMapper
    {
        /// <summary>
        /// The alignment (null when the JSON holds a curve kind the engine does not read; its GUID in canonical form, as
        /// the engine hands out a GUID rather than the text it read), its scale factor and name.
        /// </summary>
        public static Alignment3d FromInfraJSON(string json, out double scaleFactor, out string name)
        {
            JObject o = JObject.Parse(json);
            scaleFactor = (double?)o["ScaleFactor"] ?? 1.0;
            name = (string)o["Name"];
            var alignment = new Alignment3d { Name = name, Description = (string)o["Description"], GUID = ((Guid?)o["GUID"])?.ToString(), StartStation = (double?)o["StartStation"] ?? 0 };
            foreach (JObject h in (JArray)o["Horizontal"] ?? new JArray())
            {
                HCurveType type;
                if (!Enum.TryParse((string)h["Type"], out type) || (type != HCurveType.Line && type != HCurveType.Arc)) return null;
                var curve = new HCurve { HCurveType = type, StartPoint = Point(h["Start"]), EndPoint = Point(h["End"]), Center = Point(h["Center"]), Clockwise = (bool?)h["Clockwise"] ?? false };
                curve.StartDistance = alignment.Length;
                alignment.Horizontal.curves.Add(curve);
            }
            if (o["Vertical"] is JArray vertical)
            {
                alignment.Vertical = new VAlignment();
                foreach (JObject v in vertical) alignment.Vertical.curves.Add(new VCurve { Start = Point(v["Start"]), End = Point(v["End"]) });
            }
            return alignment;
        }

        private static Vec2d Point(JToken t) { return t == null ? null : new Vec2d((double)t[0], (double)t[1]); }
    }

    public static class TessellationOptions
    {
        /// <summary>Inserts a distance in order, unless one already lies closer than the minimum increment.</summary>
        public static StatusCode InsertDistance(double distance, double minimumIncrement, List<double> distances)
        {
            if (distances.Any(d => Math.Abs(d - distance) < minimumIncrement)) return StatusCode.Failure;
            int i = distances.FindIndex(d => d > distance);
            distances.Insert(i < 0 ? distances.Count : i, distance);
            return StatusCode.OK;
        }
    }

    public static class Stationing
    {
        /// <summary>The stations that are multiples of each increment, by their distance.</summary>
        public static StatusCode GetMajorMinorStations(Alignment3d alignment, double majorIncrement, ref Dictionary<double, double> majorStations,
            double minorIncrement, ref Dictionary<double, double> minorStations)
        {
            if (majorIncrement <= 0 || minorIncrement <= 0) return StatusCode.Failure;
            Fill(alignment, majorIncrement, majorStations);
            Fill(alignment, minorIncrement, minorStations);
            return StatusCode.OK;
        }

        private static void Fill(Alignment3d alignment, double increment, Dictionary<double, double> stations)
        {
            double end = alignment.GetStationAtDistance(alignment.Length);
            for (double station = Math.Ceiling(alignment.StartStation / increment) * increment; station <= end; station += increment)
                stations[alignment.GetDistanceAtStation(station)] = station;
        }
    }
}
