// Stand-in declarations for the host's internal proxy classes that part 014 converts: each holds the native
// object it stands for. Nothing runs them: part 014 is compiled only.
namespace Autodesk.Revit.Proxy.DB
{
    /// <summary>A managed proxy of a native host object and the native pointer it stands for.</summary>
    public abstract class NativeProxy
    {
        protected NativeProxy() { }

        protected unsafe NativeProxy(void* native, bool owned) { Native = native; }

        protected unsafe void* Native { get; }
    }

    public class AngularDimensionProxy : NativeProxy
    {
        public unsafe AngularDimensionProxy(AngularDim* native, bool owned) : base(native, owned) { }
    }

    public class ArcProxy : CurveProxy
    {
        public unsafe GArc* getNativeObjectAsConstGArc() { return (GArc*)Native; }
    }

    public class BasePointProxy : NativeProxy
    {
        public unsafe BasePointProxy(BasePoint* native, bool owned) : base(native, owned) { }
    }

    public class BlendProxy : NativeProxy
    {
        public unsafe BlendProxy(BlendElem* native, bool owned) : base(native, owned) { }
    }

    public class BoundingBoxXYZProxy : NativeProxy
    {
        public unsafe BoundedSpace* getNativeObjectAsBoundedSpace() { return (BoundedSpace*)Native; }
    }

    public class BrowserOrganizationProxy : NativeProxy
    {
        public unsafe BrowserOrganizationProxy(BrowserOrganization* native, bool owned) : base(native, owned) { }
    }

    public class ColorFillLegendProxy : NativeProxy
    {
        public unsafe ColorFillLegendProxy(ColorFillLegend* native, bool owned) : base(native, owned) { }
    }

    public class ColorProxy : NativeProxy
    {
        private readonly uint color;

        public ColorProxy(uint color) { this.color = color; }

        public uint getAColor() { return color; }
    }

    public class ConnectorElementProxy : NativeProxy
    {
        public unsafe ConnectorElementProxy(ConnectorElem* native, bool owned) : base(native, owned) { }
        public unsafe ConnectorElem* getNativeObjectAsConnectorElem() { return (ConnectorElem*)Native; }
    }

    public class CopyPasteOptionsProxy : NativeProxy
    {
        public unsafe CopyPasteOptions* getNativeObjectAsCopyPasteOptions() { return (CopyPasteOptions*)Native; }
    }

    public class CurveElementFilterProxy : NativeProxy
    {
        public unsafe CurveElementFilterProxy(CurveElementFilter* native, bool owned) : base(native, owned) { }
    }

    public class CurveElementProxy : NativeProxy
    {
        public unsafe CurveElem* getNativeObjectAsCurveElem() { return (CurveElem*)Native; }
    }

    public class CurveLoopProxy : NativeProxy
    {
        public unsafe CurveLoop* getNativeObjectAsCurveLoop() { return (CurveLoop*)Native; }
    }

    public class CurveProxy : GeometryObjectProxy
    {
        public unsafe GCurve* getNativeObjectAsConstGCurve() { return (GCurve*)Native; }
        public unsafe GCurve* getNativeObjectAsGCurve() { return (GCurve*)Native; }
    }

    public class DGNImportOptionsProxy : NativeProxy
    {
        public unsafe DGNImportOptions* getNativeObjectAsDGNImportOptions() { return (DGNImportOptions*)Native; }
    }

    public class DWGImportOptionsProxy : NativeProxy
    {
        public unsafe DWGImportOptions* getNativeObjectAsDWGImportOptions() { return (DWGImportOptions*)Native; }
    }

    public class DatumPlaneProxy : NativeProxy
    {
        public unsafe DatumPlaneProxy(DatumPlane* native, bool owned) : base(native, owned) { }
    }

    public class DimensionEqualityLabelFormattingProxy : NativeProxy
    {
        public unsafe DimensionEqualityLabelFormatting* getNativeObjectAsDimensionEqualityLabelFormatting() { return (DimensionEqualityLabelFormatting*)Native; }
    }

    public class DimensionProxy : NativeProxy
    {
        public unsafe DimensionProxy(Dimension* native, bool owned) : base(native, owned) { }
    }

    public class DimensionTypeProxy : NativeProxy
    {
        public unsafe DimensionTypeProxy(DimensionStyle* native, bool owned) : base(native, owned) { }
        public unsafe DimensionStyle* getNativeObjectAsDimensionStyle() { return (DimensionStyle*)Native; }
    }

    public class DocumentProxy : NativeProxy
    {
        public unsafe ADocument* getNativeObjectAsADocument() { return (ADocument*)Native; }
        public unsafe ControlledConstDocAccess* getNativeObjectAsControlledConstDocAccess() { return (ControlledConstDocAccess*)Native; }
    }

    public class EdgeProxy : GeometryObjectProxy
    {
        public unsafe GEdge* getNativeObjectAsConstGEdge() { return (GEdge*)Native; }
    }

    public class ElementIdProxy : NativeProxy
    {
        public ElementIdProxy(int id) { IntegerValue = id; }

        public int IntegerValue { get; }
    }

    public class ElementIntersectsElementFilterProxy : NativeProxy
    {
        public unsafe ElementIntersectsElementFilterProxy(ElementIntersectsElementFilter* native, bool owned) : base(native, owned) { }
    }

    public class ElementIntersectsFilterProxy : NativeProxy
    {
        public unsafe ElementIntersectsFilterProxy(ElementIntersectsFilter* native, bool owned) : base(native, owned) { }
    }

    public class ElementIntersectsSolidFilterProxy : NativeProxy
    {
        public unsafe ElementIntersectsSolidFilterProxy(ElementIntersectsSolidFilter* native, bool owned) : base(native, owned) { }
    }

    public class ElementProxy : NativeProxy
    {
        public unsafe Element* getNativeObjectAsElement() { return (Element*)Native; }
    }

    public class ExternalResourceReferenceProxy : NativeProxy
    {
        public unsafe ExternalResourceReference* getNativeObjectAsExternalResourceReference() { return (ExternalResourceReference*)Native; }
    }

    public class ExtrusionProxy : NativeProxy
    {
        public unsafe ExtrusionProxy(ExtrusionElem* native, bool owned) : base(native, owned) { }
    }

    public class FaceSplitterProxy : NativeProxy
    {
        public unsafe FaceSplitterProxy(FaceSplitter* native, bool owned) : base(native, owned) { }
    }

    public class FilledRegionProxy : NativeProxy
    {
        public unsafe FilledRegionProxy(FilledRegion* native, bool owned) : base(native, owned) { }
    }

    public class FilledRegionTypeProxy : NativeProxy
    {
        public unsafe FilledRegionTypeProxy(FilledRegionAttributes* native, bool owned) : base(native, owned) { }
    }

    public class FolderItemInfoProxy : NativeProxy
    {
    }

    public class FormatOptionsProxy : NativeProxy
    {
        public unsafe FormatOptions* getNativeObjectAsFormatOptions() { return (FormatOptions*)Native; }
    }

    public class GenericFormProxy : NativeProxy
    {
        public unsafe GenericFormProxy(GenSweep* native, bool owned) : base(native, owned) { }
    }

    public class GeomCombinationProxy : NativeProxy
    {
        public unsafe GeomCombinationProxy(FamilyGeomCombination* native, bool owned) : base(native, owned) { }
    }

    public class GeometryObjectProxy : NativeProxy
    {
        public unsafe GNode* getNativeObjectAsGNode() { return (GNode*)Native; }
    }

    public class GridProxy : NativeProxy
    {
        public unsafe GridProxy(Grid* native, bool owned) : base(native, owned) { }
        public unsafe Grid* getNativeObjectAsGrid() { return (Grid*)Native; }
    }

    public class GridTypeProxy : NativeProxy
    {
        public unsafe GridTypeProxy(GridAttributes* native, bool owned) : base(native, owned) { }
    }

    public class ImageInstanceProxy : NativeProxy
    {
        public unsafe ImageInstanceProxy(ImageInstance* native, bool owned) : base(native, owned) { }
    }

    public class ImagePlacementOptionsProxy : NativeProxy
    {
        public unsafe ImagePlacementOptions* getNativeObjectAsImagePlacementOptions() { return (ImagePlacementOptions*)Native; }
    }

    public class ImageTypeOptionsProxy : NativeProxy
    {
        public unsafe ImageTypeOptions* getNativeObjectAsImageTypeOptions() { return (ImageTypeOptions*)Native; }
    }

    public class ImageTypeProxy : NativeProxy
    {
        public unsafe ImageTypeProxy(ImageSymbol* native, bool owned) : base(native, owned) { }
    }

    public class ImageViewProxy : NativeProxy
    {
        public unsafe ImageViewProxy(DBViewRendering* native, bool owned) : base(native, owned) { }
    }

    public class ImportInstanceProxy : NativeProxy
    {
        public unsafe ImportInstanceProxy(ImportInstance* native, bool owned) : base(native, owned) { }
    }

    public class ImportOptions3DMProxy : NativeProxy
    {
        public unsafe ImportOptions3DM* getNativeObjectAsImportOptions3DM() { return (ImportOptions3DM*)Native; }
    }

    public class IndependentTagProxy : NativeProxy
    {
        public unsafe IndependentTagProxy(IndependentTag* native, bool owned) : base(native, owned) { }
    }

    public class InsertableObjectProxy : NativeProxy
    {
        public unsafe InsertableObjectProxy(ElementType* native, bool owned) : base(native, owned) { }
    }

    public class InstanceProxy : NativeProxy
    {
        public unsafe InstanceProxy(Instance* native, bool owned) : base(native, owned) { }
    }

    public class InternalOriginProxy : NativeProxy
    {
        public unsafe InternalOriginProxy(CoordinateSystemDisplayElem* native, bool owned) : base(native, owned) { }
    }

    public class LeaderProxy : NativeProxy
    {
        public unsafe LeaderProxy(Leader* native, bool owned) : base(native, owned) { }
        public unsafe Leader* getNativeObjectAsLeader() { return (Leader*)Native; }
    }

    public class LevelAssociationDataProxy : NativeProxy
    {
        public unsafe LevelAssociationDataProxy(LevelAssociationCell* native, bool owned) : base(native, owned) { }
    }

    public class LevelProxy : NativeProxy
    {
        public unsafe LevelProxy(Level* native, bool owned) : base(native, owned) { }
    }

    public class LevelTypeProxy : NativeProxy
    {
        public unsafe LevelTypeProxy(LevelAttributes* native, bool owned) : base(native, owned) { }
    }

    public class LineAndTextAttrSymbolProxy : NativeProxy
    {
        public unsafe LineAndTextAttrSymbolProxy(LineAndTextAttrSymbol* native, bool owned) : base(native, owned) { }
    }

    public class LineProxy : CurveProxy
    {
        public unsafe GLine* getNativeObjectAsConstGLine() { return (GLine*)Native; }
    }

    public class MultiReferenceAnnotationOptionsProxy : NativeProxy
    {
        public unsafe MultiReferenceAnnotationOptions* getNativeObjectAsMultiReferenceAnnotationOptions() { return (MultiReferenceAnnotationOptions*)Native; }
    }

    public class MultiReferenceAnnotationProxy : NativeProxy
    {
        public unsafe MultiReferenceAnnotationProxy(MultiReferenceAnnotation* native, bool owned) : base(native, owned) { }
    }

    public class MultiReferenceAnnotationTypeProxy : NativeProxy
    {
        public unsafe MultiReferenceAnnotationType* getNativeObjectAsMultiReferenceAnnotationType() { return (MultiReferenceAnnotationType*)Native; }
    }

    public class MultiSegmentGridProxy : NativeProxy
    {
        public unsafe MultiSegmentGridProxy(GridChain* native, bool owned) : base(native, owned) { }
    }

    public class OrdinateDimensionSettingProxy : NativeProxy
    {
        public unsafe OrdinateDimSetting* getNativeObjectAsOrdinateDimSetting() { return (OrdinateDimSetting*)Native; }
    }

    public class PlanViewRangeProxy : NativeProxy
    {
        public unsafe PlanViewRange* getNativeObjectAsPlanViewRange() { return (PlanViewRange*)Native; }
    }

    public class PlaneProxy : NativeProxy
    {
        public unsafe Plane* getNativeObjectAsPlane() { return (Plane*)Native; }
    }

    public class ProjectLocationProxy : NativeProxy
    {
        public unsafe ProjectLocationProxy(GeoLocation* native, bool owned) : base(native, owned) { }
    }

    public class ProjectPositionProxy : NativeProxy
    {
        public unsafe ProjectPosition* getNativeObjectAsProjectPosition() { return (ProjectPosition*)Native; }
    }

    public class ReferencePointProxy : NativeProxy
    {
        public unsafe ReferencePoint* getNativeObjectAsReferencePoint() { return (ReferencePoint*)Native; }
    }

    public class ReferenceProxy : NativeProxy
    {
        public unsafe Pick* getNativeObjectAsConstPick() { return (Pick*)Native; }
        public unsafe Pick* getNativeObjectAsPick() { return (Pick*)Native; }
    }

    public class RenderingSettingsProxy : NativeProxy
    {
        public unsafe GRenderSettings* getNativeObjectAsGRenderSettings() { return (GRenderSettings*)Native; }
    }

    public class SATImportOptionsProxy : NativeProxy
    {
        public unsafe SATImportOptions* getNativeObjectAsSATImportOptions() { return (SATImportOptions*)Native; }
    }

    public class SKPImportOptionsProxy : NativeProxy
    {
        public unsafe SKPImportOptions* getNativeObjectAsSKPImportOptions() { return (SKPImportOptions*)Native; }
    }

    public class ScheduleDefinitionProxy : NativeProxy
    {
        public unsafe ScheduleDefinitionProxy(ScheduleSchema* native, bool owned) : base(native, owned) { }
    }

    public class ScheduleHeightsOnSheetProxy : NativeProxy
    {
        public unsafe ScheduleHeightsOnSheetProxy(ScheduleHeightsOnSheet* native, bool owned) : base(native, owned) { }
    }

    public class SiteLocationProxy : NativeProxy
    {
        public unsafe SiteLocationProxy(GeoSite* native, bool owned) : base(native, owned) { }
        public unsafe GeoSite* getNativeObjectAsGeoSite() { return (GeoSite*)Native; }
    }

    public class SketchPlaneProxy : NativeProxy
    {
        public unsafe SketchPlane* getNativeObjectAsSketchPlane() { return (SketchPlane*)Native; }
    }

    public class SolidProxy : GeometryObjectProxy
    {
        public unsafe GBRep* getNativeObjectAsConstGBRep() { return (GBRep*)Native; }
    }

    public class TransformProxy : NativeProxy
    {
        public unsafe Trf* getNativeObjectAsTrf() { return (Trf*)Native; }
    }

    public class UVProxy : NativeProxy
    {
    }

    public class View3DProxy : NativeProxy
    {
        public unsafe View3DProxy(DBView3d* native, bool owned) : base(native, owned) { }
    }

    public class ViewDraftingProxy : NativeProxy
    {
        public unsafe ViewDraftingProxy(DBViewAnonDrafting* native, bool owned) : base(native, owned) { }
    }

    public class ViewOrientation3DProxy : NativeProxy
    {
        public unsafe ViewOrientation3D* getNativeObjectAsViewOrientation3D() { return (ViewOrientation3D*)Native; }
    }

    public class ViewPlanProxy : NativeProxy
    {
        public unsafe ViewPlanProxy(DBViewPlan* native, bool owned) : base(native, owned) { }
    }

    public class ViewProxy : NativeProxy
    {
        public unsafe DBView* getNativeObjectAsDBView() { return (DBView*)Native; }
    }

    public class ViewScheduleExportOptionsProxy : NativeProxy
    {
        public unsafe ViewScheduleExportOptions* getNativeObjectAsViewScheduleExportOptions() { return (ViewScheduleExportOptions*)Native; }
    }

    public class ViewScheduleProxy : NativeProxy
    {
        public unsafe ViewScheduleProxy(DBViewSchedule* native, bool owned) : base(native, owned) { }
    }

    public class ViewSectionProxy : NativeProxy
    {
        public unsafe ViewSectionProxy(DBViewSection* native, bool owned) : base(native, owned) { }
    }

    public class ViewSheetProxy : NativeProxy
    {
        public unsafe ViewSheetProxy(DBViewDrafting* native, bool owned) : base(native, owned) { }
    }

    public class ViewportProxy : NativeProxy
    {
        public unsafe Viewport* getNativeObjectAsViewport() { return (Viewport*)Native; }
    }

    public class XYZProxy : NativeProxy
    {
        public XYZProxy(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }
}

namespace Autodesk.Revit.Proxy.DB.Lighting
{
    public class AdvancedLossFactorProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe AdvancedLossFactorProxy(AdvancedLossFactor* native, bool owned) : base(native, owned) { }
    }

    public class BasicLossFactorProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe BasicLossFactorProxy(BasicLossFactor* native, bool owned) : base(native, owned) { }
    }

    public class CircleLightShapeProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe CircleLightShapeProxy(CircleLightShape* native, bool owned) : base(native, owned) { }
    }

    public class CustomInitialColorProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe CustomInitialColorProxy(CustomInitialColor* native, bool owned) : base(native, owned) { }
    }

    public class HemisphericalLightDistributionProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe HemisphericalLightDistributionProxy(HemisphericalLightDistribution* native, bool owned) : base(native, owned) { }
    }

    public class InitialColorProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe InitialColorProxy(InitialColor* native, bool owned) : base(native, owned) { }
        public unsafe InitialColor* getNativeObjectAsInitialColor() { return (InitialColor*)Native; }
    }

    public class InitialFluxIntensityProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe InitialFluxIntensityProxy(InitialFluxIntensity* native, bool owned) : base(native, owned) { }
    }

    public class InitialIlluminanceIntensityProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe InitialIlluminanceIntensityProxy(InitialIlluminanceIntensity* native, bool owned) : base(native, owned) { }
    }

    public class InitialIntensityProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe InitialIntensityProxy(InitialIntensity* native, bool owned) : base(native, owned) { }
        public unsafe InitialIntensity* getNativeObjectAsInitialIntensity() { return (InitialIntensity*)Native; }
    }

    public class InitialLuminousIntensityProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe InitialLuminousIntensityProxy(InitialLuminousIntensity* native, bool owned) : base(native, owned) { }
    }

    public class InitialWattageIntensityProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe InitialWattageIntensityProxy(InitialWattageIntensity* native, bool owned) : base(native, owned) { }
    }

    public class LightDistributionProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe LightDistributionProxy(LightDistribution* native, bool owned) : base(native, owned) { }
        public unsafe LightDistribution* getNativeObjectAsLightDistribution() { return (LightDistribution*)Native; }
    }

    public class LightFamilyProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe LightFamilyProxy(LightFamily* native, bool owned) : base(native, owned) { }
    }

    public class LightGroupManagerProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe LightGroupManagerProxy(LightGroupManager* native, bool owned) : base(native, owned) { }
    }

    public class LightGroupProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe LightGroupProxy(global::LightGroupProxy* native, bool owned) : base(native, owned) { }
    }

    public class LightShapeProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe LightShapeProxy(LightShape* native, bool owned) : base(native, owned) { }
        public unsafe LightShape* getNativeObjectAsLightShape() { return (LightShape*)Native; }
    }

    public class LightTypeProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe LightTypeProxy(LightType* native, bool owned) : base(native, owned) { }
    }

    public class LineLightShapeProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe LineLightShapeProxy(LineLightShape* native, bool owned) : base(native, owned) { }
    }

    public class LossFactorProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe LossFactorProxy(LossFactor* native, bool owned) : base(native, owned) { }
        public unsafe LossFactor* getNativeObjectAsLossFactor() { return (LossFactor*)Native; }
    }
}

namespace Autodesk.Revit.Proxy.DB.Analysis
{
    public class HVACLoadBuildingTypeProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe HVACLoadBuildingTypeProxy(HVACLoadBuildingTypeElem* native, bool owned) : base(native, owned) { }
    }

    public class HVACLoadSpaceTypeProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe HVACLoadSpaceTypeProxy(HVACLoadSpaceTypeElem* native, bool owned) : base(native, owned) { }
    }

    public class HVACLoadTypeProxy : Autodesk.Revit.Proxy.DB.NativeProxy
    {
        public unsafe HVACLoadTypeProxy(HVACLoadTypeElem* native, bool owned) : base(native, owned) { }
    }
}
