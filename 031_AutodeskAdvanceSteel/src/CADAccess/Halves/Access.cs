using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DocumentManagement;

namespace Autodesk.AdvanceSteel.CADAccess
{
/// <summary>
/// The other half of DatabaseManager: objects opened by id, the ids of the model's objects, and an iterator over
/// the current drawing.
/// </summary>
public partial class DatabaseManager
{
    /// <summary>
    /// Null when the id names no object of an open drawing, or an erased one.
    /// </summary>
    static public unsafe FilerObject Open(ObjectId id, FilerObject.eOpenMode mode)
    {
        if ((object)id == null)
            return null;
        return FilerObject.GetFilerObject(NativeMethods.OpenObject((long)id.AsOldId()));
    }

    /// <summary>
    /// The steel object of a drawing entity; in the host's drawings each steel object is its own entity, so
    /// this is the same id, or a null id for an entity that is not a steel object.
    /// </summary>
    static public ObjectId GetFilerObjectId(ObjectId idCadEntity, bool bCheckErased)
    {
        long handle = (long)idCadEntity.AsOldId();
        return NativeMethods.IsSteelObject(handle) ? FilerObject.IdOf(handle) : FilerObject.IdOf(0L);
    }

    /// <summary>
    /// The drawing entity that represents a steel object: each steel object is its own entity here, so this is the
    /// object's own id.
    /// </summary>
    static public ObjectId GetReprId(FilerObject obj)
    {
        return obj.GetObjectId();
    }

    /// <summary>
    /// The host has no picking here: the selection is every object of the current drawing that the filter passes.
    /// </summary>
    static public unsafe void GetModelObjectIds(out ObjectId[] ids, ClassTypeFilter pFilter, string prompt)
    {
        var list = new List<ObjectId>();
        foreach (long handle in NativeMethods.ModelObjectHandles())
        {
            var type = (FilerObject.eObjectType)NativeMethods.GetObjectType(handle);
            if (pFilter == null || pFilter.Filter(type) != FilerObject.eObjectType.kUnknown)
                list.Add(FilerObject.IdOf(handle));
        }
        ids = list.ToArray();
    }

    /// <summary>
    /// An iterator over the current drawing's objects that the filter passes (all of them for null).
    /// </summary>
    static public unsafe DatabaseIterator GetDatabaseIterator(ClassTypeFilter pFilter)
    {
        return new DatabaseIterator(NativeMethods.NewDatabaseIterator(pFilter == null ? null : pFilter.GetNative()));
    }
}

/// <summary>
/// The other half of Transaction: commit, abort, and the end of a transaction left open (an abort).
/// </summary>
public partial class Transaction
{
    public unsafe void Commit()
    {
        OpenDatabase db = CADDocumentManager.GetCurrentDatabase();
        TransactionManager.TransactionAboutToEnd(db);
        NativeMethods.EndTransaction(m_pTransaction, true);
        TransactionManager.TransactionEnded(db);
        GC.KeepAlive(this);
    }

    public unsafe void Abort()
    {
        OpenDatabase db = CADDocumentManager.GetCurrentDatabase();
        TransactionManager.TransactionAboutToCancel(db);
        NativeMethods.EndTransaction(m_pTransaction, false);
        TransactionManager.TransactionCanceled(db);
        GC.KeepAlive(this);
    }

    private unsafe void dispose()
    {
        if (m_pTransaction != null)
        {
            if (!NativeMethods.TransactionEnded(m_pTransaction))
                Abort();
            NativeMethods.ReleaseObject(m_pTransaction);
            m_pTransaction = null;
        }
    }
}

public partial class DatabaseIterator
{
    private unsafe void dispose()
    {
        if (m_pNative != null)
        {
            NativeMethods.ReleaseObject(m_pNative);
            m_pNative = null;
        }
    }
}

/// <summary>
/// The other half of ClassTypeFilter: a new filter that passes only the classes its lists accept (until AcceptAllFirst).
/// </summary>
public partial class ClassTypeFilter
{
    public unsafe ClassTypeFilter()
    {
        m_pNative = NativeMethods.NewClassTypeFilter();
    }

    private unsafe void dispose()
    {
        if (m_pNative != null)
        {
            NativeMethods.ReleaseObject(m_pNative);
            m_pNative = null;
        }
    }
}
} // namespace
