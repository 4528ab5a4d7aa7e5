using System;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADAccess;

using System.Runtime.ExceptionServices;

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public partial class DocumentAccess : IDisposable
    {
        /// <summary>
        /// Previous working database, restored on release when non-null.
        /// </summary>
        unsafe private AcDbDatabase* _pOldDb;
        private Transaction _trans;
        private Document _doc;
        private Document _oldDoc;
        private bool _bPropagateChanges;

        /// <summary>
        /// Starts a transaction on the current document and locks it. Release undoes both, so keep
        /// every instance in a using block.
        /// </summary>
        public unsafe DocumentAccess()
        {
            _trans = null;
            _doc = null;
            _bPropagateChanges = true;
            _pOldDb = (AcDbDatabase*)0;
            _oldDoc = null;

            // The transaction starts before the document is locked; the release path works on
            // both.
            _trans = TransactionManager.StartTransaction();
            DocumentManager.LockCurrentDocument();
        }

        ///this is here to implement the functionality of the
        ///destructor, kept for our internal use only
        private void destroyManagedMembers()
        {
            releaseUnManagedMembers();
        }

        /// <summary>
        /// Order matters: changes are discarded before the unlock, and the previous document and
        /// database are restored only after that.
        /// </summary>
        private unsafe void releaseUnManagedMembers()
        {
            DiscardAllChanges();
            DocumentManager.UnlockDocument(_doc);

            if (_oldDoc != null)
            {
                DocumentManager.SetCurrentDocument(_oldDoc);
            }

            if (_pOldDb != null)
            {
                Module1.dnr(Module1.acdbHostApplicationServices(), _pOldDb);
            }
            // Keeps this object alive until the native database call has returned.
            GC.KeepAlive(this);
        }

        ///Dispose support
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool isManual)
        {
            // Both paths do the same release, because it touches only document state and native
            // calls.
            if (isManual)
            {
                releaseUnManagedMembers();
            }
            else
            {
                ///Called from GC. Can't reclaim the managed memory, since it might be already
                /// Reclaimed. Only dispose internally manager resources
                releaseUnManagedMembers();
            }
        }

        ///Called explicitly. Must be called for st managed dll unload
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
