using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB.Tasks;
using Autodesk.SteelConnectionsDB.Transactions;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The steel undo items of one attachment. A committed fabrication transaction gets an undo item; its steel
  /// changes are queued as a task on the attachment and put into the building document on idling
  /// (SteelModelManager.ExecuteDelayedTask hands the task's id back to HandleModelChanges).
  /// </summary>
  internal class UndoInfo
  {
    private readonly SteelAttDocument _att;
    private readonly Dictionary<Guid, SyncTask> _pending = new Dictionary<Guid, SyncTask>();

    internal UndoInfo(SteelAttDocument att)
    {
      _att = att;
    }

    internal Guid GetUndoItemIdForSteelElementsSyncChanges()
    {
      return Guid.NewGuid();
    }

    /// The synchronisations queued and not yet applied to the building document.
    internal IEnumerable<IASTask> GetPendingTasks()
    {
      return _pending.Values.ToList();
    }

    /// <summary>
    /// For a new undo item: takes the steel changes reported since the transaction started, keeps them in the
    /// local increment and queues their synchronisation (0 commits). For the id of a queued synchronisation: puts
    /// its changes into the building document in a transaction and asks for new graphics (1 commit).
    /// </summary>
    internal int HandleModelChanges(Guid undoItemId, ref string name, RevitUpdater rvtUpd, bool bAskRevit2UpdateGraphics)
    {
      Document doc = _att.RvtDoc;
      SyncTask task;
      if (_pending.TryGetValue(undoItemId, out task))
      {
        _pending.Remove(undoItemId);
        SteelModelManager.ApplyExtChanges2Rvt(doc, task.Changes, !doc.IsModifiable);
        if (null != rvtUpd)
        {
          rvtUpd.AddChanges(task.Changes);
          if (task.AskRevit2UpdateGraphics)
          {
            rvtUpd.RequestGraphicsUpdate();
          }
        }
        return 1;
      }

      SteelModelChanges changes = TakeReportedChanges();
      if (null == changes)
      {
        return 0;
      }

      task = new SyncTask(undoItemId, changes, bAskRevit2UpdateGraphics, name);
      _pending[undoItemId] = task;
      _att.Tasks.Enqueue(task);
      return 0;
    }

    /// <summary>
    /// Puts the steel changes reported so far into the building document at once (a transaction of its own when
    /// none is open).
    /// </summary>
    internal void ApplyReportedChanges()
    {
      SteelModelChanges changes = TakeReportedChanges();
      if (null != changes)
      {
        SteelModelManager.ApplyExtChanges2Rvt(_att.RvtDoc, changes, !_att.RvtDoc.IsModifiable);
      }
    }

    /// <summary>
    /// The steel changes reported on the attached model since they were last taken, also kept in the local
    /// increment; null when there are none.
    /// </summary>
    private SteelModelChanges TakeReportedChanges()
    {
      ChangesFromExt extChanges = SteelDwgServices.Instance.Changes;
      SteelModelChanges changes = new SteelModelChanges();
      SteelModelChanges reported = extChanges.GetChanges(_att.ExtModelId);
      if (null != reported)
      {
        changes.SetFrom(reported);
      }
      extChanges.ClearChanges(_att.ExtModelId);
      if (!changes.AnyChanges())
      {
        return null;
      }

      if (null == _att.ModelChanges)
      {
        _att.ModelChanges = new SteelModelChangesIncrement();
      }
      _att.ModelChanges.AddChanges(changes);
      return changes;
    }

    /// <summary>
    /// The queued synchronisation of one undo item: its steel work is done already, so running it changes nothing.
    /// </summary>
    private class SyncTask : IASTask
    {
      private readonly string _name;

      internal SyncTask(Guid id, SteelModelChanges changes, bool bAskRevit2UpdateGraphics, string name)
      {
        Id = id;
        Changes = changes;
        AskRevit2UpdateGraphics = bAskRevit2UpdateGraphics;
        _name = name;
      }

      internal SteelModelChanges Changes { get; private set; }

      internal bool AskRevit2UpdateGraphics { get; private set; }

      public Guid Id { get; private set; }

      public bool Executed { get { return false; } }

      public SteelModelChanges ExecChanges { get { return null; } }

      public RvtExtWarnings ExecWarnings { get { return null; } }

      public ICollection<ElementId> RvtIdsForWhichGraphicsIsAlreadyUpdated { get { return null; } }

      public bool ChangesAppliedToRevit { get; set; }

      public bool Execute(bool bPropagateASChanges)
      {
        return false;
      }

      public void ExecuteSync(bool bPropagateASChanges)
      {
      }

      public string GetInfo()
      {
        return "Steel elements sync " + (_name ?? Id.ToString());
      }

      public string GetErrorMessage()
      {
        return "";
      }

      public void Dispose()
      {
      }
    }
  }
}
