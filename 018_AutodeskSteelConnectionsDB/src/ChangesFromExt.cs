using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The changes the steel engine reports on its open databases (SteelDwgServices' database events), kept by
  /// attached model id until a fabrication transaction or a task takes them.
  /// </summary>
  internal class ChangesFromExt
  {
    private readonly Dictionary<string, SteelModelChanges> _modelsChanges = new Dictionary<string, SteelModelChanges>();

    internal Dictionary<string, SteelModelChanges> ModelsChanges
    {
      get { return _modelsChanges; }
    }

    /// The changes recorded for the model; null when none were recorded since they were last cleared.
    internal SteelModelChanges GetChanges(string strExtModelId)
    {
      SteelModelChanges changes = null;
      if (null != strExtModelId)
      {
        _modelsChanges.TryGetValue(strExtModelId, out changes);
      }
      return changes;
    }

    internal bool AnyChanges(string strExtModelId)
    {
      SteelModelChanges changes = GetChanges(strExtModelId);
      return null != changes && changes.AnyChanges();
    }

    internal void ClearChanges(string strExtModelId)
    {
      if (null != strExtModelId)
      {
        _modelsChanges.Remove(strExtModelId);
      }
    }

    /// Clears the changes of the model attached to the document (or detached from it).
    internal void ClearChanges(Document doc)
    {
      SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(doc) ?? SteelModelManager.Instance.GetUnlinkedAttachments(doc);
      if (null != sad)
      {
        ClearChanges(sad.ExtModelId);
      }
    }

    internal void AddNewItem(object sender, string strExtModelId, string strHandle, Guid uid)
    {
      ChangesFor(strExtModelId).NewItems[strHandle] = uid;
    }

    internal void AddChangedItem(object sender, string strExtModelId, string strHandle, Guid uid)
    {
      ChangesFor(strExtModelId).ChangedItems[strHandle] = uid;
    }

    internal void AddErasedItem(object sender, string strExtModelId, string strHandle, Guid uid)
    {
      ChangesFor(strExtModelId).ErasedItems[strHandle] = uid;
    }

    private SteelModelChanges ChangesFor(string strExtModelId)
    {
      SteelModelChanges changes;
      if (!_modelsChanges.TryGetValue(strExtModelId, out changes))
      {
        changes = new SteelModelChanges();
        _modelsChanges[strExtModelId] = changes;
      }
      return changes;
    }
  }
}
