// Stand-in for the steel host's native external-database support that part 018 uses to carry model changes between
// documents (031's ExternalDb), on the native object core (Core.cs). A save descriptor is an object's kind, unique id
// and values, its relations to other objects named by their unique ids instead of handles; it is written to a stream
// as its binary serialization, after the count of its bytes. A uid dictionary maps the unique ids of a drawing's
// objects to their handles (worked out again after it is marked dirty). A model proxy adds objects to the current
// drawing from descriptors, and updates the objects that the dictionary finds for them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Autodesk.AdvanceSteel.CADAccess;

[Serializable]
internal sealed class CoreDescriptor
{
	/// <summary>The values that keep handles of related objects (one, or a list).</summary>
	private static readonly string[] s_relations = { "Drivers", "Drivens", "Owner", "Connection", "ParameterSet", "Rule", "Parent", "Means" };

	internal Guid Id;
	internal int Type;
	internal Dictionary<string, object> Values = new Dictionary<string, object>();

	internal static CoreDescriptor Of(CoreObject obj)
	{
		CoreDescriptor descriptor = new CoreDescriptor { Id = UniqueId(obj), Type = obj.Type };
		foreach (KeyValuePair<string, object> value in obj.Values)
		{
			object kept = value.Value;
			if (s_relations.Contains(value.Key))
			{
				kept = kept is List<long> ? (object)((List<long>)kept).Select(UniqueIdOf).ToList() : UniqueIdOf((long)kept);
			}
			descriptor.Values[value.Key] = kept;
		}
		return descriptor;
	}

	/// <summary>Copies the objects into the drawing, each copy with its original's values (its own unique id when
	/// bNewIds, the original's otherwise) and its relations to the other copied objects pointing at their copies; the
	/// copies by their originals' handles.</summary>
	internal static Dictionary<long, CoreObject> Copy(IEnumerable<CoreObject> originals, CoreDatabase target, bool bNewIds)
	{
		Dictionary<long, CoreObject> copies = new Dictionary<long, CoreObject>();
		foreach (CoreObject original in originals.Where(o => !o.Erased).Distinct())
		{
			CoreObject copy = target.Add(original.Type);
			copy.Values = new Dictionary<string, object>(original.Values);
			Guid uid = UniqueId(original);
			copy.Values["UniqueId"] = bNewIds ? Guid.NewGuid() : uid;
			copies[original.Handle] = copy;
		}
		Func<long, long> map = h => copies.ContainsKey(h) ? copies[h].Handle : h;
		foreach (CoreObject copy in copies.Values)
		{
			foreach (string relation in s_relations.Where(copy.Values.ContainsKey))
			{
				object kept = copy.Values[relation];
				copy.Values[relation] = kept is List<long> ? (object)((List<long>)kept).Select(map).ToList() : map((long)kept);
			}
		}
		return copies;
	}

	/// <summary>The objects that depend on the given ones, and on those in turn, with the given ones: what they drive,
	/// the passive objects driven by them, the features they own, their connections and means.</summary>
	internal static List<CoreObject> Related(IEnumerable<CoreObject> objects)
	{
		List<CoreObject> found = objects.Distinct().ToList();
		for (int i = 0; i < found.Count; i++)
		{
			CoreObject obj = found[i];
			List<long> handles = new List<long>();
			foreach (string name in new[] { "Drivens", "Means" })
			{
				handles.AddRange((List<long>)obj.Get(name, new List<long>()));
			}
			handles.Add((long)obj.Get("Connection", 0L));
			handles.AddRange(obj.Database.Objects.Where(o => Equals(o.Get("Owner", null), obj.Handle) ||
				(((o.Get("Drivers", null) as List<long>)?.Contains(obj.Handle) ?? false) &&
				FilerObject.IsKindOf((FilerObject.eObjectType)o.Type, FilerObject.eObjectType.kPassiveConstructionObject))).Select(o => o.Handle));
			foreach (long handle in handles)
			{
				CoreObject related;
				if (NativeCore.Objects.TryGetValue(handle, out related) && !related.Erased && !found.Contains(related))
				{
					found.Add(related);
				}
			}
		}
		return found;
	}

	private static Guid UniqueId(CoreObject obj)
	{
		Guid uid = (Guid)obj.Get("UniqueId", Guid.Empty);
		if (uid == Guid.Empty)
		{
			obj.Values["UniqueId"] = uid = Guid.NewGuid();
		}
		return uid;
	}

	private static Guid UniqueIdOf(long handle)
	{
		CoreObject obj;
		return NativeCore.Objects.TryGetValue(handle, out obj) ? UniqueId(obj) : Guid.Empty;
	}

	/// <summary>Sets the descriptor's values on the object, its relations found through the dictionary.</summary>
	internal void ApplyTo(CoreObject obj, CoreUidDictionary dict)
	{
		foreach (KeyValuePair<string, object> value in Values)
		{
			object kept = value.Value;
			if (s_relations.Contains(value.Key))
			{
				kept = kept is List<Guid> ? (object)((List<Guid>)kept).Select(dict.HandleOf).ToList() : dict.HandleOf((Guid)kept);
			}
			obj.Values[value.Key] = kept;
		}
	}

	internal byte[] GetBytes()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			new BinaryFormatter().Serialize(stream, this);
			return stream.ToArray();
		}
	}
}

internal sealed class CoreUidDictionary
{
	internal CoreDatabase Database;
	private Dictionary<Guid, long> m_handles;

	/// <summary>The handle of the drawing's object with the unique id; 0 when there is none.</summary>
	internal long HandleOf(Guid uid)
	{
		if (m_handles == null)
		{
			m_handles = new Dictionary<Guid, long>();
			foreach (CoreObject obj in Database.Objects.Where(o => !o.Erased))
			{
				Guid id = (Guid)obj.Get("UniqueId", Guid.Empty);
				if (id != Guid.Empty)
				{
					m_handles[id] = obj.Handle;
				}
			}
		}
		long handle;
		return m_handles.TryGetValue(uid, out handle) ? handle : 0L;
	}

	internal void SetDirty()
	{
		m_handles = null;
	}
}

internal static unsafe partial class NativeMethods
{
	internal static List<long> RelatedObjects(IEnumerable<long> handles)
	{
		return CoreDescriptor.Related(handles.Select(h => NativeCore.Objects[h])).Select(o => o.Handle).ToList();
	}

	internal static ASObjectsAPI.UidDictionary* GetUidDictionary(ASObjectsAPI.OpenDatabase* db)
	{
		return (ASObjectsAPI.UidDictionary*)NativeCore.Wrap(new CoreUidDictionary { Database = NativeCore.Get<CoreDatabase>(db) });
	}

	internal static string UidDictionaryGetHandle(ASObjectsAPI.UidDictionary* dict, Guid uid)
	{
		long handle = NativeCore.Get<CoreUidDictionary>(dict).HandleOf(uid);
		return handle == 0L ? "" : handle.ToString("X");
	}

	internal static void UidDictionarySetDirty(ASObjectsAPI.UidDictionary* dict) { NativeCore.Get<CoreUidDictionary>(dict).SetDirty(); }

	internal static Guid DescriptorId(ASObjectsAPI.FilerObjectSaveDescriptor* p) { return NativeCore.Get<CoreDescriptor>(p).Id; }
	internal static byte[] DescriptorBytes(ASObjectsAPI.FilerObjectSaveDescriptor* p) { return NativeCore.Get<CoreDescriptor>(p).GetBytes(); }

	/// <summary>Makes the descriptor the one serialized in the bytes.</summary>
	internal static void DescriptorRead(ASObjectsAPI.FilerObjectSaveDescriptor* p, byte[] bytes)
	{
		CoreDescriptor read;
		using (MemoryStream stream = new MemoryStream(bytes))
		{
			read = (CoreDescriptor)new BinaryFormatter().Deserialize(stream);
		}
		CoreDescriptor descriptor = NativeCore.Get<CoreDescriptor>(p);
		descriptor.Id = read.Id;
		descriptor.Type = read.Type;
		descriptor.Values = read.Values;
	}

	/// <summary>New objects of the current drawing from the descriptors: all made first, then their values set, so
	/// that they find each other.</summary>
	internal static void ProxyAddNewObjects(ASObjectsAPI.ASModelProxy* proxy, IEnumerable<IntPtr> descriptors)
	{
		CoreUidDictionary dict = NativeCore.Get<CoreUidDictionary>(proxy);
		List<KeyValuePair<CoreDescriptor, CoreObject>> made = new List<KeyValuePair<CoreDescriptor, CoreObject>>();
		foreach (IntPtr p in descriptors)
		{
			CoreDescriptor descriptor = NativeCore.Get<CoreDescriptor>((void*)p);
			CoreObject obj = NativeCore.Get<CoreObject>(NewObject((FilerObject.eObjectType)descriptor.Type));
			obj.Values["UniqueId"] = descriptor.Id;
			made.Add(new KeyValuePair<CoreDescriptor, CoreObject>(descriptor, obj));
		}
		dict.SetDirty();
		foreach (KeyValuePair<CoreDescriptor, CoreObject> pair in made)
		{
			pair.Key.ApplyTo(pair.Value, dict);
		}
	}

	/// <summary>The objects that the dictionary finds for the descriptors take their values.</summary>
	internal static void ProxyUpdateObjects(ASObjectsAPI.ASModelProxy* proxy, IEnumerable<IntPtr> descriptors)
	{
		CoreUidDictionary dict = NativeCore.Get<CoreUidDictionary>(proxy);
		foreach (IntPtr p in descriptors)
		{
			CoreDescriptor descriptor = NativeCore.Get<CoreDescriptor>((void*)p);
			CoreObject obj;
			if (NativeCore.Objects.TryGetValue(dict.HandleOf(descriptor.Id), out obj))
			{
				descriptor.ApplyTo(obj, dict);
			}
		}
	}
}
