// Stand-in for the steel host's native profile catalogue behind 032 (the host itself is not rebuilt): profile types,
// names, gap collections, DSTV values and the property lists of the profile kinds. Layouts:
// AstProfType (296 bytes; a profile kind's block is 304): a GCHandle at 0 to the NativeProfile that holds the kind,
// the dimensions by name, the calc values (AstProfCalcVal, 18 doubles), the static values (AstProfStaticsVal,
// 6 doubles) and the specific gravity. AstProfName: a GCHandle at 0 to the name's text. AstProfGapCollection: the mode
// at 0, then the general, face, outer flange, inner flange and web gaps. AstProfTypeDSTVValues: the DSTV type at 0,
// then its 28 values. A property list (NativeRecord32F): its count at 0, the property codes at 8.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.Profiles;

/// <summary>What a native profile type holds.</summary>
internal sealed class NativeProfile
{
	internal AstProfType.eProfType Type;
	internal Dictionary<string, double> Dimensions = new Dictionary<string, double>();
	internal double[] CalcValues = new double[18];
	internal double[] StaticValues = new double[6];
	internal double SpecificGravity;
	/// <summary>The name the catalogue knows the profile by, and whether it is a dynamic (user-made) one.</summary>
	internal string Name = "";
	internal bool Dynamic;

	internal static unsafe NativeProfile Of(AstProfType* profile)
	{
		return GCHandle.FromIntPtr(*(IntPtr*)profile).Target as NativeProfile;
	}

	internal static unsafe AstProfType* New(NativeProfile data)
	{
		AstProfType* profile = (AstProfType*)Module1.@new(304uL);
		*(IntPtr*)profile = GCHandle.ToIntPtr(GCHandle.Alloc(data));
		return profile;
	}

	internal NativeProfile Copy()
	{
		NativeProfile copy = new NativeProfile();
		copy.Type = Type;
		copy.Dimensions = new Dictionary<string, double>(Dimensions);
		copy.CalcValues = (double[])CalcValues.Clone();
		copy.StaticValues = (double[])StaticValues.Clone();
		copy.SpecificGravity = SpecificGravity;
		copy.Name = Name;
		copy.Dynamic = Dynamic;
		return copy;
	}
}

public unsafe partial struct AstProfType
{
	public enum eProfType
	{
		KTR = 6
	}

	public void SetCalcValues(AstProfCalcVal values)
	{
		fixed (AstProfType* p = &this)
		{
			Marshal.Copy((IntPtr)(&values), NativeProfile.Of(p).CalcValues, 0, 18);
		}
	}

	public void SetStaticValues(AstProfStaticsVal values)
	{
		fixed (AstProfType* p = &this)
		{
			Marshal.Copy((IntPtr)(&values), NativeProfile.Of(p).StaticValues, 0, 6);
		}
	}

	public void SetSpecificGravity(double gravity)
	{
		fixed (AstProfType* p = &this)
		{
			NativeProfile.Of(p).SpecificGravity = gravity;
		}
	}
}

// The calc and static values' blocks are passed by value: their fields fill the whole block, so that a copy under
// Mono (which copies a block's fields, not its declared size, when it passes one) keeps every value.
public unsafe partial struct AstProfCalcVal { private fixed double _values[17]; }
public unsafe partial struct AstProfStaticsVal { private fixed double _values[5]; }

[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeT { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeTR { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeU { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeUltraBeam { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeUltraZED { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeW { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeZ { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeZG { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeZK { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeZP { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeZRH { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeZTG { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeZTH { private long _data; }
[StructLayout(LayoutKind.Sequential, Size = 304), NativeCppClass]
public struct AstProfTypeZUni { private long _data; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public unsafe struct AstProfName
{
	private IntPtr m_name;

	public AstProfName(AstProfName* other)
	{
		m_name = GCHandle.ToIntPtr(GCHandle.Alloc(Text(other)));
	}

	internal AstProfName(string name)
	{
		m_name = GCHandle.ToIntPtr(GCHandle.Alloc(name));
	}

	private static string Text(AstProfName* name)
	{
		return name->m_name == IntPtr.Zero ? "" : (string)GCHandle.FromIntPtr(name->m_name).Target;
	}

	public int CompareName(AstProfName* other)
	{
		fixed (AstProfName* p = &this)
		{
			return Text(p) == Text(other) ? 1 : 0;
		}
	}

	public void ReplaceBy(AstProfName* other)
	{
		Destroy();
		m_name = GCHandle.ToIntPtr(GCHandle.Alloc(Text(other)));
	}

	internal void Destroy()
	{
		if (m_name != IntPtr.Zero)
		{
			GCHandle.FromIntPtr(m_name).Free();
			m_name = IntPtr.Zero;
		}
	}
}

public unsafe partial struct AstProfGapCollection
{
	public enum eGapMode
	{
		kNone = 0, kGeneral, kFlangeOut, kWeb, kFlangeIn = 4, kFace = 10, kEqual = 11, kEqualButFace, kEqualButFaceAside,
		kUnequal = 21, kUnequalAndFace = 22
	}

	public AstProfGapCollection(double dGeneral) : this(eGapMode.kEqual, dGeneral, dGeneral, dGeneral, dGeneral, dGeneral)
	{
	}

	public AstProfGapCollection(double dGeneral, double dFace)
		: this(eGapMode.kEqualButFace, dGeneral, dFace, dGeneral, dGeneral, dGeneral)
	{
	}

	public AstProfGapCollection(double dGeneral, double dFace, double dFlOut, double dFlIn, double dWeb)
		: this(eGapMode.kUnequalAndFace, dGeneral, dFace, dFlOut, dFlIn, dWeb)
	{
	}

	private AstProfGapCollection(eGapMode mode, double general, double face, double flangeOut, double flangeIn, double web)
	{
		_data = (long)mode;
		fixed (long* p = &_data)
		{
			double* gaps = (double*)(p + 1);
			gaps[0] = general;
			gaps[1] = face;
			gaps[2] = flangeOut;
			gaps[3] = flangeIn;
			gaps[4] = web;
		}
	}

	public eGapMode Mode
	{
		get { return (eGapMode)_data; }
	}

	/// <summary>The gap of one place; an equal or unequal mode asks for the general gap.</summary>
	public double GetGap(eGapMode mode)
	{
		fixed (long* p = &_data)
		{
			double* gaps = (double*)(p + 1);
			switch (mode)
			{
				case eGapMode.kNone: return 0.0;
				case eGapMode.kFace: return gaps[1];
				case eGapMode.kFlangeOut: return gaps[2];
				case eGapMode.kFlangeIn: return gaps[3];
				case eGapMode.kWeb: return gaps[4];
				default: return gaps[0];
			}
		}
	}

	/// <summary>Limits the inner flange and web gaps; a collection whose gaps then differ becomes unequal.</summary>
	public void LimitTo(double dFlIn, double dWeb)
	{
		fixed (long* p = &_data)
		{
			double* gaps = (double*)(p + 1);
			gaps[3] = Math.Min(gaps[3], dFlIn);
			gaps[4] = Math.Min(gaps[4], dWeb);
			if (gaps[3] != gaps[0] || gaps[4] != gaps[0])
			{
				_data = (long)(gaps[1] != gaps[0] ? eGapMode.kUnequalAndFace : eGapMode.kUnequal);
			}
		}
	}
}

public unsafe partial struct AstProfTypeDSTVValues
{
	public enum eDSTVType
	{
		kUndefined = -1, kI, kL, kU, kB, kRU, kRO, kM, kC, kT, kZ, kKA, kKF, kKQ, kCCS, kPL1, kPL2, kSO, kCSE, kUNF, kCEx
	}

	/// <summary>A DSTV block of no known type, its values all 0.</summary>
	public AstProfTypeDSTVValues()
	{
		_data = (long)eDSTVType.kUndefined;
	}

	public eDSTVType DSTVType { get { return (eDSTVType)_data; } }

	private double Value(int index)
	{
		fixed (long* p = &_data)
		{
			return ((double*)(p + 1))[index];
		}
	}

	public double H1 { get { return Value(0); } }
	public double H2 { get { return Value(1); } }
	public double H3 { get { return Value(2); } }
	public double B1 { get { return Value(3); } }
	public double B2 { get { return Value(4); } }
	public double B3 { get { return Value(5); } }
	public double TS { get { return Value(6); } }
	public double T1 { get { return Value(7); } }
	public double TG { get { return Value(8); } }
	public double C { get { return Value(9); } }
	public double R1 { get { return Value(10); } }
	public double R2 { get { return Value(11); } }
	public double R3 { get { return Value(12); } }
	public double K { get { return Value(13); } }
	public double F1 { get { return Value(14); } }
	public double F2 { get { return Value(15); } }
	public double F3 { get { return Value(16); } }
	public double ALPHA_S { get { return Value(17); } }
	public double ALPHA_G { get { return Value(18); } }
	public double EY { get { return Value(19); } }
	public double EZ { get { return Value(20); } }
	public double A { get { return Value(21); } }
	public double G { get { return Value(22); } }
	public double GH { get { return Value(23); } }
	public double U { get { return Value(24); } }
	public double W1 { get { return Value(25); } }
	public double W2 { get { return Value(26); } }
	public double W3 { get { return Value(27); } }
}

public struct AstProfTypeSpecificData
{
	/// <summary>A property code (see ProfileTypeSpecificData.ePropertyType).</summary>
	public enum eProperty
	{
	}
}

internal unsafe partial class Module1
{
	private static readonly Dictionary<AstProfType.eProfType, IntPtr> s_propertyLists = new Dictionary<AstProfType.eProfType, IntPtr>();
	private static readonly Dictionary<string, IntPtr> s_defaultNames = new Dictionary<string, IntPtr>();

	/// <summary>The first property code of a profile kind: kinds hold blocks of 20 codes from 100; the block after
	/// the KTR's (whose codes run over 20) is left out.</summary>
	private static int FirstPropertyCode(int kind)
	{
		return 100 + 20 * kind + (kind > (int)AstProfType.eProfType.KTR ? 20 : 0);
	}

	/// <summary>The list of a profile kind's dimension properties (kept for the process).</summary>
	internal static NativeRecord32F* aad(AstProfType.eProfType profType)
	{
		IntPtr list;
		if (!s_propertyLists.TryGetValue(profType, out list))
		{
			List<int> codes = new List<int>();
			int first = FirstPropertyCode((int)profType), next = FirstPropertyCode((int)profType + 1);
			foreach (int code in Enum.GetValues(typeof(ProfileTypeSpecificData.ePropertyType)))
			{
				if (code >= first && code < next)
				{
					codes.Add(code);
				}
			}
			int* block = (int*)@new((ulong)(8 + 4 * codes.Count));
			*block = codes.Count;
			for (int i = 0; i < codes.Count; i++)
			{
				block[2 + i] = codes[i];
			}
			list = (IntPtr)block;
			s_propertyLists[profType] = list;
		}
		return (NativeRecord32F*)list;
	}

	internal static AstProfTypeSpecificData.eProperty* ro(NativeRecord32F* list, int index)
	{
		return (AstProfTypeSpecificData.eProperty*)((int*)list + 2 + index);
	}

	internal static AstProfType* NewProfType(AstProfType.eProfType kind)
	{
		NativeProfile data = new NativeProfile();
		data.Type = kind;
		return NativeProfile.New(data);
	}

	internal static AstProfType.eProfType GetProfKind(AstProfType* profile)
	{
		return NativeProfile.Of(profile).Type;
	}

	/// <summary>A dimension of the profile by name (0 until it is set).</summary>
	internal static double GetProfDimension(AstProfType* profile, string name)
	{
		double value;
		NativeProfile.Of(profile).Dimensions.TryGetValue(name, out value);
		return value;
	}

	internal static void SetProfDimension(AstProfType* profile, string name, double value)
	{
		NativeProfile.Of(profile).Dimensions[name] = value;
	}

	internal static void GetProfCalcValues(AstProfType* profile, AstProfCalcVal* values)
	{
		Marshal.Copy(NativeProfile.Of(profile).CalcValues, 0, (IntPtr)values, 18);
	}

	internal static AstProfType* CopyProfType(AstProfType* profile)
	{
		return NativeProfile.New(NativeProfile.Of(profile).Copy());
	}

	internal static void DeleteProfType(AstProfType* profile)
	{
		GCHandle.FromIntPtr(*(IntPtr*)profile).Free();
		delete(profile);
	}

	/// <summary>Whether two profiles are of one kind with the same dimensions.</summary>
	internal static bool CompareProfType(AstProfType* first, AstProfType* second)
	{
		NativeProfile a = NativeProfile.Of(first), b = NativeProfile.Of(second);
		if (a.Type != b.Type || a.Dimensions.Count != b.Dimensions.Count)
		{
			return false;
		}
		foreach (KeyValuePair<string, double> dimension in a.Dimensions)
		{
			double value;
			if (!b.Dimensions.TryGetValue(dimension.Key, out value) || value != dimension.Value)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>The name under which a dynamic profile of the class is kept by default, per unit system and run.</summary>
	internal static AstProfName* GetDynProfTypeAsDefault(string className, bool isMetric, uint run)
	{
		string key = className + (isMetric ? "#metric#" : "#imperial#") + run;
		IntPtr name;
		if (!s_defaultNames.TryGetValue(key, out name))
		{
			AstProfName* block = (AstProfName*)@new(8uL);
			*block = new AstProfName(key);
			name = (IntPtr)block;
			s_defaultNames[key] = name;
		}
		return (AstProfName*)name;
	}

	/// <summary>Drops the cached default names; true once the cache is empty.</summary>
	internal static bool ResetProfTypeCache()
	{
		foreach (IntPtr name in s_defaultNames.Values)
		{
			((AstProfName*)name)->Destroy();
			delete((void*)name);
		}
		s_defaultNames.Clear();
		return true;
	}
}
