// Stand-in for the host API: a document's settings: its categories, each shown or hidden per view (the view
// keeps what it hides, Views.cs); and text note types, whose "Text Size" property is their size. The settings'
// class is named DocumentSettings here (callers only reach it through Document.Settings), so that it does not
// clash with the parts' own Settings classes.
namespace Autodesk.Revit.DB
{
    public class DocumentSettings
    {
        internal DocumentSettings(Document document) { Categories = new Categories(); }

        public Categories Categories { get; }
    }

    public class Categories
    {
        public Category get_Item(BuiltInCategory category) { return new Category(new ElementId((int)category)); }

        /// <summary>The same category through the indexer (its accessor is named apart from get_Item, which callers also name).</summary>
        [System.Runtime.CompilerServices.IndexerName("Category")]
        public Category this[BuiltInCategory category] => get_Item(category);
    }

    public static class CategoryVisibility
    {
        /// <summary>Shows or hides the category in the view.</summary>
        public static void set_Visible(this Category category, View view, bool visible) { view.SetCategoryHidden(category.Id, !visible); }
    }

    public class TextNoteType : Element
    {
    }

    public partial class Document
    {
        public DocumentSettings Settings => new DocumentSettings(this);
    }
}
