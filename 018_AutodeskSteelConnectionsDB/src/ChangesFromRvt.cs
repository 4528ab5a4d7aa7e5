using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB.Tasks;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The building side's change requests on the steel model of one attachment (ChangeInfo_* records), and the task
  /// that replays a batch of them on the steel model (GetTask). The building elements of the records' targets are
  /// being calculated until the task's changes reach the document.
  /// </summary>
  internal class ChangesFromRvt : IASTask, IEnumerable<ChangeInfo_BasicChange>
  {
    private readonly SteelAttDocument _att;
    private readonly List<ChangeInfo_BasicChange> _changes = new List<ChangeInfo_BasicChange>();
    private bool _calculating = true;
    private string _errors = "";

    internal ChangesFromRvt(SteelAttDocument att)
    {
      _att = att;
      Id = Guid.NewGuid();
    }

    private ChangesFromRvt(SteelAttDocument att, IEnumerable<ChangeInfo_BasicChange> changes) : this(att)
    {
      _changes.AddRange(changes);
    }

    /// A task replaying the changes requested so far; null when none were.
    internal ChangesFromRvt GetTask()
    {
      return _changes.Any() ? new ChangesFromRvt(_att, _changes) : null;
    }

    internal void ClearChanges()
    {
      _changes.Clear();
    }

    /// The building elements standing for the steel objects the records change.
    internal ICollection<ElementId> CalculatingRvtIds
    {
      get
      {
        var ids = new HashSet<ElementId>();
        if (_calculating)
        {
          foreach (var uid in _changes.Where(c => null != c.TargetSteelElementIds).SelectMany(c => c.TargetSteelElementIds))
          {
            ElementId id = _att.RevitLink.GetRevitId(uid);
            if (ElementId.InvalidElementId != id)
            {
              ids.Add(id);
            }
          }
        }
        return ids;
      }
    }

    internal void RemoveCalculatingRvtIds()
    {
      _calculating = false;
    }

    public Guid Id { get; private set; }

    public bool Executed { get { return false; } }

    public SteelModelChanges ExecChanges { get { return null; } }

    public RvtExtWarnings ExecWarnings { get { return null; } }

    public ICollection<ElementId> RvtIdsForWhichGraphicsIsAlreadyUpdated { get { return null; } }

    public bool ChangesAppliedToRevit { get; set; }

    /// <summary>
    /// Replays the records on the steel model in one fabrication transaction; a record that fails is named in the
    /// error message and the others still run. True when the transaction committed.
    /// </summary>
    public bool Execute(bool bPropagateASChanges)
    {
      Document doc = _att.RvtDoc;
      _errors = "";
      using (var transaction = new FabricationOnlyTransaction(doc, this, bPropagateASChanges))
      {
        foreach (var change in _changes)
        {
          bool bDone = false;
          try
          {
            bDone = change.Execute(doc);
          }
          catch (Exception ex)
          {
            SCAssert.Assert(false, ex);
          }
          if (!bDone)
          {
            _errors += change.Description + "\n";
          }
        }
        transaction.Commit();
        return transaction.IsFinished;
      }
    }

    /// Replays the records and puts the steel changes into the building document at once.
    public void ExecuteSync(bool bPropagateASChanges)
    {
      Execute(bPropagateASChanges);
      _att.GetUndoInfo().ApplyReportedChanges();
      ChangesAppliedToRevit = true;
    }

    public string GetInfo()
    {
      return "Steel changes from the building model: " + string.Join(", ", _changes.Select(c => c.Description));
    }

    public string GetErrorMessage()
    {
      return _errors;
    }

    public IEnumerator<ChangeInfo_BasicChange> GetEnumerator()
    {
      return _changes.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public void Dispose()
    {
    }
  }
}
