using System;
using Autodesk.AdvanceSteel.Modelling;


using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.DerivedDocuments
{
    /// <summary>
    /// Holds a raw native derived-document pointer, which can be swapped through SetNative.
    /// </summary>
    public class DerivedDocument : IDisposable
    {
        /// <summary>
        /// Zero when built through the private constructor.
        /// </summary>
        unsafe private AstDerivedDocument* m_pNative;

        unsafe public DerivedDocument(AstDerivedDocument* pNative) 
        {  m_pNative = pNative; }

        unsafe private DerivedDocument()
        {  m_pNative = (AstDerivedDocument*)0; }

        /// <summary>
        /// kAll covers all document kinds. kAllSub plays the same role for eDocSubType.
        /// </summary>
        public enum eDocType
        {
            kDetail, kBOM, kNC, kAll
        }

        public enum eDocSubType
        {
            kDStV, kDSTVExtension, kOtherNC, kNone, kAllSub
        }


        //this is here to implement the functionality of the
        //destructor, kept for our internal use only
        unsafe private void destroyManagedMembers()
        { }

        unsafe private void releaseUnManagedMembers()
        {
        }

        /// <summary>
        /// Replaces the pointer without releasing the previous one. The caller keeps ownership of
        /// both.
        /// </summary>
        unsafe public void SetNative(AstDerivedDocument* pNative)
        {
            m_pNative = pNative;
        }

        /// <summary>
        /// Returns the pointer as stored; it may be zero.
        /// </summary>
        unsafe public AstDerivedDocument* GetNative()
        {
            return m_pNative;
        }

        ///Dispose support
        [HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool isManual)
        {
        }

        ///Called explicitly. Must be called for st static method Dll unload
        public void Dispose()
        {
            // SuppressFinalize keeps the finalizer from calling Dispose again.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
