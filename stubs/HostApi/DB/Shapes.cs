// Stand-in for the host API: geometry objects (bound lines) and direct shapes, elements that hold geometry
// given to them (kept as "Curves", the number of curves of their shape; an imported one counts its "Faces").
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory { OST_Lines = -2000051 }

    public abstract class GeometryObject
    {
    }

    public abstract class Curve : GeometryObject
    {
        protected XYZ[] ends;

        public XYZ GetEndPoint(int index) { return ends[index]; }
    }

    public class Line : Curve
    {
        /// <summary>The shortest line the host makes.</summary>
        private const double ShortCurveTolerance = 1.0 / 256;

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if ((endpoint2 - endpoint1).GetLength() < ShortCurveTolerance) throw new ArgumentException("The curve is too short.");
            return new Line { ends = new[] { endpoint1, endpoint2 } };
        }
    }

    public class DirectShape : Element
    {
        public static DirectShape CreateElement(Document document, ElementId categoryId)
        {
            var shape = document.AddElement(new DirectShape());
            shape.Properties["Category"] = categoryId.IntegerValue;
            return shape;
        }

        public void SetShape(IList<GeometryObject> shape)
        {
            Properties["Curves"] = shape.OfType<Curve>().Count();
        }
    }
}
