// Stand-in for the host API: views of a model; a view keeps the categories it hides in its "HiddenCategories" property
// and the elements it hides in "HiddenElements".
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        protected internal View() { }

        /// <summary>The view that the host program shows a document in.</summary>
        public View(Document document) { Document = document; Name = document.Title; }

        /// <summary>The model's "ViewType" property (one of the type names), a floor plan when it has none.</summary>
        public virtual ViewType ViewType => Properties.TryGetValue("ViewType", out var type) && type != null ? (ViewType)System.Enum.Parse(typeof(ViewType), type.ToString()) : ViewType.FloorPlan;

        /// <summary>The view's type and name, e.g. "Floor Plan: Level 1", "3D View: {3D}".</summary>
        public string Title => (ViewType == ViewType.ThreeD ? "3D View" : ViewType == ViewType.DrawingSheet ? "Sheet"
            : System.Text.RegularExpressions.Regex.Replace(ViewType.ToString(), "(?<=[a-z])(?=[A-Z])", " ")) + ": " + Name;

        /// <summary>The view's axes on screen: right, up and towards the viewer; a plan's are the model's X, Y and Z
        /// (the stand-in keeps no other orientation but a 3D view's).</summary>
        public virtual XYZ RightDirection => XYZ.BasisX;
        public virtual XYZ UpDirection => XYZ.BasisY;
        public virtual XYZ ViewDirection => XYZ.BasisZ;

        /// <summary>True when the model's "IsTemplate" property says so.</summary>
        public bool IsTemplate => Properties.TryGetValue("IsTemplate", out var template) && template is bool b && b;

        /// <summary>False when the model's "CanBePrinted" property says so.</summary>
        public bool CanBePrinted => !(Properties.TryGetValue("CanBePrinted", out var printable) && printable is bool b && !b);

        public bool GetCategoryHidden(ElementId categoryId)
        {
            return HiddenCategories().Contains(categoryId.IntegerValue);
        }

        public void SetCategoryHidden(ElementId categoryId, bool hide)
        {
            var hidden = HiddenCategories().Where(id => id != categoryId.IntegerValue).ToList();
            if (hide) hidden.Add(categoryId.IntegerValue);
            Properties["HiddenCategories"] = string.Join(",", hidden);
        }

        /// <summary>Hides the elements in this view (its "HiddenElements" property).</summary>
        public void HideElements(ICollection<ElementId> elementIds)
        {
            Properties["HiddenElements"] = string.Join(",", HiddenElements().Union(elementIds.Select(id => id.IntegerValue)));
        }

        public void UnhideElements(ICollection<ElementId> elementIds)
        {
            Properties["HiddenElements"] = string.Join(",", HiddenElements().Except(elementIds.Select(id => id.IntegerValue)));
        }

        internal IEnumerable<int> HiddenElements()
        {
            return Properties.TryGetValue("HiddenElements", out var value) && value != null
                ? value.ToString().Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse)
                : Enumerable.Empty<int>();
        }

        private IEnumerable<int> HiddenCategories()
        {
            return Properties.TryGetValue("HiddenCategories", out var value) && value != null
                ? value.ToString().Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse)
                : Enumerable.Empty<int>();
        }
    }

    public class View3D : View
    {
        public override ViewType ViewType => ViewType.ThreeD;

        public override XYZ RightDirection => UpDirection.CrossProduct(ViewDirection);
        public override XYZ UpDirection => GetOrientation().UpDirection;
        public override XYZ ViewDirection => -GetOrientation().ForwardDirection;

        /// <summary>The model's "IsPerspective" property.</summary>
        public bool IsPerspective => Properties.TryGetValue("IsPerspective", out var perspective) && perspective is bool b && b;

        /// <summary>The "EyePosition", "UpDirection" and "ForwardDirection" properties ([x, y, z]); a view that has none
        /// looks from the origin down the diagonal of the first quadrant.</summary>
        public ViewOrientation3D GetOrientation()
        {
            return new ViewOrientation3D(Stored("EyePosition") ?? XYZ.Zero, Stored("UpDirection") ?? new XYZ(1, 1, 2).Normalize(), Stored("ForwardDirection") ?? new XYZ(1, 1, -1).Normalize());
        }

        public void SetOrientation(ViewOrientation3D orientation)
        {
            foreach (var p in new[] { new KeyValuePair<string, XYZ>("EyePosition", orientation.EyePosition), new KeyValuePair<string, XYZ>("UpDirection", orientation.UpDirection),
                new KeyValuePair<string, XYZ>("ForwardDirection", orientation.ForwardDirection) })
                Properties[p.Key] = new[] { p.Value.X, p.Value.Y, p.Value.Z };
        }

        private XYZ Stored(string name)
        {
            if (!Properties.TryGetValue(name, out var value) || value == null) return null;
            double[] a = Newtonsoft.Json.Linq.JToken.FromObject(value).ToObject<double[]>();
            return new XYZ(a[0], a[1], a[2]);
        }

        /// <summary>A new isometric 3D view of the document, of the given view family type.</summary>
        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            return document.AddElement(new View3D { Name = "{3D}" });
        }
    }
}
