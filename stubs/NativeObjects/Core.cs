// Stand-in for the steel host's native object core behind 020 and 031 (the host itself is not rebuilt): an in-memory
// object database. Databases hold objects by handle; objects keep the values their wrappers set, by name. A native
// pointer that the wrappers hold is an 8-byte block whose only field is a GCHandle to the managed object it stands for.
// A database is saved to and read from a file as its list of objects (binary serialization).
// The DWG host API's and the steel host's stand-ins (stubs/DwgApi, stubs/SteelHost) work on this core too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DwgApi")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SteelHost")]

internal static unsafe class NativeCore
{
	/// <summary>Every object by handle, over all databases; handles are unique in the process.</summary>
	internal static readonly Dictionary<long, CoreObject> Objects = new Dictionary<long, CoreObject>();
	private static long s_lastHandle;

	internal static long NextHandle()
	{
		return ++s_lastHandle;
	}

	/// <summary>A new native block pointing at the managed object.</summary>
	internal static void* Wrap(object target)
	{
		if (target == null)
		{
			return null;
		}
		void* p = Module1.@new(8uL);
		*(IntPtr*)p = GCHandle.ToIntPtr(GCHandle.Alloc(target));
		return p;
	}

	internal static T Get<T>(void* p) where T : class
	{
		return p == null ? null : GCHandle.FromIntPtr(*(IntPtr*)p).Target as T;
	}

	/// <summary>Frees the block and its handle; the managed object stays where it is kept.</summary>
	internal static void Release(void* p)
	{
		if (p != null)
		{
			GCHandle.FromIntPtr(*(IntPtr*)p).Free();
			Module1.delete(p, 8uL);
		}
	}
}

/// <summary>An object of the database: its class (the wrappers' eObjectType code) and the values set on it.</summary>
[Serializable]
internal sealed class CoreObject
{
	internal long Handle;
	internal int Type;
	internal bool Erased;
	internal Dictionary<string, object> Values = new Dictionary<string, object>();
	[NonSerialized] internal CoreDatabase Database;

	internal object Get(string name, object otherwise)
	{
		object value;
		return Values.TryGetValue(name, out value) ? value : otherwise;
	}
}

/// <summary>A drawing: its objects in creation order and the file it was read from or saved to.</summary>
internal sealed unsafe class CoreDatabase
{
	internal readonly List<CoreObject> Objects = new List<CoreObject>();
	internal string FileName = "";
	internal bool InputOpen;
	/// <summary>The open databases that hear of appended objects.</summary>
	internal readonly List<object> Watchers = new List<object>();
	private void* m_block;

	/// <summary>The one block that stands for this database wherever a pointer to it is kept (its DWG database).</summary>
	internal void* Block
	{
		get
		{
			if (m_block == null)
			{
				m_block = NativeCore.Wrap(this);
			}
			return m_block;
		}
	}

	/// <summary>A new object of the given kind (the wrappers' eObjectType code) in this database.</summary>
	internal CoreObject Add(int type)
	{
		CoreObject obj = new CoreObject { Handle = NativeCore.NextHandle(), Type = type, Database = this };
		Objects.Add(obj);
		NativeCore.Objects[obj.Handle] = obj;
		return obj;
	}

	/// <summary>Writes the objects that are not erased; 0 on success.</summary>
	internal int Save(string fileName)
	{
		if (string.IsNullOrEmpty(fileName))
		{
			return 1;
		}
		using (FileStream file = File.Create(fileName))
		{
			new BinaryFormatter().Serialize(file, Objects.FindAll(o => !o.Erased));
		}
		FileName = fileName;
		return 0;
	}

	/// <summary>Reads the objects of a saved file into this database under new handles; 0 on success.</summary>
	internal int Read(string fileName)
	{
		if (!File.Exists(fileName))
		{
			return 1;
		}
		List<CoreObject> read;
		using (FileStream file = File.OpenRead(fileName))
		{
			read = (List<CoreObject>)new BinaryFormatter().Deserialize(file);
		}
		foreach (CoreObject obj in read)
		{
			obj.Handle = NativeCore.NextHandle();
			obj.Database = this;
			Objects.Add(obj);
			NativeCore.Objects[obj.Handle] = obj;
		}
		FileName = fileName;
		InputOpen = true;
		return 0;
	}
}
