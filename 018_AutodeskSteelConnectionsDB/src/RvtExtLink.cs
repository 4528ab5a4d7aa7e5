using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.ExternalDb;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The link between the steel objects of one attachment and the building elements that stand for them: steel
  /// handles and unique ids (ExtUidDictionary of the attached database), and the building element of a unique id
  /// (the element's steel properties, found through the host; links found are kept until their elements go).
  /// </summary>
  internal class RvtExtLink
  {
    private readonly SteelAttDocument _att;
    private readonly Autodesk.SteelConnectionsDB.ExtUidDictionary _uids = new Autodesk.SteelConnectionsDB.ExtUidDictionary();
    private readonly Dictionary<Guid, ElementId> _links = new Dictionary<Guid, ElementId>();

    internal RvtExtLink(SteelAttDocument att)
    {
      _att = att;
      _uids.RvtDoc = att.RvtDoc;
    }

    /// The persistent ids of the attached steel database (null while none is loaded).
    internal UidDictionary ExtUidDictionary
    {
      get { return null != _att.Db ? _att.Db.getUidDictionary() : null; }
    }

    /// The handle of the steel object; "" when the id is unknown.
    internal string GetExtHandle(Guid uid)
    {
      string strHandle = _uids.GetHandle(uid);
      if (string.IsNullOrEmpty(strHandle))
      {
        // objects added since the index was built: build it again
        _uids.SetDirty();
        strHandle = _uids.GetHandle(uid);
      }
      return strHandle;
    }

    /// The handle of the steel object the building element stands for; "" when it stands for none.
    internal string GetExtHandle(ElementId rvtId)
    {
      var props = Autodesk.Revit.DB.Steel.SteelElementProperties.GetSteelElementProperties(_att.RvtDoc.GetElement(rvtId));
      return null == props ? "" : GetExtHandle(props.UniqueId);
    }

    /// The unique id of the steel object; Guid.Empty when the handle is unknown.
    internal Guid GetExtUniqueId(string strHandle)
    {
      Guid uid = _uids.GetUid(strHandle);
      if (Guid.Empty == uid)
      {
        _uids.SetDirty();
        uid = _uids.GetUid(strHandle);
      }
      return uid;
    }

    /// The building element standing for the steel object; InvalidElementId when none does.
    internal ElementId GetRevitId(Guid uid)
    {
      ElementId id;
      if (_links.TryGetValue(uid, out id) && null != _att.RvtDoc.GetElement(id))
      {
        return id;
      }
      _links.Remove(uid);

      id = Autodesk.Revit.DB.Steel.SteelElementProperties.GetRevitId(_att.RvtDoc, uid);
      if (ElementId.InvalidElementId != id)
      {
        _links[uid] = id;
      }
      return id;
    }

    internal ElementId GetRevitId(string strHandle)
    {
      Guid uid = GetExtUniqueId(strHandle);
      return Guid.Empty == uid ? ElementId.InvalidElementId : GetRevitId(uid);
    }

    /// Forgets the links of the building elements (before they are deleted).
    internal void RemoveLinks(ICollection<ElementId> rvtIds)
    {
      foreach (var link in _links.Where(l => rvtIds.Contains(l.Value)).ToList())
      {
        _links.Remove(link.Key);
      }
    }
  }
}
