// Stand-in for the host API: an element's geometry and whether a view shows it. The stand-in's model holds no
// shapes: an element with a category (a model element) has geometry, an empty GeometryElement (Faces.cs), and can be
// hidden.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>False once the element has left its document.</summary>
        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;

        public GeometryElement get_Geometry(Options options)
        {
            return Category != null ? new GeometryElement(new GeometryObject[0]) : null;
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
