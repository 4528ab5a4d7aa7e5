using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// A named fabrication transaction on a document's attached steel model (copy/paste, range validation): a
  /// FabricationOnlyTransaction; the name of the work it does is given for the host's undo, which the stand-in host
  /// does not name.
  /// </summary>
  internal class FabricationTransaction : FabricationOnlyTransaction
  {
    internal FabricationTransaction(Document doc, bool isReadOnly, string name, bool bAskRevit2UpdateGraphics, bool bAllowASChangesPropagation = true)
      : base(doc, isReadOnly, bAskRevit2UpdateGraphics, bAllowASChangesPropagation)
    {
    }
  }
}
