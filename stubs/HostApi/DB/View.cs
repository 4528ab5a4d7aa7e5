// Stand-in for the host API: a view of a document (the host program makes one for each document it shows).
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        public View(Document document) { Document = document; Name = document.Title; }
    }
}
