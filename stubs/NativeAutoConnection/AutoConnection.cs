// Stand-in for the steel host's native auto-connection engine behind 036 (the host itself is not rebuilt): connection
// zones, zone groups and connection descriptors. Their native pointers are core blocks (stubs/NativeObjects/Core.cs:
// a GCHandle to the managed object that the block stands for); assigning one native object to another copies what it
// keeps. The engine that finds connections is not here: no descriptor is made by it.
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Profiles;

/// <summary>A connection zone: its key, limits, user-changes flag, extents and the groups it belongs to.</summary>
internal sealed class NativeConnectionZone
{
	internal AstConnectionZone.eZoneId Key = AstConnectionZone.eZoneId.kUnknown;
	internal double Limits;
	internal int UserChanges;
	internal double[] Extents = new double[7];
	internal List<NativeZonesGroup> Groups = new List<NativeZonesGroup>();

	internal NativeConnectionZone Copy()
	{
		NativeConnectionZone copy = (NativeConnectionZone)MemberwiseClone();
		copy.Extents = (double[])Extents.Clone();
		copy.Groups = new List<NativeZonesGroup>(Groups);
		return copy;
	}
}

/// <summary>A group of zones and its index.</summary>
internal sealed class NativeZonesGroup
{
	internal int Index = -1;
	internal List<NativeConnectionZone> Zones = new List<NativeConnectionZone>();

	internal NativeZonesGroup Copy()
	{
		NativeZonesGroup copy = (NativeZonesGroup)MemberwiseClone();
		copy.Zones = new List<NativeConnectionZone>(Zones);
		return copy;
	}
}

/// <summary>A connection descriptor: what the engine knows of an element it connects.</summary>
internal sealed class NativeConnDesc
{
	internal int ObjectType;
	internal ProfileDSTVValues.eDSTVType DSTVType = ProfileDSTVValues.eDSTVType.kUndefined;
	internal double AngleForWebTest;
	internal double[] Line;
	internal List<double[]> Polyline;
	internal NativeConnectionZone BodyZone;

	internal NativeConnDesc Copy()
	{
		return (NativeConnDesc)MemberwiseClone();
	}
}

public partial struct AstConnectionZone
{
	public enum eZoneId
	{
		kUnknown = -1
	}
}

internal unsafe partial class Module1
{
	private static NativeConnectionZone Zone(void* zone) { return NativeCore.Get<NativeConnectionZone>(zone); }
	private static NativeZonesGroup Group(void* group) { return NativeCore.Get<NativeZonesGroup>(group); }
	private static NativeConnDesc Desc(void* desc) { return NativeCore.Get<NativeConnDesc>(desc); }

	/// <summary>Points a core block at another object.</summary>
	private static void Retarget(void* block, object target)
	{
		System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)block);
		handle.Target = target;
	}

	internal static AstConnectionZoneVolume* NewConnectionZoneVolume()
	{
		return (AstConnectionZoneVolume*)NativeCore.Wrap(new NativeConnectionZone());
	}

	internal static AstZonesGroup* NewZonesGroup()
	{
		return (AstZonesGroup*)NativeCore.Wrap(new NativeZonesGroup());
	}

	// Connection zones.
	internal static void ng(AstConnectionZone* zone, AstZonesGroup* group) { Zone(zone).Groups.Add(Group(group)); }
	internal static void nf(AstConnectionZone* zone, AstZonesGroup* group) { Zone(zone).Groups.Remove(Group(group)); }
	internal static void nc(AstConnectionZone* zone, AstGeomExtents* extents) { System.Runtime.InteropServices.Marshal.Copy((System.IntPtr)extents, Zone(zone).Extents, 0, 7); }
	internal static AstConnectionZone.eZoneId ln(AstConnectionZone* zone) { return Zone(zone).Key; }
	internal static void nb(AstConnectionZone* zone, AstConnectionZone.eZoneId key) { Zone(zone).Key = key; }
	internal static double na(AstConnectionZone* zone) { return Zone(zone).Limits; }
	internal static void mz(AstConnectionZone* zone, double limits) { Zone(zone).Limits = limits; }
	internal static int my(AstConnectionZone* zone) { return Zone(zone).UserChanges; }
	internal static void mx(AstConnectionZone* zone, int changes) { Zone(zone).UserChanges = changes; }
	internal static void mw(AstConnectionZone* zone, AstConnectionZone* from) { Retarget(zone, Zone(from).Copy()); }

	// Zone groups.
	internal static void nt(AstZonesGroup* group, AstConnectionZone* zone) { Group(group).Zones.Add(Zone(zone)); }

	/// <summary>Adds the other group's zones that the group does not hold yet.</summary>
	internal static void ns(AstZonesGroup* group, AstZonesGroup* other)
	{
		NativeZonesGroup into = Group(group);
		foreach (NativeConnectionZone zone in Group(other).Zones)
		{
			if (!into.Zones.Contains(zone))
			{
				into.Zones.Add(zone);
			}
		}
	}

	/// <summary>Orders the zones by their key (start, end, line, polyline), then by their limits.</summary>
	internal static void nr(AstZonesGroup* group)
	{
		List<NativeConnectionZone> zones = Group(group).Zones;
		NativeConnectionZone[] sorted = zones.ToArray();
		System.Array.Sort(sorted, (a, b) => a.Key != b.Key ? a.Key.CompareTo(b.Key) : a.Limits.CompareTo(b.Limits));
		zones.Clear();
		zones.AddRange(sorted);
	}

	internal static int nq(AstZonesGroup* group) { return Group(group).Index; }
	internal static void np(AstZonesGroup* group, int index) { Group(group).Index = index; }
	internal static void no(AstZonesGroup* group, AstZonesGroup* from) { Retarget(group, Group(from).Copy()); }

	// Connection descriptors.
	internal static int lk(AstConnGeomDesc* desc) { return Desc(desc).ObjectType; }
	internal static void lj(AstConnGeomDesc* desc, Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType type) { Desc(desc).ObjectType = (int)type; }
	internal static void ku(AstConnGeomDesc* desc, AstConnGeomDesc* from) { Retarget(desc, Desc(from).Copy()); }
	internal static ProfileDSTVValues.eDSTVType mm(AstBeamConnGeomDesc* desc) { return Desc(desc).DSTVType; }
	internal static void ml(AstBeamConnGeomDesc* desc, ProfileDSTVValues.eDSTVType type) { Desc(desc).DSTVType = type; }
	internal static double mk(AstBeamConnGeomDesc* desc) { return Desc(desc).AngleForWebTest; }
	internal static void mj(AstBeamConnGeomDesc* desc, double angle) { Desc(desc).AngleForWebTest = angle; }
	internal static void mu(AstConcreteBeamConnGeomDesc* desc, AstConnectionZoneVolume* zone) { Desc(desc).BodyZone = Zone(zone); }
	internal static void nk(AstSurfaceElemConnGeomDesc* desc, AstConnectionZoneVolume* zone) { Desc(desc).BodyZone = Zone(zone); }

	/// <summary>Keeps the line's start and end points (3d line segment: start at double 1, end at double 7).</summary>
	internal static void mr(AstLinearElemConnGeomDesc* desc, AstGeomLineSeg3d* line)
	{
		double* d = (double*)line;
		Desc(desc).Line = new[] { d[1], d[2], d[3], d[7], d[8], d[9] };
	}

	/// <summary>Keeps the polyline's points (count at 0, records of 12 doubles from the block at 8, the point first).</summary>
	internal static void ni(AstSurfaceElemConnGeomDesc* desc, AstGeomPolyline3d* polyline)
	{
		List<double[]> points = new List<double[]>();
		double* records = *(double**)((byte*)polyline + 8);
		for (int i = 0; i < *(int*)polyline; i++)
		{
			points.Add(new[] { records[12 * i], records[12 * i + 1], records[12 * i + 2] });
		}
		Desc(desc).Polyline = points;
	}

	// Releases.
	internal static void mg(AstConnectionZoneNode* node) { NativeCore.Release(node); }
	internal static void mh(AstConnectionZoneVolume* zone) { NativeCore.Release(zone); }
	internal static void lg(AstCS3d* cs) { delete(cs); }
	internal static void gb(NativeHandleA* handle) { delete(handle); }

	/// <summary>Releases what the engine keeps between runs: nothing is kept here.</summary>
	internal static void mb() { }
}
