// Stand-in for the steel host's native relations between model objects that part 018 follows (031's construction
// types, connections and plates), on the native object core (Core.cs). An object names a related one by the handle
// kept under a value ("Owner" of a feature, "Connection" of a connection object or of a means, "ParameterSet" and
// "Rule" of a joint, "Parent" of a fold relation), or a list of them ("Drivers" of what an object is driven by,
// "Means" of a connection); the other way round is found by looking through the drawing. The engine's update
// validator is asked before a driven construction is updated; the external element resolver is kept for the engine.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;

internal static unsafe partial class NativeMethods
{
	internal static ActiveConstructionElement.IConstructionUpdateValidator UpdateValidator;
	internal static IExternalElementResolver ExternalResolver;

	/// <summary>A new reference to the object whose handle the named value keeps; null when there is none.</summary>
	internal static ASObjectsAPI.FilerObject* OpenRelated(void* p, string name)
	{
		return OpenObject((long)NativeCore.Get<CoreObject>(p).Get(name, 0L));
	}

	/// <summary>The objects of a kind in the object's drawing whose named value keeps its handle (or whose named list
	/// holds it), in the drawing's order.</summary>
	internal static List<long> Referencing(void* p, string name, FilerObject.eObjectType kind)
	{
		CoreObject obj = NativeCore.Get<CoreObject>(p);
		return obj.Database.Objects.Where(o => !o.Erased && FilerObject.IsKindOf((FilerObject.eObjectType)o.Type, kind) &&
			(Equals(o.Get(name, null), obj.Handle) || ((o.Get(name, null) as List<long>)?.Contains(obj.Handle) ?? false)))
			.Select(o => o.Handle).ToList();
	}
}
