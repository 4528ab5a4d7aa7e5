// Stand-in for the host API: an element's geometry and whether a view shows it. The stand-in's model holds no
// shapes: an element with a category (a model element) has geometry, an empty GeometryElement (Faces.cs) or the flat
// face of its "Outline" (corners [[x, y, z], ...], feet), and can be hidden.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>False once the element has left its document.</summary>
        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;

        public GeometryElement get_Geometry(Options options)
        {
            if (Category == null) return null;
            var outline = Properties.TryGetValue("Outline", out var o) && o is JArray a ? a.Select(p => new XYZ((double)p[0], (double)p[1], (double)p[2])).ToList() : null;
            return new GeometryElement(outline != null && outline.Count > 2 ? new GeometryObject[] { new OutlineFace(outline, options.ComputeReferences ? new Reference(Id) : null) } : new GeometryObject[0]);
        }

        /// <summary>The box round the points it holds (its "Point", its "Curve"'s ends); null when it holds none.</summary>
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            var points = new[] { PointProperty("Point"), CurveProperty("Curve")?.GetEndPoint(0), CurveProperty("Curve")?.GetEndPoint(1) }.Where(p => p != null).ToList();
            if (points.Count == 0) return null;
            return new BoundingBoxXYZ { Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)), Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)) };
        }

        public bool CanBeHidden(View view)
        {
            return Category != null;
        }

        public bool IsHidden(View view)
        {
            return view.HiddenElements().Contains(Id.IntegerValue);
        }
    }
}
