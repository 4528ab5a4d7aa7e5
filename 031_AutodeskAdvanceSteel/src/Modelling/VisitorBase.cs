/*
 * Supplies a default IVisitor in which each visit method does nothing itself but forwards the
 * object to the visit method one level more general, ending at visit_FilerObject, which is empty.
 * A subclass can therefore override only the level it cares about and still receive every more
 * specific object whose chain passes through it, unless that more specific method is also
 * overridden. For example, visit_PlateFeatWeldFillet forwards to visit_PlateFeatWeldPreparation,
 * then to visit_PlateFeatEdge, visit_PlateFeat, visit_FeatureObject,
 * visit_ActiveConstructionElement, visit_ConstructionElement and visit_FilerObject. Objects enter
 * through their own Accept, as WorkArea.Accept calls visit_WorkArea.
 */
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class VisitorBase : IVisitor
    {
        /// <summary>
        /// Root of every forwarding chain; it has no body, so an object whose chain reaches here
        /// untouched is silently ignored.
        /// </summary>
        public virtual void visit_FilerObject(Autodesk.AdvanceSteel.CADAccess.FilerObject obj) { }

        /// <summary>
        /// Camera and WorkArea skip the construction-element levels and go straight to the root.
        /// </summary>
        public virtual  void visit_Camera(Autodesk.AdvanceSteel.ConstructionHelper.Camera obj) { visit_FilerObject(obj); }

        public virtual  void visit_WorkArea(Autodesk.AdvanceSteel.ConstructionHelper.WorkArea obj) { visit_FilerObject(obj); }

        /// <summary>
        /// Every building-structure, active, passive, grid and fold-relation visit eventually
        /// funnels through here, so overriding it sees all of them.
        /// </summary>
        public virtual void visit_ConstructionElement(Autodesk.AdvanceSteel.ConstructionTypes.ConstructionElement obj) { visit_FilerObject(obj); }

        public virtual void visit_ConstructionRule(Autodesk.AdvanceSteel.ConstructionTypes.ConstructionRule obj) { visit_FilerObject(obj); }

        public virtual void visit_RuleParameterSet(Autodesk.AdvanceSteel.ConstructionTypes.RuleParameterSet obj) { visit_FilerObject(obj); }

        /// <summary>
        /// The five building-structure methods share this branch; overriding
        /// visit_BuildingStructureItem also catches levels, views, groups, queries and working
        /// planes.
        /// </summary>
        public virtual void visit_BuildingStructureItem(Autodesk.AdvanceSteel.BuildingStructure.BuildingStructureItem obj) { visit_ConstructionElement(obj); }

        public virtual void visit_BuildingStructureManager(Autodesk.AdvanceSteel.BuildingStructure.BuildingStructureManager obj) { visit_ConstructionElement(obj); }

        public virtual void visit_BuildingStructureManagerListObject(Autodesk.AdvanceSteel.BuildingStructure.BuildingStructureManagerListObject obj) { visit_ConstructionElement(obj); }

        public virtual void visit_BuildingStructureObject(Autodesk.AdvanceSteel.BuildingStructure.BuildingStructureObject obj) { visit_ConstructionElement(obj); }

        public virtual void visit_BuildingStructureTreeObject(Autodesk.AdvanceSteel.BuildingStructure.BuildingStructureTreeObject obj) { visit_ConstructionElement(obj); }

        /// <summary>
        /// Connections, atomic elements, external elements, features and user-defined points all
        /// reach this method.
        /// </summary>
        public virtual void visit_ActiveConstructionElement(Autodesk.AdvanceSteel.ConstructionTypes.ActiveConstructionElement obj) { visit_ConstructionElement(obj); }

        /// <summary>
        /// Nodes, connection objects, auto-construction objects and user-defined connections all
        /// reach this method.
        /// </summary>
        public virtual void visit_PassiveConstructionObject(Autodesk.AdvanceSteel.ConstructionTypes.PassiveConstructionObject obj) { visit_ConstructionElement(obj); }

        /// <summary>
        /// Grid1D and GridCircle forward here before continuing to visit_ConstructionElement.
        /// </summary>
        public virtual void visit_Grid(Grid obj) { visit_ConstructionElement(obj); }

        public virtual void visit_PlateFoldRelation(PlateFoldRelation obj) { visit_ConstructionElement(obj); }

        /// <summary>
        /// Feature rules pass through visit_ConstructionRule, not through the construction-element
        /// branch.
        /// </summary>
        public virtual void visit_ConstructionFeatureRule(Autodesk.AdvanceSteel.ConstructionTypes.ConstructionFeatureRule obj) { visit_ConstructionRule(obj); }

        public virtual void visit_LevelObject(Autodesk.AdvanceSteel.BuildingStructure.LevelObject obj) { visit_BuildingStructureItem(obj); }

        public virtual void visit_ModelViewObject(Autodesk.AdvanceSteel.BuildingStructure.ModelViewObject obj) { visit_BuildingStructureItem(obj); }

        public virtual void visit_ObjectsGroup(Autodesk.AdvanceSteel.BuildingStructure.ObjectsGroup obj) { visit_BuildingStructureItem(obj); }

        public virtual void visit_ObjectsQuery(Autodesk.AdvanceSteel.BuildingStructure.ObjectsQuery obj) { visit_BuildingStructureItem(obj); }

        public virtual void visit_WorkingPlane(Autodesk.AdvanceSteel.BuildingStructure.WorkingPlane obj) { visit_BuildingStructureItem(obj); }

        /// <summary>
        /// Connection forwards directly to the active level and so does not go through
        /// visit_AtomicElement or visit_FeatureObject.
        /// </summary>
        public virtual void visit_Connection(Autodesk.AdvanceSteel.Connection.Connection obj) { visit_ActiveConstructionElement(obj); }

        public virtual void visit_AtomicElement(Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement obj) { visit_ActiveConstructionElement(obj); }

        public virtual void visit_ExternalConElement(Autodesk.AdvanceSteel.ConstructionTypes.ExternalConElement obj) { visit_ActiveConstructionElement(obj); }

        public virtual void visit_FeatureObject(Autodesk.AdvanceSteel.ConstructionTypes.FeatureObject obj) { visit_ActiveConstructionElement(obj); }

        public virtual void visit_UserDefinedPoint(UserDefinedPoint obj) { visit_ActiveConstructionElement(obj); }

        /// <summary>
        /// From here on the methods descend the passive branch, so overriding
        /// visit_PassiveConstructionObject covers all of them.
        /// </summary>
        public virtual void visit_ConnectionConstructionObject(Autodesk.AdvanceSteel.ConstructionTypes.ConnectionConstructionObject obj) { visit_PassiveConstructionObject(obj); }

        public virtual void visit_AutoConstructionObject(Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject obj) { visit_PassiveConstructionObject(obj); }

        public virtual void visit_UserDefinedConnection(Autodesk.AdvanceSteel.ConstructionTypes.UserDefinedConnection obj) { visit_PassiveConstructionObject(obj); }

        public virtual void visit_Node(Autodesk.AdvanceSteel.StructuralAnalysis.Node obj) { visit_PassiveConstructionObject(obj); }

        /// <summary>
        /// Compound and tapered construction objects take two hops before reaching
        /// visit_AutoConstructionObject.
        /// </summary>
        public virtual void visit_CompoundBaseConstructionObject(Autodesk.AdvanceSteel.ConstructionTypes.CompoundBaseConstructionObject obj) { visit_AutoConstructionObject(obj); }

        public virtual void visit_UserAutoConstructionObject(Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject obj) { visit_AutoConstructionObject(obj); }

        public virtual void visit_UserDefinedConnectionInstance(Autodesk.AdvanceSteel.ConstructionTypes.UserDefinedConnectionInstance obj) { visit_AutoConstructionObject(obj); }

        public virtual void visit_CompoundConstructionObject(Autodesk.AdvanceSteel.ConstructionTypes.CompoundConstructionObject obj) { visit_CompoundBaseConstructionObject(obj); }

        public virtual void visit_TaperedConstructionObject(Autodesk.AdvanceSteel.ConstructionTypes.TaperedConstructionObject obj) { visit_CompoundBaseConstructionObject(obj); }

        public virtual void visit_Grid1D(Grid1D obj) { visit_Grid(obj); }

        public virtual void visit_GridCircle(GridCircle obj) { visit_Grid(obj); }

        /// <summary>
        /// Beams and plate-based objects reach visit_AtomicElement only through this method, so
        /// overriding it alone catches them all.
        /// </summary>
        public virtual void visit_MainAlias(Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj) { visit_AtomicElement(obj); }

        public virtual void visit_BoltPattern(BoltPattern obj) { visit_AtomicElement(obj); }

        /// <summary>
        /// Connector, SpecialPart and the weld and bolt patterns forward to visit_AtomicElement
        /// without passing visit_MainAlias.
        /// </summary>
        public virtual void visit_Connector(Connector obj) { visit_AtomicElement(obj); }

        public virtual void visit_SpecialPart(SpecialPart obj) { visit_AtomicElement(obj); }

        public virtual void visit_WeldPattern(WeldPattern obj) { visit_AtomicElement(obj); }

        /// <summary>
        /// Connection features and the beam and plate feature kinds all end up in
        /// visit_FeatureObject.
        /// </summary>
        public virtual void visit_ConnectionFeature(Autodesk.AdvanceSteel.Connection.ConnectionFeature obj) { visit_FeatureObject(obj); }

        public virtual void visit_BeamFeatEdge(BeamFeatEdge obj) { visit_FeatureObject(obj); }

        public virtual void visit_BeamMultiContourNotch(BeamMultiContourNotch obj) { visit_FeatureObject(obj); }

        public virtual void visit_BeamNotch(BeamNotch obj) { visit_FeatureObject(obj); }

        public virtual void visit_BeamShortening(BeamShortening obj) { visit_FeatureObject(obj); }

        public virtual void visit_PlateFeat(PlateFeat obj) { visit_FeatureObject(obj); }

        /// <summary>
        /// Every beam variant below forwards here, including bent, compound, tapered and unfolded
        /// beams after their own intermediate steps.
        /// </summary>
        public virtual void visit_Beam(Beam obj) { visit_MainAlias(obj); }

        /// <summary>
        /// Footings, plates, slabs and walls share this step; folded plates and gratings come
        /// through visit_Plate first.
        /// </summary>
        public virtual void visit_PlateBase(PlateBase obj) { visit_MainAlias(obj); }

        /// <summary>
        /// All screw-bolt pattern kinds, including the countable rectangular and mid patterns,
        /// forward through this method to visit_BoltPattern.
        /// </summary>
        public virtual void visit_ScrewBoltPattern(ScrewBoltPattern obj) { visit_BoltPattern(obj); }

        public virtual void visit_WeldLine(WeldLine obj) { visit_WeldPattern(obj); }

        public virtual void visit_WeldPoint(WeldPoint obj) { visit_WeldPattern(obj); }

        /// <summary>
        /// Both connection-hole kinds pass through here and then visit_ConnectionFeature before
        /// reaching visit_FeatureObject.
        /// </summary>
        public virtual void visit_ConnectionHoleFeature(Autodesk.AdvanceSteel.Connection.ConnectionHoleFeature obj) { visit_ConnectionFeature(obj); }

        /// <summary>
        /// The notch variants forward to visit_BeamNotch, so an override there sees both of them as
        /// well as plain notches.
        /// </summary>
        public virtual void visit_BeamNotch2Ortho(BeamNotch2Ortho obj) { visit_BeamNotch(obj); }

        public virtual void visit_BeamNotchEx(BeamNotchEx obj) { visit_BeamNotch(obj); }

        public virtual void visit_PlateFeatContour(PlateFeatContour obj) { visit_PlateFeat(obj); }

        public virtual void visit_PlateFeatEdge(PlateFeatEdge obj) { visit_PlateFeat(obj); }

        public virtual void visit_PlateFeatShortening(PlateFeatShortening obj) { visit_PlateFeat(obj); }

        public virtual void visit_PlateFeatVertex(PlateFeatVertex obj) { visit_PlateFeat(obj); }

        /// <summary>
        /// Bent steel and bent concrete beams both forward through visit_BentBeamBase on their way
        /// to visit_Beam.
        /// </summary>
        public virtual void visit_BentBeamBase(BentBeamBase obj) { visit_Beam(obj); }

        public virtual void visit_CompoundBeam(CompoundBeam obj) { visit_Beam(obj); }

        public virtual void visit_ConcreteBeam(ConcreteBeam obj) { visit_Beam(obj); }

        public virtual void visit_PolyBeam(PolyBeam obj) { visit_Beam(obj); }

        public virtual void visit_StraightBeam(StraightBeam obj) { visit_Beam(obj); }

        public virtual void visit_TimberBeam(TimberBeam obj) { visit_Beam(obj); }

        public virtual void visit_FootingIsolated(FootingIsolated obj) { visit_PlateBase(obj); }

        public virtual void visit_Plate(Plate obj) { visit_PlateBase(obj); }

        public virtual void visit_Slab(Slab obj) { visit_PlateBase(obj); }

        public virtual void visit_Wall(Wall obj) { visit_PlateBase(obj); }

        /// <summary>
        /// Anchor patterns are handled as screw-bolt patterns by default, so they reach
        /// visit_BoltPattern and visit_AtomicElement.
        /// </summary>
        public virtual void visit_AnchorPattern(AnchorPattern obj) { visit_ScrewBoltPattern(obj); }

        public virtual void visit_CircleScrewBoltPattern(CircleScrewBoltPattern obj) { visit_ScrewBoltPattern(obj); }

        public virtual void visit_CountableScrewBoltPattern(CountableScrewBoltPattern obj) { visit_ScrewBoltPattern(obj); }

        public virtual void visit_ConnectionHoleBeam(ConnectionHoleBeam obj) { visit_ConnectionHoleFeature(obj); }

        public virtual void visit_ConnectionHolePlate(ConnectionHolePlate obj) { visit_ConnectionHoleFeature(obj); }

        /// <summary>
        /// Weld preparation sits under the plate edge feature, so an override of
        /// visit_PlateFeatEdge also receives weld preparations and fillets.
        /// </summary>
        public virtual void visit_PlateFeatWeldPreparation(PlateFeatWeldPreparation obj) { visit_PlateFeatEdge(obj); }

        public virtual void visit_PlateContourNotch(PlateContourNotch obj) { visit_PlateFeatVertex(obj); }

        public virtual void visit_PlateFeatVertFillet(PlateFeatVertFillet obj) { visit_PlateFeatVertex(obj); }

        /// <summary>
        /// BentBeam goes BentBeamBase, Beam, MainAlias, AtomicElement, ActiveConstructionElement,
        /// ConstructionElement and then FilerObject.
        /// </summary>
        public virtual void visit_BentBeam(BentBeam obj) { visit_BentBeamBase(obj); }

        public virtual void visit_ConcreteBentBeam(ConcreteBentBeam obj) { visit_BentBeamBase(obj); }

        /// <summary>
        /// Tapered beams take the compound-beam route, not the tapered-construction-object route
        /// used by visit_TaperedConstructionObject.
        /// </summary>
        public virtual void visit_BeamTapered(BeamTapered obj) { visit_CompoundBeam(obj); }

        public virtual void visit_CompoundStraightBeam(CompoundStraightBeam obj) { visit_CompoundBeam(obj); }

        /// <summary>
        /// An unfolded straight beam is reported to a visit_StraightBeam override unless
        /// visit_UnfoldedStraightBeam is overridden itself.
        /// </summary>
        public virtual void visit_UnfoldedStraightBeam(UnfoldedStraightBeam obj) { visit_StraightBeam(obj); }

        public virtual void visit_FoldedPlate(FoldedPlate obj) { visit_Plate(obj); }

        public virtual void visit_Grating(Grating obj) { visit_Plate(obj); }

        public virtual void visit_PlateFold(PlateFold obj) { visit_Plate(obj); }

        /// <summary>
        /// The three countable pattern kinds forward to visit_CountableScrewBoltPattern, which
        /// continues to visit_ScrewBoltPattern.
        /// </summary>
        public virtual void visit_FinitRectScrewBoltPattern(FinitRectScrewBoltPattern obj) { visit_CountableScrewBoltPattern(obj); }

        public virtual void visit_InfinitMidScrewBoltPattern(InfinitMidScrewBoltPattern obj) { visit_CountableScrewBoltPattern(obj); }

        public virtual void visit_InfinitRectScrewBoltPattern(InfinitRectScrewBoltPattern obj) { visit_CountableScrewBoltPattern(obj); }

        /// <summary>
        /// This is the deepest chain in the class: eight forwarding steps separate it from
        /// visit_FilerObject.
        /// </summary>
        public virtual void visit_PlateFeatWeldFillet(PlateFeatWeldFillet obj) { visit_PlateFeatWeldPreparation(obj); }
    }
}
