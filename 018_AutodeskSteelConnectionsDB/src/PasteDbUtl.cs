using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Set on a cut's clipboard data while the host replaces the dummy parents of pasted elements: a connection pasted
  /// without the members it joins keeps its inputs in the source model until the host names members of the target
  /// for them.
  /// </summary>
  internal class PasteDbUtl
  {
    /// <summary>
    /// The pasted element's joint takes the target's members for the inputs the map names (old unique id to new),
    /// its other inputs and their order kept; nothing changes when the host did not accept the replacement.
    /// </summary>
    internal void OnReplaceDummyParents(Document doc, ElementId elemId, bool accepted, IDictionary<Guid, Guid> guidMap)
    {
      if (!accepted)
      {
        return;
      }
      ExtObjectId extId = SteelModelManager.Instance.GetExtObjectId(doc, elemId);
      using (var transaction = new FabricationOnlyTransaction(doc, false, true))
      {
        var joint = SteelModelManager.Instance.GetASObject(doc, extId) as UserAutoConstructionObject;
        if (null != joint)
        {
          List<FilerObject> inputs = joint.InputObjects.Select(input =>
          {
            Guid newUid;
            return guidMap.TryGetValue(input.GetUniqueId(), out newUid) ? SteelModelManager.Instance.GetASObject(doc, newUid) : input;
          }).ToList();
          // the joint adds inputs in the reverse of the order given
          joint.SetInputObjects(Enumerable.Reverse(inputs), Enumerable.Range(0, inputs.Count));
        }
        transaction.Commit();
      }
    }
  }
}
