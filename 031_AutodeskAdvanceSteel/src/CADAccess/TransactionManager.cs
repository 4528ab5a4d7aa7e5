/*
 * Starts native transactions for a document and holds six static multicast delegates, one for each
 * transaction phase: about to start, started, about to end, ended, about to cancel and canceled.
 * Callers subscribe through the public events, whose add and remove accessors are synchronized.
 * The protected raise_ methods and the internal methods such as TransactionStarted read the same
 * static fields and invoke them with the given OpenDatabase. Because the fields are static,
 * handlers are shared across all documents and stay referenced until removed.
 */
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DocumentManagement;

using System.Runtime;
using System.Runtime.CompilerServices;

namespace Autodesk.AdvanceSteel.CADAccess
{
    public class TransactionManager
    {
        /// <summary>
        /// Handler signature shared by all six phases; each handler receives the OpenDatabase
        /// passed to the raising method.
        /// </summary>
        public delegate void TransactionStateEvent(OpenDatabase db);

        //Transaction managing events
        private static TransactionStateEvent s_transactionAboutToStart;
        private static TransactionStateEvent s_transactionStarted;
        private static TransactionStateEvent s_transactionAboutToEnd;
        private static TransactionStateEvent s_transactionEnded;
        private static TransactionStateEvent s_transactionAboutToCancel;
        private static TransactionStateEvent s_transactionCanceled;

        /// <summary>
        /// Passes the document's native pointer, or a null pointer when doc is null, to the native
        /// start call, and wraps the result in a new Transaction. bReadOnly goes through unchanged.
        /// </summary>
        unsafe public static Transaction StartTransaction(DocumentManagement.Document doc, bool bReadOnly)
        {
            if (null != doc)
            {
                return new Transaction(ASObjectsAPI.Module1.euh(doc.Native, bReadOnly));
            }
            else
            {
                return new Transaction(ASObjectsAPI.Module1.euh((ASObjectsAPI.Document*)0, bReadOnly));
            }
        }

        /// <summary>
        /// Matches the two-argument overload with bReadOnly false, so StartTransaction(doc) equals
        /// StartTransaction(doc, false).
        /// </summary>
        unsafe public static Transaction StartTransaction(DocumentManagement.Document doc)
        {
            if (null != doc)
            {
                return new Transaction(ASObjectsAPI.Module1.euh(doc.Native, false));
            }
            else
            {
                return new Transaction(ASObjectsAPI.Module1.euh((ASObjectsAPI.Document*)0, false));
            }
        }

        ///! \overload
        unsafe public static Transaction StartTransaction()
        {
            // Equivalent to StartTransaction(null): it passes a null document pointer and asks for
            // a writable transaction.
            return new Transaction(ASObjectsAPI.Module1.euh((ASObjectsAPI.Document*)0, false));
        }

        unsafe public static bool isDuringXRefEdit()
        {
            // The native integer becomes a bool, with any nonzero value meaning true.
            return 0 != ASObjectsAPI.Module1.ffm();
        }

        ///Events raising
        public static event TransactionStateEvent TransactionAboutToStartEvent
        {
            // Synchronized on a static accessor locks on the TransactionManager type. Concurrent
            // add or remove calls therefore cannot lose a handler while the delegate field is
            // recombined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { s_transactionAboutToStart += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { s_transactionAboutToStart -= value; }
        }

        [SpecialName]
        protected static void raise_TransactionAboutToStartEvent(OpenDatabase value0)
        {
            // The delegate is copied to a local before the null check. A handler removed on
            // another thread between the check and the call then cannot cause a
            // NullReferenceException, and because delegates are immutable, the copy keeps the
            // subscriber list as it was read.
            TransactionStateEvent handler = s_transactionAboutToStart;
            if (handler != null)
                handler(value0);
        }

        public static event TransactionStateEvent TransactionStartedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { s_transactionStarted += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { s_transactionStarted -= value; }
        }

        [SpecialName]
        protected static void raise_TransactionStartedEvent(OpenDatabase value0)
        {
            // Same copy-then-invoke step as raise_TransactionAboutToStartEvent, applied to the
            // started phase.
            TransactionStateEvent handler = s_transactionStarted;
            if (handler != null)
                handler(value0);
        }

        public static event TransactionStateEvent TransactionAboutToEndEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { s_transactionAboutToEnd += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { s_transactionAboutToEnd -= value; }
        }

        [SpecialName]
        protected static void raise_TransactionAboutToEndEvent(OpenDatabase value0)
        {
            TransactionStateEvent handler = s_transactionAboutToEnd;
            if (handler != null)
                handler(value0);
        }

        public static event TransactionStateEvent TransactionEndedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { s_transactionEnded += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { s_transactionEnded -= value; }
        }

        [SpecialName]
        protected static void raise_TransactionEndedEvent(OpenDatabase value0)
        {
            TransactionStateEvent handler = s_transactionEnded;
            if (handler != null)
                handler(value0);
        }

        public static event TransactionStateEvent TransactionAboutToCancelEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { s_transactionAboutToCancel += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { s_transactionAboutToCancel -= value; }
        }

        [SpecialName]
        protected static void raise_TransactionAboutToCancelEvent(OpenDatabase value0)
        {
            TransactionStateEvent handler = s_transactionAboutToCancel;
            if (handler != null)
                handler(value0);
        }

        public static event TransactionStateEvent TransactionCanceledEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { s_transactionCanceled += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { s_transactionCanceled -= value; }
        }

        [SpecialName]
        protected static void raise_TransactionCanceledEvent(OpenDatabase value0)
        {
            TransactionStateEvent handler = s_transactionCanceled;
            if (handler != null)
                handler(value0);
        }

        ///Raise events
        internal static void TransactionAboutToStart(OpenDatabase db)
        {
            // The internal raisers read the same static fields as the raise_ methods. A handler
            // added through TransactionAboutToStartEvent therefore runs whichever method raises
            // it.
            TransactionStateEvent handler = s_transactionAboutToStart;
            // Handlers run in subscription order on the caller's thread. If one throws, the later
            // ones do not run and the exception reaches the caller.
            if (handler != null) handler(db);
        }

        internal static void TransactionStarted(OpenDatabase db)
        {
            TransactionStateEvent handler = s_transactionStarted;
            if (handler != null) handler(db);
        }

        internal static void TransactionAboutToEnd(OpenDatabase db)
        {
            TransactionStateEvent handler = s_transactionAboutToEnd;
            if (handler != null) handler(db);
        }

        internal static void TransactionEnded(OpenDatabase db)
        {
            TransactionStateEvent handler = s_transactionEnded;
            if (handler != null) handler(db);
        }

        internal static void TransactionAboutToCancel(OpenDatabase db)
        {
            TransactionStateEvent handler = s_transactionAboutToCancel;
            if (handler != null) handler(db);
        }

        internal static void TransactionCanceled(OpenDatabase db)
        {
            TransactionStateEvent handler = s_transactionCanceled;
            if (handler != null) handler(db);
        }    
    
    }
}
