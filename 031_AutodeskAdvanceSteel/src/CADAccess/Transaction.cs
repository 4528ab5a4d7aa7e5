/*
 * Wraps a native transaction pointer in a disposable managed object. Both disposal paths end in
 * dispose(). Dispose() also suppresses finalization, so the runtime does not finalize the object
 * again after an explicit release.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ASObjectsAPI;

namespace Autodesk.AdvanceSteel.CADAccess
{
public partial class Transaction : IDisposable
{
    unsafe internal Transaction(ASObjectsAPI.Transaction* pTrans)
    {
        m_pTransaction = pTrans;
    }

     unsafe ASObjectsAPI.Transaction* m_pTransaction;


    private void Close()
    {
        dispose();
    }




            [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            Close();
        }
        else
        {
            // The finalizer-path branch calls dispose() directly instead of going through Close,
            // which reaches the same call.
            dispose();
        }
    }


    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

} // Transaction

} // namespace
