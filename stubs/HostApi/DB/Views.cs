// Stand-in for the host API: views of a model; a view keeps the categories it hides in its "HiddenCategories" property.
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

        public string Title => Name;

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
    }
}
