// Stand-in for the steel host's native object core (see Core.cs): the native types that the wrappers of 031 name and
// no file declares. The wrappers only hold pointers to them: a model object, document, database, transaction or
// iterator is a core block (a GCHandle to the managed object it stands for); the C++/CLI runtime's own blocks that
// Module1 handles (GCHandle roots, arrays, allocators, COM and ATL leftovers) are opaque.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ASObjectsAPI
{
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct ASModelProxy { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct ActiveConstructionElement { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct Arranger { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct AutoConstructionObject { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct BuildingStructureItem { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct BuildingStructureObject { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct BuildingStructureTreeObjectData { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct ClassTypeFilter { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct CloneController { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct ConnectionHoleFeature { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct ConstructionElement { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct DatabaseIterator { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct Document { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct Filer { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct FilerObject { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct FilerObjectSaveDescriptor { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct GridElement { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct Hole { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct HoleDefinition { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct LevelObject { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct MainAlias { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct Node { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct NodeElemKey { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct OpenDatabase { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct PlateFold { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct PlateFoldRelation { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct ProfileXUC { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct ProjectData { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct Transaction { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct UidDictionary { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct UnwindedBeam { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct WorkingPlane { private long _value; }
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AcDbExtents { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AcDbObject { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AcGiViewportDraw { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct ActiveConstructionElementPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AstConElement { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AstConElementPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AstDerivedDocument { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AstFilerObject { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AstFilerObjectPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AstModeler { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AstModelerPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AutoConstructionObjectPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct Block120Allocator { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct Block40Allocator { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct Block48Allocator { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct BuildingStructureItemPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct BuildingStructureObjectPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct ByteArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct CAtlException { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct CComBSTR { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct ConditionPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct ConnectionHoleFeaturePtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct ConstructionElementPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct DatabaseReactor { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct DbManObserver { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct DocumentPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct DoubleArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct EffortPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct EventSinkBase { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct FilerObjectPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct GridElementPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct IntArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct JointDialogNative { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct JointMgd2NativeProxy { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct LevelObjectPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct LocationArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct LongArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct MainAliasPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct MsclrBlock8B { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct MsclrBlock8C { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct MsclrBlock8D { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct MsclrBlock8E { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct MsclrBlock8F { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct MsclrBlock8G { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct MsclrBlock8I { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct NativeBlockZeta { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct NodeElemInfoPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct NodePtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct ObjectDescriptorPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueHolderA { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueHolderB { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueHolderC { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueHolderD { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueHolderE { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueHolderF { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueHolderG { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueHolderH { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueHolderI { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueHolderJ { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueRecord10 { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueRecord55 { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueRecord56 { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueRecord57 { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpaqueRecord60 { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct OpenDatabasePtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct PlateFoldPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct PlateFoldRelationPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct Record55Array { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct Record55PtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct Record56PtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct Record57Array { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct Record57PtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct SaveDescriptorPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct SmJointDialogNative { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock120 { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock16H { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock16J { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock16K { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock16O { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock16P { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock40 { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock48 { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct TransactionStateReactor { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct TreeObjectDataPtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct TypeInfoDispatchA { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct TypeInfoDispatchB { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct TypeInfoDispatchC { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct WorkAreaHandlerCPP { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct WorkingPlanePtrArray { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct _ATL_MODULE70 { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AstRuleApplicabilityConnection { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AcGiDrawable
{
	private long _value;

	public enum DrawableType { kGeometry = 0 }
}

/// <summary>
/// This stub declares no fields. ATL's CComTypeInfoHolder holds GUID pointers, version numbers, an
/// ITypeInfo pointer and a cached map of names to dispatch ids, so nothing here stands for its
/// state.
/// </summary>
public struct CComTypeInfoHolder
{
	/// <summary>
	/// This stub gives stringdispid only 8 opaque bytes. ATL's stringdispid holds a CComBSTR name,
	/// its length and a DISPID, so nothing here should rely on the stub's size or try to read those
	/// fields.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public struct stringdispid { private long _value; }
}

namespace AstSTEELAUTOMATIONLib
{
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public struct IRulePage { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public struct IRulePagesGroup { private long _value; }
}

namespace ASBodyRecipe
{
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public struct BodyRecipe { private long _value; }
}

namespace ASObjectsAPI
{
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct UserAutoConstructionObject { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct ExtendedHole { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct SlottedHole { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct PassiveConstructionObject { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct WorkArea { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct UserDefinedConnectionInstance { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct Plate { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct Grating { private long _value; }

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	public partial struct BuildingStructureManager { private long _value; }

	// The native enums that the wrappers cast their own to and from.
	public partial struct FilerObject { public enum eObjectType { } }
	public partial struct Arranger { public enum eFixSide { } public enum eBoundedSide { } }
	public partial struct Node { public enum eNodeStatus { } public enum eNodeElemEnd { } }
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock16A { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock16B { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock16L { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock16M { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct StdBlock16N { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AstDatabaseProxy { private long _value; }

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public partial struct AstAutoConObj { private long _value; }

/// <summary>The host's common enums that hole definitions are cast to.</summary>
public static class AstCommonEnums { public enum eObjType { } }

public static class AstCommonHoleStruct { public enum eSlottedHoleOrientation { } }

/// <summary>The host's managed root of interop services.</summary>
public abstract class ASInteropServicesRoot
{
}
