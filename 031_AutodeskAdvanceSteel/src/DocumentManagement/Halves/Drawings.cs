using System;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    /// <summary>
    /// The other half of Document, as part 018 calls it: the DWG databases a document holds and the one it works on.
    /// </summary>
    public partial class Document
    {
        /// <summary>
        /// The document's working DWG database; setting it makes another database the one the document works on.
        /// </summary>
        unsafe public Database CurrentCADDatabase
        {
            get
            {
                Database db = m_pDocument != null ? new Database(NativeMethods.GetDocumentDrawing(m_pDocument)) : null;
                GC.KeepAlive(this);
                return db;
            }
            set
            {
                if (m_pDocument != null && value != null)
                    NativeMethods.SetDocumentDrawing(m_pDocument, value.Native);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The document holds the database from now on (until it is destroyed).
        /// </summary>
        unsafe public void registerDatabase(Database db)
        {
            if (m_pDocument != null && db != null)
                NativeMethods.RegisterDocumentDrawing(m_pDocument, db.Native);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// The other half of DocumentManager, as part 018 calls it: the working DWG database and destroying a database.
    /// </summary>
    public partial class DocumentManager
    {
        /// <summary>
        /// The current document's working DWG database.
        /// </summary>
        public static unsafe Database GetCurrentDatabase()
        {
            Document doc = GetCurrentDocument();
            return doc != null ? doc.CurrentCADDatabase : null;
        }

        /// <summary>
        /// Destroys the database: no document holds it any more and its objects are gone.
        /// </summary>
        public static unsafe void DestroyDatabase(Database db)
        {
            if (db != null && db.Native != null)
                NativeMethods.DestroyDrawing(db.Native);
        }
    }

    /// <summary>
    /// The other half of DocumentAccess, as part 018 calls it: access to a given document, and keeping its changes.
    /// </summary>
    public partial class DocumentAccess
    {
        public DocumentAccess(Document doc)
            : this(doc, false, true)
        {
        }

        public DocumentAccess(Document doc, bool bReadOnly)
            : this(doc, bReadOnly, true)
        {
        }

        /// <summary>
        /// Makes the document current, starts a transaction on it and locks it. Release undoes all three, so keep
        /// every instance in a using block.
        /// </summary>
        public unsafe DocumentAccess(Document doc, bool bReadOnly, bool bPropagateChanges)
        {
            _doc = doc;
            _bPropagateChanges = bPropagateChanges;
            _pOldDb = (AcDbDatabase*)0;
            _oldDoc = DocumentManager.GetCurrentDocument();

            DocumentManager.SetCurrentDocument(doc);
            _trans = TransactionManager.StartTransaction(doc, bReadOnly);
            DocumentManager.LockDocument(doc);
        }

        /// <summary>
        /// Keeps the changes made in the access; its end then has nothing to discard.
        /// </summary>
        public void Commit()
        {
            if (_trans != null)
            {
                _trans.Commit();
                _trans.Dispose();
                _trans = null;
            }
        }
    }
}

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The other half of Document, as part 018 calls it: the databases open in it (its working one first).
    /// </summary>
    public partial class Document
    {
        unsafe public IEnumerable<OpenDatabase> Databases
        {
            get
            {
                List<OpenDatabase> dbs = m_pDocument != null
                    ? NativeMethods.GetDocumentDrawings(m_pDocument).Select(p => new OpenDatabase((ASObjectsAPI.OpenDatabase*)p)).ToList()
                    : new List<OpenDatabase>();
                System.GC.KeepAlive(this);
                return dbs;
            }
        }
    }

    /// <summary>
    /// The other half of DocumentManager, as part 018 calls it: the documents open in the host.
    /// </summary>
    public partial class DocumentManager
    {
        public static unsafe List<Document> GetAllDocuments()
        {
            var docs = new List<Document>();
            foreach (System.IntPtr p in NativeMethods.GetAllDocuments())
            {
                Document doc = new Document();
                doc.setDocument((ASObjectsAPI.Document*)p);
                docs.Add(doc);
            }
            return docs;
        }
    }
}
