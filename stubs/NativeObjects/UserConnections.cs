// Stand-in for the steel host's native user connections that part 018 makes (031's UserDefinedConnection and its
// instances), on the native object core (Core.cs). A template is an object of a drawing (its name, its input beams
// with the ends they are joined at, and the objects it creates, kept as handles under "Drivers", "BeamEnds" and
// "Drivens"); an instance in the current drawing names its template and joins its own input beams, with copies of
// the template's created objects as the objects it drives. Erasing an instance erases what it drives unless it is
// told not to.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;

internal static unsafe partial class NativeMethods
{
	/// <summary>A new template in the drawing; the created objects it keeps are those of the drawing among the given
	/// ones (the others are rejected).</summary>
	internal static ASObjectsAPI.FilerObject* NewUserConnectionTemplate(ASObjectsAPI.OpenDatabase* db, string name, IEnumerable<long> beams, IEnumerable<int> ends, IEnumerable<long> created)
	{
		CoreDatabase database = NativeCore.Get<CoreDatabase>(db);
		CoreObject template = database.Add((int)FilerObject.eObjectType.kUserDefinedConnection);
		template.Values["Name"] = name;
		template.Values["Drivers"] = beams.ToList();
		template.Values["BeamEnds"] = ends.ToList();
		template.Values["Drivens"] = created.Where(h => database.Objects.Any(o => o.Handle == h && !o.Erased)).ToList();
		return (ASObjectsAPI.FilerObject*)NativeCore.Wrap(template);
	}

	/// <summary>A new instance of the drawing's template of the name in the current drawing; null when there is none.</summary>
	internal static ASObjectsAPI.FilerObject* NewUserConnectionInstance(ASObjectsAPI.OpenDatabase* templateDb, string templateName, IEnumerable<long> beams, IEnumerable<int> ends)
	{
		CoreDatabase templates = NativeCore.Get<CoreDatabase>(templateDb);
		CoreObject template = templates.Objects.FirstOrDefault(o => !o.Erased && o.Type == (int)FilerObject.eObjectType.kUserDefinedConnection && Equals(o.Get("Name", null), templateName));
		if (template == null)
		{
			return null;
		}
		CoreObject instance = NativeCore.Get<CoreObject>(NewObject(FilerObject.eObjectType.kUserDefinedConnectionInstance));
		instance.Values["TemplateName"] = templateName;
		instance.Values["TemplateFile"] = templates.FileName;
		instance.Values["Drivers"] = beams.ToList();
		instance.Values["BeamEnds"] = ends.ToList();
		List<long> drivens = new List<long>();
		foreach (long handle in (List<long>)template.Get("Drivens", new List<long>()))
		{
			CoreObject original;
			if (NativeCore.Objects.TryGetValue(handle, out original) && !original.Erased)
			{
				CoreObject copy = NativeCore.Get<CoreObject>(NewObject((FilerObject.eObjectType)original.Type));
				foreach (KeyValuePair<string, object> value in original.Values.Where(v => v.Key != "UniqueId"))
				{
					copy.Values[value.Key] = value.Value;
				}
				drivens.Add(copy.Handle);
			}
		}
		instance.Values["Drivens"] = drivens;
		return (ASObjectsAPI.FilerObject*)NativeCore.Wrap(instance);
	}

	/// <summary>The objects an erased instance takes with it: those it drives, unless it is told to leave them.</summary>
	private static IEnumerable<CoreObject> ErasedWith(CoreObject obj)
	{
		if (obj.Type != (int)FilerObject.eObjectType.kUserDefinedConnectionInstance || !(bool)obj.Get("ShouldDeleteDrivenWhenDeleteJoint", true))
		{
			return Enumerable.Empty<CoreObject>();
		}
		return ((List<long>)obj.Get("Drivens", new List<long>())).Where(NativeCore.Objects.ContainsKey).Select(h => NativeCore.Objects[h]);
	}
}
