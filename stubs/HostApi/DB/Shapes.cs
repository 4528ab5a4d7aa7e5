// Stand-in for the host API: geometry objects (points with a display size, bound lines) and direct shapes:
// elements and types whose geometry is given as a list of objects, per target view type (model or
// drawing sheet); a shape library maps a definition name to a type whose model shape instances reuse.
// Geometry is kept for the session only (the model file keeps the elements' properties and storage); a shape
// also keeps "Curves", the number of curves of its shape (an imported one counts its "Faces").
using System;
using System.Collections.Generic;
using System.Linq;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Autodesk.Revit.DB.Infrastructure")]

namespace Autodesk.Revit.DB
{
    internal enum Visibility { Visible }

    public enum DirectShapeTargetViewType { Model, DrawingSheet }

    public enum PresentationTypeInternal { Linear }

    public abstract class GeometryObject
    {
    }

    public class Point : GeometryObject
    {
        private Point(XYZ coord, int size) { Coord = coord; Size = size; }

        public XYZ Coord { get; }

        internal int Size { get; }

        /// <summary>A point shown at a size (in pixels) with a graphics style.</summary>
        internal static Point Create(XYZ coord, ElementId graphicsStyleId, Visibility visibility, int size) { return new Point(coord, size); }
    }

    public abstract class Curve : GeometryObject
    {
        public abstract Curve CreateTransformed(Transform transform);

        public abstract XYZ GetEndPoint(int index);

        /// <summary>The curve's reference, when it stands for an element's geometry.</summary>
        public Reference Reference { get; internal set; }

        /// <summary>Where the curves meet: Overlap with the points, Equal when they coincide, else Disjoint.</summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = null;
            XYZ a0 = GetEndPoint(0), a1 = GetEndPoint(1), b0 = curve.GetEndPoint(0), b1 = curve.GetEndPoint(1);
            if ((a0.IsAlmostEqualTo(b0) && a1.IsAlmostEqualTo(b1)) || (a0.IsAlmostEqualTo(b1) && a1.IsAlmostEqualTo(b0))) return SetComparisonResult.Equal;
            XYZ d1 = a1 - a0, d2 = b1 - b0, r = b0 - a0, n = d1.CrossProduct(d2);
            double nn = n.X * n.X + n.Y * n.Y + n.Z * n.Z;
            if (nn < 1e-18) return SetComparisonResult.Disjoint;
            XYZ c2 = r.CrossProduct(d2), c1 = r.CrossProduct(d1);
            double t = (c2.X * n.X + c2.Y * n.Y + c2.Z * n.Z) / nn, u = (c1.X * n.X + c1.Y * n.Y + c1.Z * n.Z) / nn;
            XYZ p = a0 + d1 * t;
            if (t < -1e-9 || t > 1 + 1e-9 || u < -1e-9 || u > 1 + 1e-9 || !p.IsAlmostEqualTo(b0 + d2 * u)) return SetComparisonResult.Disjoint;
            results = new IntersectionResultArray();
            results.Append(new IntersectionResult(p));
            return SetComparisonResult.Overlap;
        }

        /// <summary>The point at the parameter: a fraction of the length when normalized, else a length from the start.</summary>
        public virtual XYZ Evaluate(double parameter, bool normalized)
        {
            XYZ start = GetEndPoint(0), d = GetEndPoint(1) - GetEndPoint(0);
            return start + d * (normalized ? parameter : parameter / d.GetLength());
        }

        /// <summary>The point of the curve closest to the point; its parameter is the length from the start.</summary>
        public virtual IntersectionResult Project(XYZ point)
        {
            XYZ start = GetEndPoint(0), d = GetEndPoint(1) - GetEndPoint(0), r = point - start;
            double length = d.GetLength(), t = System.Math.Max(0, System.Math.Min(1, (r.X * d.X + r.Y * d.Y + r.Z * d.Z) / (length * length)));
            return new IntersectionResult(start + d * t, t * length, null);
        }

        /// <summary>Its length; a line's is the distance between its ends.</summary>
        public virtual double Length => (GetEndPoint(1) - GetEndPoint(0)).GetLength();

        /// <summary>Points along the curve; a line's are its two ends.</summary>
        public virtual IList<XYZ> Tessellate() { return new List<XYZ> { GetEndPoint(0), GetEndPoint(1) }; }
    }

    public class Line : Curve
    {
        private Line(XYZ start, XYZ end) { Start = start; End = end; }

        private XYZ Start { get; }
        private XYZ End { get; }

        /// <summary>The shortest line the host makes.</summary>
        private const double ShortCurveTolerance = 1.0 / 256;

        public static Line CreateBound(XYZ start, XYZ end)
        {
            if ((end - start).GetLength() < ShortCurveTolerance) throw new ArgumentException("The curve is too short.");
            return new Line(start, end);
        }

        public override Curve CreateTransformed(Transform transform) { return new Line(transform.OfPoint(Start), transform.OfPoint(End)); }

        public override XYZ GetEndPoint(int index) { return index == 0 ? Start : End; }
    }

    public class DirectShapeTypeOptions
    {
        public bool AllowDuplicateNames { get; set; } = true;
    }

    /// <summary>What users may do with a direct shape (the host's internal shape options).</summary>
    internal class DirectShapeOptions
    {
        internal bool AllowsChangeTypeId { get; set; } = true;
        internal bool AllowsCopy { get; set; } = true;
        internal bool AllowsLock { get; set; } = true;
        internal bool AllowsMove { get; set; } = true;
        internal PresentationTypeInternal PresentationType { get; set; }
        internal bool AllowsTagAlongCurve { get; set; }
    }

    public class ViewShapeBuilder
    {
        internal readonly List<GeometryObject> objects = new List<GeometryObject>();

        public ViewShapeBuilder(DirectShapeTargetViewType targetViewType) { TargetViewType = targetViewType; }

        internal DirectShapeTargetViewType TargetViewType { get; }

        public void AddCurve(Curve curve) { objects.Add(curve); }

        public void AddPoint(Point point) { objects.Add(point); }
    }

    public class DirectShapeType : Element
    {
        private readonly Dictionary<DirectShapeTargetViewType, List<GeometryObject>> shapes = new Dictionary<DirectShapeTargetViewType, List<GeometryObject>>();

        /// <summary>A type in a category; without duplicate names allowed, a name in use gets a number.</summary>
        public static DirectShapeType Create(Document document, string name, ElementId categoryId, DirectShapeTypeOptions options)
        {
            string unique = name;
            for (int i = 2; !options.AllowDuplicateNames && document.Elements.OfType<DirectShapeType>().Any(t => t.Name == unique); i++) unique = name + " " + i;
            var type = new DirectShapeType { Name = unique };
            type.Properties["Category"] = categoryId.IntegerValue;
            return document.AddElement(type);
        }

        internal IList<GeometryObject> GetShape(DirectShapeTargetViewType viewType) { return shapes.TryGetValue(viewType, out var s) ? s : new List<GeometryObject>(); }

        public void AppendShape(IList<GeometryObject> shape, DirectShapeTargetViewType viewType) { shapes[viewType] = GetShape(viewType).Concat(shape).ToList(); }

        public void SetShape(IList<GeometryObject> shape) { shapes[DirectShapeTargetViewType.Model] = shape.ToList(); }

        public void SetShape(ViewShapeBuilder builder) { shapes[builder.TargetViewType] = builder.objects.ToList(); }
    }

    public class DirectShape : Element
    {
        private DirectShapeOptions options = new DirectShapeOptions();

        public string ApplicationId { get; set; }
        public string ApplicationDataId { get; set; }

        private IList<GeometryObject> geometry = new List<GeometryObject>();

        public void SetShape(IList<GeometryObject> shape)
        {
            geometry = shape.ToList();
            Properties["Curves"] = geometry.OfType<Curve>().Count();
        }

        public static DirectShape CreateElement(Document document, ElementId categoryId)
        {
            var shape = document.AddElement(new DirectShape());
            shape.Properties["Category"] = categoryId.IntegerValue;
            return shape;
        }

        internal DirectShapeOptions GetOptions() { return options; }

        internal void SetOptions(DirectShapeOptions options) { this.options = options; }

        /// <summary>An instance of a type in a category, placed by a transform, its shape the type's model shape.</summary>
        public static DirectShape CreateElementInstance(Document document, ElementId typeId, ElementId categoryId, string definitionId, Transform transform)
        {
            var shape = new DirectShape();
            shape.Properties["TypeId"] = typeId.IntegerValue;
            shape.Properties["Category"] = categoryId.IntegerValue;
            document.AddElement(shape);
            shape.SetShape(CreateGeometryInstance(document, definitionId, transform));
            return shape;
        }

        /// <summary>The model shape of the type that the library holds under this definition, placed by a transform.</summary>
        public static IList<GeometryObject> CreateGeometryInstance(Document document, string definitionId, Transform transform)
        {
            var type = document.GetElement(DirectShapeLibrary.GetDirectShapeLibrary(document).FindDefinitionType(definitionId)) as DirectShapeType;
            if (type == null) throw new Exceptions.ArgumentException("No definition type " + definitionId + ".", "definitionId");
            return type.GetShape(DirectShapeTargetViewType.Model)
                .Select(g => g is Curve c ? c.CreateTransformed(transform) : g is Point p ? Point.Create(transform.OfPoint(p.Coord), ElementId.InvalidElementId, Visibility.Visible, p.Size) : g)
                .ToList();
        }
    }

    public class DirectShapeLibrary
    {
        private static readonly Dictionary<Document, DirectShapeLibrary> libraries = new Dictionary<Document, DirectShapeLibrary>();
        private readonly Dictionary<string, ElementId> definitions = new Dictionary<string, ElementId>();

        public static DirectShapeLibrary GetDirectShapeLibrary(Document document)
        {
            if (!libraries.TryGetValue(document, out var library)) libraries[document] = library = new DirectShapeLibrary();
            return library;
        }

        public ElementId FindDefinitionType(string id) { return definitions.TryGetValue(id, out var typeId) ? typeId : ElementId.InvalidElementId; }

        public void AddDefinitionType(string id, ElementId typeId) { definitions[id] = typeId; }
    }
}

namespace Autodesk.Revit.DB.Visual
{
    /// <summary>The rendering-appearance namespace; nothing of it is called.</summary>
    internal static class VisualNamespace
    {
    }
}
