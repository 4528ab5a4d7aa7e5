// Stand-in for the host API: failures (warnings) posted in a document while a transaction is open. When the
// outermost transaction of a document commits, the session's FailuresProcessing handlers see the posted
// failures and may delete warnings or post more; the host then shows each warning left ("[warning] text"),
// and DocumentChanged is raised. A rollback that clears after itself drops the posted failures.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.DB
{
    public enum FailureSeverity { Warning }

    public class FailureDefinitionId
    {
        private readonly string description;

        internal FailureDefinitionId(Guid guid, string description) { Guid = guid; this.description = description; }

        /// <summary>The id of a failure that an add-in defines (FailureDefinition.CreateFailureDefinition).</summary>
        public FailureDefinitionId(Guid guid) { Guid = guid; }

        public Guid Guid { get; }

        internal string Description => description ?? FailureDefinition.Descriptions[Guid];

        public override bool Equals(object obj) { return obj is FailureDefinitionId other && other.Guid == Guid; }

        public override int GetHashCode() { return Guid.GetHashCode(); }
    }

    public static class BuiltInFailures
    {
        public static class ImportFailures
        {
            public static readonly FailureDefinitionId LostAcisObjectsOnImport =
                new FailureDefinitionId(new Guid("5b6ee2c1-2a5e-4d5d-9a3c-0d1e4a1f7c01"), "Some objects could not be imported and were lost.");
            public static readonly FailureDefinitionId ATFContainedUnsupportedGeometricData =
                new FailureDefinitionId(new Guid("5b6ee2c1-2a5e-4d5d-9a3c-0d1e4a1f7c02"), "The imported data contained geometry that is not supported; it was left out.");
        }
    }

    /// <summary>The failures that add-ins define: their descriptions by id.</summary>
    public class FailureDefinition
    {
        internal static readonly Dictionary<Guid, string> Descriptions = new Dictionary<Guid, string>();

        public static FailureDefinition CreateFailureDefinition(FailureDefinitionId id, FailureSeverity severity, string messageString)
        {
            Descriptions[id.Guid] = messageString;
            return new FailureDefinition();
        }
    }

    public class FailureMessage
    {
        public FailureMessage(FailureDefinitionId id) { Id = id; }

        internal FailureDefinitionId Id { get; }

        internal ElementId FailingElement { get; private set; }

        public FailureMessage SetFailingElement(ElementId id) { FailingElement = id; return this; }
    }

    public class FailureMessageAccessor
    {
        internal FailureMessageAccessor(FailureMessage message) { Message = message; }

        internal FailureMessage Message { get; }

        public FailureDefinitionId GetFailureDefinitionId() { return Message.Id; }
    }

    public class FailuresAccessor
    {
        private readonly List<FailureMessage> failures;

        internal FailuresAccessor(List<FailureMessage> failures) { this.failures = failures; }

        public IList<FailureMessageAccessor> GetFailureMessages(FailureSeverity severity)
        {
            return failures.Select(f => new FailureMessageAccessor(f)).ToList();
        }

        public void DeleteWarning(FailureMessageAccessor warning) { failures.Remove(warning.Message); }

        /// <summary>True while the failures are being processed (the accessor is handed out only then).</summary>
        public bool IsActive() { return true; }

        /// <summary>The stand-in's failures are all warnings.</summary>
        public void DeleteAllWarnings() { failures.Clear(); }

        public void PostFailure(FailureMessage message) { failures.Add(message); }
    }

    public enum FailureProcessingResult { Continue }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureHandlingOptions
    {
        internal bool ClearAfterRollback { get; private set; }

        public void SetForcedModalHandling(bool forced) { }

        public void SetClearAfterRollback(bool clear) { ClearAfterRollback = clear; }

        internal IFailuresPreprocessor Preprocessor { get; private set; }

        /// <summary>The preprocessor sees the failures posted when the outermost transaction commits, before the session's handlers.</summary>
        public void SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { Preprocessor = preprocessor; }
    }

    public partial class Document
    {
        internal readonly List<FailureMessage> PostedFailures = new List<FailureMessage>();

        internal int OpenTransactions;

        /// <summary>True while a transaction is open.</summary>
        public bool IsModifiable => OpenTransactions > 0;

        public void PostFailure(FailureMessage message) { PostedFailures.Add(message); }

        /// <summary>Called when the outermost transaction commits: failures processing, the warnings left, DocumentChanged.</summary>
        internal void EndTransaction()
        {
            Application.RaiseFailuresProcessing(new FailuresProcessingEventArgs(new FailuresAccessor(PostedFailures)));
            foreach (FailureMessage warning in PostedFailures)
                Console.WriteLine("[warning] " + warning.Id.Description + (warning.FailingElement == null ? "" : " (element " + warning.FailingElement.IntegerValue + ")"));
            PostedFailures.Clear();
            ControlledApplication.Session?.RaiseDocumentChanged(this);
        }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    using Autodesk.Revit.DB;

    public partial class Application
    {
        /// <summary>The one session that every document belongs to.</summary>
        internal static readonly Application Session = new Application();

        public event EventHandler<FailuresProcessingEventArgs> FailuresProcessing;

        internal void RaiseFailuresProcessing(FailuresProcessingEventArgs e) { FailuresProcessing?.Invoke(this, e); }
    }

    public partial class ControlledApplication
    {
        /// <summary>The host's application object, for the events that documents raise.</summary>
        internal static ControlledApplication Session { get; private set; }

        internal void RaiseDocumentChanged(Document document)
        {
            DocumentChanged?.Invoke(this, new DocumentChangedEventArgs(document, UndoOperation.TransactionCommitted));
        }
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class FailuresProcessingEventArgs : EventArgs
    {
        private readonly FailuresAccessor accessor;

        internal FailuresProcessingEventArgs(FailuresAccessor accessor) { this.accessor = accessor; }

        public FailuresAccessor GetFailuresAccessor() { return accessor; }
    }
}
