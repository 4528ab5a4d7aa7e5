using System;
using System.Runtime.InteropServices;
using ASObjectsAPI;

namespace Autodesk.AdvanceSteel.DocumentManagement
{
/// <summary>
/// Static entry points for locking, unlocking, reading and switching the current drawing document.
/// Every method goes straight to the native layer and keeps no state of its own.
/// </summary>
public partial class DocumentManager
{

        /// <summary>
        /// Returns true when the native lock call reports a nonzero result. The value 0 passed here
        /// is the same argument LockDocument uses when it is given null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool LockCurrentDocument()
        {
            Boolean returnValue  = (ASLocker.Lock(0) != 0);
            return returnValue;
        }


    /// <summary>
    /// Unlock current document
    /// </summary>
    /// <returns>true for successful unlock, false otherwise.</returns>

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool UnlockCurrentDocument()
        {
            // Unlocks through the same native handle value, 0, that LockCurrentDocument locks
            // with. Pair each lock with an unlock on the same target.
            Boolean returnValue  = (ASLocker.Unlock(0) != 0);
            return returnValue;
        }


    /// <summary>
    /// Lock input document
    /// </summary>
    /// <param name = "doc">[IN] document to lock</param>

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool LockDocument(Document doc)
        {
            // A null document falls back to the same call as LockCurrentDocument, so
            // LockDocument(null) and LockCurrentDocument() behave the same.
            Boolean returnValue = (null != doc ? (ASLocker.Lock(doc.Native) != 0) : (ASLocker.Lock(0) != 0));
            return returnValue;
        }


    /// <summary>
    /// Unlock input document
    /// </summary>
    /// <param name = "doc">[IN] document to unlock</param>

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool UnlockDocument(Document doc)
        {
            // A null document falls back to the same call as UnlockCurrentDocument, which mirrors
            // the null rule in LockDocument.
            Boolean returnValue = (null != doc ? (ASLocker.Unlock(doc.Native) != 0) : (ASLocker.Unlock(0) != 0));
            return returnValue;
        }


        /// <summary>
        /// Returns null when the native layer reports no current document. Otherwise it returns a
        /// new wrapper on every call, so two calls give two distinct objects for the same document.
        /// </summary>
        public static unsafe Document GetCurrentDocument()
        {
            ASObjectsAPI.Document* pCadEnt = DotNetGlobal.GetCurrentDocument();
            if(pCadEnt == null)
                return null;
            
            // The wrapper is built empty and then bound with setDocument, which happens before the
            // wrapper leaves this method.
            Document doc = new Document();
            doc.setDocument(pCadEnt);
            return doc;
        }


    /// <summary>
    /// Set the current document
    /// </summary>
    /// <param name = "doc">[IN] document to be set</param>

        public static unsafe void SetCurrentDocument(Document doc)
        {
            // A null document is ignored, so the current document is left as it was and no error
            // is raised.
            if(doc == null)
                return;
            DotNetGlobal.SetCurrentDocument(doc.Native);
        }
}
}
