using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The steel side of a building element.
  /// </summary>
  internal static class ElementExtensions
  {
    /// The steel object the element stands for in the document's attached model; null when none.
    internal static ExtObjectId GetExtObjectId(this Element element, Document doc)
    {
      return SteelModelManager.Instance.GetExtObjectId(doc, element.Id);
    }
  }
}
