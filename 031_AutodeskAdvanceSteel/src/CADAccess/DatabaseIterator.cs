using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;


namespace Autodesk.AdvanceSteel.CADAccess
{
/// <summary>
/// This class describes the Database Iterator class .
/// </summary>
public partial class DatabaseIterator : IDisposable
{
    /// <summary>
    /// Owns the native iterator. Dispose and the finalizer both release it.
    /// </summary>
    unsafe public DatabaseIterator(ASObjectsAPI.DatabaseIterator* pNative)
    {
        m_pNative = pNative;
    }
    unsafe ASObjectsAPI.DatabaseIterator* m_pNative; 

    private void Close()
    {
        dispose();
    }


    /// <summary>
    /// Return the next filer object in the database. his method also will iterate throw subentities of current objects.
    /// </summary>
    /// <returns>FilerObject. If not found returns null.</returns>
        unsafe public FilerObject Next {get { FilerObject rv = FilerObject.GetFilerObject(next(m_pNative)); GC.KeepAlive(this); return rv;} }



    /// <summary>
    /// Retrieves the number of objects to be iterated.
    /// </summary>
    /// <returns>Number of objects.</returns>
        unsafe public int NumberOfObjects {get { int rv = numberOfObjects(m_pNative); GC.KeepAlive(this); return rv;} }



    /// <summary> Sets a new inner instance.
    /// </summary>
    /// <param name = "pNative">native pointer to set</param> 

    unsafe public void SetNative(ASObjectsAPI.DatabaseIterator* pNative)
    {
        // Replaces the pointer without releasing the previous iterator.
        m_pNative = pNative;
    }



    /// <summary> Returns the inner native pointer.
    /// </summary> 

    unsafe public ASObjectsAPI.DatabaseIterator* GetNative()
    {
        return m_pNative;
    }



            /// <summary>
            /// Both the disposing path and the finalizer path run Close, so native cleanup happens
            /// either way.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            Close();
        } 
        else
        {
            Close(); 
        }
    }


    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

} // DatabaseIterator


} // namespace
