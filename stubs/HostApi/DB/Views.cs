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

        /// <summary>The view's type and name, e.g. "3D View: {3D}".</summary>
        public string Title => (this is View3D ? "3D View" : "View") + ": " + Name;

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

        public void HideElements(ICollection<ElementId> elementIds)
        {
            Properties["HiddenElements"] = string.Join(",", HiddenElements().Union(elementIds.Select(id => id.IntegerValue)));
        }

        public void UnhideElements(ICollection<ElementId> elementIds)
        {
            Properties["HiddenElements"] = string.Join(",", HiddenElements().Except(elementIds.Select(id => id.IntegerValue)));
        }

        internal bool IsElementHidden(ElementId elementId)
        {
            return HiddenElements().Contains(elementId.IntegerValue);
        }

        private IEnumerable<int> HiddenElements()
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
        /// <summary>A new isometric 3D view of the document, of the given view family type.</summary>
        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            return document.AddElement(new View3D { Name = "{3D}" });
        }
    }
}
