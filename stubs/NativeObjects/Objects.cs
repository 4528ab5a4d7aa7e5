// Stand-in for the steel host's native object access (031's CADAccess, ExternalDb, the object values that the
// wrappers set and read), on the native object core (Core.cs). Every model object is a CoreObject of a drawing; a
// wrapper holds its own core block pointing at it. Values are kept by name. The watchers of a drawing hear of each
// object appended to it.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DocumentManagement;

internal static unsafe partial class NativeMethods
{
	internal static void* @new(ulong size) { return Module1.@new(size); }
	internal static void delete(void* p, ulong size) { Module1.delete(p, size); }

	internal static object GetObjectValue(void* p, string name, object otherwise)
	{
		return NativeCore.Get<CoreObject>(p).Get(name, otherwise);
	}

	internal static void SetObjectValue(void* p, string name, object value)
	{
		NativeCore.Get<CoreObject>(p).Values[name] = value;
	}

	/// <summary>Releases a wrapper's reference (its core block); the object stays in its drawing.</summary>
	internal static void ReleaseObject(void* p) { NativeCore.Release(p); }

	internal static bool IsSteelObject(long handle)
	{
		CoreObject obj;
		return NativeCore.Objects.TryGetValue(handle, out obj) && !obj.Erased;
	}

	internal static long GetObjectHandle(ASObjectsAPI.FilerObject* p) { return NativeCore.Get<CoreObject>(p).Handle; }
	internal static int GetObjectType(ASObjectsAPI.FilerObject* p) { return NativeCore.Get<CoreObject>(p).Type; }
	internal static int GetObjectType(long handle) { return NativeCore.Objects[handle].Type; }

	/// <summary>A new reference to the object, or null when no drawing holds it (or it is erased).</summary>
	internal static ASObjectsAPI.FilerObject* OpenObject(long handle)
	{
		return IsSteelObject(handle) ? (ASObjectsAPI.FilerObject*)NativeCore.Wrap(NativeCore.Objects[handle]) : null;
	}

	/// <summary>A new object of the kind in the current drawing, appended there.</summary>
	internal static ASObjectsAPI.FilerObject* NewObject(FilerObject.eObjectType type)
	{
		CoreObject obj = CoreDocument.Current.Database.Add((int)type);
		ASObjectsAPI.FilerObject* p = (ASObjectsAPI.FilerObject*)NativeCore.Wrap(obj);
		foreach (OpenDatabase watcher in obj.Database.Watchers)
		{
			watcher.objectAppended(new Autodesk.AdvanceSteel.CADLink.Database.Database(GetDatabaseInternal(null, obj.Database)), FilerObject.GetFilerObject((ASObjectsAPI.FilerObject*)NativeCore.Wrap(obj)));
		}
		return p;
	}

	/// <summary>Marks the object erased, with what it takes with it (UserConnections.cs); the watchers of its drawing
	/// hear of it.</summary>
	internal static void EraseObject(ASObjectsAPI.FilerObject* p, FilerObject wrapper)
	{
		CoreObject obj = NativeCore.Get<CoreObject>(p);
		foreach (CoreObject driven in ErasedWith(obj))
		{
			driven.Erased = true;
		}
		obj.Erased = true;
		foreach (OpenDatabase watcher in obj.Database.Watchers)
		{
			watcher.objectErased(new Autodesk.AdvanceSteel.CADLink.Database.Database(GetDatabaseInternal(null, obj.Database)), wrapper);
		}
	}

	internal static IEnumerable<long> ModelObjectHandles()
	{
		return CoreDocument.Current.Database.Objects.Where(o => !o.Erased).Select(o => o.Handle).ToList();
	}

	internal static ASObjectsAPI.DatabaseIterator* NewDatabaseIterator(ASObjectsAPI.ClassTypeFilter* filter)
	{
		CoreClassFilter classes = NativeCore.Get<CoreClassFilter>(filter);
		List<CoreObject> objects = CoreDocument.Current.Database.Objects.Where(o => !o.Erased && (classes == null || classes.Passes(o.Type))).ToList();
		return (ASObjectsAPI.DatabaseIterator*)NativeCore.Wrap(new Queue<CoreObject>(objects));
	}

	/// <summary>Ends an open transaction, keeping its changes or putting back what it found.</summary>
	internal static void EndTransaction(ASObjectsAPI.Transaction* trans, bool commit)
	{
		CoreTransaction transaction = NativeCore.Get<CoreTransaction>(trans);
		if (transaction.Ended)
		{
			return;
		}
		if (commit)
		{
			transaction.Ended = true;
		}
		else
		{
			transaction.Abort();
		}
	}

	internal static bool TransactionEnded(ASObjectsAPI.Transaction* trans) { return NativeCore.Get<CoreTransaction>(trans).Ended; }

	internal static ASObjectsAPI.ClassTypeFilter* NewClassTypeFilter()
	{
		return (ASObjectsAPI.ClassTypeFilter*)NativeCore.Wrap(new CoreClassFilter());
	}

	internal static ASObjectsAPI.OpenDatabase* GetDocumentDatabase(ASObjectsAPI.Document* doc)
	{
		return (ASObjectsAPI.OpenDatabase*)NativeCore.Wrap(NativeCore.Get<CoreDocument>(doc).Database);
	}

	internal static string GetDatabaseFileName(ASObjectsAPI.OpenDatabase* db) { return NativeCore.Get<CoreDatabase>(db).FileName; }

	internal static bool HasObject(ASObjectsAPI.OpenDatabase* db, long handle)
	{
		return NativeCore.Get<CoreDatabase>(db).Objects.Any(o => o.Handle == handle && !o.Erased);
	}

	/// <summary>The database's proxy: one block kept with the database.</summary>
	internal static AstDatabaseProxy* GetDatabaseProxy(ASObjectsAPI.OpenDatabase* db)
	{
		return (AstDatabaseProxy*)NativeCore.Get<CoreDatabase>(db).Block;
	}

	/// <summary>The DWG database behind a proxy: the same block, as 020's database pointer.</summary>
	internal static AcDbDatabase* GetDatabaseInternal(AstDatabaseProxy* proxy)
	{
		return (AcDbDatabase*)proxy;
	}

	private static AcDbDatabase* GetDatabaseInternal(AstDatabaseProxy* proxy, CoreDatabase db)
	{
		return (AcDbDatabase*)db.Block;
	}

	internal static object GetDatabaseWatcherManager() { return null; }

	/// <summary>The database's watchers hear of the objects appended to it.</summary>
	internal static void AddDatabaseWatcher(object manager, OpenDatabase db)
	{
		NativeCore.Get<CoreDatabase>(db.Native).Watchers.Add(db);
	}
}

internal unsafe partial class Module1
{
	/// <summary>Releases a wrapper's reference to its object.</summary>
	internal static void evu(ASObjectsAPI.FilerObject* p) { NativeCore.Release(p); }
}

public unsafe partial struct AstDbObjectId
{
	internal static void setHandle(AstDbObjectId* id, long handle) { *(long*)id = handle; }
}

/// <summary>Which object kinds a class filter passes: exact kinds and base kinds, accepted or rejected, over a default
/// (a new or reset filter passes only what its lists accept).</summary>
internal sealed class CoreClassFilter
{
	internal bool AcceptAll;
	internal readonly List<int> Accepted = new List<int>(), Rejected = new List<int>(), AcceptedBases = new List<int>(), RejectedBases = new List<int>();

	internal bool Passes(int type)
	{
		FilerObject.eObjectType kind = (FilerObject.eObjectType)type;
		if (Rejected.Contains(type) || RejectedBases.Any(b => FilerObject.IsKindOf(kind, (FilerObject.eObjectType)b)))
		{
			return false;
		}
		if (Accepted.Contains(type) || AcceptedBases.Any(b => FilerObject.IsKindOf(kind, (FilerObject.eObjectType)b)))
		{
			return true;
		}
		return AcceptAll;
	}
}

namespace Autodesk.AdvanceSteel.CADAccess
{
	/// <summary>The native class filter's functions.</summary>
	public unsafe partial class ClassTypeFilter
	{
		private static CoreClassFilter F(ASObjectsAPI.ClassTypeFilter* p) { return NativeCore.Get<CoreClassFilter>(p); }
		private static void acceptAllFirst(ASObjectsAPI.ClassTypeFilter* p) { F(p).AcceptAll = true; }
		private static void rejectAllFirst(ASObjectsAPI.ClassTypeFilter* p) { F(p).AcceptAll = false; }
		private static void appendAcceptedClass(ASObjectsAPI.ClassTypeFilter* p, ASObjectsAPI.FilerObject.eObjectType type) { F(p).Accepted.Add((int)type); }
		private static void appendRejectedClass(ASObjectsAPI.ClassTypeFilter* p, ASObjectsAPI.FilerObject.eObjectType type) { F(p).Rejected.Add((int)type); }
		private static void appendAcceptedBaseClass(ASObjectsAPI.ClassTypeFilter* p, ASObjectsAPI.FilerObject.eObjectType type) { F(p).AcceptedBases.Add((int)type); }
		private static void appendRejectedBaseClass(ASObjectsAPI.ClassTypeFilter* p, ASObjectsAPI.FilerObject.eObjectType type) { F(p).RejectedBases.Add((int)type); }

		private static void reset(ASObjectsAPI.ClassTypeFilter* p)
		{
			CoreClassFilter f = F(p);
			f.AcceptAll = false;
			f.Accepted.Clear();
			f.Rejected.Clear();
			f.AcceptedBases.Clear();
			f.RejectedBases.Clear();
		}

		/// <summary>The kind itself when the filter passes it, else kUnknown.</summary>
		private static ASObjectsAPI.FilerObject.eObjectType filter(ASObjectsAPI.ClassTypeFilter* p, ASObjectsAPI.FilerObject.eObjectType type)
		{
			return F(p).Passes((int)type) ? type : 0;
		}
	}

	/// <summary>The native iterator's functions: the objects left to visit, in the drawing's order.</summary>
	public unsafe partial class DatabaseIterator
	{
		private static ASObjectsAPI.FilerObject* next(ASObjectsAPI.DatabaseIterator* p)
		{
			Queue<CoreObject> left = NativeCore.Get<Queue<CoreObject>>(p);
			return left.Count == 0 ? null : (ASObjectsAPI.FilerObject*)NativeCore.Wrap(left.Dequeue());
		}

		private static int numberOfObjects(ASObjectsAPI.DatabaseIterator* p) { return NativeCore.Get<Queue<CoreObject>>(p).Count; }
	}
}
