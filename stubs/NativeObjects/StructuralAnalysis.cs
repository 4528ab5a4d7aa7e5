// Stand-in for the steel host's native structural-analysis objects (031's StructuralAnalysis), on the native object
// core (Core.cs). An effort is 48 bytes held inline: force x, y, z, then moment x, y, z (doubles). Element info at a
// node is a core block pointing at its list of efforts (each 6 doubles); efforts go in and out as copies.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ASObjectsAPI
{
	[StructLayout(LayoutKind.Sequential, Size = 48), NativeCppClass]
	public struct Effort { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public struct NodeElemInfo { private long _value; }
}

internal static unsafe partial class NativeMethods
{
	internal static ASObjectsAPI.Effort* NewEffort()
	{
		return (ASObjectsAPI.Effort*)Module1.@new(48uL);
	}

	internal static void DeleteEffort(ASObjectsAPI.Effort* effort)
	{
		Module1.delete(effort, 48uL);
	}

	internal static void SetEffortForce(ASObjectsAPI.Effort* effort, AstGeomVector3d* v) { Ge.Copy(effort, v, 3); }
	internal static void SetEffortMoment(ASObjectsAPI.Effort* effort, AstGeomVector3d* v) { Ge.Copy((double*)effort + 3, v, 3); }
	internal static double GetEffortForceX(ASObjectsAPI.Effort* effort) { return ((double*)effort)[0]; }
	internal static double GetEffortForceY(ASObjectsAPI.Effort* effort) { return ((double*)effort)[1]; }
	internal static double GetEffortForceZ(ASObjectsAPI.Effort* effort) { return ((double*)effort)[2]; }
	internal static double GetEffortMomentX(ASObjectsAPI.Effort* effort) { return ((double*)effort)[3]; }
	internal static double GetEffortMomentY(ASObjectsAPI.Effort* effort) { return ((double*)effort)[4]; }
	internal static double GetEffortMomentZ(ASObjectsAPI.Effort* effort) { return ((double*)effort)[5]; }
	internal static void SetEffortForceX(ASObjectsAPI.Effort* effort, double value) { ((double*)effort)[0] = value; }
	internal static void SetEffortForceY(ASObjectsAPI.Effort* effort, double value) { ((double*)effort)[1] = value; }
	internal static void SetEffortForceZ(ASObjectsAPI.Effort* effort, double value) { ((double*)effort)[2] = value; }
	internal static void SetEffortMomentX(ASObjectsAPI.Effort* effort, double value) { ((double*)effort)[3] = value; }
	internal static void SetEffortMomentY(ASObjectsAPI.Effort* effort, double value) { ((double*)effort)[4] = value; }
	internal static void SetEffortMomentZ(ASObjectsAPI.Effort* effort, double value) { ((double*)effort)[5] = value; }
}

internal static unsafe partial class ModellingMarshal
{
	internal static ASObjectsAPI.NodeElemInfo* NewNodeElemInfo()
	{
		return (ASObjectsAPI.NodeElemInfo*)NativeCore.Wrap(new List<double[]>());
	}

	internal static void DeleteNodeElemInfo(ASObjectsAPI.NodeElemInfo* info)
	{
		NativeCore.Release(info);
	}

	internal static List<double[]> Efforts(ASObjectsAPI.NodeElemInfo* info)
	{
		return NativeCore.Get<List<double[]>>(info);
	}

	internal static double[] Copy(ASObjectsAPI.Effort* effort)
	{
		double[] values = new double[6];
		Marshal.Copy((System.IntPtr)effort, values, 0, 6);
		return values;
	}

	/// <summary>A new copy of the effort at the index, or null for an index out of range.</summary>
	internal static ASObjectsAPI.Effort* NodeElemInfoGetEffort(ASObjectsAPI.NodeElemInfo* info, int index)
	{
		List<double[]> efforts = Efforts(info);
		if (index < 0 || index >= efforts.Count)
		{
			return null;
		}
		ASObjectsAPI.Effort* effort = NativeMethods.NewEffort();
		Marshal.Copy(efforts[index], 0, (System.IntPtr)effort, 6);
		return effort;
	}

	internal static void NodeElemInfoAddEffort(ASObjectsAPI.NodeElemInfo* info, ASObjectsAPI.Effort* effort)
	{
		Efforts(info).Add(Copy(effort));
	}

	/// <summary>1 when the effort at the index was replaced, 0 for an index out of range.</summary>
	internal static int NodeElemInfoSetEffort(ASObjectsAPI.NodeElemInfo* info, int index, ASObjectsAPI.Effort* effort)
	{
		List<double[]> efforts = Efforts(info);
		if (index < 0 || index >= efforts.Count)
		{
			return 0;
		}
		efforts[index] = Copy(effort);
		return 1;
	}

	internal static int NodeElemInfoRemoveEffort(ASObjectsAPI.NodeElemInfo* info, int index)
	{
		List<double[]> efforts = Efforts(info);
		if (index < 0 || index >= efforts.Count)
		{
			return 0;
		}
		efforts.RemoveAt(index);
		return 1;
	}

	internal static int NodeElemInfoGetEffortsLength(ASObjectsAPI.NodeElemInfo* info)
	{
		return Efforts(info).Count;
	}
}
