// Stand-in for the steel host's native rule applicability ranges (031's ApplicabilityRanges), on the native object
// core (Core.cs). A property id is 24 bytes held inline: object kind, property group, sub-group (the location, for
// load properties), property (ints at 0, 4, 8, 12). Properties (values, range and list conditions), descriptors,
// rows and tables are core blocks pointing at the managed objects below. A table's data is UTF-8 text, one row a
// line, its conditions separated by ';':
//   range INDEX OBJECT.GROUP.SUBGROUP.PROPERTY UNIT MIN MAX
//   list INDEX OBJECT.GROUP.SUBGROUP.PROPERTY UNIT VALUE|VALUE|...
// INDEX is the descriptor the condition reads (the connection's objects in order); a load property is read at the
// location that the caller gives for that object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct AstRuleApplicabilityProperty { private long _value; }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct AstRuleApplicabilityValue { private long _value; }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct AstRuleApplicabilityCondition { private long _value; }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct AstRuleApplicabilityConditionRange { private long _value; }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct AstRuleApplicabilityConditionList { private long _value; }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct AstRuleApplicabilityObjectDescriptor { private long _value; }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct AstRuleApplicabilityRangeRow { private long _value; }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct AstRuleApplicabilityRangeTable { private long _value; }

/// <summary>A table's row list: the row count (int at 0), then a GCHandle to the table (at 8).</summary>
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
public struct OpaqueRecord47 { private long _value; }

public partial struct AstRuleApplicabilityPropertyId
{
	public enum eObjects { }
	public enum eLocation { }
}

internal unsafe partial class Module1
{
	private const int kLoadProperties = 6;

	internal static AstRuleApplicabilityPropertyId.eObjects dzq(AstRuleApplicabilityPropertyId* id) { return (AstRuleApplicabilityPropertyId.eObjects)((int*)id)[0]; }
	internal static int dzr(AstRuleApplicabilityPropertyId* id) { return ((int*)id)[1]; }
	internal static int dzs(AstRuleApplicabilityPropertyId* id) { return ((int*)id)[2]; }
	internal static int dzt(AstRuleApplicabilityPropertyId* id) { return ((int*)id)[3]; }
	internal static void eaf(AstRuleApplicabilityPropertyId* id, AstRuleApplicabilityPropertyId.eObjects value) { ((int*)id)[0] = (int)value; }
	internal static void eae(AstRuleApplicabilityPropertyId* id, int value) { ((int*)id)[1] = value; }
	internal static void ead(AstRuleApplicabilityPropertyId* id, int value) { ((int*)id)[2] = value; }
	internal static void eac(AstRuleApplicabilityPropertyId* id, int value) { ((int*)id)[3] = value; }
	internal static void dzy(AstRuleApplicabilityPropertyId* id) { }

	internal static bool eaa(AstRuleApplicabilityPropertyId* a, AstRuleApplicabilityPropertyId* b)
	{
		return ApplicabilityId.Of(a).SequenceEqual(ApplicabilityId.Of(b));
	}

	internal static bool dzz(AstRuleApplicabilityPropertyId* a, AstRuleApplicabilityPropertyId* b)
	{
		return !eaa(a, b);
	}

	/// <summary>A new reference to the same property (null for null).</summary>
	internal static AstRuleApplicabilityProperty* dzw(AstRuleApplicabilityProperty* p)
	{
		return (AstRuleApplicabilityProperty*)NativeCore.Wrap(NativeCore.Get<ApplicabilityProperty>(p));
	}

	internal static AstRuleApplicabilityValue* NewApplicabilityValue(object value, int unit, AstRuleApplicabilityPropertyId* id)
	{
		return (AstRuleApplicabilityValue*)NativeCore.Wrap(new ApplicabilityProperty { Id = ApplicabilityId.Of(id), Unit = unit, Value = value });
	}

	internal static AstRuleApplicabilityObjectDescriptor* NewApplicabilityBeamDescriptor(int elementId, long steelId)
	{
		return (AstRuleApplicabilityObjectDescriptor*)NativeCore.Wrap(new ApplicabilityDescriptor());
	}

	internal static void AddApplicabilityValue(AstRuleApplicabilityObjectDescriptor* descriptor, AstRuleApplicabilityValue* value)
	{
		NativeCore.Get<ApplicabilityDescriptor>(descriptor).Values.Add(NativeCore.Get<ApplicabilityProperty>(value));
	}

	/// <summary>Releases a property, descriptor, row or table reference.</summary>
	internal static void ReleaseApplicabilityObject(void* p)
	{
		ApplicabilityTable table = NativeCore.Get<ApplicabilityTable>(p);
		if (table != null)
		{
			ReleaseRowList(table);
		}
		NativeCore.Release(p);
	}

	internal static AstRuleApplicabilityRangeTable* NewApplicabilityRangeTable()
	{
		return (AstRuleApplicabilityRangeTable*)NativeCore.Wrap(new ApplicabilityTable());
	}

	/// <summary>The table's row list, rebuilt on each call and owned by the table.</summary>
	internal static OpaqueRecord47* eav(AstRuleApplicabilityRangeTable* p)
	{
		ApplicabilityTable table = NativeCore.Get<ApplicabilityTable>(p);
		ReleaseRowList(table);
		table.RowList = (OpaqueRecord47*)@new(16uL);
		*(int*)table.RowList = table.Rows.Count;
		*(IntPtr*)((byte*)table.RowList + 8) = GCHandle.ToIntPtr(GCHandle.Alloc(table));
		return table.RowList;
	}

	internal static AstRuleApplicabilityRangeRow* cmu(OpaqueRecord47* list, int index)
	{
		ApplicabilityTable table = (ApplicabilityTable)GCHandle.FromIntPtr(*(IntPtr*)((byte*)list + 8)).Target;
		return (AstRuleApplicabilityRangeRow*)NativeCore.Wrap(table.Rows[index]);
	}

	private static void ReleaseRowList(ApplicabilityTable table)
	{
		if (table.RowList != null)
		{
			GCHandle.FromIntPtr(*(IntPtr*)((byte*)table.RowList + 8)).Free();
			delete(table.RowList, 16uL);
			table.RowList = null;
		}
	}

	internal static void eat(AstRuleApplicabilityRangeTable* p)
	{
		NativeCore.Get<ApplicabilityTable>(p).Rows.Clear();
	}

	internal static string GetApplicabilityData(AstRuleApplicabilityRangeTable* p)
	{
		return NativeCore.Get<ApplicabilityTable>(p).Write();
	}

	internal static void SetApplicabilityData(AstRuleApplicabilityRangeTable* p, string data)
	{
		NativeCore.Get<ApplicabilityTable>(p).Read(data);
	}

	/// <summary>
	/// Checks a condition, row or table against the descriptors of the connection's objects and the locations where
	/// they meet it; a count of -1 stands for a missing array. Returns an eValidationResult code.
	/// </summary>
	internal static int ValidateApplicability(void* p, AstRuleApplicabilityObjectDescriptor** descriptors, int count, AstRuleApplicabilityPropertyId.eLocation* ends, int endCount)
	{
		if (count < 0 || endCount != count)
		{
			return ApplicabilityCondition.kErr_InvalidInputArrays;
		}
		ApplicabilityDescriptor[] descs = new ApplicabilityDescriptor[count];
		int[] locations = new int[count];
		for (int i = 0; i < count; i++)
		{
			descs[i] = NativeCore.Get<ApplicabilityDescriptor>(descriptors[i]);
			locations[i] = (int)ends[i];
		}
		object item = NativeCore.Get<object>(p);
		ApplicabilityCondition condition = item as ApplicabilityCondition;
		if (condition != null)
		{
			return condition.Validate(descs, locations);
		}
		ApplicabilityRow row = item as ApplicabilityRow;
		if (row != null)
		{
			return row.Validate(descs, locations);
		}
		return ((ApplicabilityTable)item).Validate(descs, locations);
	}
}

internal static unsafe class ApplicabilityId
{
	internal static int[] Of(AstRuleApplicabilityPropertyId* id)
	{
		int* v = (int*)id;
		return new[] { v[0], v[1], v[2], v[3] };
	}
}

/// <summary>A value that a descriptor holds (Value set) or a condition (a subclass).</summary>
internal class ApplicabilityProperty
{
	internal int[] Id;
	internal int Unit;
	internal object Value;
}

/// <summary>An object of a connection, described by its values (the stand-in's checks read nothing else).</summary>
internal sealed class ApplicabilityDescriptor
{
	internal readonly List<ApplicabilityProperty> Values = new List<ApplicabilityProperty>();
}

/// <summary>A range (Min..Max, numbers) or a list (Values) condition on one descriptor's property.</summary>
internal sealed class ApplicabilityCondition : ApplicabilityProperty
{
	internal const int kPassed = 0, kErr_InvalidInputArrays = 2, kErr_InvalidObjectIdx = 3, kErr_PropertyNotFound = 4,
		kErr_DiffUnits = 5, kErr_CondListEmpty = 8, kErr_DiffDataType = 9, kNotPassed = 10;

	internal int ObjectIndex;
	internal bool IsRange;
	internal double Min, Max;
	internal readonly List<string> Values = new List<string>();

	internal int Validate(ApplicabilityDescriptor[] descs, int[] locations)
	{
		if (ObjectIndex < 0 || ObjectIndex >= descs.Length)
		{
			return kErr_InvalidObjectIdx;
		}
		if (!IsRange && Values.Count == 0)
		{
			return kErr_CondListEmpty;
		}
		int[] id = (int[])Id.Clone();
		if (id[1] == 6)
		{
			id[2] = locations[ObjectIndex];
		}
		ApplicabilityProperty value = descs[ObjectIndex].Values.Find(v => v.Id.SequenceEqual(id));
		if (value == null)
		{
			return kErr_PropertyNotFound;
		}
		if (value.Unit != Unit)
		{
			return kErr_DiffUnits;
		}
		if (IsRange)
		{
			if (!(value.Value is double))
			{
				return kErr_DiffDataType;
			}
			double number = (double)value.Value;
			return number >= Min && number <= Max ? kPassed : kNotPassed;
		}
		if (value.Value is double)
		{
			double item;
			if (!Values.TrueForAll(v => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out item)))
			{
				return kErr_DiffDataType;
			}
			return Values.Exists(v => double.Parse(v, CultureInfo.InvariantCulture) == (double)value.Value) ? kPassed : kNotPassed;
		}
		return Values.Contains((string)value.Value) ? kPassed : kNotPassed;
	}

	internal static ApplicabilityCondition Parse(string text)
	{
		string[] parts = text.Trim().Split(new[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries);
		ApplicabilityCondition condition = new ApplicabilityCondition
		{
			IsRange = parts[0] == "range",
			ObjectIndex = int.Parse(parts[1], CultureInfo.InvariantCulture),
			Id = parts[2].Split('.').Select(v => int.Parse(v, CultureInfo.InvariantCulture)).ToArray(),
			Unit = int.Parse(parts[3], CultureInfo.InvariantCulture)
		};
		if (condition.IsRange)
		{
			string[] bounds = parts[4].Split(' ');
			condition.Min = double.Parse(bounds[0], CultureInfo.InvariantCulture);
			condition.Max = double.Parse(bounds[1], CultureInfo.InvariantCulture);
		}
		else if (parts.Length > 4)
		{
			condition.Values.AddRange(parts[4].Split('|'));
		}
		return condition;
	}

	internal string Write()
	{
		string head = (IsRange ? "range " : "list ") + ObjectIndex + " " + string.Join(".", Id) + " " + Unit + " ";
		return head + (IsRange ? Min.ToString("R", CultureInfo.InvariantCulture) + " " + Max.ToString("R", CultureInfo.InvariantCulture) : string.Join("|", Values));
	}
}

/// <summary>A row passes when each of its conditions passes; it answers the first result that is not a pass.</summary>
internal sealed class ApplicabilityRow
{
	internal readonly List<ApplicabilityCondition> Conditions = new List<ApplicabilityCondition>();

	internal int Validate(ApplicabilityDescriptor[] descs, int[] locations)
	{
		foreach (ApplicabilityCondition condition in Conditions)
		{
			int result = condition.Validate(descs, locations);
			if (result != ApplicabilityCondition.kPassed)
			{
				return result;
			}
		}
		return ApplicabilityCondition.kPassed;
	}
}

/// <summary>A table passes when it has no rows or one of its rows passes.</summary>
internal sealed unsafe class ApplicabilityTable
{
	internal readonly List<ApplicabilityRow> Rows = new List<ApplicabilityRow>();
	internal OpaqueRecord47* RowList;

	internal int Validate(ApplicabilityDescriptor[] descs, int[] locations)
	{
		return Rows.Count == 0 || Rows.Exists(r => r.Validate(descs, locations) == ApplicabilityCondition.kPassed) ? ApplicabilityCondition.kPassed : ApplicabilityCondition.kNotPassed;
	}

	internal string Write()
	{
		StringBuilder text = new StringBuilder();
		foreach (ApplicabilityRow row in Rows)
		{
			text.Append(string.Join("; ", row.Conditions.Select(c => c.Write()))).Append('\n');
		}
		return text.ToString();
	}

	internal void Read(string text)
	{
		Rows.Clear();
		foreach (string line in text.Split('\n'))
		{
			if (line.Trim().Length == 0)
			{
				continue;
			}
			ApplicabilityRow row = new ApplicabilityRow();
			row.Conditions.AddRange(line.Split(';').Select(ApplicabilityCondition.Parse));
			Rows.Add(row);
		}
	}
}
