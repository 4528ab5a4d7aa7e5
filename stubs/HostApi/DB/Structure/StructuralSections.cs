// Stand-in for the host API: structural sections (the cross-section data of structural framing types), their
// shapes and general shape families. Lengths are in the host's internal units (feet), angles in radians.
namespace Autodesk.Revit.DB.Structure.StructuralSections
{
    /// <summary>The specific shape of a section; a section of a general family with no specific shape is NotDefined.</summary>
    public enum StructuralSectionShape
    {
        NotDefined,
        IWideFlange,
        IParallelFlange,
        ISlopedFlange,
        IWelded,
        ISplitParallelFlange,
        ISplitSlopedFlange,
        StructuralTees,
        CParallelFlange,
        CSlopedFlange,
        LAngle,
        SigmaProfile,
        SigmaProfileWithBend,
        SigmaProfileWithTopBend
    }

    /// <summary>The general shape family of a section; one outside the families is NotDefined.</summary>
    public enum StructuralSectionGeneralShape
    {
        NotDefined,
        GeneralI,
        GeneralT,
        GeneralH,
        GeneralR,
        GeneralF,
        GeneralS,
        GeneralW,
        GeneralU,
        GeneralC,
        GeneralCEx,
        GeneralLA,
        GeneralLZ
    }

    public abstract class StructuralSection
    {
        protected StructuralSection(StructuralSectionShape shape, StructuralSectionGeneralShape generalShape)
        {
            StructuralSectionShape = shape;
            StructuralSectionGeneralShape = generalShape;
        }

        /// <summary>
        /// This is always true in this stub. In Revit, IsValidObject turns false once the object is
        /// no longer valid, for example after it has been disposed.
        /// </summary>
        public bool IsValidObject => true;

        public StructuralSectionShape StructuralSectionShape { get; }

        public StructuralSectionGeneralShape StructuralSectionGeneralShape { get; }

        public double SectionArea { get; set; }
        public double Perimeter { get; set; }
        public double NominalWeight { get; set; }
        public double MomentOfInertiaStrongAxis { get; set; }
        public double ElasticModulusStrongAxis { get; set; }
        public double PlasticModulusStrongAxis { get; set; }
        public double PlasticModulusWeakAxis { get; set; }
        public double ShearAreaStrongAxis { get; set; }
        public double ShearAreaWeakAxis { get; set; }
        public double CentroidHorizontal { get; set; }
        public double CentroidVertical { get; set; }
    }

    public class StructuralSectionGeneralI : StructuralSection
    {
        public StructuralSectionGeneralI() : this(StructuralSectionShape.NotDefined) { }

        protected StructuralSectionGeneralI(StructuralSectionShape shape) : base(shape, StructuralSectionGeneralShape.GeneralI) { }

        public double Height { get; set; }
        public double Width { get; set; }
        public double WebThickness { get; set; }
        public double FlangeThickness { get; set; }
        public double WebFillet { get; set; }
        public double FlangeFillet { get; set; }
        public double SlopedFlangeAngle { get; set; }

        /// <summary>The flange's nominal thickness, which a sloped flange has at a quarter of the width.</summary>
        public double GetFlangeThicknessInQuarterWidth() { return FlangeThickness; }
    }

    public class StructuralSectionIWideFlange : StructuralSectionGeneralI
    {
        public StructuralSectionIWideFlange() : base(StructuralSectionShape.IWideFlange) { }

        public double BoltSpacing { get; set; }
        public double BoltSpacingTwoRows { get; set; }
        public double BoltSpacingBetweenRows { get; set; }
    }

    public class StructuralSectionIParallelFlange : StructuralSectionGeneralI
    {
        public StructuralSectionIParallelFlange() : base(StructuralSectionShape.IParallelFlange) { }

        public double BoltSpacing { get; set; }
    }

    public class StructuralSectionISlopedFlange : StructuralSectionGeneralI
    {
        public StructuralSectionISlopedFlange() : base(StructuralSectionShape.ISlopedFlange) { }

        public double BoltSpacing { get; set; }
    }

    public class StructuralSectionIWelded : StructuralSectionGeneralI
    {
        public StructuralSectionIWelded() : base(StructuralSectionShape.IWelded) { }

        public double TopFlangeWidth { get; set; }
        public double BottomFlangeWidth { get; set; }
        public double TopFlangeThickness { get; set; }
        public double BottomFlangeThickness { get; set; }
    }

    public class StructuralSectionGeneralT : StructuralSection
    {
        public StructuralSectionGeneralT() : this(StructuralSectionShape.NotDefined) { }

        protected StructuralSectionGeneralT(StructuralSectionShape shape) : base(shape, StructuralSectionGeneralShape.GeneralT) { }

        public double Height { get; set; }
        public double Width { get; set; }
        public double WebThickness { get; set; }
        public double FlangeThickness { get; set; }
        public double WebFillet { get; set; }
        public double FlangeFillet { get; set; }
        public double TopWebFillet { get; set; }
        public double SlopedFlangeAngle { get; set; }
        public double SlopedWebAngle { get; set; }

        /// <summary>The web's nominal thickness, which a sloped web has at half the height.</summary>
        public double GetWebThicknessInHeightCenter() { return WebThickness; }

        public double GetFlangeThicknessInQuarterWidth() { return FlangeThickness; }
    }

    public class StructuralSectionISplitParallelFlange : StructuralSectionGeneralT
    {
        public StructuralSectionISplitParallelFlange() : base(StructuralSectionShape.ISplitParallelFlange) { }

        public double BoltSpacing { get; set; }
    }

    public class StructuralSectionISplitSlopedFlange : StructuralSectionGeneralT
    {
        public StructuralSectionISplitSlopedFlange() : base(StructuralSectionShape.ISplitSlopedFlange) { }

        public double BoltSpacing { get; set; }
    }

    public class StructuralSectionStructuralTees : StructuralSectionGeneralT
    {
        public StructuralSectionStructuralTees() : base(StructuralSectionShape.StructuralTees) { }

        public double BoltSpacing { get; set; }
    }

    public class StructuralSectionGeneralU : StructuralSection
    {
        public StructuralSectionGeneralU() : this(StructuralSectionShape.NotDefined) { }

        protected StructuralSectionGeneralU(StructuralSectionShape shape) : base(shape, StructuralSectionGeneralShape.GeneralU) { }

        public double Height { get; set; }
        public double Width { get; set; }
        public double WebThickness { get; set; }
        public double FlangeThickness { get; set; }
        public double WebFillet { get; set; }
        public double FlangeFillet { get; set; }
        public double SlopedFlangeAngle { get; set; }

        /// <summary>The flange's nominal thickness, which a sloped flange has at half its width.</summary>
        public double GetFlangeThicknessInWidthCenter() { return FlangeThickness; }
    }

    public class StructuralSectionCParallelFlange : StructuralSectionGeneralU
    {
        public StructuralSectionCParallelFlange() : base(StructuralSectionShape.CParallelFlange) { }

        public double BoltSpacing { get; set; }
    }

    public class StructuralSectionCSlopedFlange : StructuralSectionGeneralU
    {
        public StructuralSectionCSlopedFlange() : base(StructuralSectionShape.CSlopedFlange) { }

        public double BoltSpacing { get; set; }
    }

    public class StructuralSectionGeneralW : StructuralSection
    {
        public StructuralSectionGeneralW() : this(StructuralSectionShape.NotDefined) { }

        protected StructuralSectionGeneralW(StructuralSectionShape shape) : base(shape, StructuralSectionGeneralShape.GeneralW) { }

        public double Height { get; set; }
        public double Width { get; set; }
        public double WebThickness { get; set; }
        public double FlangeThickness { get; set; }
        public double WebFillet { get; set; }
        public double FlangeFillet { get; set; }
        public double TopWebFillet { get; set; }
    }

    public class StructuralSectionLAngle : StructuralSectionGeneralW
    {
        public StructuralSectionLAngle() : base(StructuralSectionShape.LAngle) { }

        public double BoltSpacing1LongerFlange { get; set; }
        public double BoltSpacing2LongerFlange { get; set; }
        public double BoltSpacingShorterFlange { get; set; }
    }

    /// <summary>Cold-formed sections: one nominal wall thickness.</summary>
    public abstract class StructuralSectionColdFormed : StructuralSection
    {
        protected StructuralSectionColdFormed(StructuralSectionShape shape, StructuralSectionGeneralShape generalShape) : base(shape, generalShape) { }

        public double Height { get; set; }
        public double Width { get; set; }
        public double WallNominalThickness { get; set; }
        public double InnerFillet { get; set; }
    }

    public class StructuralSectionGeneralC : StructuralSectionColdFormed
    {
        public StructuralSectionGeneralC() : base(StructuralSectionShape.NotDefined, StructuralSectionGeneralShape.GeneralC) { }

        public double LipLength { get; set; }
    }

    public class StructuralSectionGeneralCEx : StructuralSectionColdFormed
    {
        public StructuralSectionGeneralCEx() : base(StructuralSectionShape.NotDefined, StructuralSectionGeneralShape.GeneralCEx) { }

        public double LipLength { get; set; }
        public double FoldLength { get; set; }
    }

    public class StructuralSectionGeneralLA : StructuralSectionColdFormed
    {
        public StructuralSectionGeneralLA() : base(StructuralSectionShape.NotDefined, StructuralSectionGeneralShape.GeneralLA) { }

        public double LipLength { get; set; }
    }

    public class StructuralSectionGeneralLZ : StructuralSectionColdFormed
    {
        public StructuralSectionGeneralLZ() : base(StructuralSectionShape.NotDefined, StructuralSectionGeneralShape.GeneralLZ) { }

        public double LipLength { get; set; }
        public double BottomFlangeLength { get; set; }
    }

    /// <summary>A sigma profile: a shape of no general family here.</summary>
    public class StructuralSectionSigmaProfile : StructuralSectionColdFormed
    {
        public StructuralSectionSigmaProfile() : base(StructuralSectionShape.SigmaProfile, StructuralSectionGeneralShape.NotDefined) { }

        public double TopBendLength { get; set; }
    }

    /// <summary>A rectangular hollow section.</summary>
    public class StructuralSectionGeneralH : StructuralSection
    {
        public StructuralSectionGeneralH() : base(StructuralSectionShape.NotDefined, StructuralSectionGeneralShape.GeneralH) { }

        public double Height { get; set; }
        public double Width { get; set; }
        public double WallNominalThickness { get; set; }
        public double OuterFillet { get; set; }
        public double InnerFillet { get; set; }
    }

    /// <summary>A round tube.</summary>
    public class StructuralSectionGeneralR : StructuralSection
    {
        public StructuralSectionGeneralR() : base(StructuralSectionShape.NotDefined, StructuralSectionGeneralShape.GeneralR) { }

        public double Diameter { get; set; }
        public double WallNominalThickness { get; set; }
    }

    /// <summary>A flat bar.</summary>
    public class StructuralSectionGeneralF : StructuralSection
    {
        public StructuralSectionGeneralF() : base(StructuralSectionShape.NotDefined, StructuralSectionGeneralShape.GeneralF) { }

        public double Height { get; set; }
        public double Width { get; set; }
    }

    /// <summary>A solid round bar.</summary>
    public class StructuralSectionRound : StructuralSection
    {
        public StructuralSectionRound() : base(StructuralSectionShape.NotDefined, StructuralSectionGeneralShape.GeneralS) { }

        public double Diameter { get; set; }
    }
}
