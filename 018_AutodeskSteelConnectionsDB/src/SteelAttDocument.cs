using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB.Tasks;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The steel model attached to one building document (SteelModelManager keeps one a document): its steel
  /// document and working database, its ids, the link between steel objects and building elements, the tasks queued
  /// for idling, the building changes still to be sent to the steel model and the steel changes kept for
  /// worksharing (ModelChanges).
  /// </summary>
  internal class SteelAttDocument
  {
    /// <summary>
    /// The fabrication transaction open on the attachment: whether it is read-only and how many scopes share it.
    /// </summary>
    internal class TransactionInfo
    {
      internal bool ReadOnly { get; set; }
      internal int Embedded { get; set; }
    }

    private readonly TasksQueue _tasks = new TasksQueue();
    private readonly HashSet<Guid> _customConnectionTemplateUids = new HashSet<Guid>();
    private UndoInfo _undoInfo;

    internal SteelAttDocument(Document doc)
    {
      RvtDoc = doc;
      RevitLink = new RvtExtLink(this);
      RevitChanges = new ChangesFromRvt(this);
      RedrawASync = new RedrawRvtElements(doc);
      SubelementsInfo = new SubelementsInfo();
      DefProvider = new DefaultsProvider(doc);
    }

    internal Document RvtDoc { get; private set; }

    /// The steel document and its working database (set by SteelDwgServices.LoadDwg, cleared by CloseDwg).
    internal Autodesk.AdvanceSteel.DocumentManagement.Document ASDoc { get; set; }
    internal OpenDatabase Db { get; set; }

    internal string ExtModelId { get; set; } = "";
    internal string ExtModelFilePath { get; set; } = "";

    /// True when the attachment was built anew on a reload rather than replacing an open one.
    internal bool NewlyCreated { get; set; }

    internal TransactionInfo TransInfo { get; set; }

    internal RvtExtLink RevitLink { get; private set; }
    internal TasksQueue Tasks { get { return _tasks; } }
    internal ChangesFromRvt RevitChanges { get; private set; }
    internal RedrawRvtElements RedrawASync { get; private set; }
    internal SubelementsInfo SubelementsInfo { get; private set; }
    internal DefaultsProvider DefProvider { get; private set; }

    /// The local increment: the steel changes made here and not yet stored for the central model.
    internal SteelModelChangesIncrement ModelChanges { get; set; }

    internal ICollection<Guid> CustomConnectionTemplateUids { get { return _customConnectionTemplateUids; } }

    internal UndoInfo GetUndoInfo()
    {
      if (null == _undoInfo)
      {
        _undoInfo = new UndoInfo(this);
      }
      return _undoInfo;
    }

    /// <summary>
    /// The steel object linked to a building element; null when the element carries no steel link.
    /// </summary>
    internal ExtObjectId GetExtObjectId(ElementId rvtId)
    {
      var props = Autodesk.Revit.DB.Steel.SteelElementProperties.GetSteelElementProperties(RvtDoc.GetElement(rvtId));
      if (null == props || Guid.Empty == props.UniqueId)
      {
        return null;
      }
      return new ExtObjectId { ModelId = ExtModelId, ExtId = props.UniqueId };
    }

    /// <summary>
    /// Erases the features left without their owner in this model (pasted with a connection whose members stayed in
    /// the source model).
    /// </summary>
    internal void PurgeASModel()
    {
      using (var transaction = new FabricationOnlyTransaction(RvtDoc, false, false))
      {
        var filter = new Autodesk.AdvanceSteel.CADAccess.ClassTypeFilter();
        filter.AppendAcceptedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kFeatureObject);
        foreach (var id in ElementSelection.GetASElements(RvtDoc, filter, true))
        {
          var feature = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.Open(id) as Autodesk.AdvanceSteel.ConstructionTypes.FeatureObject;
          var owner = null != feature ? feature.GetOwner() : null;
          if (null != feature && (null == owner || "" == RevitLink.GetExtHandle(owner.GetUniqueId())))
          {
            feature.DelFromDb();
          }
        }
        transaction.Commit();
      }
    }

    /// <summary>
    /// The building elements whose graphics are still being calculated by queued building changes.
    /// </summary>
    internal ICollection<ElementId> GetAllCalculatingIds()
    {
      var ids = new HashSet<ElementId>(RevitChanges.CalculatingRvtIds);
      foreach (var task in _tasks.OfType<ChangesFromRvt>())
      {
        ids.UnionWith(task.CalculatingRvtIds);
      }
      return ids;
    }
  }
}
