using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.Tasks
{
  /// <summary>
  /// A piece of steel-model work queued on an attachment (SteelAttDocument.Tasks) and run on idling
  /// (SteelModelManager.ExecuteDelayedTask); the host's worker process may have run it already (Executed), then its
  /// recorded changes and warnings are taken instead of running it again.
  /// </summary>
  internal interface IASTask : IDisposable
  {
    Guid Id { get; }

    /// True when the host's worker process has run the task already.
    bool Executed { get; }

    /// The steel changes the worker recorded when it ran the task.
    SteelModelChanges ExecChanges { get; }

    /// The warnings the worker recorded when it ran the task.
    RvtExtWarnings ExecWarnings { get; }

    /// Building elements whose graphics the task has brought up to date itself (null when none).
    ICollection<ElementId> RvtIdsForWhichGraphicsIsAlreadyUpdated { get; }

    bool ChangesAppliedToRevit { get; set; }

    /// Runs the task in the foreground; true when its steel changes were committed.
    bool Execute(bool bPropagateASChanges);

    /// Runs the task in the foreground and applies its changes to the building document at once.
    void ExecuteSync(bool bPropagateASChanges);

    /// A line for the journal naming the task.
    string GetInfo();

    /// The errors met when the task ran ("" when none).
    string GetErrorMessage();
  }
}
