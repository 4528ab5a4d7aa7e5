using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Building elements whose graphics the steel side asked to redraw; run before the next queued task.
  /// </summary>
  internal class RedrawRvtElements
  {
    private readonly Document _doc;
    private readonly HashSet<ElementId> _affected = new HashSet<ElementId>();

    internal RedrawRvtElements(Document doc)
    {
      _doc = doc;
    }

    internal ICollection<ElementId> AffectedRvtElementIds
    {
      get { return _affected; }
    }

    /// Asks the host for new graphics of the affected elements; a failure throws only when bThrow is set.
    internal void Execute(bool bThrow)
    {
      try
      {
        Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().RequestGraphicalUpdateForSteelElements(
          _doc, new HashSet<ElementId>(_affected), new HashSet<ElementId>());
      }
      catch (System.Exception ex)
      {
        SCAssert.Assert(false, ex);
        if (bThrow)
        {
          throw;
        }
      }
    }
  }
}
