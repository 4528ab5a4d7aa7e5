// Stand-in for the steel host's native joints (031's UserAutoConstructionObject, Filer), on the native object core
// (Core.cs). A joint keeps its rule name, its input drivers (handles, with their group ids), the objects it created
// (handles, with their tags) and its settings by name. A filer is a version and named items; a joint saves its
// settings to one and loads them back from one.
using System.Collections.Generic;
using System.Linq;

internal sealed class CoreFiler
{
	internal int Version;
	internal readonly Dictionary<string, object> Items = new Dictionary<string, object>();
}

internal static unsafe partial class NativeMethods
{
	internal static ASObjectsAPI.Filer* NewFiler() { return (ASObjectsAPI.Filer*)NativeCore.Wrap(new CoreFiler()); }
	internal static int FilerReadVersion(ASObjectsAPI.Filer* p) { return NativeCore.Get<CoreFiler>(p).Version; }
	internal static void FilerWriteVersion(ASObjectsAPI.Filer* p, int version) { NativeCore.Get<CoreFiler>(p).Version = version; }

	internal static object FilerReadItem(ASObjectsAPI.Filer* p, string name)
	{
		object value;
		return NativeCore.Get<CoreFiler>(p).Items.TryGetValue(name, out value) ? value : null;
	}

	internal static void FilerWriteItem(ASObjectsAPI.Filer* p, object value, string name) { NativeCore.Get<CoreFiler>(p).Items[name] = value; }
	internal static Dictionary<string, object> FilerGetItems(ASObjectsAPI.Filer* p) { return NativeCore.Get<CoreFiler>(p).Items; }

	/// <summary>The handles kept under a name of an object's values (a new empty list the first time).</summary>
	internal static List<long> Handles(void* p, string name)
	{
		CoreObject obj = NativeCore.Get<CoreObject>(p);
		List<long> handles = (List<long>)obj.Get(name, null);
		if (handles == null)
		{
			obj.Values[name] = handles = new List<long>();
		}
		return handles;
	}
}

internal unsafe partial class Module1
{
	private static CoreObject J(ASObjectsAPI.UserAutoConstructionObject* p) { return NativeCore.Get<CoreObject>(p); }

	/// <summary>A new joint of the rule in the current drawing.</summary>
	internal static ASObjectsAPI.FilerObject* NewJoint(string ruleName)
	{
		ASObjectsAPI.FilerObject* p = NativeMethods.NewObject(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kUserAutoConstructionObject);
		NativeMethods.SetObjectValue(p, "RuleName", ruleName);
		return p;
	}

	internal static void UserAutoConstructionObject_ClearInputs(ASObjectsAPI.UserAutoConstructionObject* p)
	{
		NativeMethods.Handles(p, "Drivers").Clear();
		J(p).Values["DriverGroups"] = new List<int>();
	}

	internal static void UserAutoConstructionObject_AddInput(ASObjectsAPI.UserAutoConstructionObject* p, ASObjectsAPI.FilerObject* input, int groupId)
	{
		NativeMethods.Handles(p, "Drivers").Add(NativeCore.Get<CoreObject>(input).Handle);
		List<int> groups = (List<int>)J(p).Get("DriverGroups", null) ?? new List<int>();
		groups.Add(groupId);
		J(p).Values["DriverGroups"] = groups;
	}

	internal static void UserAutoConstructionObject_ClearCreated(ASObjectsAPI.UserAutoConstructionObject* p)
	{
		NativeMethods.Handles(p, "Drivens").Clear();
		J(p).Values["CreatedTags"] = new List<int>();
	}

	internal static void UserAutoConstructionObject_AddCreated(ASObjectsAPI.UserAutoConstructionObject* p, ASObjectsAPI.FilerObject* created, int tag)
	{
		NativeMethods.Handles(p, "Drivens").Add(NativeCore.Get<CoreObject>(created).Handle);
		List<int> tags = (List<int>)J(p).Get("CreatedTags", null) ?? new List<int>();
		tags.Add(tag);
		J(p).Values["CreatedTags"] = tags;
	}

	internal static void UserAutoConstructionObject_SetCreationStatus(ASObjectsAPI.UserAutoConstructionObject* p, bool status) { J(p).Values["CreationStatus"] = status; }

	/// <summary>Relates the joint to the node that shares one of its drivers, making one when there is none; 1 on success.</summary>
	internal static int UserAutoConstructionObject_DetectNode(ASObjectsAPI.UserAutoConstructionObject* p)
	{
		List<long> drivers = NativeMethods.Handles(p, "Drivers");
		if (drivers.Count == 0)
		{
			return 0;
		}
		CoreObject node = J(p).Database.Objects.FirstOrDefault(o => !o.Erased && o.Type == 0x1a && ((List<long>)o.Get("Drivers", null) ?? new List<long>()).Intersect(drivers).Any());
		if (node == null)
		{
			node = J(p).Database.Add(0x1a);
			node.Values["Drivers"] = drivers.ToList();
		}
		List<long> joints = (List<long>)node.Get("Joints", null) ?? new List<long>();
		if (!joints.Contains(J(p).Handle))
		{
			joints.Add(J(p).Handle);
		}
		node.Values["Joints"] = joints;
		return 1;
	}

	internal static void UserAutoConstructionObject_SetOutputReportId(ASObjectsAPI.UserAutoConstructionObject* p, int id) { J(p).Values["OutputReportId"] = id; }
	internal static int UserAutoConstructionObject_get_ApprovalStatus(ASObjectsAPI.UserAutoConstructionObject* p) { return (int)J(p).Get("ApprovalStatus", 0); }
	internal static bool UserAutoConstructionObject_get_UseDetailedTorsors(ASObjectsAPI.UserAutoConstructionObject* p) { return (bool)J(p).Get("UseDetailedTorsors", false); }
	internal static void UserAutoConstructionObject_set_UseDetailedTorsors(ASObjectsAPI.UserAutoConstructionObject* p, bool value) { J(p).Values["UseDetailedTorsors"] = value; }

	/// <summary>The joint's check status: unknown (0) until it has been updated, then with connection (1 as created, else 0).</summary>
	internal static int UserAutoConstructionObject_get_CheckStatus(ASObjectsAPI.UserAutoConstructionObject* p) { return (int)J(p).Get("CheckStatus", 0); }

	/// <summary>Updates the driven construction: the joint records that it has been brought up to date.</summary>
	internal static void PassiveConstructionObject_UpdateDrivenConstruction(ASObjectsAPI.PassiveConstructionObject* p)
	{
		CoreObject obj = NativeCore.Get<CoreObject>(p);
		// The engine's validator may hold the update back.
		if (NativeMethods.UpdateValidator != null && !NativeMethods.UpdateValidator.isConstructionUpdateAllowed(
			new Autodesk.AdvanceSteel.DocumentManagement.OpenDatabase((ASObjectsAPI.OpenDatabase*)NativeCore.Wrap(obj.Database)),
			(Autodesk.AdvanceSteel.ConstructionTypes.PassiveConstructionObject)Autodesk.AdvanceSteel.CADAccess.FilerObject.GetFilerObject((ASObjectsAPI.FilerObject*)NativeCore.Wrap(obj))))
		{
			return;
		}
		obj.Values["Updates"] = (int)obj.Get("Updates", 0) + 1;
	}

	internal static void PassiveConstructionObject_NewPostRecompute() { }

	/// <summary>Keeps a copy of the joint's settings as its saved state.</summary>
	internal static void UserAutoConstructionObject_SaveData(ASObjectsAPI.UserAutoConstructionObject* p)
	{
		J(p).Values["SavedData"] = J(p).Values.Where(v => v.Key != "SavedData").ToDictionary(v => v.Key, v => v.Value);
	}

	/// <summary>A new filer with the joint's rule name and settings.</summary>
	internal static ASObjectsAPI.Filer* UserAutoConstructionObject_Save(ASObjectsAPI.UserAutoConstructionObject* p)
	{
		CoreFiler filer = new CoreFiler { Version = 1 };
		foreach (var value in J(p).Values.Where(v => v.Key != "SavedData"))
		{
			filer.Items[value.Key] = value.Value;
		}
		return (ASObjectsAPI.Filer*)NativeCore.Wrap(filer);
	}

	internal static void UserAutoConstructionObject_Load(ASObjectsAPI.UserAutoConstructionObject* p, ASObjectsAPI.Filer* filer)
	{
		foreach (var item in NativeCore.Get<CoreFiler>(filer).Items)
		{
			J(p).Values[item.Key] = item.Value;
		}
	}

	internal static void UserAutoConstructionObject_set_DefaultAttributeStateAccessible(ASObjectsAPI.UserAutoConstructionObject* p, bool value) { J(p).Values["DefaultAttributeStateAccessible"] = value; }
	internal static bool UserAutoConstructionObject_get_UpdateWhenDriverFeatChanged(ASObjectsAPI.UserAutoConstructionObject* p) { return (bool)J(p).Get("UpdateWhenDriverFeatChanged", true); }
}
