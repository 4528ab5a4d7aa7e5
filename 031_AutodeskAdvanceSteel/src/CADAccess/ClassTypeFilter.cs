using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ASObjectsAPI;

namespace Autodesk.AdvanceSteel.CADAccess
{
/// <summary> Interface to the Filer Object Type Filtering functions
/// </summary>
public interface IClassTypeFilter : IDisposable
{
    /// <summary>
    /// Clears the filter and starts from "accept every class". The lists appended afterwards then
    /// adjust that starting point.
    /// </summary>
    void AcceptAllFirst();

    /// <summary>
    /// Clears the filter and starts from "reject every class".
    /// </summary>
    void RejectAllFirst();

    void AppendAcceptedClass(FilerObject.eObjectType classType);

    void AppendRejectedClass(FilerObject.eObjectType classType);

    void AppendAcceptedBaseClass(FilerObject.eObjectType classType);

    void AppendRejectedBaseClass(FilerObject.eObjectType classType);

    void Reset();

    /// <summary>
    /// Returns the type that results from the current lists. Call it only after the lists are set
    /// up.
    /// </summary>
    FilerObject.eObjectType Filter(FilerObject.eObjectType classType);
}



/// <summary> Class Type Filter Utils.
/// </summary>

public partial class ClassTypeFilter : IClassTypeFilter
{
    /// <summary>
    /// Takes ownership of the native filter. Dispose releases it through dispose().
    /// </summary>
    public unsafe ClassTypeFilter(ASObjectsAPI.ClassTypeFilter* pNative)
    {
        m_pNative = pNative;
    }
    unsafe ASObjectsAPI.ClassTypeFilter* m_pNative; 

    private void Close()
    {
        dispose();
    }


    /// <summary> Resets the filter and accepts all IDB classes first. 
    /// </summary>

    public virtual unsafe void AcceptAllFirst()
    {
        // KeepAlive stops the finalizer from freeing the native filter while this native call is
        // still using the pointer.
        acceptAllFirst(m_pNative);
        GC.KeepAlive(this);
    }


    /// <summary> Resets the filter and rejects all IDB classes first. 
    /// </summary>

    public virtual unsafe void RejectAllFirst()
    {
        rejectAllFirst(m_pNative);
        GC.KeepAlive(this);
    }


    /// <summary> Add a IDB class to the accepted classes list. 
    /// </summary>
    /// <param name = "classType">An IDB object type to be added to the list</param>

    public virtual unsafe void AppendAcceptedClass(FilerObject.eObjectType classType)
    {
        // The managed enum is cast to the native enum by value, so both enums must keep the same
        // numeric values.
        appendAcceptedClass(m_pNative, (ASObjectsAPI.FilerObject.eObjectType)classType);
        GC.KeepAlive(this);
    }


    /// <summary> Add a IDB class to the rejected classes list. 
    /// </summary>
    /// <param name = "classType">An IDB object type to be added to the list</param>

    public virtual unsafe void AppendRejectedClass(FilerObject.eObjectType classType)
    {
        appendRejectedClass(m_pNative, (ASObjectsAPI.FilerObject.eObjectType)classType);
        GC.KeepAlive(this);
    }


    /// <summary> Add a IDB class to the accepted base classes list. 
    /// </summary>
    /// <param name = "classType">An IDB object type to be added to the list</param>

    public virtual unsafe void AppendAcceptedBaseClass(FilerObject.eObjectType classType)
    {
        appendAcceptedBaseClass(m_pNative, (ASObjectsAPI.FilerObject.eObjectType)classType);
        GC.KeepAlive(this);
    }


    /// <summary> Add a IDB class to the  rejected base classes list. 
    /// </summary>
    /// <param name = "classType">An IDB object type to be added to the list</param>

    public virtual unsafe void AppendRejectedBaseClass(FilerObject.eObjectType classType)
    {
        appendRejectedBaseClass(m_pNative, (ASObjectsAPI.FilerObject.eObjectType)classType);
        GC.KeepAlive(this);
    }


    /// <summary> Reset all lists. 
    /// </summary>

    public virtual unsafe void Reset()
    {
        reset(m_pNative);
        GC.KeepAlive(this);
    }


    /// <summary> Returns the type resulting from filtering the input type against the lists.
    /// </summary>
    /// <param name = "classType">An IDB object type to filter</param>

    public virtual unsafe FilerObject.eObjectType Filter(FilerObject.eObjectType classType)
    {
        // Casts the enum by value in both directions. A native type with no managed name comes
        // back as an unnamed enum value.
        ASObjectsAPI.FilerObject.eObjectType rv = filter(m_pNative, (ASObjectsAPI.FilerObject.eObjectType)classType);
        GC.KeepAlive(this);
        return (CADAccess.FilerObject.eObjectType)rv;
    }


    /// <summary> Sets a new inner instance.
    /// </summary>
    /// <param name = "pNative">native pointer to set</param> 

    unsafe public void SetNative(ASObjectsAPI.ClassTypeFilter* pNative)
    {
        m_pNative = pNative;
    }



    /// <summary> Returns the inner native pointer.
    /// </summary> 

    unsafe public ASObjectsAPI.ClassTypeFilter* GetNative()
    {
        return m_pNative;
    }



            /// <summary>
            /// The finalizer path also calls Close, so a filter that was never disposed still
            /// releases its native object.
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

} // ClassTypeFilter

} // namespace
