// Stand-in for the steel host's native hole definitions and structural nodes (031's Modelling.HoleDefinition and
// StructuralAnalysis), on the native object core (Core.cs): a hole definition keeps its settings by name; a node keeps
// its drivers (handles), its joints (handles), and its element infos (each the list of its efforts, as in
// StructuralAnalysis.cs), which an element key (element index and end) picks by its index.
using System.Collections.Generic;
using System.Linq;

internal sealed class CoreNodeKey
{
	internal int Index;
	internal int End = -1;
}

internal static unsafe partial class ModellingMarshal
{
	internal static AstCommonEnums.eObjType GetHoleDefinitionHoleType(ASObjectsAPI.HoleDefinition* p) { return (AstCommonEnums.eObjType)(int)NativeMethods.GetObjectValue(p, "HoleType", 0); }
	internal static void SetHoleDefinitionHoleType(ASObjectsAPI.HoleDefinition* p, AstCommonEnums.eObjType value) { NativeMethods.SetObjectValue(p, "HoleType", (int)value); }
	internal static int GetHoleDefinitionConnElemIndex(ASObjectsAPI.HoleDefinition* p) { return (int)NativeMethods.GetObjectValue(p, "ConnElemIndex", 0); }
	internal static void SetHoleDefinitionConnElemIndex(ASObjectsAPI.HoleDefinition* p, int value) { NativeMethods.SetObjectValue(p, "ConnElemIndex", value); }
	internal static double GetHoleDefinitionHoleTolerance(ASObjectsAPI.HoleDefinition* p) { return (double)NativeMethods.GetObjectValue(p, "HoleTolerance", 0.0); }
	internal static void SetHoleDefinitionHoleTolerance(ASObjectsAPI.HoleDefinition* p, double value) { NativeMethods.SetObjectValue(p, "HoleTolerance", value); }
	internal static AstCommonHoleStruct.eSlottedHoleOrientation GetHoleDefinitionDirection(ASObjectsAPI.HoleDefinition* p) { return (AstCommonHoleStruct.eSlottedHoleOrientation)(int)NativeMethods.GetObjectValue(p, "Direction", 0); }
	internal static void SetHoleDefinitionDirection(ASObjectsAPI.HoleDefinition* p, AstCommonHoleStruct.eSlottedHoleOrientation value) { NativeMethods.SetObjectValue(p, "Direction", (int)value); }
	internal static double GetHoleDefinitionSlotLength(ASObjectsAPI.HoleDefinition* p) { return (double)NativeMethods.GetObjectValue(p, "SlotLength", 0.0); }
	internal static void SetHoleDefinitionSlotLength(ASObjectsAPI.HoleDefinition* p, double value) { NativeMethods.SetObjectValue(p, "SlotLength", value); }
	internal static double GetHoleDefinitionOffset(ASObjectsAPI.HoleDefinition* p) { return (double)NativeMethods.GetObjectValue(p, "Offset", 0.0); }
	internal static void SetHoleDefinitionOffset(ASObjectsAPI.HoleDefinition* p, double value) { NativeMethods.SetObjectValue(p, "Offset", value); }
	internal static double GetHoleDefinitionSunkDepth(ASObjectsAPI.HoleDefinition* p) { return (double)NativeMethods.GetObjectValue(p, "SunkDepth", 0.0); }
	internal static void SetHoleDefinitionSunkDepth(ASObjectsAPI.HoleDefinition* p, double value) { NativeMethods.SetObjectValue(p, "SunkDepth", value); }
	internal static double GetHoleDefinitionHeadDiameter(ASObjectsAPI.HoleDefinition* p) { return (double)NativeMethods.GetObjectValue(p, "HeadDiameter", 0.0); }
	internal static void SetHoleDefinitionHeadDiameter(ASObjectsAPI.HoleDefinition* p, double value) { NativeMethods.SetObjectValue(p, "HeadDiameter", value); }
	internal static double GetHoleDefinitionAlpha_e(ASObjectsAPI.HoleDefinition* p) { return (double)NativeMethods.GetObjectValue(p, "Alpha_e", 0.0); }
	internal static void SetHoleDefinitionAlpha_e(ASObjectsAPI.HoleDefinition* p, double value) { NativeMethods.SetObjectValue(p, "Alpha_e", value); }
	internal static int GetHoleDefinitionTapping(ASObjectsAPI.HoleDefinition* p) { return (int)NativeMethods.GetObjectValue(p, "Tapping", 0); }
	internal static void SetHoleDefinitionTapping(ASObjectsAPI.HoleDefinition* p, int value) { NativeMethods.SetObjectValue(p, "Tapping", value); }
	internal static double GetHoleDefinitionHoleDiameter(ASObjectsAPI.HoleDefinition* p) { return (double)NativeMethods.GetObjectValue(p, "HoleDiameter", 0.0); }
	internal static void SetHoleDefinitionHoleDiameter(ASObjectsAPI.HoleDefinition* p, double value) { NativeMethods.SetObjectValue(p, "HoleDiameter", value); }
	internal static int GetHoleDefinitionChangedByUser(ASObjectsAPI.HoleDefinition* p) { return (int)NativeMethods.GetObjectValue(p, "ChangedByUser", 0); }
	internal static void SetHoleDefinitionChangedByUser(ASObjectsAPI.HoleDefinition* p, int value) { NativeMethods.SetObjectValue(p, "ChangedByUser", value); }
	internal static bool GetHoleDefinitionHoleUsedForNumbering(ASObjectsAPI.HoleDefinition* p) { return (bool)NativeMethods.GetObjectValue(p, "HoleUsedForNumbering", false); }
	internal static void SetHoleDefinitionHoleUsedForNumbering(ASObjectsAPI.HoleDefinition* p, bool value) { NativeMethods.SetObjectValue(p, "HoleUsedForNumbering", value); }

	private static CoreObject N(ASObjectsAPI.Node* node) { return NativeCore.Get<CoreObject>(node); }

	private static List<long> Handles(CoreObject obj, string name)
	{
		List<long> handles = (List<long>)obj.Get(name, null);
		if (handles == null)
		{
			obj.Values[name] = handles = new List<long>();
		}
		return handles;
	}

	private static List<long> Read(CoreObject obj, string name)
	{
		return (List<long>)obj.Get(name, null) ?? new List<long>();
	}

	private static List<List<double[]>> Infos(ASObjectsAPI.Node* node)
	{
		List<List<double[]>> infos = (List<List<double[]>>)N(node).Get("ElementInfos", null);
		if (infos == null)
		{
			N(node).Values["ElementInfos"] = infos = new List<List<double[]>>();
		}
		return infos;
	}

	private static ASObjectsAPI.FilerObject* Open(long handle) { return NativeMethods.OpenObject(handle); }

	/// <summary>The node among whose joints the joint is, or null.</summary>
	internal static ASObjectsAPI.Node* GetAdjacentNodeFromAutoConstructionObject(ASObjectsAPI.AutoConstructionObject* joint)
	{
		long handle = NativeCore.Get<CoreObject>(joint).Handle;
		CoreObject node = NativeCore.Objects.Values.FirstOrDefault(o => !o.Erased && o.Type == 0x1a && Read(o, "Joints").Contains(handle));
		return node == null ? null : (ASObjectsAPI.Node*)Open(node.Handle);
	}

	internal static ASObjectsAPI.AutoConstructionObject* GetAdjacentAutoConstructionObject(ASObjectsAPI.Node* node)
	{
		return NodeGetJointRelation(node, 0);
	}

	/// <summary>1 when the driver was added, 0 when the node has it already.</summary>
	internal static int NodeAddDriver(ASObjectsAPI.Node* node, AstDbObjectId* id)
	{
		List<long> drivers = Handles(N(node), "Drivers");
		long handle = AstDbObjectId.asOldId(id);
		if (drivers.Contains(handle))
		{
			return 0;
		}
		drivers.Add(handle);
		return 1;
	}

	internal static int NodeRemoveDriver(ASObjectsAPI.Node* node, AstDbObjectId* id)
	{
		return Handles(N(node), "Drivers").Remove(AstDbObjectId.asOldId(id)) ? 1 : 0;
	}

	internal static void NodeAddJointRelation(ASObjectsAPI.Node* node, ASObjectsAPI.AutoConstructionObject* joint)
	{
		List<long> joints = Handles(N(node), "Joints");
		long handle = NativeCore.Get<CoreObject>(joint).Handle;
		if (!joints.Contains(handle))
		{
			joints.Add(handle);
		}
	}

	internal static int NodeRemoveJointRelation(ASObjectsAPI.Node* node, ASObjectsAPI.AutoConstructionObject* joint)
	{
		return Handles(N(node), "Joints").Remove(NativeCore.Get<CoreObject>(joint).Handle) ? 1 : 0;
	}

	internal static ASObjectsAPI.AutoConstructionObject* NodeGetJointRelation(ASObjectsAPI.Node* node, int index)
	{
		List<long> joints = Handles(N(node), "Joints");
		return index < 0 || index >= joints.Count ? null : (ASObjectsAPI.AutoConstructionObject*)Open(joints[index]);
	}

	internal static int NodeGetJointsNumerOfJoins(ASObjectsAPI.Node* node) { return Handles(N(node), "Joints").Count; }

	/// <summary>Relates the node to the joints of its drawing that one of its drivers drives; answers how many it found.</summary>
	internal static int NodeDetectJoint(ASObjectsAPI.Node* node)
	{
		List<long> drivers = Handles(N(node), "Drivers");
		int found = 0;
		foreach (CoreObject joint in N(node).Database.Objects.Where(o => !o.Erased && o.Handle != N(node).Handle && Read(o, "Drivers").Intersect(drivers).Any()).ToList())
		{
			if (!Handles(N(node), "Joints").Contains(joint.Handle))
			{
				Handles(N(node), "Joints").Add(joint.Handle);
				found++;
			}
		}
		return found;
	}

	internal static void NodeAddElementInfo(ASObjectsAPI.Node* node, ASObjectsAPI.NodeElemInfo* info)
	{
		Infos(node).Add(Efforts(info).Select(e => (double[])e.Clone()).ToList());
	}

	private static List<double[]> Info(ASObjectsAPI.Node* node, ASObjectsAPI.NodeElemKey* key)
	{
		int index = NativeCore.Get<CoreNodeKey>(key).Index;
		List<List<double[]>> infos = Infos(node);
		return index < 0 || index >= infos.Count ? null : infos[index];
	}

	private static ASObjectsAPI.NodeElemInfo* NewInfo(List<double[]> efforts)
	{
		return efforts == null ? null : (ASObjectsAPI.NodeElemInfo*)NativeCore.Wrap(efforts.Select(e => (double[])e.Clone()).ToList());
	}

	/// <summary>A copy of the key's element info, or null.</summary>
	internal static ASObjectsAPI.NodeElemInfo* NodeGetElementInfo(ASObjectsAPI.Node* node, ASObjectsAPI.NodeElemKey* key)
	{
		return NewInfo(Info(node, key));
	}

	internal static int NodeSetElementInfo(ASObjectsAPI.Node* node, ASObjectsAPI.NodeElemKey* key, ASObjectsAPI.NodeElemInfo* info)
	{
		List<double[]> efforts = Info(node, key);
		if (efforts == null)
		{
			return 0;
		}
		efforts.Clear();
		efforts.AddRange(Efforts(info).Select(e => (double[])e.Clone()));
		return 1;
	}

	/// <summary>Removes the key's element info and hands it back, or null.</summary>
	internal static ASObjectsAPI.NodeElemInfo* NodeRemoveElementInfo(ASObjectsAPI.Node* node, ASObjectsAPI.NodeElemKey* key)
	{
		List<double[]> efforts = Info(node, key);
		if (efforts == null)
		{
			return null;
		}
		Infos(node).Remove(efforts);
		return NewInfo(efforts);
	}

	internal static ASObjectsAPI.Effort* NodeGetEffort(ASObjectsAPI.Node* node, ASObjectsAPI.NodeElemKey* key, int index)
	{
		List<double[]> efforts = Info(node, key);
		if (efforts == null || index < 0 || index >= efforts.Count)
		{
			return null;
		}
		ASObjectsAPI.Effort* effort = NativeMethods.NewEffort();
		System.Runtime.InteropServices.Marshal.Copy(efforts[index], 0, (System.IntPtr)effort, 6);
		return effort;
	}

	internal static int NodeAddEffort(ASObjectsAPI.Node* node, ASObjectsAPI.NodeElemKey* key, ASObjectsAPI.Effort* effort)
	{
		List<double[]> efforts = Info(node, key);
		if (efforts == null)
		{
			return 0;
		}
		efforts.Add(Copy(effort));
		return 1;
	}

	internal static int NodeSetEffort(ASObjectsAPI.Node* node, ASObjectsAPI.NodeElemKey* key, int index, ASObjectsAPI.Effort* effort)
	{
		List<double[]> efforts = Info(node, key);
		if (efforts == null || index < 0 || index >= efforts.Count)
		{
			return 0;
		}
		efforts[index] = Copy(effort);
		return 1;
	}

	internal static int NodeRemoveEffort(ASObjectsAPI.Node* node, ASObjectsAPI.NodeElemKey* key, int index)
	{
		List<double[]> efforts = Info(node, key);
		if (efforts == null || index < 0 || index >= efforts.Count)
		{
			return 0;
		}
		efforts.RemoveAt(index);
		return 1;
	}

	internal static int NodeGetEffortLength(ASObjectsAPI.Node* node, ASObjectsAPI.NodeElemKey* key)
	{
		List<double[]> efforts = Info(node, key);
		return efforts == null ? 0 : efforts.Count;
	}

	internal static ASObjectsAPI.Node.eNodeStatus NodeGetStatus(ASObjectsAPI.Node* node) { return (ASObjectsAPI.Node.eNodeStatus)(int)N(node).Get("Status", 0); }
	internal static void NodeSetStatus(ASObjectsAPI.Node* node, ASObjectsAPI.Node.eNodeStatus value) { N(node).Values["Status"] = (int)value; }
	internal static double NodeGetFlagPoleLength(ASObjectsAPI.Node* node) { return (double)N(node).Get("FlagPoleLength", 0.0); }
	internal static double NodeGetCircleRadius(ASObjectsAPI.Node* node) { return (double)N(node).Get("CircleRadius", 0.0); }

	internal static ASObjectsAPI.NodeElemKey* NewNodeElemKey(int index, ASObjectsAPI.Node.eNodeElemEnd end)
	{
		return (ASObjectsAPI.NodeElemKey*)NativeCore.Wrap(new CoreNodeKey { Index = index, End = (int)end });
	}

	internal static bool GetNodeElemKeyIsValid(ASObjectsAPI.NodeElemKey* key)
	{
		CoreNodeKey k = NativeCore.Get<CoreNodeKey>(key);
		return k.Index >= 0 && k.End != -1;
	}

	internal static int GetNodeElemKeyElemIndex(ASObjectsAPI.NodeElemKey* key) { return NativeCore.Get<CoreNodeKey>(key).Index; }
	internal static void SetNodeElemKeyElemIndex(ASObjectsAPI.NodeElemKey* key, int value) { NativeCore.Get<CoreNodeKey>(key).Index = value; }
	internal static ASObjectsAPI.Node.eNodeElemEnd GetNodeElemKeyElemEnd(ASObjectsAPI.NodeElemKey* key) { return (ASObjectsAPI.Node.eNodeElemEnd)NativeCore.Get<CoreNodeKey>(key).End; }
	internal static void SetNodeElemKeyElemEnd(ASObjectsAPI.NodeElemKey* key, ASObjectsAPI.Node.eNodeElemEnd value) { NativeCore.Get<CoreNodeKey>(key).End = (int)value; }
}
