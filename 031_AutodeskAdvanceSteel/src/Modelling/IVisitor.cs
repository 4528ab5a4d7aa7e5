/*
 * Declares one callback per kind of model object, each taking that object as its own concrete
 * type, so an implementation can run separate handling for each kind. The parameter types come
 * from several namespaces, which is why the using directives below import them. The interface
 * holds no state and sets no order among the calls. Which callback runs for a given object depends
 * on the code that calls it.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionHelper;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.BuildingStructure;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.StructuralAnalysis;

namespace Autodesk.AdvanceSteel.Modelling
{
    /// <summary>
    /// The interface has no default bodies, so every implementing class must define every method.
    /// Adding a method here stops each existing implementation from compiling until it defines the
    /// new one.
    /// </summary>
    public interface IVisitor
    {
        /// <summary>
        /// Each method has its own name instead of all being overloads of one name. A caller
        /// therefore picks the handler by name and not by the static type of its argument. New
        /// entries follow the same pattern: the prefix visit_ plus the parameter's type name.
        /// </summary>
        void visit_FilerObject(FilerObject obj);

        void visit_Camera(Camera obj);

        void visit_WorkArea(WorkArea obj);

        void visit_ConstructionElement(ConstructionElement obj);

        void visit_ConstructionRule(ConstructionRule obj);

        void visit_RuleParameterSet(RuleParameterSet obj);

        void visit_BuildingStructureItem(BuildingStructureItem obj);

        void visit_BuildingStructureManager(BuildingStructureManager obj);

        void visit_BuildingStructureManagerListObject(BuildingStructureManagerListObject obj);

        void visit_BuildingStructureObject(BuildingStructureObject obj);

        void visit_BuildingStructureTreeObject(BuildingStructureTreeObject obj);

        void visit_ActiveConstructionElement(ActiveConstructionElement obj);

        void visit_PassiveConstructionObject(PassiveConstructionObject obj);

        void visit_Grid(Grid obj);

        void visit_PlateFoldRelation(PlateFoldRelation obj);

        void visit_ConstructionFeatureRule(ConstructionFeatureRule obj);

        void visit_LevelObject(LevelObject obj);

        void visit_ModelViewObject(ModelViewObject obj);

        void visit_ObjectsGroup(ObjectsGroup obj);

        void visit_ObjectsQuery(ObjectsQuery obj);

        void visit_WorkingPlane(WorkingPlane obj);

        /// <summary>
        /// Inside Autodesk.AdvanceSteel.Modelling, the simple name Connection resolves to the
        /// sibling namespace Autodesk.AdvanceSteel.Connection before any using directive is
        /// considered. The type must therefore be written as Connection.Connection to reach the
        /// class inside that namespace.
        /// </summary>
        void visit_Connection(Connection.Connection obj);

        void visit_AtomicElement(AtomicElement obj);

        void visit_ExternalConElement(ExternalConElement obj);

        void visit_FeatureObject(FeatureObject obj);

        void visit_UserDefinedPoint(UserDefinedPoint obj);

        void visit_ConnectionConstructionObject(ConnectionConstructionObject obj);

        void visit_AutoConstructionObject(AutoConstructionObject obj);

        void visit_UserDefinedConnection(UserDefinedConnection obj);

        void visit_Node(Node obj);

        void visit_CompoundBaseConstructionObject(CompoundBaseConstructionObject obj);

        void visit_UserAutoConstructionObject(UserAutoConstructionObject obj);

        void visit_UserDefinedConnectionInstance(UserDefinedConnectionInstance obj);

        void visit_CompoundConstructionObject(CompoundConstructionObject obj);

        void visit_TaperedConstructionObject(TaperedConstructionObject obj);

        void visit_Grid1D(Grid1D obj);

        void visit_GridCircle(GridCircle obj);

        void visit_MainAlias(MainAlias obj);

        void visit_BoltPattern(BoltPattern obj);

        void visit_Connector(Connector obj);

        void visit_SpecialPart(SpecialPart obj);

        void visit_WeldPattern(WeldPattern obj);

        void visit_ConnectionFeature(ConnectionFeature obj);

        void visit_BeamFeatEdge(BeamFeatEdge obj);

        void visit_BeamMultiContourNotch(BeamMultiContourNotch obj);

        void visit_BeamNotch(BeamNotch obj);

        void visit_BeamShortening(BeamShortening obj);

        void visit_PlateFeat(PlateFeat obj);

        void visit_Beam(Beam obj);

        void visit_PlateBase(PlateBase obj);

        void visit_ScrewBoltPattern(ScrewBoltPattern obj);

        void visit_WeldLine(WeldLine obj);

        void visit_WeldPoint(WeldPoint obj);

        void visit_ConnectionHoleFeature(ConnectionHoleFeature obj);

        void visit_BeamNotch2Ortho(BeamNotch2Ortho obj);

        void visit_BeamNotchEx(BeamNotchEx obj);

        void visit_PlateFeatContour(PlateFeatContour obj);

        void visit_PlateFeatEdge(PlateFeatEdge obj);

        void visit_PlateFeatShortening(PlateFeatShortening obj);

        void visit_PlateFeatVertex(PlateFeatVertex obj);

        void visit_BentBeamBase(BentBeamBase obj);

        void visit_CompoundBeam(CompoundBeam obj);

        void visit_ConcreteBeam(ConcreteBeam obj);

        void visit_PolyBeam(PolyBeam obj);

        void visit_StraightBeam(StraightBeam obj);

        void visit_TimberBeam(TimberBeam obj);

        void visit_FootingIsolated(FootingIsolated obj);

        void visit_Plate(Plate obj);

        void visit_Slab(Slab obj);

        void visit_Wall(Wall obj);

        void visit_AnchorPattern(AnchorPattern obj);

        void visit_CircleScrewBoltPattern(CircleScrewBoltPattern obj);

        void visit_CountableScrewBoltPattern(CountableScrewBoltPattern obj);

        void visit_ConnectionHoleBeam(ConnectionHoleBeam obj);

        void visit_ConnectionHolePlate(ConnectionHolePlate obj);

        void visit_PlateFeatWeldPreparation(PlateFeatWeldPreparation obj);

        void visit_PlateContourNotch(PlateContourNotch obj);

        void visit_PlateFeatVertFillet(PlateFeatVertFillet obj);

        void visit_BentBeam(BentBeam obj);

        void visit_ConcreteBentBeam(ConcreteBentBeam obj);

        void visit_BeamTapered(BeamTapered obj);

        void visit_CompoundStraightBeam(CompoundStraightBeam obj);

        void visit_UnfoldedStraightBeam(UnfoldedStraightBeam obj);

        void visit_FoldedPlate(FoldedPlate obj);

        void visit_Grating(Grating obj);

        void visit_PlateFold(PlateFold obj);

        void visit_FinitRectScrewBoltPattern(FinitRectScrewBoltPattern obj);

        void visit_InfinitMidScrewBoltPattern(InfinitMidScrewBoltPattern obj);

        void visit_InfinitRectScrewBoltPattern(InfinitRectScrewBoltPattern obj);

        /// <summary>
        /// This is the last callback in the list. A new type is appended here with its own visit_
        /// method, and each implementation must then define that method as well.
        /// </summary>
        void visit_PlateFeatWeldFillet(PlateFeatWeldFillet obj);
    }
}
