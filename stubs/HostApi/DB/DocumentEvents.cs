// Stand-in for the host API: document and application events, the project information element,
// and the host element classes that add-ins filter by.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        private static int nextDocumentId;

        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;
        public event EventHandler<DocumentSavingEventArgs> DocumentSaving;
        public event EventHandler<DocumentSavingAsEventArgs> DocumentSavingAs;

        /// <summary>The session-wide number of this document, given with the closing and closed events.</summary>
        internal int DocumentId { get; } = ++nextDocumentId;

        internal static int SessionCount => nextDocumentId;

        public bool IsValidObject => true;

        public bool IsFamilyDocument { get; internal set; }

        public Application Application { get; } = Application.Session;

        public ProjectInfo ProjectInformation => Elements.OfType<ProjectInfo>().FirstOrDefault();

        public ICollection<ElementId> Delete(ElementId id)
        {
            if (GetElement(id) == null) return new List<ElementId>();
            RemoveElement(id);
            return new List<ElementId> { id };
        }
    }

    public class DocumentSet
    {
        public DocumentSet(int size) { Size = size; }

        public int Size { get; }
    }

    public class ProjectInfo : Element
    {
    }

    public class FamilyInstance : Element
    {
    }

    public class Wall : Element
    {
    }

    public class Floor : Element
    {
    }

    public class Opening : Element
    {
    }

    public class WallFoundation : Element
    {
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    using Autodesk.Revit.DB;

    public partial class ControlledApplication
    {
        public AddInId ActiveAddInId { get; }

        public event EventHandler<DocumentCreatedEventArgs> DocumentCreated;
        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened;
        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;
        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;
        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        /// <summary>Raised by the host program once a model file is opened.</summary>
        public void RaiseDocumentOpened(Document document)
        {
            DocumentOpened?.Invoke(this, new DocumentOpenedEventArgs(document));
        }
    }
}

namespace Autodesk.Revit.DB.Events
{
    public enum UndoOperation { TransactionUndone, TransactionRedone, TransactionCommitted }

    public class DocumentCreatedEventArgs : EventArgs
    {
    }

    public class DocumentOpenedEventArgs : EventArgs
    {
        public DocumentOpenedEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public class DocumentClosingEventArgs : EventArgs
    {
        public DocumentClosingEventArgs(Document document) { Document = document; DocumentId = document.DocumentId; }
        public Document Document { get; }
        public int DocumentId { get; }
    }

    public class DocumentClosedEventArgs : EventArgs
    {
        public DocumentClosedEventArgs(int documentId) { DocumentId = documentId; }
        public int DocumentId { get; }
    }

    public class DocumentSavingEventArgs : EventArgs
    {
        public DocumentSavingEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public class DocumentSavingAsEventArgs : EventArgs
    {
        public DocumentSavingAsEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public class DocumentChangedEventArgs : EventArgs
    {
        private readonly Document document;
        public DocumentChangedEventArgs(Document document, UndoOperation operation) { this.document = document; Operation = operation; }
        public UndoOperation Operation { get; }
        public Document GetDocument() { return document; }
    }
}
