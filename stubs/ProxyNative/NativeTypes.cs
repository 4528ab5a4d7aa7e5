// Stand-in declarations for the native host types that part 014 names: opaque blocks of the size a pointer
// or handle takes, or the size the code frees them with (a point: three doubles). Nothing runs them: part 014 is
// compiled only.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ADocument { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ARuntimeClass { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct AString { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct AdvancedLossFactor { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct Allocator { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct AllocatorAxd { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct AngularDim { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct AtlBase { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct BasePoint { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct BasicLossFactor { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct BlendElem { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct BoundedSpace { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct BrowserOrganization { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CAtlReleaseManagedClassFactories { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CAtlStringMgr { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CAtlStringMgrStaticInitializer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CComBSTR { }

/// <summary>
/// The stub declares 8 bytes, while ATL's CComCriticalSection embeds a full Windows
/// CRITICAL_SECTION, which takes 40 bytes in a 64-bit process.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CComCriticalSection { }

/// <summary>
/// The stub declares 8 bytes, while ATL's CComVariant is laid out as a Windows VARIANT, which takes
/// 24 bytes in a 64-bit process and 16 in a 32-bit one.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CComVariant { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CDumpContext { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CFileTimeSpan { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CNilStringData { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CircleLightShape { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ColorFillLegend { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ConnectorElem { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ContainerBaseLo { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ContainerFj { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ControlledConstDocAccess { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CoordinateSystemDisplayElem { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CopyPasteOptions { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CurveByPointsUtils { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CurveElem { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CurveElementFilter { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CurveLoop { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CustomInitialColor { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DBView { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DBView3d { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DBViewAnonDrafting { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DBViewDrafting { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DBViewPlan { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DBViewRendering { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DBViewSchedule { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DBViewSection { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DGNImportOptions { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DWGImportOptions { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DatumPlane { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct Dimension { }

[StructLayout(LayoutKind.Sequential, Size = 80)]
public struct DimensionEqualityLabelFormatting { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DimensionStyle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DiscardedObjectsHospice
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct CriticalBlock { }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct Element { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ElementId { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ElementType { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ElementIntersectsElementFilter { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ElementIntersectsFilter { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ElementIntersectsSolidFilter { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ExternalResourceReference { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ExtrusionElem { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct FaceSplitter { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct FamilyGeomCombination { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct FieldLocation { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct FileHandleWrapper { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct FilledRegion { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct FilledRegionAttributes { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct FolderItemInfo { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct FormatOptions { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct GArc { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct GBRep { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct GCurve { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct GEdge { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct GLine { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct GNode { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct GRenderSettings { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct GenSweep { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct GeoLocation { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct GeoSite { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct Grid { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct GridAttributes { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct GridChain { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct HVACLoadBuildingTypeElem { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct HVACLoadSpaceTypeElem { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct HVACLoadTypeElem { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct HemisphericalLightDistribution { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct IAtlStringMgr { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ImageInstance { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ImagePlacementOptions { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ImageSymbol { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ImageTypeOptions { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ImportInstance { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ImportOptions3DM { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct IndependentTag { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct InitialColor { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct InitialFluxIntensity { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct InitialIlluminanceIntensity { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct InitialIntensity { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct InitialLuminousIntensity { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct InitialWattageIntensity { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct InsertableObj { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct Instance { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct IteratorBaseAwp { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct Leader { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct Level { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LevelAssociationCell { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LevelAttributes { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LightDistribution { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LightFamily { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LightGroupManager { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LightGroupProxy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LightShape { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LightType { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LineAndTextAttrSymbol { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LineLightShape { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LossFactor { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct MultiReferenceAnnotation { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct MultiReferenceAnnotationOptions { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct MultiReferenceAnnotationType { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct NativeBlock003 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct NativeBlock070 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct NativeHandleSlot { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct NativeSizeInfo { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct NativeSlot138 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct NativeSlot139 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct NativeSlot140 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct OrdinateDimSetting { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct Pick { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct PlanViewRange { }

[StructLayout(LayoutKind.Sequential, Size = 128)]
public struct Plane { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ProjectPosition { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ProxyMarker { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ProxyObject { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ReferenceCount { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ReferencePoint { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ReferenceableClass
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct ProxyHolder { }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ResetTarget { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct SATImportOptions { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct SKPImportOptions { }

[StructLayout(LayoutKind.Sequential, Size = 40)]
public struct ScheduleHeightsOnSheet { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ScheduleSchema { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct SketchPlane { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct StringBaseAtn { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct StringBaseAws
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct _Bxty { }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ThreadSafeReferenceCount { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct Trf { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct UV { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ViewOrientation3D { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ViewScheduleExportOptions { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct Viewport { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct WideStringBaseKw
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct _Bxty { }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct XYZUtils
{
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct XYZ { }
}

/// <summary>
/// The stub declares 8 bytes, while the Windows RTL_CRITICAL_SECTION takes 40 bytes in a 64-bit
/// process. The critical-section functions in Module1 receive pointers to this block.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct _RTL_CRITICAL_SECTION { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct _api_proxytype_tag_uv { }

/// <summary>
/// The stub declares 8 bytes, while the Windows VARIANT takes 24 bytes in a 64-bit process.
/// VariantCopy, declared in Module1, reads from and writes to pointers of this type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct tagVARIANT { }

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct _Container_base12 { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct _Iterator_base12 { }

    /// <summary>
    /// The stub declares 8 bytes, while the Microsoft C++ library's std::exception_ptr holds two
    /// pointers and takes 16 bytes in a 64-bit process.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct exception_ptr { }
}

namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct aqh { }
}

namespace ATL.ATLImplementationDetails
{
}
