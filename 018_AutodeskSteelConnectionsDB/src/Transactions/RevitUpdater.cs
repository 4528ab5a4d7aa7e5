using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.Transactions
{
  /// <summary>
  /// Gathers the building elements whose steel objects changed and asks the host for their new graphics, leaving
  /// out those already up to date and those whose building changes are still being calculated.
  /// </summary>
  internal class RevitUpdater
  {
    private readonly Document _doc;
    private readonly HashSet<ElementId> _changed = new HashSet<ElementId>();
    private readonly HashSet<ElementId> _upToDate = new HashSet<ElementId>();
    private readonly HashSet<ElementId> _delayed = new HashSet<ElementId>();

    internal RevitUpdater(Document doc)
    {
      _doc = doc;
    }

    internal void AddRvtIdsWithAlreadyUpToDateGraphics(IEnumerable<ElementId> ids)
    {
      _upToDate.UnionWith(ids);
    }

    internal void AddRevitElementsMarkedAsDelayed(ChangesFromRvt changes)
    {
      _delayed.UnionWith(changes.CalculatingRvtIds);
    }

    /// The elements of the steel changes reported so far on the document's attached model.
    internal void CollectChangedElements()
    {
      SteelAttDocument att = SteelModelManager.Instance.GetAttachments(_doc);
      if (null != att)
      {
        AddChanges(SteelDwgServices.Instance.Changes.GetChanges(att.ExtModelId));
      }
    }

    internal void AddChanges(SteelModelChanges changes)
    {
      SteelAttDocument att = SteelModelManager.Instance.GetAttachments(_doc);
      if (null == att || null == changes)
      {
        return;
      }
      foreach (var uid in changes.NewItems.Values.Concat(changes.ChangedItems.Values))
      {
        ElementId id = att.RevitLink.GetRevitId(uid);
        if (ElementId.InvalidElementId != id)
        {
          _changed.Add(id);
        }
      }
    }

    internal void RequestGraphicsUpdate()
    {
      var ids = new HashSet<ElementId>(_changed.Where(id => !_upToDate.Contains(id) && !_delayed.Contains(id)));
      if (ids.Count > 0)
      {
        Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().RequestGraphicalUpdateForSteelElements(_doc, ids, new HashSet<ElementId>());
      }
    }
  }
}
