// Stand-in for the host API: an element's geometry and whether a view shows it. The stand-in's model holds no
// shapes: an element with a category (a model element) has geometry, an empty GeometryElement, and can be hidden.
namespace Autodesk.Revit.DB
{
    public class Options
    {
    }

    public class GeometryElement
    {
    }

    public partial class Element
    {
        /// <summary>False once the element has left its document.</summary>
        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;

        public GeometryElement get_Geometry(Options options)
        {
            return Category != null ? new GeometryElement() : null;
        }

        public bool CanBeHidden(View view)
        {
            return Category != null;
        }

        public bool IsHidden(View view)
        {
            return view.IsElementHidden(Id);
        }
    }
}
