using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB.Utils;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The steel objects of a document's attached model and the building elements standing for them, as the audit
  /// and the uid index count and walk them. Called inside a fabrication transaction on the document.
  /// </summary>
  internal static class ElementSelection
  {
    /// The attached model's objects that pass the filter; sub-elements (features, connection parts) only when asked.
    internal static ObjectId[] GetASElements(Document doc, ClassTypeFilter filter, bool bIncludeSubelements)
    {
      if (null == SteelModelManager.Instance.GetAttachments(doc))
      {
        return new ObjectId[0];
      }
      ObjectId[] ids;
      DatabaseManager.GetModelObjectIds(out ids, filter);
      if (null == ids)
      {
        return new ObjectId[0];
      }
      if (bIncludeSubelements)
      {
        return ids;
      }
      return ids.Where(id =>
      {
        Guid parentUid;
        return !SteelModelUtilities.IsSubelement(DatabaseManager.Open(id), out parentUid);
      }).ToArray();
    }

    /// Every object of the attached model that the document's building side depends on.
    internal static ObjectId[] GetAllRelevantASElements(Document doc)
    {
      return GetASElements(doc, SteelDwgServices.GetFilterForAllRelevantObjectsInAllCases(), true);
    }

    /// The building elements standing for steel objects; with their sub-elements when asked.
    internal static int GetNumberOfRelevantRevitElements(Document doc, bool bIncludeSubelements)
    {
      SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
      int count = 0;
      foreach (Element element in new FilteredElementCollector(doc))
      {
        var props = Autodesk.Revit.DB.Steel.SteelElementProperties.GetSteelElementProperties(element);
        if (null != props)
        {
          count++;
          if (bIncludeSubelements && null != att)
          {
            var subelements = att.SubelementsInfo.GetSubelementsIds(doc, props.UniqueId);
            if (null != subelements)
            {
              count += subelements.Count;
            }
          }
        }
      }
      return count;
    }
  }
}
