// Stand-in for the host API: dynamic model updaters. A committed transaction runs each updater whose
// triggers match the elements added, deleted or modified in it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ChangePriority { Structure }

    /// <summary>
    /// Empty here; Revit's AddInId wraps the add-in's Guid.
    /// </summary>
    public class AddInId
    {
    }

    public class UpdaterId
    {
        /// <summary>
        /// The add-in id is dropped and equality goes by the Guid alone; Revit's UpdaterId also
        /// keeps the AddInId, which GetAddInId returns.
        /// </summary>
        public UpdaterId(AddInId addInId, Guid guid) { Guid = guid; }

        public Guid Guid { get; }

        public override bool Equals(object obj) { return obj is UpdaterId other && other.Guid == Guid; }

        public override int GetHashCode() { return Guid.GetHashCode(); }
    }

    public interface IUpdater
    {
        void Execute(UpdaterData data);
        UpdaterId GetUpdaterId();
    }

    /// <summary>A kind of change: an element added, deleted, changed at all, its geometry, or one parameter (a property named by the parameter id).
    /// The stand-in's elements have no geometry, so a geometry change never happens.</summary>
    public class ChangeType
    {
        internal enum Kind { Addition, Deletion, Any, Geometry, Parameter }

        internal ChangeType(Kind kind, ElementId parameterId = null) { ChangeKind = kind; ParameterId = parameterId; }

        internal Kind ChangeKind { get; }

        internal ElementId ParameterId { get; }

        internal bool Matches(Kind kind, ICollection<string> changedProperties)
        {
            switch (ChangeKind)
            {
                case Kind.Any: return kind == Kind.Any;
                case Kind.Parameter: return kind == Kind.Any && changedProperties.Contains(ParameterId.IntegerValue.ToString());
                default: return kind == ChangeKind;
            }
        }
    }

    public partial class Element
    {
        public static ChangeType GetChangeTypeElementAddition() { return new ChangeType(ChangeType.Kind.Addition); }
        public static ChangeType GetChangeTypeElementDeletion() { return new ChangeType(ChangeType.Kind.Deletion); }
        public static ChangeType GetChangeTypeAny() { return new ChangeType(ChangeType.Kind.Any); }
        public static ChangeType GetChangeTypeGeometry() { return new ChangeType(ChangeType.Kind.Geometry); }
        public static ChangeType GetChangeTypeParameter(ElementId parameterId) { return new ChangeType(ChangeType.Kind.Parameter, parameterId); }
    }

    public class UpdaterData
    {
        private readonly List<KeyValuePair<ElementId, ChangeType>> triggered;

        internal UpdaterData(Document document, ICollection<ElementId> added, ICollection<ElementId> deleted, ICollection<ElementId> modified, List<KeyValuePair<ElementId, ChangeType>> triggered)
        {
            this.document = document; this.added = added; this.deleted = deleted; this.modified = modified; this.triggered = triggered;
        }

        private readonly Document document;
        private readonly ICollection<ElementId> added, deleted, modified;

        public Document GetDocument() { return document; }
        public ICollection<ElementId> GetAddedElementIds() { return added; }
        public ICollection<ElementId> GetDeletedElementIds() { return deleted; }
        public ICollection<ElementId> GetModifiedElementIds() { return modified; }

        /// <summary>Whether this element fired the updater through a trigger of this kind of change.</summary>
        public bool IsChangeTriggered(ElementId id, ChangeType changeType)
        {
            return triggered.Any(t => t.Key == id && t.Value.ChangeKind == changeType.ChangeKind);
        }
    }

    public static class UpdaterRegistry
    {
        private class Registration
        {
            public IUpdater Updater;
            public readonly List<KeyValuePair<ElementFilter, ChangeType>> Triggers = new List<KeyValuePair<ElementFilter, ChangeType>>();
        }

        private static readonly List<Registration> registrations = new List<Registration>();

        /// <summary>
        /// isOptional is ignored here; in Revit it decides whether opening a document that used the
        /// updater, without that updater present, gives a warning.
        /// </summary>
        public static void RegisterUpdater(IUpdater updater, bool isOptional)
        {
            if (IsUpdaterRegistered(updater.GetUpdaterId())) throw new ArgumentException("The updater is already registered.");
            registrations.Add(new Registration { Updater = updater });
        }

        public static bool IsUpdaterRegistered(UpdaterId id) { return registrations.Any(r => r.Updater.GetUpdaterId().Equals(id)); }

        public static void UnregisterUpdater(UpdaterId id) { registrations.RemoveAll(r => r.Updater.GetUpdaterId().Equals(id)); }

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change)
        {
            var registration = registrations.FirstOrDefault(r => r.Updater.GetUpdaterId().Equals(id)) ?? throw new ArgumentException("The updater is not registered.");
            registration.Triggers.Add(new KeyValuePair<ElementFilter, ChangeType>(filter, change));
        }

        /// <summary>Called when a transaction commits: runs each updater that one of the changes triggers.</summary>
        internal static void Run(Document document, IList<Element> added, IList<Element> deleted, IDictionary<Element, ICollection<string>> modified)
        {
            foreach (var registration in registrations.ToList())
            {
                var triggered = new List<KeyValuePair<ElementId, ChangeType>>();
                foreach (var trigger in registration.Triggers)
                {
                    foreach (var e in added.Where(e => trigger.Value.Matches(ChangeType.Kind.Addition, null) && trigger.Key.PassesFilter(e)))
                        triggered.Add(new KeyValuePair<ElementId, ChangeType>(e.Id, trigger.Value));
                    foreach (var e in deleted.Where(e => trigger.Value.Matches(ChangeType.Kind.Deletion, null) && trigger.Key.PassesFilter(e)))
                        triggered.Add(new KeyValuePair<ElementId, ChangeType>(e.Id, trigger.Value));
                    foreach (var p in modified.Where(p => trigger.Value.Matches(ChangeType.Kind.Any, p.Value) && trigger.Key.PassesFilter(p.Key)))
                        triggered.Add(new KeyValuePair<ElementId, ChangeType>(p.Key.Id, trigger.Value));
                }
                if (triggered.Count == 0) continue;
                Func<IEnumerable<Element>, ICollection<ElementId>> ids = es => es.Select(e => e.Id).Where(id => triggered.Any(t => t.Key == id)).ToList();
                registration.Updater.Execute(new UpdaterData(document, ids(added), ids(deleted), ids(modified.Keys), triggered));
            }
        }
    }

    /// <summary>A transaction: on commit it finds what changed since its start and runs the triggered updaters;
    /// the outermost one open in a document ends with failures processing (Failures.cs). A rollback, or a dispose
    /// without a commit, puts back the elements, their names and properties as they were at its start.</summary>
    public class Transaction : IDisposable
    {
        private readonly Document document;
        private Dictionary<Element, Dictionary<string, string>> before;
        private Dictionary<Element, KeyValuePair<string, Dictionary<string, object>>> undo;
        private string name;
        private FailureHandlingOptions failureHandlingOptions = new FailureHandlingOptions();

        public Transaction(Document document) { this.document = document; }

        public Transaction(Document document, string name) : this(document) { this.name = name; }

        public void SetName(string name) { this.name = name; }

        /// <summary>
        /// Unlike Revit, which refuses to start a transaction with no name or while another
        /// transaction is open in the document, this stub starts either kind and counts the nesting
        /// in OpenTransactions.
        /// </summary>
        public TransactionStatus Start()
        {
            if (before != null) throw new InvalidOperationException("The transaction has already started.");
            before = document.Elements.ToDictionary(e => e, Snapshot);
            undo = document.Elements.ToDictionary(e => e, e => new KeyValuePair<string, Dictionary<string, object>>(e.Name, new Dictionary<string, object>(e.Properties)));
            document.OpenTransactions++;
            return TransactionStatus.Started;
        }

        public TransactionStatus Start(string name)
        {
            this.name = name;
            return Start();
        }

        public FailureHandlingOptions GetFailureHandlingOptions() { return failureHandlingOptions; }

        public void SetFailureHandlingOptions(FailureHandlingOptions options) { failureHandlingOptions = options; }

        public bool HasStarted() { return before != null; }

        /// <summary>
        /// The options are ignored here; in Revit they govern failure handling for this commit.
        /// </summary>
        public TransactionStatus Commit(FailureHandlingOptions options) { return Commit(); }

        /// <summary>
        /// Returns nothing here; Revit's RollBack returns a TransactionStatus.
        /// </summary>
        public void RollBack() { RollBack(failureHandlingOptions); }

        public void RollBack(FailureHandlingOptions options)
        {
            if (before == null) throw new InvalidOperationException("The transaction has not started.");
            foreach (var e in document.Elements.Where(e => !undo.ContainsKey(e)).ToList()) document.RemoveElement(e.Id);
            foreach (var kept in undo)
            {
                if (document.GetElement(kept.Key.Id) != kept.Key) document.AddElement(kept.Key);
                kept.Key.Name = kept.Value.Key;
                kept.Key.Properties.Clear();
                foreach (var p in kept.Value.Value) kept.Key.Properties[p.Key] = p.Value;
            }
            before = null;
            undo = null;
            if (--document.OpenTransactions == 0 || options.ClearAfterRollback) document.PostedFailures.Clear();
        }

        /// <summary>A transaction left open is rolled back.</summary>
        public void Dispose()
        {
            if (before != null) RollBack();
        }

        public TransactionStatus Commit()
        {
            if (before == null) throw new InvalidOperationException("The transaction has not started.");
            var now = document.Elements.ToList();
            var added = now.Where(e => !before.ContainsKey(e)).ToList();
            var deleted = before.Keys.Where(e => !now.Contains(e)).ToList();
            var modified = new Dictionary<Element, ICollection<string>>();
            foreach (var e in now.Where(before.ContainsKey))
            {
                var old = before[e];
                var changed = Snapshot(e).Where(p => !old.TryGetValue(p.Key, out var v) || v != p.Value).Select(p => p.Key).ToList();
                changed.AddRange(old.Keys.Where(k => !e.Properties.ContainsKey(k)));
                if (changed.Count > 0) modified[e] = changed;
            }
            before = null;
            undo = null;
            document.OpenTransactions--;
            UpdaterRegistry.Run(document, added, deleted, modified);
            if (document.OpenTransactions == 0)
            {
                // The preprocessor's result is ignored, and Commit always reports Committed; in
                // Revit a result that asks for a rollback rolls the transaction back.
                failureHandlingOptions.Preprocessor?.PreprocessFailures(new FailuresAccessor(document.PostedFailures));
                document.EndTransaction();
            }
            return TransactionStatus.Committed;
        }

        private static Dictionary<string, string> Snapshot(Element e)
        {
            return e.Properties.ToDictionary(p => p.Key, p => Newtonsoft.Json.JsonConvert.SerializeObject(p.Value));
        }
    }
}
