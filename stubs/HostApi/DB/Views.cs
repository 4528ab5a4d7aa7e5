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
    }
}
