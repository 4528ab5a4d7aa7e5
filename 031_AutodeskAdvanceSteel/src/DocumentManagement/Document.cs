using System;
using Autodesk.AdvanceSteel.CADLink.Database;

using System.Runtime.ExceptionServices;

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public partial class Document : IDisposable
    {
        /// <summary>
        /// Native document pointer. It is zero until setDocument is called.
        /// </summary>
        unsafe private ASObjectsAPI.Document* m_pDocument;

        unsafe public Document()
        { m_pDocument = (ASObjectsAPI.Document*)0; }

        //this is here to implement the functionality of the
        //destructor, kept for our internal use only
        unsafe private void destroyManagedMembers()
        {
            releaseUnManagedMembers();
        }

        /// <summary>
        /// Reinterprets a 64-bit integer as a native document pointer. The value must come from a
        /// real native document.
        /// </summary>
        unsafe public void setDocument(long doc)
        {
            m_pDocument = (ASObjectsAPI.Document*)doc;
        }

        unsafe public void setDocument(ASObjectsAPI.Document* doc)
        {
            m_pDocument = doc;
        }

        /// <summary>
        /// Two documents count as equal when their current databases have the same file name, even
        /// if they wrap different native pointers.
        /// </summary>
        unsafe public virtual bool Equals(Document doc)
        {

            if (System.Object.ReferenceEquals(doc, null))
            {
                return false;
            }

            // Both documents must have a current database, because their file names are read
            // without a null check.
            return (CurrentDatabase.getFileName().Equals(doc.CurrentDatabase.getFileName()));
        }

        public static bool operator !=(Document doc1, Document doc2)
        {
            return !(doc1 == doc2);
        }

        /// <summary>
        /// Reference identity short-circuits, so two nulls compare equal. A null on the left
        /// against a non-null is false, and otherwise the file names decide.
        /// </summary>
        public static bool operator ==(Document doc1, Document doc2)
        {
            if (System.Object.ReferenceEquals(doc1, doc2))
            {
                return true;
            }

            ///This is the true check since memberships of a Document1 object are optional
            ///so we can't make a plain comparison by internal data
            if (ReferenceEquals(doc1, null))
            {
                return false;
            }

            return (doc1.Equals(doc2));

        }

        /// <summary>
        /// Opens a writable transaction, reads the id between the two native calls on m_pDocument,
        /// then closes the transaction with events enabled. Keep this bracketing order.
        /// </summary>
        unsafe public long getBuildingManagerObjectIdAsOldId()
        {
            var trans = ASObjectsAPI.Module1.euh(m_pDocument, false/*bReadOnly*/);
            ASObjectsAPI.Module1.eug(m_pDocument);
            long result = ASObjectsAPI.Module1.euf(m_pDocument);
            ASObjectsAPI.Module1.eue(m_pDocument);
            // Passing true here raises the transaction events for this internal read as well.
            ASObjectsAPI.Module1.eby(trans, true/*bEvents*/);
            GC.KeepAlive(this);
            return result;
        }

        unsafe public ASObjectsAPI.Document* Native
        {
            get { return m_pDocument; }
        }

        ///Dispose support
        [HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool isManual)
        {
            // Both paths end in releaseUnManagedMembers; only the route through
            // destroyManagedMembers differs.
            if (isManual)
            {
                ///Client wants to dispose explicitly
                /// Reclaim the managed memory

                destroyManagedMembers();
            }
            else
            {
                ///Called from GC. Can't reclaim the managed memory, since it might be already
                /// Reclaimed. Only dispose internally manager resources

                releaseUnManagedMembers();
            }
        }

        ///Called explicitly. Must be called for st static method Dll unload
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
