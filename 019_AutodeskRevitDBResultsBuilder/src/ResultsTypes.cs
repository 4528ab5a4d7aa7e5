using System;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Results of bars. A bar measurement is named by one of these members and its name is parsed back
    /// with Enum.TryParse, so the spelling is the stored name; a result with two spellings is kept under its member's
    /// name, as a surface result is.
    /// </summary>
    public enum LinearResultType
    {
        Unknown,
            AsBottom, AsLeft, AsRight, AsTop, AxialForce, BarForceDisplacementX, BarForceDisplacementY,
            BarForceDisplacementZ, BarGeneralDisplacement, BendingMomentY, BendingMomentZ, CrossSectionStressRatio, DR,
            DX, DY, DZ, DisplacementRx, DisplacementRy, DisplacementRz, DisplacementUx, DisplacementUy, DisplacementUz,
            FX, FY, FZ, Force, ForceFx, ForceFy, ForceFz, ForceMx, ForceMy, ForceMz, ForceX, ForceY, ForceZ,
            IrreducibleReactionKy, IrreducibleReactionKz, LTDLOADBAR, LTDLOADPOINTBAR,
            LTDREACTIONSLINEAR, LinearBarReactionsFZ, LinearLoadBarBucklingFZ,
            LinearLoadPointBarBucklingFZ, LinearLoadReductionPercentageFZ, MX, MY, MZ, MomentX, MomentY, MomentZ,
            NodalForceX, NodalForceY, NodalForceZ, NodalMomentXX, NodalMomentYY, NodalMomentZZ, RXB, RXT, RYL, RYR,
            RZXT, RZYT, RZZT, ReactionForceFx, ReactionForceFy, ReactionForceFz, ReactionMomentMx, ReactionMomentMy,
            ReactionMomentMz, ReductionFactorMy, SX, SY, SZ,
            ShearForceY, ShearForceZ, Strains, Stress, StressFX, StressMax,
            StressMaxMy, StressMaxMz, StressMin, StressMinMy, StressMinMz, StressShearY, StressShearZ,
            TheoreticalRebar, TorsionMoment, TransvReinfDensity, ZXT, ZY, ZYT, ZZ, ZZT,
            eDeformationX, eDeformationY, eDeformationZ,
            // The explorer (004) reads these by number: the bar stresses (1015 to 1023), shown divided by 10^6, and the
            // reduction factors (1040), shown as a percentage.
            SMAX = 1015, SMIN, SMAXMY, SMAXMZ, SMINMY, SMINMZ, SFX, TAUY, TAUZ, LTDREDUCTIONFACTORS = 1040,
            // The pairs that the explorer (004) reads under one spelling and draws as an envelope under the other: one result each.
            Fx = MX, Fy = MY, Fz = MZ, Mx = FX, My = FY, Mz = FZ, Ux = DX, Uy = DY, Uz = DZ, Smax = SMAX, SmaxMy = SMAXMY,
            SmaxMz = SMAXMZ, Smin = SMIN, SminMy = SMINMY, SminMz = SMINMZ, Sfx = SFX, Ty = TAUY, Tz = TAUZ,
            // No result: the explorer's converters give the default value for it.
            I_NoLinearResult = Unknown
    }

    /// <summary>
    /// Results of surfaces, stored under the member's name like LinearResultType. A result with two spellings is one
    /// member under both; a surface measurement named by either is kept under the member's name (its ToString), which
    /// the runtime picks between the two (MeasurementDescription).
    /// </summary>
    public enum SurfaceResultType
    {
        Unknown,
            // The explorer (004) reads the stresses by number (20 to 24), shown divided by 10^6.
            SXX = 20, SYY, SXY, TXX, TYY,
            AXB, AXT, AYB, AYT, Angle, AreaDeformationDisplacementMaxType, AreaDeformationDisplacementMinType,
            AreaDeformationDisplacementsValueType, AreaGeneralDisplacement, AsBottomX, AsBottomY, AsTopX, AsTopY,
            CrossSectionStressRatio, DecompositionStrain, DecompositionStress,
            DeformedShapeX, DeformedShapeY, DeformedShapeZ, DisplacementUx, DisplacementUy, DisplacementUz, Dx, Dy, Dz,
            ForceMxx, ForceMxy, ForceMyy, ForceNxx, ForceNxy, ForceNyy, ForceQxx, ForceQyy, ForceX, ForceXY, ForceXYZ,
            ForceY, LTD_LOADPOINTSURF, LTD_LOADSURF, LTD_REACTIONLINEAR, LineReactionX,
            LineReactionY, LineReactionZ, LinearReactions, MXX, MXY, MYY, MembraneStrainXX, MembraneStrainXY,
            MembraneStrainYY, MomentX, MomentXY, MomentY, NXX, NXY, NYY, NodalForceV1, NodalForceV12,
            NodalForceV2, NodalMomentV1, NodalMomentV12, NodalMomentV2, PointSurfaceLoadFZ, Principal3, QXX, QYY,
            RX, RY, RZ, RZXT, RZYT, RZZT, ReactionForceFx, ReactionForceFy, ReactionForceFz, ReactionMomentMx,
            ReactionMomentMy, ReactionMomentMz, RebarArea, StrainAbsoluteMax, StrainMax,
            StrainMin, StressSxx, StressSxy, StressSyy, StressTxx, StressTyy, SurfaceLoadFZ, SurfaceLoadFz,
            SurfaceReactionsFZ, USurf, UX, UY, UZ, XX, XY, YY, ZXT, ZYT,
            ZZ, ZZT,
            // The pairs that the explorer (004) reads under one spelling and downloads under the other: one result each.
            Fxx = NXX, Fyy = NYY, Fxy = NXY, Qxx = QXX, Qyy = QYY, Mxx = MXX, Myy = MYY, Mxy = MXY,
            AxTop = AXT, AxBottom = AXB, AyTop = AYT, AyBottom = AYB, Ux = UX, Uy = UY, Uz = UZ,
            Sxx = SXX, Syy = SYY, Sxy = SXY, Txx = TXX, Tyy = TYY, SoilReactionKz = ZZ, I_NoSurfaceResult = Unknown
    }

    /// <summary>
    /// Results of nodes (vectors), stored under the member's name.
    /// </summary>
    public enum NodeResultType
    {
        Unknown, Displacement, Rotation, ReactionForce, ReactionMoment, SupportForce, SupportMoment, I_NoNodeResult = Unknown
    }

    /// <summary>
    /// The kind of values a measurement holds: a domain (coordinates), values along bars or on surfaces, vectors.
    /// </summary>
    public enum MeasurementResultType
    {
            AreaNormalForceState, Bar, BarIndRes = Bar, BarNonSymmetric = Bar + 2, BarResultsForAll, CombinedReactionForce,
            CombinedReactionMoment, Diagram, Domain, EdgeLinear, ElementArea, ElementAreaGeometric, ElementGeometric,
            ElementLinear, Faceted, GlobalMaxMin, LinearResult = Bar, LinearResults = GlobalMaxMin + 2, NodalData, NodeReaction,
            ReactionForcesInWorldAxes, ResultLinearBarForce, ResultPointBarForce, ResultPointReactionForce,
            ResultPointSurfaceForce, ResultSurfaceForce, Surface, SurfaceComponent, SurfaceIndRes = Surface, SurfaceIndResForAll = SurfaceComponent + 2,
            SurfaceLine, SurfaceNonsymmetric, SurfaceResults, SurfaceResultsForAll, UBar, USurf, Vector, VectorBar,
            VectorSurface, Vectored
    }

    /// <summary>
    /// Whether a measurement has values for each load case, one set for the element, or for the package.
    /// </summary>
    public enum MeasurementDependencyType
    {
        LoadCaseDependent, LoadCaseIndependent, Envelope, ePackage
    }

    /// <summary>
    /// The units system values are read back in; Unknown keeps the stored display units.
    /// </summary>
    public enum UnitsSystem
    {
        Unknown, Metric, Imperial, International, eCustom
    }

    /// <summary>
    /// Whether a package still matches the model. The status is stored as its number: Updated reads a
    /// package written as Evaluated, and Outdated one marked OutOfDate.
    /// </summary>
    public enum ResultsStatus
    {
        Unknown = 0,
        Evaluated = 1,
        OutOfDate = 2,
        Unaltered = 3,
        Updated = Evaluated,
        Outdated = OutOfDate
    }

    /// <summary>
    /// The kinds of results a package holds.
    /// </summary>
    [Flags]
    public enum ResultsPackageTypes
    {
        None = 0,
        Static = 1,
        StaticAnalysis = Static,
        AnalysisResults = 2,
        FEA = 4,
        Gravity = 8,
        BeamTime = 16,
        PointReactions = 32,
        LongTermDeflectionAnalysis = 64,
        LtdAnalysis = LongTermDeflectionAnalysis,
        RequiredReinforcement = 128,
        Reinforcement = RequiredReinforcement,
        ReinforcementDesign = 256,
        ReinforcementVerification = 512,
        TheoreticalReinforcementPrint = 1024,
        Remote = 2048,
        All = 4095
    }

    /// <summary>
    /// Names of the domain measurements (coordinates of the values): global X, Y, Z, node coordinates,
    /// and coordinates along lines and reaction lines.
    /// </summary>
    public enum DomainResultType
    {
        X, Y, Z, XN, YN, ZN, XL_XN, YL_YN, ZL_ZN, XL_XN_Reaction, YL_YN_Reaction, ZL_ZN_Reaction
    }

    /// <summary>
    /// How a builder writes a package: as a new one, or into an existing one.
    /// </summary>
    public enum CreationMode
    {
        modeUnknown, modeCreate, modeUpdate
    }

    public enum SurfaceGraphDirectionType
    {
        Default, CustomLocalPlane
    }

    public enum PackageSizeType
    {
    }
}

namespace Autodesk.Revit.DB.ResultsBuilder.Local
{
}
