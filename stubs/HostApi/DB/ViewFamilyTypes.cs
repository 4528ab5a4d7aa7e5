// Stand-in for the host API: element types, and the view family types that views are created from. A model file
// gives a view family type its family in the "ViewFamily" property (e.g. "ThreeDimensional").
using System;

namespace Autodesk.Revit.DB
{
    public enum ViewFamily { Invalid, ThreeDimensional }

    public partial class ElementType : Element
    {
    }

    public class ViewFamilyType : ElementType
    {
        public ViewFamily ViewFamily
        {
            get { return Properties.TryGetValue("ViewFamily", out var family) && Enum.TryParse(Convert.ToString(family), out ViewFamily value) ? value : ViewFamily.Invalid; }
        }
    }
}
