// Stand-in for the steel host's native documents, databases and transactions (031's DocumentManagement and
// CADAccess), on the native object core (Core.cs). The host has one current document at start, holding an empty
// drawing; a document's database is a CoreDatabase. A transaction keeps a copy of its database's objects when it
// starts: aborting it puts them back, committing it keeps the changes. Documents, open databases, transactions and
// their DWG databases are core blocks pointing at the managed objects below.
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class CoreDocument
{
	/// <summary>The drawings registered with the document besides its working one.</summary>
	internal readonly List<CoreDatabase> Drawings = new List<CoreDatabase>();
	/// <summary>The document's working drawing (another one once a database is made current in it).</summary>
	internal CoreDatabase Database = new CoreDatabase();
	internal int Locks;

	/// <summary>The documents open in the host, and its current one (a document created with the session).</summary>
	internal static readonly List<CoreDocument> All = new List<CoreDocument>();
	internal static CoreDocument Current = new CoreDocument();

	internal CoreDocument()
	{
		All.Add(this);
	}
}

internal sealed class CoreTransaction
{
	internal CoreDatabase Database;
	internal bool Ended;
	private List<CoreObject> m_objects;
	private List<Dictionary<string, object>> m_values;
	private List<bool> m_erased;

	internal CoreTransaction(CoreDatabase database)
	{
		Database = database;
		m_objects = database.Objects.ToList();
		m_values = m_objects.Select(o => new Dictionary<string, object>(o.Values)).ToList();
		m_erased = m_objects.Select(o => o.Erased).ToList();
	}

	/// <summary>Puts back the objects, values and erased flags that the database had when the transaction started.</summary>
	internal void Abort()
	{
		foreach (CoreObject added in Database.Objects.Except(m_objects).ToList())
		{
			NativeCore.Objects.Remove(added.Handle);
		}
		Database.Objects.Clear();
		Database.Objects.AddRange(m_objects);
		for (int i = 0; i < m_objects.Count; i++)
		{
			m_objects[i].Values = m_values[i];
			m_objects[i].Erased = m_erased[i];
		}
		Ended = true;
	}
}

internal static unsafe class ASLocker
{
	internal static int Lock(int current) { return Lock(DotNetGlobal.GetCurrentDocument()); }

	/// <summary>Nonzero when the document is locked (locks nest).</summary>
	internal static int Lock(ASObjectsAPI.Document* doc)
	{
		CoreDocument document = NativeCore.Get<CoreDocument>(doc) ?? CoreDocument.Current;
		document.Locks++;
		return 1;
	}

	internal static int Unlock(int current) { return Unlock(DotNetGlobal.GetCurrentDocument()); }

	/// <summary>Zero when the document was not locked.</summary>
	internal static int Unlock(ASObjectsAPI.Document* doc)
	{
		CoreDocument document = NativeCore.Get<CoreDocument>(doc) ?? CoreDocument.Current;
		if (document.Locks == 0)
		{
			return 0;
		}
		document.Locks--;
		return 1;
	}
}

internal static unsafe class DotNetGlobal
{
	/// <summary>A new reference to the current document.</summary>
	internal static ASObjectsAPI.Document* GetCurrentDocument()
	{
		return (ASObjectsAPI.Document*)NativeCore.Wrap(CoreDocument.Current);
	}

	internal static void SetCurrentDocument(ASObjectsAPI.Document* doc)
	{
		CoreDocument document = NativeCore.Get<CoreDocument>(doc);
		if (document != null)
		{
			CoreDocument.Current = document;
		}
	}
}

internal static unsafe class CADDocumentManagerMethods
{
	internal static ASObjectsAPI.OpenDatabase* getCurrentDatabase()
	{
		return (ASObjectsAPI.OpenDatabase*)NativeCore.Wrap(CoreDocument.Current.Database);
	}
}

namespace ASObjectsAPI
{
	internal static unsafe partial class Module1
	{
		/// <summary>Starts a transaction on the document's database (the current document's for null); a read-only one
		/// keeps the same copy, its changes being none.</summary>
		internal static Transaction* euh(Document* doc, bool readOnly)
		{
			CoreDocument document = NativeCore.Get<CoreDocument>(doc) ?? CoreDocument.Current;
			return (Transaction*)NativeCore.Wrap(new CoreTransaction(document.Database));
		}

		/// <summary>Ends (commits) a transaction that is still open.</summary>
		internal static void eby(Transaction* trans, bool events)
		{
			NativeCore.Get<CoreTransaction>(trans).Ended = true;
		}

		internal static void eug(Document* doc) { ASLocker.Lock(doc); }
		internal static void eue(Document* doc) { ASLocker.Unlock(doc); }

		/// <summary>The handle of the document's building-structure manager, made when the drawing has none.</summary>
		internal static long euf(Document* doc)
		{
			CoreDatabase db = (NativeCore.Get<CoreDocument>(doc) ?? CoreDocument.Current).Database;
			const int kBuildingStructureManager = 0x57a;
			CoreObject manager = db.Objects.FirstOrDefault(o => o.Type == kBuildingStructureManager && !o.Erased) ?? db.Add(kBuildingStructureManager);
			return manager.Handle;
		}

		/// <summary>The stand-in edits no external references.</summary>
		internal static int ffm() { return 0; }
	}
}

internal static unsafe partial class NativeMethods
{
	internal static AcDbDatabase* GetDocumentDrawing(ASObjectsAPI.Document* doc)
	{
		return (AcDbDatabase*)NativeCore.Get<CoreDocument>(doc).Database.Block;
	}

	internal static void SetDocumentDrawing(ASObjectsAPI.Document* doc, AcDbDatabase* db)
	{
		NativeCore.Get<CoreDocument>(doc).Database = NativeCore.Get<CoreDatabase>(db);
	}

	internal static void RegisterDocumentDrawing(ASObjectsAPI.Document* doc, AcDbDatabase* db)
	{
		CoreDocument document = NativeCore.Get<CoreDocument>(doc);
		CoreDatabase database = NativeCore.Get<CoreDatabase>(db);
		if (!document.Drawings.Contains(database))
		{
			document.Drawings.Add(database);
		}
	}

	/// <summary>New references to the document's drawings: its working one, then those registered with it.</summary>
	internal static List<System.IntPtr> GetDocumentDrawings(ASObjectsAPI.Document* doc)
	{
		CoreDocument document = NativeCore.Get<CoreDocument>(doc);
		return new[] { document.Database }.Concat(document.Drawings).Distinct().Select(d => (System.IntPtr)NativeCore.Wrap(d)).ToList();
	}

	/// <summary>New references to the documents open in the host.</summary>
	internal static List<System.IntPtr> GetAllDocuments()
	{
		return CoreDocument.All.Select(d => (System.IntPtr)NativeCore.Wrap(d)).ToList();
	}

	internal static string GetDrawingFileName(AcDbDatabase* db) { return NativeCore.Get<CoreDatabase>(db).FileName; }

	/// <summary>No document holds the drawing any more; its objects are gone.</summary>
	internal static void DestroyDrawing(AcDbDatabase* db)
	{
		CoreDatabase database = NativeCore.Get<CoreDatabase>(db);
		foreach (CoreDocument document in CoreDocument.All)
		{
			document.Drawings.Remove(database);
		}
		AcDbDatabase.Destroy(db);
	}
}
