// Stand-in for the host API: the application's language, build, document events and session object.
// The language comes from the setting HOST_LANGUAGE (a LanguageType name, default English_USA), the build
// from HOST_VERSION_BUILD.
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public enum LanguageType
    {
        English_USA, German, Spanish, French, Italian, Chinese_Simplified, Chinese_Traditional, Japanese, Korean, Russian,
        Czech, Polish, Brazilian_Portuguese, English_GB, Dutch, Hungarian
    }

    public partial class ControlledApplication
    {
        public LanguageType Language =>
            Enum.TryParse(Environment.GetEnvironmentVariable("HOST_LANGUAGE"), out LanguageType language) ? language : LanguageType.English_USA;

        public string VersionBuild => Environment.GetEnvironmentVariable("HOST_VERSION_BUILD") ?? SubVersionNumber;

        public event EventHandler<DocumentSavedAsEventArgs> DocumentSavedAs;
        public event EventHandler<DocumentSavingEventArgs> DocumentSaving;
        public event EventHandler<DocumentSavingAsEventArgs> DocumentSavingAs;

        /// <summary>Raised by the host program before a document is saved: to its own file (Saving) or under a new name (SavingAs).</summary>
        public void RaiseDocumentSaving(Document document, bool savingAs)
        {
            if (savingAs) DocumentSavingAs?.Invoke(this, new DocumentSavingAsEventArgs(document));
            else DocumentSaving?.Invoke(this, new DocumentSavingEventArgs(document));
        }

        /// <summary>Raised by the host program once a document has closed.</summary>
        public void RaiseDocumentClosed(Document document)
        {
            DocumentClosed?.Invoke(this, new DocumentClosedEventArgs(document.DocumentId));
        }

        /// <summary>Raised by the host program before a document closes.</summary>
        public void RaiseDocumentClosing(Document document)
        {
            DocumentClosing?.Invoke(this, new DocumentClosingEventArgs(document));
        }

        /// <summary>Raised by the host program after a document was saved under a name.</summary>
        public void RaiseDocumentSavedAs(Document document)
        {
            DocumentSavedAs?.Invoke(this, new DocumentSavedAsEventArgs(document));
        }
    }

    /// <summary>The running session of the host application.</summary>
    public partial class Application
    {
        /// <summary>The usage-analytics session id; the stand-in runs no analytics session, so it is empty.</summary>
        public string GetAdpSessionId() { return ""; }

        /// <summary>The host's language, as the controlled application gives it.</summary>
        public LanguageType Language =>
            Enum.TryParse(Environment.GetEnvironmentVariable("HOST_LANGUAGE"), out LanguageType language) ? language : LanguageType.English_USA;

        /// <summary>The stand-in keeps no journal file: a comment is printed.</summary>
        public void WriteJournalComment(string comment, bool timeStamp) { System.Console.WriteLine("[journal] " + comment); }

        public event EventHandler<ViewsExportedByContextEventArgs> ViewsExportedByContext;

        /// <summary>Raised by a document once it has exported views by context.</summary>
        internal void RaiseViewsExportedByContext(ViewsExportedByContextEventArgs args)
        {
            ViewsExportedByContext?.Invoke(this, args);
        }

        public Autodesk.Revit.Creation.Application Create { get; } = new Autodesk.Revit.Creation.Application();

        /// <summary>The documents open in the session: the stand-in closes none, so every document made so far.</summary>
        public DocumentSet Documents => new DocumentSet(Document.SessionCount);
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class DocumentSavedAsEventArgs : EventArgs
    {
        public DocumentSavedAsEventArgs(Document document) { Document = document; }

        public Document Document { get; }
    }
}
