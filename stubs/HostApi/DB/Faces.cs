// Stand-in for the host API: the geometry of elements beyond points and lines: faces, solids, edges and their
// loops, intersections of curves, and the geometry of an element. The stand-in's model holds no surfaces or
// solids: faces and solids are kinds that a modeller would make, and an element's geometry is its analytical
// curve where it has one, or the flat face of its "Outline" (an analytical surface's corners).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum SetComparisonResult { Disjoint, Overlap, Equal }

    public class BoundingBoxUV
    {
        public BoundingBoxUV(UV min, UV max) { Min = min; Max = max; }

        public UV Min { get; }
        public UV Max { get; }
    }

    public class IntersectionResult
    {
        internal IntersectionResult(XYZ point) { XYZPoint = point; }

        internal IntersectionResult(XYZ point, double parameter, UV uvPoint) { XYZPoint = point; Parameter = parameter; UVPoint = uvPoint; }

        public XYZ XYZPoint { get; }

        /// <summary>Where on the curve the point lies.</summary>
        public double Parameter { get; }

        /// <summary>Where on the face the point lies.</summary>
        public UV UVPoint { get; }
    }

    public class IntersectionResultArray
    {
        private readonly List<IntersectionResult> results = new List<IntersectionResult>();

        internal void Append(IntersectionResult result) { results.Add(result); }

        public IntersectionResultArrayIterator ForwardIterator() { return new IntersectionResultArrayIterator(results.GetEnumerator()); }
    }

    public class IntersectionResultArrayIterator
    {
        private IEnumerator<IntersectionResult> items;

        internal IntersectionResultArrayIterator(IEnumerator<IntersectionResult> items) { this.items = items; }

        public bool MoveNext() { return items.MoveNext(); }

        public object Current => items.Current;
    }

    public abstract class Edge : GeometryObject
    {
        public abstract Curve AsCurve();
    }

    public class EdgeArray : IEnumerable
    {
        private readonly List<Edge> edges = new List<Edge>();

        public int Size => edges.Count;

        public IEnumerator GetEnumerator() { return edges.GetEnumerator(); }
    }

    public class EdgeArrayArray
    {
        private readonly List<EdgeArray> loops = new List<EdgeArray>();

        public int Size => loops.Count;

        public EdgeArrayArrayIterator ForwardIterator() { return new EdgeArrayArrayIterator(loops.GetEnumerator()); }
    }

    public class EdgeArrayArrayIterator
    {
        private IEnumerator<EdgeArray> items;

        internal EdgeArrayArrayIterator(IEnumerator<EdgeArray> items) { this.items = items; }

        public bool MoveNext() { return items.MoveNext(); }

        public object Current => items.Current;
    }

    /// <summary>A face of a solid: a surface a modeller makes; the stand-in's model holds none.</summary>
    public abstract class Face : GeometryObject
    {
        public Reference Reference { get; protected set; }

        public abstract EdgeArrayArray EdgeLoops { get; }

        public abstract BoundingBoxUV GetBoundingBox();

        public abstract XYZ Evaluate(UV parameters);

        /// <summary>The point of the face closest to the point, or null.</summary>
        public abstract IntersectionResult Project(XYZ point);

        public abstract XYZ ComputeNormal(UV point);
    }

    /// <summary>A flat face: its normal and the reference to it.</summary>
    public abstract class PlanarFace : Face
    {
        public abstract XYZ FaceNormal { get; }
    }

    /// <summary>The flat face that an element's "Outline" spans: its corners [[x, y, z], ...] (feet) in turn; u runs from
    /// the first corner to the second, v across in the face's plane.</summary>
    internal class OutlineFace : PlanarFace
    {
        private readonly XYZ origin, u, v, normal;
        private readonly List<UV> corners;

        internal OutlineFace(IList<XYZ> outline, Reference reference)
        {
            origin = outline[0];
            u = (outline[1] - origin).Normalize();
            normal = u.CrossProduct(outline[2] - origin).Normalize();
            v = normal.CrossProduct(u);
            corners = outline.Select(ToUV).ToList();
            Reference = reference;
        }

        private UV ToUV(XYZ point) { XYZ d = point - origin; return new UV(d.DotProduct(u), d.DotProduct(v)); }

        public override XYZ FaceNormal => normal;

        /// <summary>The face's edges are not kept: only its corners.</summary>
        public override EdgeArrayArray EdgeLoops => new EdgeArrayArray();

        public override BoundingBoxUV GetBoundingBox()
        {
            return new BoundingBoxUV(new UV(corners.Min(c => c.U), corners.Min(c => c.V)), new UV(corners.Max(c => c.U), corners.Max(c => c.V)));
        }

        public override XYZ Evaluate(UV parameters) { return origin + u * parameters.U + v * parameters.V; }

        /// <summary>The point's foot on the face's plane, or null when it falls outside the corners' box.</summary>
        public override IntersectionResult Project(XYZ point)
        {
            UV uv = ToUV(point);
            BoundingBoxUV box = GetBoundingBox();
            const double tolerance = 1e-6;
            if (uv.U < box.Min.U - tolerance || uv.U > box.Max.U + tolerance || uv.V < box.Min.V - tolerance || uv.V > box.Max.V + tolerance) return null;
            XYZ foot = Evaluate(uv);
            return new IntersectionResult(foot, foot.DistanceTo(point), uv);
        }

        public override XYZ ComputeNormal(UV point) { return normal; }
    }

    public class FaceArray : IEnumerable<Face>
    {
        private readonly List<Face> faces = new List<Face>();

        public int Size => faces.Count;

        public bool IsEmpty => faces.Count == 0;

        public Face this[int index] => faces[index];

        public IEnumerator<Face> GetEnumerator() { return faces.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A solid of an element's geometry: the stand-in's model holds none.</summary>
    public class Solid : GeometryObject
    {
        public FaceArray Faces { get; } = new FaceArray();

        /// <summary>Its faces enclose none here: the stand-in's solids hold no faces.</summary>
        public double Volume => 0.0;
    }

    public class Options
    {
        public bool ComputeReferences { get; set; }
    }

    /// <summary>The geometry objects of an element.</summary>
    public class GeometryElement : IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> objects;

        internal GeometryElement(IEnumerable<GeometryObject> objects) { this.objects = objects.ToList(); }

        public IEnumerator<GeometryObject> GetEnumerator() { return objects.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>An instance of other geometry (a family's) placed in an element's geometry.</summary>
    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement geometry;

        internal GeometryInstance(GeometryElement geometry) { this.geometry = geometry; }

        public GeometryElement GetInstanceGeometry() { return geometry; }
    }
}
