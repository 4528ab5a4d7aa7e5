using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The part's warnings in the building document: the definitions it registers with the host, and the warnings
  /// kept per building element (or per steel object not yet standing in the document) until they are flushed into
  /// the document as failures. A task's warnings (IASTask.ExecWarnings) are posted all at once.
  /// </summary>
  internal class RvtExtWarnings
  {
    internal static readonly FailureDefinitionId ConnectionFailedWarning = Define(
      new Guid("3F1E5C6A-0B7D-4E53-9C61-6D2A8E0F4B11"), "The steel connection could not be updated with its current input.");

    internal static readonly FailureDefinitionId SaveAsMaterialNotFound = Define(
      new Guid("3F1E5C6A-0B7D-4E53-9C61-6D2A8E0F4B12"), "Some materials were not found in the steel material table; a default steel material is used.");

    private static readonly Dictionary<Document, Dictionary<object, HashSet<FailureDefinitionId>>> _pending =
      new Dictionary<Document, Dictionary<object, HashSet<FailureDefinitionId>>>();

    private static FailureDefinitionId Define(Guid guid, string message)
    {
      var id = new FailureDefinitionId(guid);
      FailureDefinition.CreateFailureDefinition(id, FailureSeverity.Warning, message);
      return id;
    }

    internal static void PostWarning(Document doc, ElementId rvtId, FailureDefinitionId warning)
    {
      Pending(doc, rvtId).Add(warning);
    }

    /// A warning on a steel object that no building element stands for yet.
    internal static void PostWarning(Document doc, Guid uid, FailureDefinitionId warning)
    {
      Pending(doc, uid).Add(warning);
    }

    internal static void ClearWarnings(Document doc, ElementId rvtId)
    {
      Clear(doc, rvtId);
    }

    internal static void ClearWarnings(Document doc, Guid uid)
    {
      Clear(doc, uid);
    }

    /// <summary>
    /// Posts the element's kept warnings into the document, in a transaction of its own when none is open.
    /// </summary>
    internal static void FlushWarnings(Document doc, ElementId rvtId)
    {
      Dictionary<object, HashSet<FailureDefinitionId>> byKey;
      HashSet<FailureDefinitionId> warnings;
      if (!_pending.TryGetValue(doc, out byKey) || !byKey.TryGetValue(rvtId, out warnings) || warnings.Count == 0)
      {
        return;
      }
      byKey.Remove(rvtId);

      Transaction transaction = null;
      if (!doc.IsModifiable && !doc.IsReadOnly)
      {
        transaction = new Transaction(doc, "SteelConnectionsDB - warnings");
        transaction.Start();
      }
      foreach (var warning in warnings)
      {
        doc.PostFailure(new FailureMessage(warning).SetFailingElement(rvtId));
      }
      if (null != transaction)
      {
        transaction.Commit();
      }
    }

    /// Flushes every warning kept on the document's building elements (those a task left).
    internal void Post(Document doc)
    {
      Dictionary<object, HashSet<FailureDefinitionId>> byKey;
      if (_pending.TryGetValue(doc, out byKey))
      {
        foreach (var rvtId in byKey.Keys.OfType<ElementId>().ToList())
        {
          FlushWarnings(doc, rvtId);
        }
      }
    }

    private static HashSet<FailureDefinitionId> Pending(Document doc, object key)
    {
      Dictionary<object, HashSet<FailureDefinitionId>> byKey;
      if (!_pending.TryGetValue(doc, out byKey))
      {
        byKey = new Dictionary<object, HashSet<FailureDefinitionId>>();
        _pending[doc] = byKey;
      }
      HashSet<FailureDefinitionId> warnings;
      if (!byKey.TryGetValue(key, out warnings))
      {
        warnings = new HashSet<FailureDefinitionId>();
        byKey[key] = warnings;
      }
      return warnings;
    }

    private static void Clear(Document doc, object key)
    {
      Dictionary<object, HashSet<FailureDefinitionId>> byKey;
      if (_pending.TryGetValue(doc, out byKey))
      {
        byKey.Remove(key);
      }
    }
  }
}
