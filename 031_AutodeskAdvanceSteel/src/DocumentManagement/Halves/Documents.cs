using System;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    /// <summary>
    /// The other half of Document: its current database and the release of its native document.
    /// </summary>
    public partial class Document
    {
        unsafe public OpenDatabase CurrentDatabase
        {
            get
            {
                OpenDatabase db = m_pDocument != null ? new OpenDatabase(NativeMethods.GetDocumentDatabase(m_pDocument)) : null;
                GC.KeepAlive(this);
                return db;
            }
            // The open database becomes the one the document works on.
            set
            {
                if (m_pDocument != null && value != null)
                    NativeMethods.SetDocumentDrawing(m_pDocument, NativeMethods.GetDatabaseInternal(NativeMethods.GetDatabaseProxy(value.Native)));
                GC.KeepAlive(this);
            }
        }

        unsafe private void releaseUnManagedMembers()
        {
            if (m_pDocument != null)
            {
                NativeMethods.ReleaseObject(m_pDocument);
                m_pDocument = (ASObjectsAPI.Document*)0;
            }
        }
    }

    /// <summary>
    /// The other half of DocumentAccess: its changes thrown away when it ends without committing them.
    /// </summary>
    public partial class DocumentAccess
    {
        /// <summary>
        /// Aborts the access's transaction, once.
        /// </summary>
        public void DiscardAllChanges()
        {
            if (_trans != null)
            {
                _trans.Abort();
                _trans.Dispose();
                _trans = null;
            }
        }
    }

    /// <summary>
    /// The other half of OpenDatabase: the drawing's file name, its DWG database, ids by handle, and the release of
    /// the native database reference.
    /// </summary>
    public partial class OpenDatabase
    {
        unsafe public string getFileName()
        {
            string name = m_pDb != null ? NativeMethods.GetDatabaseFileName(m_pDb) : "";
            GC.KeepAlive(this);
            return name;
        }

        /// <summary>
        /// The DWG database that 020 saves and reads; null without a native database.
        /// </summary>
        unsafe public Database CADDatabase
        {
            get
            {
                Database db = m_pDb != null ? new Database(NativeMethods.GetDatabaseInternal(NativeMethods.GetDatabaseProxy(m_pDb))) : null;
                GC.KeepAlive(this);
                return db;
            }
        }

        /// <summary>
        /// The id of the object with the given handle (hexadecimal) in this drawing; null when there is none.
        /// </summary>
        unsafe public ObjectId getFilerObjectIdFromHandle(string handle)
        {
            long value;
            ObjectId id = null;
            if (m_pDb != null && long.TryParse(handle, System.Globalization.NumberStyles.HexNumber, null, out value) && NativeMethods.HasObject(m_pDb, value))
                id = FilerObject.IdOf(value);
            GC.KeepAlive(this);
            return id;
        }

        unsafe private void FinalizeNative()
        {
            if (m_pDb != null)
            {
                NativeMethods.ReleaseObject(m_pDb);
                m_pDb = null;
            }
        }
    }
}
