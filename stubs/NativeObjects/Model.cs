// Stand-in for the steel host's native model objects (031's Modelling, Contours, ConstructionTypes, BuildingStructure,
// ConstructionHelper), on the native object core (Core.cs): points kept by name as three doubles, the geometry the
// wrappers ask of them (a point along a beam, a polyline's continuity, an unwound beam), holes and slotted holes,
// grids, gratings, plates made from a contour (with a default thickness), the building-structure manager and the work
// area of a drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;

internal static unsafe partial class NativeMethods
{
	internal static Point3d GetPoint(void* p, string name)
	{
		double[] v = (double[])GetObjectValue(p, name, new double[3]);
		return new Point3d(v[0], v[1], v[2]);
	}

	internal static void SetPoint(void* p, string name, Point3d point)
	{
		double* v = (double*)point.Native;
		SetObjectValue(p, name, new[] { v[0], v[1], v[2] });
	}

	/// <summary>A contour is kept as its vertices (x, y, z each), closed.</summary>
	internal static void SetContour(void* p, Polyline3d contour)
	{
		SetObjectValue(p, "Contour", contour.Vertices.SelectMany(v => new[] { v.x, ((double*)v.Native)[1], ((double*)v.Native)[2] }).ToArray());
	}

	internal static Polyline3d GetContour(void* p)
	{
		double[] v = (double[])GetObjectValue(p, "Contour", null);
		if (v == null)
		{
			return null;
		}
		Polyline3d contour = new Polyline3d();
		int count = v.Length / 3;
		for (int i = 0; i < count; i++)
		{
			int j = (i + 1) % count;
			contour.CreateFrom(new Point3d(v[3 * i], v[3 * i + 1], v[3 * i + 2]), new Point3d(v[3 * j], v[3 * j + 1], v[3 * j + 2]), VertexInfo.kNone);
		}
		contour.IsClosed = true;
		return contour;
	}

	/// <summary>The point moved by the distance towards the other point.</summary>
	internal static Point3d Along(Point3d from, Point3d towards, double distance)
	{
		double* a = (double*)from.Native, b = (double*)towards.Native;
		double length = from.DistanceTo(towards);
		if (length == 0.0)
		{
			return new Point3d(from);
		}
		double f = distance / length;
		return new Point3d(a[0] + (b[0] - a[0]) * f, a[1] + (b[1] - a[1]) * f, a[2] + (b[2] - a[2]) * f);
	}

	/// <summary>True when each segment of the polyline goes on in the direction of the one before.</summary>
	internal static bool IsTangentContinuous(Polyline3d polyline, Tol tol)
	{
		Point3d[] points = polyline.Vertices;
		for (int i = 2; i < points.Length; i++)
		{
			Vector3d a = points[i - 1].Subtract(points[i - 2]), b = points[i].Subtract(points[i - 1]);
			double* u = (double*)a.Native, w = (double*)b.Native;
			double cross = Math.Sqrt(Math.Pow(u[1] * w[2] - u[2] * w[1], 2) + Math.Pow(u[2] * w[0] - u[0] * w[2], 2) + Math.Pow(u[0] * w[1] - u[1] * w[0], 2));
			if (cross > ((double*)tol.Native)[1] * a.GetLength() * b.GetLength() || u[0] * w[0] + u[1] * w[1] + u[2] * w[2] < 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>A model proxy built in place: a GCHandle to the dictionary it reads ids through.</summary>
	internal static ASObjectsAPI.ASModelProxy* ConstructModelProxy(ASObjectsAPI.ASModelProxy* p, ASObjectsAPI.UidDictionary* dict)
	{
		return (ASObjectsAPI.ASModelProxy*)InPlace(p, NativeCore.Get<CoreUidDictionary>(dict));
	}

	/// <summary>A save descriptor built in place, for an object (what it is, its values, its relations by unique id) or
	/// empty.</summary>
	internal static ASObjectsAPI.FilerObjectSaveDescriptor* ConstructSaveDescriptor(ASObjectsAPI.FilerObjectSaveDescriptor* p, ASObjectsAPI.FilerObject* obj, ASObjectsAPI.UidDictionary* dict)
	{
		return (ASObjectsAPI.FilerObjectSaveDescriptor*)InPlace(p, CoreDescriptor.Of(NativeCore.Get<CoreObject>(obj)));
	}

	internal static ASObjectsAPI.FilerObjectSaveDescriptor* ConstructSaveDescriptor(ASObjectsAPI.FilerObjectSaveDescriptor* p)
	{
		return (ASObjectsAPI.FilerObjectSaveDescriptor*)InPlace(p, new CoreDescriptor());
	}

	private static void* InPlace(void* p, object target)
	{
		*(IntPtr*)p = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(target));
		return p;
	}
}

internal unsafe partial class Module1
{
	/// <summary>A new plate in the current drawing with a copy of the contour.</summary>
	internal static ASObjectsAPI.Grating* CreateGrating(AstGeomPolyline3d* contour)
	{
		ASObjectsAPI.FilerObject* p = NativeMethods.NewObject(FilerObject.eObjectType.kGrating);
		NativeMethods.SetContour(p, new Polyline3d(contour));
		return (ASObjectsAPI.Grating*)p;
	}

	/// <summary>The beam unwound: its length, the outline of its section (width, height, thickness from its values).</summary>
	internal static ASObjectsAPI.UnwindedBeam* NewUnwindedBeam(ASObjectsAPI.FilerObject* beam, double length, double factor)
	{
		CoreObject source = NativeCore.Get<CoreObject>(beam);
		double width = (double)source.Get("Width", 0.0), height = (double)source.Get("Height", 0.0), thickness = (double)source.Get("Thickness", 0.0);
		CoreObject unwound = new CoreObject();
		unwound.Values["Length"] = length;
		unwound.Values["Circumference"] = 2.0 * (width + height);
		unwound.Values["Thickness"] = thickness;
		unwound.Values["Weight"] = (double)source.Get("WeightPerMeter", 0.0) * length / 1000.0;
		return (ASObjectsAPI.UnwindedBeam*)NativeCore.Wrap(unwound);
	}

	private static double U(ASObjectsAPI.UnwindedBeam* p, string name) { return (double)NativeCore.Get<CoreObject>(p).Get(name, 0.0); }
	internal static double UnwindedBeamLength(ASObjectsAPI.UnwindedBeam* p) { return U(p, "Length"); }
	internal static double UnwindedBeamWidth(ASObjectsAPI.UnwindedBeam* p) { return U(p, "Circumference"); }
	internal static double UnwindedBeamThickness(ASObjectsAPI.UnwindedBeam* p) { return U(p, "Thickness"); }
	internal static double UnwindedBeamCircumference(ASObjectsAPI.UnwindedBeam* p) { return U(p, "Circumference"); }
	internal static double UnwindedBeamArea(ASObjectsAPI.UnwindedBeam* p) { return U(p, "Length") * U(p, "Circumference"); }
	internal static double UnwindedBeamWeight(ASObjectsAPI.UnwindedBeam* p) { return U(p, "Weight"); }

	/// <summary>Valid when there is something to unwind.</summary>
	internal static bool UnwindedBeamIsValid(ASObjectsAPI.UnwindedBeam* p) { return U(p, "Length") > 0.0 && U(p, "Circumference") > 0.0; }

	/// <summary>The current drawing's building-structure manager, made when it has none.</summary>
	internal static ASObjectsAPI.BuildingStructureManager* GetNativeBuildingStructureManager()
	{
		return (ASObjectsAPI.BuildingStructureManager*)NativeMethods.OpenObject(ASObjectsAPI.Module1.euf(null));
	}

	/// <summary>Links the object into the drawing's building structure: the manager lists it.</summary>
	internal static void LinkNativeObject(ASObjectsAPI.ConstructionElement* obj, ASObjectsAPI.OpenDatabase* db)
	{
		ASObjectsAPI.FilerObject* manager = NativeMethods.OpenObject(ASObjectsAPI.Module1.euf(null));
		NativeMethods.Handles(manager, "Linked").Add(NativeCore.Get<CoreObject>(obj).Handle);
		NativeCore.Release(manager);
	}

	internal static ASObjectsAPI.BuildingStructureTreeObjectData* CreateNativeTreeObjectData()
	{
		return (ASObjectsAPI.BuildingStructureTreeObjectData*)NativeCore.Wrap(new CoreObject());
	}

	/// <summary>The driving passive construction object kept with the object, or null.</summary>
	internal static ASObjectsAPI.PassiveConstructionObject* fcc(ASObjectsAPI.PassiveConstructionObject* p)
	{
		return (ASObjectsAPI.PassiveConstructionObject*)NativeMethods.OpenObject((long)NativeCore.Get<CoreObject>(p).Get("DrivingObject", 0L));
	}

	internal static bool GetAllowObjectModification(ASObjectsAPI.UserDefinedConnectionInstance* p) { return (bool)NativeCore.Get<CoreObject>(p).Get("AllowObjectModification", false); }
	internal static void SetAllowObjectModification(ASObjectsAPI.UserDefinedConnectionInstance* p, bool value) { NativeCore.Get<CoreObject>(p).Values["AllowObjectModification"] = value; }

	/// <summary>The drawing's project data: kept with its first object of the kind, made when there is none.</summary>
	internal static ASObjectsAPI.ProjectData* dys(ASObjectsAPI.OpenDatabase* db)
	{
		CoreDatabase database = NativeCore.Get<CoreDatabase>(db);
		const int kProjectData = -1;
		CoreObject data = database.Objects.FirstOrDefault(o => o.Type == kProjectData) ?? database.Add(kProjectData);
		return (ASObjectsAPI.ProjectData*)NativeCore.Wrap(data);
	}

	internal static ASObjectsAPI.ProjectData* dys() { return dys((ASObjectsAPI.OpenDatabase*)CoreDocument.Current.Database.Block); }

	// Slotted holes: length (ebf, ebe) and direction (ebd, ebc).
	internal static double ebf(ASObjectsAPI.SlottedHole* p) { return (double)NativeCore.Get<CoreObject>(p).Get("SlotLength", 0.0); }
	internal static void ebe(ASObjectsAPI.SlottedHole* p, double value) { NativeCore.Get<CoreObject>(p).Values["SlotLength"] = value; }
	internal static ASObjectsAPI.SlottedHole.eDirection ebd(ASObjectsAPI.SlottedHole* p) { return (ASObjectsAPI.SlottedHole.eDirection)(int)NativeCore.Get<CoreObject>(p).Get("Direction", 0); }
	internal static void ebc(ASObjectsAPI.SlottedHole* p, ASObjectsAPI.SlottedHole.eDirection value) { NativeCore.Get<CoreObject>(p).Values["Direction"] = (int)value; }

	/// <summary>The host's graphics: nothing to draw in the stand-in.</summary>
	internal static void EnsureGraphicsUpdate() { }
	internal static void ForceOnFeaturesVisibility() { }

	internal static void* acdbHostApplicationServices() { return null; }

	/// <summary>Makes the database (its drawing) the working one: its document becomes current.</summary>
	internal static void dnr(void* services, AcDbDatabase* db)
	{
		CoreDatabase database = NativeCore.Get<CoreDatabase>(db);
		foreach (CoreDocument document in CoreDocument.All.Where(d => d.Database == database))
		{
			CoreDocument.Current = document;
		}
	}

	internal static ASObjectsAPI.CloneController* CloneController_CloneController(ASObjectsAPI.CloneController* p)
	{
		*(IntPtr*)p = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(new Dictionary<long, long>()));
		return p;
	}

	internal static void CloneController_CloneController_destruct(ASObjectsAPI.CloneController* p)
	{
		System.Runtime.InteropServices.GCHandle.FromIntPtr(*(IntPtr*)p).Free();
	}

	internal static AstRuleApplicabilityConnection* dzh(AstRuleApplicabilityConnection* p, AstAutoConObj* joint)
	{
		*(IntPtr*)p = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(NativeCore.Get<CoreObject>(joint)));
		return p;
	}

	internal static AstAutoConObj* dex(ASObjectsAPI.FilerObject* p) { return (AstAutoConObj*)p; }

	/// <summary>The joint's input objects that are atomic elements, each with where the joint sits on it: the end kept
	/// for it ("BeamEnds", Beam.eEnd codes: start 1, end 2), else not set.</summary>
	internal static void GetDriversInfo(AstRuleApplicabilityConnection* p, out List<long> drivers, out List<Autodesk.AdvanceSteel.ApplicabilityRanges.RuleApplicabilityPropertyId.eLocation> locations)
	{
		CoreObject joint = (CoreObject)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(IntPtr*)p).Target;
		List<long> inputs = (List<long>)joint.Get("Drivers", new List<long>());
		List<int> ends = (List<int>)joint.Get("BeamEnds", new List<int>());
		drivers = new List<long>();
		locations = new List<Autodesk.AdvanceSteel.ApplicabilityRanges.RuleApplicabilityPropertyId.eLocation>();
		for (int i = 0; i < inputs.Count; i++)
		{
			CoreObject input;
			if (!NativeCore.Objects.TryGetValue(inputs[i], out input) || input.Erased || !FilerObject.IsKindOf((FilerObject.eObjectType)input.Type, FilerObject.eObjectType.kAtomicElem))
			{
				continue;
			}
			drivers.Add(input.Handle);
			int end = i < ends.Count ? ends[i] : -1;
			locations.Add(end == 1 ? Autodesk.AdvanceSteel.ApplicabilityRanges.RuleApplicabilityPropertyId.eLocation.kStart
				: end == 2 ? Autodesk.AdvanceSteel.ApplicabilityRanges.RuleApplicabilityPropertyId.eLocation.kEnd
				: Autodesk.AdvanceSteel.ApplicabilityRanges.RuleApplicabilityPropertyId.eLocation.kNotSet);
		}
	}
}

namespace ASObjectsAPI
{
	public partial struct SlottedHole { public enum eDirection { } }
}

/// <summary>The work area of a drawing: one object of the kind, made on request.</summary>
internal static unsafe class MainClass
{
	internal static ASObjectsAPI.WorkArea* WorkArea_Exported_GetWorkArea(ASObjectsAPI.OpenDatabase* db, int nCreateIfNotFound)
	{
		CoreDatabase database = NativeCore.Get<CoreDatabase>(db);
		CoreObject area = database.Objects.FirstOrDefault(o => o.Type == (int)FilerObject.eObjectType.kWorkArea && !o.Erased);
		if (area == null && nCreateIfNotFound != 0)
		{
			area = database.Add((int)FilerObject.eObjectType.kWorkArea);
		}
		return area == null ? null : (ASObjectsAPI.WorkArea*)NativeCore.Wrap(area);
	}
}

internal static unsafe class ASModelingCC_
{
	/// <summary>
	/// A new plate in the current drawing with a copy of the contour and the default thickness (mm): the setting
	/// STEEL_PLATE_THICKNESS, else 10.
	/// </summary>
	internal static ASObjectsAPI.Plate* CreatePlate(AstGeomPolyline3d* contour)
	{
		ASObjectsAPI.FilerObject* p = NativeMethods.NewObject(FilerObject.eObjectType.kPlate);
		string thickness = Environment.GetEnvironmentVariable("STEEL_PLATE_THICKNESS");
		NativeMethods.SetObjectValue(p, "Thickness", thickness == null ? 10.0 : double.Parse(thickness, System.Globalization.CultureInfo.InvariantCulture));
		if (contour != null)
		{
			NativeMethods.SetContour(p, new Polyline3d(contour));
		}
		return (ASObjectsAPI.Plate*)p;
	}
}

/// <summary>An extended hole's values, got with one argument and set with two.</summary>
internal static unsafe class ExtendedHoleGetSetMethods
{
	private static CoreObject H(ASObjectsAPI.ExtendedHole* p) { return NativeCore.Get<CoreObject>(p); }
	internal static double Alpha_e(ASObjectsAPI.ExtendedHole* p) { return (double)H(p).Get("Alpha_e", 0.0); }
	internal static void Alpha_e(ASObjectsAPI.ExtendedHole* p, double value) { H(p).Values["Alpha_e"] = value; }
	internal static double SunkDepth(ASObjectsAPI.ExtendedHole* p) { return (double)H(p).Get("SunkDepth", 0.0); }
	internal static void SunkDepth(ASObjectsAPI.ExtendedHole* p, double value) { H(p).Values["SunkDepth"] = value; }
	internal static double HeadDiameter(ASObjectsAPI.ExtendedHole* p) { return (double)H(p).Get("HeadDiameter", 0.0); }
	internal static void HeadDiameter(ASObjectsAPI.ExtendedHole* p, double value) { H(p).Values["HeadDiameter"] = value; }
	internal static bool IsTappingRight(ASObjectsAPI.ExtendedHole* p) { return (bool)H(p).Get("IsTappingRight", false); }
	internal static void IsTappingRight(ASObjectsAPI.ExtendedHole* p, bool value) { H(p).Values["IsTappingRight"] = value; }
}

internal static unsafe partial class NativeMethods
{
	/// <summary>The objects become drivers of the object, which they drive.</summary>
	internal static void Connect(ASObjectsAPI.FilerObject* p, IEnumerable<FilerObject> connected)
	{
		foreach (FilerObject obj in connected)
		{
			Handles(p, "Drivers").Add(GetObjectHandle(obj.GetFilerObject()));
			Handles(obj.GetFilerObject(), "Drivens").Add(GetObjectHandle(p));
		}
	}

	/// <summary>The objects of the current drawing whose named value is the given one.</summary>
	internal static int CountObjectsWithValue(string name, object value)
	{
		return CoreDocument.Current.Database.Objects.Count(o => !o.Erased && Equals(o.Get(name, null), value));
	}
}
