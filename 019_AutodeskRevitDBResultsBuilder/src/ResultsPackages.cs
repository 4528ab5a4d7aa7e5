/*
 * Gives ResultsPackage its read-side members and keeps a static registry that links each Revit
 * document to a Guid stored inside that document. Each package property calls LoadFromESStorage
 * first when the package is NotLoaded. GetResultsStatus reads the status from a provider
 * descriptor or straight from the package's extensible-storage entity. RevitDocumentsManager
 * registers documents on demand and subscribes to their closing, saving and save-as events. On
 * save it writes the Guid into a DataStorage entity when the save flags allow it, and on
 * registration it reads a stored Guid back so the document keeps it. RevitDocumentIdCollection
 * handles lookups by document, closing id or Guid string.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    // **********************************************************
    // ResultsPackage
    // **********************************************************
    public partial class ResultsPackage
    {
        /// <summary>
        /// Pairs a minimum and a maximum coefficient; the constructor stores them as given without
        /// ordering them.
        /// </summary>
        internal struct EnvelopeCoefficients
        {
            public double min;
            public double max;
            public EnvelopeCoefficients(double min, double max)
            {
                this.min = min;
                this.max = max;
            }
        }
        /// <summary>
        /// In this file, NotLoaded makes the property getters call LoadFromESStorage, and Provided
        /// makes GetResultsStatus answer from the provider descriptor instead of from storage.
        /// </summary>
        private enum State
        {
            Unknown,
            New,
            NotLoaded,
            Loaded,
            Provided
        }

        internal enum ValuesMode
        {
            Unknown,
            Fences,
            Zero
        }
        /// <summary>
        /// Every getter below calls LoadFromESStorage when the state is NotLoaded and otherwise
        /// returns its field as it stands. The attribute hides these properties from the debugger's
        /// variable windows, so inspecting a package there does not trigger that load as a side
        /// effect.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ReadOnlyCollection<ElementId> ElementIds
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                // Each read returns a new read-only wrapper over the live list. Callers cannot
                // change it, but later changes the package makes to the list show through it.
                return new ReadOnlyCollection<ElementId>(elements);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ReadOnlyCollection<ElementId> LoadCaseIds
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return new ReadOnlyCollection<ElementId>(loads);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ElementId Phase
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return (phaseId);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public DateTimeOffset CreationTime
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return (creationTime);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string VendorId
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return vendorId;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string VendorDescription
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return vendorDescription;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string ModelName
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return modelName;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string ModelInfo
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return modelInfo;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string AnalysisInfo
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return analysisInfo;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string ProviderName
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return providerName;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string AnalysisName
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return analysisName;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string Description
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return description;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public System.Guid ModelId
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return modelId;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ElementId DesignOption
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return designOptionId;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string Name
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return name;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public System.Guid GUID
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return guid;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ReadOnlyCollection<MeasurementDescription> Measurements
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return new ReadOnlyCollection<MeasurementDescription>(measurements);
            }
        }
        public SurfaceReducedResults GetReducedSurfaceResults(ElementId elementId, ElementId loadCaseId)
        {
            SurfaceReducedResults result = new SurfaceReducedResults();
            return result;
        }

        public StoreyResults GetStoreyResults(ElementId levelId, ElementId loadCaseId)
        {
            StoreyResults result = new StoreyResults();
            return result;
        }

        /// <summary>
        /// Does not go through LoadFromESStorage. A provided package answers from its descriptor,
        /// and any other package reads the status field from its storage element on every call. An
        /// invalid storage id, a deleted element, an old schema or an invalid entity each leave the
        /// result at Unknown.
        /// </summary>
        public ResultsStatus GetResultsStatus()
        {
            ResultsStatus resultsStatus = ResultsStatus.Unknown;
            if (state == State.Provided)
            {
                if (providerDescriptor != null) return providerDescriptor.ResultsStatus;
                return resultsStatus;
            }
            else
            {
                if (dataStorageId != ElementId.InvalidElementId)
                {
                    Element elementA = resultsAccess.doc.GetElement(dataStorageId);
                    if (elementA != null)
                    {
                        Schema schema = BuildAnalysisSchema();
                        int schemaVersion = ResultsAccess.ParseExtensibleStorageVersion(schema);
                        // The status field is read only from schema version 5 onwards; for
                        // example, a package stored with schema version 4 reports Unknown.
                        if (schemaVersion >= 5)
                        {
                            Entity entity = elementA.GetEntity(schema);
                            if (entity.IsValid())
                            {
                                // The status is stored as an int and cast back to the enum.
                                resultsStatus = (ResultsStatus)entity.Get<int>(fieldNameResultsStatus);
                            }
                        }
                    }
                }
                return resultsStatus;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ResultsPackageTypes ResultsPackageType
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return resultsPackageTypes;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public long PackageSize
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return packageSize;
            }
        }
    }

    /// <summary>
    /// Holds one registry entry: the document, the closing id recorded from its DocumentClosing
    /// event, the Guid it is known by, whether that Guid was read from the document's storage
    /// (IsLoaded), and the per-document save permission (CanSaveId).
    /// </summary>
    internal class RevitDocumentId
    {
        public Document Document
        {
            get;
            set;
        }

        public int ClosingId
        {
            get;
            set;
        }

        public System.Guid Guid
        {
            get;
            set;
        }

        public bool IsLoaded
        {
            get;
            set;
        }

        public bool CanSaveId
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Lookups scan the entries in list order and return the first match; the document overloads
    /// skip entries whose Document is null. The string overloads compare against Guid.ToString(),
    /// which gives the lowercase hyphenated form without braces, so a braced or uppercase string
    /// finds nothing.
    /// </summary>
    internal class RevitDocumentIdCollection: List<RevitDocumentId>
    {
        public RevitDocumentId GetDocumentId(Document document)
        {
            foreach (RevitDocumentId id in this)
                if (id.Document != null && id.Document.Equals(document))
                    return id;
            return null;
        }

        public RevitDocumentId GetDocumentId(int closingId)
        {
            foreach (RevitDocumentId id in this)
                if (id.ClosingId == closingId)
                    return id;
            return null;
        }

        /// <summary>
        /// The match is found first and removed after the loop, because removing from a List while
        /// a foreach is enumerating it throws. The result tells whether an entry was removed.
        /// </summary>
        public bool RemoveDocumentId(Document document)
        {
            RevitDocumentId id = null;
            foreach (RevitDocumentId item in this)
            {
                if (item.Document != null && item.Document.Equals(document))
                {
                    id = item;
                    break;
                }
            }

            if(id != null)
            {
                Remove(id);
                return true;
            }

            return false;
        }

        public bool RemoveDocumentId(int closingId)
        {
            RevitDocumentId id = null;
            foreach (RevitDocumentId item in this)
            {
                if (item.ClosingId == closingId)
                {
                    id = item;
                    break;
                }
            }

            if (id != null)
            {
                Remove(id);
                return true;
            }

            return false;
        }

        public bool RemoveDocumentId(string uniqueId)
        {
            RevitDocumentId id = null;
            foreach (RevitDocumentId item in this)
            {
                if (item.Guid.ToString() == uniqueId)
                {
                    id = item;
                    break;
                }
            }

            if (id != null)
            {
                Remove(id);
                return true;
            }

            return false;
        }

        public bool ContainsDocumentId(Document document)
        {
            foreach (RevitDocumentId id in this)
                if (id.Document != null && id.Document.Equals(document))
                    return true;
            return false;
        }

        public bool ContainsDocumentId(int closingId)
        {
            foreach (RevitDocumentId id in this)
                if (id.ClosingId == closingId)
                    return true;
            return false;
        }

        public Document GetDocument(string uniqueId)
        {
            foreach (RevitDocumentId id in this)
                if (id.Guid.ToString() == uniqueId)
                    return id.Document;
            return null;
        }
    }
    internal class RevitDocumentsManagerSaveAsArgs: EventArgs
    {
        public System.Guid Guid {get; set;}
    }
    internal static class RevitDocumentsManager
    {
        /// <summary>
        /// Raised by the save-as handler with a null sender and the Guid the document had before it
        /// was re-registered.
        /// </summary>
        public static event EventHandler<RevitDocumentsManagerSaveAsArgs> DocumentSavingAs;

        /// <summary>
        /// Entries for registered documents, shared by all static methods and held until an
        /// UnRegisterDocument overload removes them.
        /// </summary>
        private static RevitDocumentIdCollection documents = new RevitDocumentIdCollection();
        /// <summary>
        /// Serializes the save-as handler, so one save-as's unregister and register steps on the
        /// shared list do not interleave with another's.
        /// </summary>
        private static object lockerSaveAs = new object();
        /// <summary>
        /// Returns the existing entry if the document is already listed. Otherwise it makes a new
        /// entry with a random Guid, which LoadDocumentId replaces when the document already stores
        /// one.
        /// </summary>
        public static RevitDocumentId RegisterDocument(Document document)
        {
            if (documents.ContainsDocumentId(document))
                return documents.GetDocumentId(document);
            else
            {
                RevitDocumentId id = new RevitDocumentId();
                id.Document = document;
                id.Guid = System.Guid.NewGuid();
                LoadDocumentId(id);

                // Handlers are removed before being added, so no event gets the same handler
                // twice. This holds even when a document is registered again after an
                // UnRegisterDocument overload that left its subscriptions in place.
                document.DocumentClosing -= new EventHandler<DocumentClosingEventArgs>(document_DocumentClosing);
                document.DocumentSaving -= new EventHandler<DocumentSavingEventArgs>(document_DocumentSaving);
                document.DocumentSavingAs -= new EventHandler<DocumentSavingAsEventArgs>(document_DocumentSavingAs);

                document.DocumentClosing += new EventHandler<DocumentClosingEventArgs>(document_DocumentClosing);
                document.DocumentSaving += new EventHandler<DocumentSavingEventArgs>(document_DocumentSaving);
                document.DocumentSavingAs += new EventHandler<DocumentSavingAsEventArgs>(document_DocumentSavingAs);

                documents.Add(id);

                return id;
            }
        }

        static void document_DocumentSavingAs(object sender, DocumentSavingAsEventArgs e)
        {
            lock (lockerSaveAs)
            {
                // Listeners are notified first, while the entry still holds the Guid from before
                // the save-as; the entry is then removed by its Guid string and the document is
                // registered again.
                RevitDocumentId id = documents.GetDocumentId(e.Document);
                if (id != null)
                {
                    // fire saveas internal event
                    if (DocumentSavingAs != null)
                        DocumentSavingAs(null, new RevitDocumentsManagerSaveAsArgs() { Guid = id.Guid});

                    // After this re-registration, id is no longer in the list, so the new entry
                    // keeps the save flag and its Guid is the one written.
                    UnRegisterDocument(id.Guid.ToString());
                    // This builds a new entry whose Guid is fresh unless LoadDocumentId finds one
                    // in the document. If it does, IsLoaded is true and SaveDocumentId writes
                    // nothing.
                    RevitDocumentId newId = RegisterDocument(id.Document);
                    newId.CanSaveId = id.CanSaveId;
                    SaveDocumentId(newId);
                }

            }
        }

        /// <summary>
        /// Runs on every save of a registered document; whether anything is written is decided
        /// inside SaveDocumentId.
        /// </summary>
        static void document_DocumentSaving(object sender, DocumentSavingEventArgs e)
        {
            RevitDocumentId id = documents.GetDocumentId(e.Document);
            if (id != null)
                SaveDocumentId(id);
        }

        /// <summary>
        /// Records the DocumentId from the closing event, so the closingId overloads can later find
        /// or remove this entry by that number.
        /// </summary>
        static void document_DocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            RevitDocumentId id = documents.GetDocumentId(e.Document);
            if (id != null)
                id.ClosingId = e.DocumentId;
        }

        /// <summary>
        /// A global switch that starts as false; SaveDocumentId writes only when both this and the
        /// entry's CanSaveId are true.
        /// </summary>
        private static bool enableSave = false;
        /// <summary>
        /// Removes the entry and also detaches all three handlers; the int and string overloads
        /// only remove the entry and leave the handlers subscribed.
        /// </summary>
        public static void UnRegisterDocument(Document document)
        {
            documents.RemoveDocumentId(document);
            document.DocumentClosing -= new EventHandler<DocumentClosingEventArgs>(document_DocumentClosing);
            document.DocumentSaving -= new EventHandler<DocumentSavingEventArgs>(document_DocumentSaving);
            document.DocumentSavingAs -= new EventHandler<DocumentSavingAsEventArgs>(document_DocumentSavingAs);
        }

        public static void UnRegisterDocument(int closingId)
        {
            documents.RemoveDocumentId(closingId);
        }

        public static void UnRegisterDocument(string uniqueId)
        {
            documents.RemoveDocumentId(uniqueId);
        }

        /// <summary>
        /// Registers the document on first request, so asking for its Guid also subscribes to its
        /// events and may read a stored Guid; GetDocumentGuidAsString does the same and returns the
        /// Guid.ToString() form.
        /// </summary>
        public static System.Guid GetDocumentGuid(Document document)
        {
            RevitDocumentId id = documents.GetDocumentId(document);
            if (id != null)
                return id.Guid;
            else
            {
                id = RegisterDocument(document);
                return id.Guid;
            }
        }

        public static string GetDocumentGuidAsString(Document document)
        {
            RevitDocumentId id = documents.GetDocumentId(document);
            if (id != null)
                return id.Guid.ToString();
            else
            {
                id = RegisterDocument(document);
                return id.Guid.ToString();
            }
        }

        public static bool ContainsDocument(Document document)
        {
            RevitDocumentId id = documents.GetDocumentId(document);
            if (id != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Does not register anything: an unknown closing id gives default(Guid) here and null from
        /// the string overload below.
        /// </summary>
        public static System.Guid GetDocumentGuid(int closingId)
        {
            RevitDocumentId id = documents.GetDocumentId(closingId);
            if (id != null)
                return id.Guid;
            else
                return new System.Guid();
        }

        public static string GetDocumentGuidAsString(int closingId)
        {
            RevitDocumentId id = documents.GetDocumentId(closingId);
            if (id != null)
                return id.Guid.ToString();
            else
                return null;
        }

        public static Document GetDocument(string uniqueId)
        {
            return documents.GetDocument(uniqueId);
        }

        /// <summary>
        /// Sets the flag only on a document that is already registered; an unregistered document is
        /// ignored rather than registered. For example, EnableSave(true) together with
        /// EnableSave(doc, true) lets the next save of doc write its Guid, provided that Guid was
        /// not read from storage.
        /// </summary>
        public static void EnableSave(Document document, bool enable)
        {
            RevitDocumentId id = documents.GetDocumentId(document);
            if (id != null)
                id.CanSaveId = enable;
        }

        public static void EnableSave(bool enable)
        {
            enableSave = enable;
        }


        /// <summary>
        /// The schema GUID, and the name of the schema's single string field that holds the
        /// document Guid.
        /// </summary>
        private static readonly string DocumentIdGuid = "{62C7A40C-09F4-4DB7-AF74-C0DF34C27B8E}";
        private static readonly string DocumentGuid = "DocumentGuid";

        /// <summary>
        /// Schema.Lookup returns null when no schema with this GUID exists yet, so the builder runs
        /// only the first time in a session and the registered schema is reused after that.
        /// </summary>
        private static Schema BuildSchema()
        {
            System.Guid guid = new System.Guid(DocumentIdGuid);
            Schema sc = Schema.Lookup(guid);
            if (sc == null)
            {
                SchemaBuilder builder = new SchemaBuilder(guid);
                ResultsAccess.CommonSchemaBuilderInitialization(builder, ResultsAccess.StorageVersionType.NoVersion);
                builder.SetSchemaName("ResultsAccessRevitDocumentId");
                builder.AddSimpleField(DocumentGuid, typeof(System.String));
                sc = builder.Finish();
            }
            return sc;
        }

        /// <summary>
        /// Returns the first element that carries an entity of the given schema, in collector
        /// order. When create is true and nothing matches, it makes a new DataStorage element,
        /// which needs an open transaction, so callers asking for creation must be inside one.
        /// </summary>
        private static Element GetStorageElement(Document document, System.Guid guid, bool create = false)
        {
            FilteredElementCollector storefilter = new FilteredElementCollector(document);
            ExtensibleStorageFilter fStore = new ExtensibleStorageFilter(guid);
            Element result = null;
            IList<Element> elements = storefilter.WherePasses(fStore).ToElements();
            if (elements.Count > 0)
                result = elements[0];
            else if (create)
                result = DataStorage.Create(document);

            return result;
        }
        /// <summary>
        /// Writes only when the Guid was not read from storage, the entry allows saving and the
        /// global switch is on. The transaction starts before GetStorageElement because that call
        /// may create a DataStorage element. SetEntity replaces any entity of the same schema
        /// already on the element found.
        /// </summary>
        private static void SaveDocumentId(RevitDocumentId id)
        {
            if (!id.IsLoaded && id.CanSaveId && enableSave)
            {
                Schema schema = BuildSchema();
                Entity entity = new Entity(schema);
                entity.Set<string>(DocumentGuid, id.Guid.ToString());
                Transaction t = new Transaction(id.Document);
                t.SetName("ResultsAccessRevitDocumentId");
                t.Start();
                Element el = GetStorageElement(id.Document, schema.GUID, true);
                el.SetEntity(entity);
                t.Commit();
            }
        }

        /// <summary>
        /// Keeps the random Guid when the document has no storage element for the schema or the
        /// entity is not valid. Otherwise it replaces the Guid with the stored one and sets
        /// IsLoaded, which later stops SaveDocumentId from writing. new Guid(string) throws a
        /// FormatException if the stored text is not a Guid.
        /// </summary>
        private static void LoadDocumentId(RevitDocumentId id)
        {
            Schema schema = BuildSchema();
            Element storedElement = GetStorageElement(id.Document, schema.GUID);
            if (storedElement == null)
                return;
            Autodesk.Revit.DB.ExtensibleStorage.Entity entity = storedElement.GetEntity(schema);
            if (entity != null && entity.IsValid())
            {
                id.Guid = new System.Guid(entity.Get<string>(DocumentGuid));
                id.IsLoaded = true;
            }
        }
    }
}
