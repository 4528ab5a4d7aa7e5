// Stand-in for the steel host's native profile catalogue as part 018 uses it (see Profiles.cs): a profile's name in
// the catalogue and its static values read back, the dynamic profiles registered in it by name (an unnamed one gets
// its default name), the profile of a beam's section (its registered dynamic profile, or a profile of unknown kind
// known by the section's name), and a profile written to and read from a stream (name, dynamic flag, kind,
// dimensions, calc and static values, specific gravity).
using System.Collections.Generic;
using System.IO;
using Autodesk.AdvanceSteel.Profiles;

internal unsafe partial class Module1
{
	private static readonly Dictionary<string, NativeProfile> s_dynamicProfiles = new Dictionary<string, NativeProfile>();

	internal static string GetProfInternalName(AstProfType* profile) { return NativeProfile.Of(profile).Name; }

	internal static void GetProfStaticValues(AstProfType* profile, AstProfStaticsVal* values)
	{
		System.Runtime.InteropServices.Marshal.Copy(NativeProfile.Of(profile).StaticValues, 0, (System.IntPtr)values, 6);
	}
	internal static bool IsProfDynamic(AstProfType* profile) { return NativeProfile.Of(profile).Dynamic; }

	/// <summary>Keeps a copy of the profile as the dynamic profile of its name (replacing one of the same name); a
	/// profile with no name is first given the default name of its class (its kind) of the first run not yet kept.</summary>
	internal static void RegisterDynamicProfType(AstProfType* profile)
	{
		NativeProfile data = NativeProfile.Of(profile);
		for (uint run = 0; data.Name == ""; run++)
		{
			string name = ((ProfileType.eProfType)data.Type) + "#metric#" + run;
			if (!s_dynamicProfiles.ContainsKey(name))
			{
				data.Name = name;
			}
		}
		NativeProfile copy = data.Copy();
		copy.Dynamic = true;
		s_dynamicProfiles[copy.Name] = copy;
	}

	/// <summary>A new profile block for the section: a copy of its dynamic profile, or one of unknown kind.</summary>
	internal static AstProfType* ProfTypeOfSection(string sectionName)
	{
		NativeProfile registered;
		if (s_dynamicProfiles.TryGetValue(sectionName ?? "", out registered))
		{
			return NativeProfile.New(registered.Copy());
		}
		return NativeProfile.New(new NativeProfile { Type = (AstProfType.eProfType)ProfileType.eProfType.Unknown, Name = sectionName ?? "" });
	}

	internal static void SaveProfType(AstProfType* profile, Stream stream)
	{
		NativeProfile data = NativeProfile.Of(profile);
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(data.Name);
		writer.Write(data.Dynamic);
		writer.Write((int)data.Type);
		writer.Write(data.Dimensions.Count);
		foreach (KeyValuePair<string, double> dimension in data.Dimensions)
		{
			writer.Write(dimension.Key);
			writer.Write(dimension.Value);
		}
		foreach (double value in data.CalcValues)
		{
			writer.Write(value);
		}
		foreach (double value in data.StaticValues)
		{
			writer.Write(value);
		}
		writer.Write(data.SpecificGravity);
		writer.Flush();
	}

	/// <summary>A new profile block read from the stream at its position; the bytes read in usedBytes.</summary>
	internal static AstProfType* LoadProfType(Stream stream, out int usedBytes)
	{
		long start = stream.Position;
		BinaryReader reader = new BinaryReader(stream);
		NativeProfile data = new NativeProfile();
		data.Name = reader.ReadString();
		data.Dynamic = reader.ReadBoolean();
		data.Type = (AstProfType.eProfType)reader.ReadInt32();
		int count = reader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			string name = reader.ReadString();
			data.Dimensions[name] = reader.ReadDouble();
		}
		for (int i = 0; i < data.CalcValues.Length; i++)
		{
			data.CalcValues[i] = reader.ReadDouble();
		}
		for (int i = 0; i < data.StaticValues.Length; i++)
		{
			data.StaticValues[i] = reader.ReadDouble();
		}
		data.SpecificGravity = reader.ReadDouble();
		usedBytes = (int)(stream.Position - start);
		return NativeProfile.New(data);
	}
}
