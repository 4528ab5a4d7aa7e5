/*
 * Two int-backed enums: eObjectsAttribute gives integer codes to attributes, with member names
 * grouped by prefixes such as kBeam_, kPlate_, kScrew_, kWeld_, kGrid_ and general ones with no
 * object prefix, and eRecipeType lists four cut recipe kinds. The same integer is named by many
 * members across groups, so a value alone does not tell which name it came from. Most members set
 * no value and take the previous member's value plus one. Inserting, removing or reordering a
 * member therefore changes every value after it up to the next explicit assignment.
 */
namespace Autodesk.AdvanceSteel.Modelling
{
    /// <summary>
    /// Values are not in ascending order and are not unique. Because of the duplicates,
    /// Enum.GetName or ToString on a shared value returns one of its names with no guaranteed
    /// choice, and a switch cannot list two members of equal value as separate case labels. No
    /// member equals 0, so default(eObjectsAttribute) has no name.
    /// </summary>
    public enum eObjectsAttribute : int
    {
        kBeam_Denotation = 10,
        /// <summary>
        /// Implicit numbering from 14 gives kBeam_Coating 15, kBeam_SinglePartNumber 16,
        /// kBeam_MainPartNumber 17 and kBeam_PreliminaryPartNumber 18.
        /// </summary>
        kBeam_Material = 14,
        kBeam_Coating,
        kBeam_SinglePartNumber,
        kBeam_MainPartNumber,
        kBeam_PreliminaryPartNumber,
        /// <summary>
        /// kBeam_MainPartPrefix becomes 81 and kBeam_PreliminaryPartPrefix 82. The other object
        /// groups repeat this pattern from 80.
        /// </summary>
        kBeam_SinglePartPrefix = 80,
        kBeam_MainPartPrefix,
        kBeam_PreliminaryPartPrefix,
        kBeam_RefAxis = 60,
        kBeam_RefAxisY,
        kBeam_RefAxisZ,
        kBeam_Angle = 64,
        /// <summary>
        /// Jumping back to 7 gives kBeam_OffsetY 8 and kBeam_OffsetZ 9, just below kBeam_Denotation
        /// at 10.
        /// </summary>
        kBeam_Section = 7,
        kBeam_OffsetY,
        kBeam_OffsetZ,
        kBeam_Role = 100,
        kBeam_SystemlineRadius = 65,
        kBeam_Assembly = 400,
        kBeam_Note,
        kBeam_ItemNumber,
        kBeam_SinglePartDetailStyle,
        kBeam_MainPartDetailStyle,
        kBeam_Deviation = 110,
        kBeam_Mirrored,
        /// <summary>
        /// Same value as kBeam_SystemlineRadius, so both names compare equal.
        /// </summary>
        kBeam_Radius = 65,
        kBeam_SPUsedForCollisionCheck = 600,
        kBeam_SPUsedForNumbering,
        kBeam_SPDisplayRestriction,
        kBeam_SPExplicitQuantity,
        kBeam_MPUsedForCollisionCheck,
        kBeam_MPUsedForNumbering,
        kBeam_MPDisplayRestriction,
        kBeam_MPExplicitQuantity,
        kBeam_ShrinkValue = 70,
        kBeam_StructuralMember = 28,
        kBeam_UnwindProfile = 29,
        /// <summary>
        /// The kBeamUnfolded_ members restart at 1, so kBeamUnfolded_Portioning is 2.
        /// </summary>
        kBeamUnfolded_Thickness = 1,
        kBeamUnfolded_Portioning,
        kBeamUnfolded_CrossSection = 27,
        kBeamPoly_Orientation = 101,
        kBeam_Profile = 12,
        /// <summary>
        /// Continues 84 to 89: kBeam_PaintArea 84 and so on up to kBeam_ExactWeight 89. That ends
        /// just below kScrew_Holes at 90 and kHole_Type at 91.
        /// </summary>
        kBeam_Type = 83,
        kBeam_PaintArea,
        kBeam_StructuralData,
        kBeam_Length,
        kBeam_SysLength,
        kBeam_Weight,
        kBeam_ExactWeight,
        /// <summary>
        /// The camber members run 628 to 634, ending at kBeam_CamberPosition.
        /// </summary>
        kBeam_IsCambered = 628,
        kBeam_CamberDirectionOnY,
        kBeam_CamberIsAsymetric,
        kBeam_CamberStartOffset,
        kBeam_CamberEndOffset,
        kBeam_CamberHeight,
        kBeam_CamberPosition,
        kBeam_Name = 706,
        /// <summary>
        /// Runs 713 to 717. kBeam_ApprovalStatus lands on 717, the value kPlate_AssembyMark sets
        /// explicitly, and these values sit just above kRole through kSinglePartMark at 707 to 712.
        /// </summary>
        kBeam_AssembyMark = 713,
        kBeam_SinglePartDrawingNo,
        kBeam_MainPartDrawingNo,
        kBeam_PrelimnaryMark,
        kBeam_ApprovalStatus,
        kBeam_HolesUsedForNumbering = 235,
        kPlate_Thickness = 1,
        kPlate_Portioning,
        kPlate_Length,
        kPlate_Width,
        kPlate_Radius,
        kPlate_LengthIncrement,
        kPlate_RadIncrement,
        kPlate_Denotation = 10,
        kPlate_Material = 14,
        kPlate_Coating,
        kPlate_SinglePartNumber,
        kPlate_MainPartNumber,
        /// <summary>
        /// Taking 18 shifts kPlate_PreliminaryPartNumber to 19, one past
        /// kBeam_PreliminaryPartNumber. kWall_, kFootingIsolated_ and kSlab_ assign 18 to
        /// TopZDirection explicitly instead.
        /// </summary>
        kPlate_TopZDirection,
        kPlate_PreliminaryPartNumber,
        kPlate_SinglePartPrefix = 80,
        kPlate_MainPartPrefix,
        kPlate_PreliminaryPartPrefix,
        kPlate_Role = 100,
        kPlate_Assembly = 400,
        kPlate_Note,
        kPlate_ItemNumber,
        kPlate_SinglePartDetailStyle,
        kPlate_MainPartDetailStyle,
        kPlate_Type = 8,
        kPlate_Offset = 9,
        /// <summary>
        /// The eight flags run 600 to 607 in the order SP collision check, SP numbering, SP display
        /// restriction, SP explicit quantity, then the same four for MP.
        /// </summary>
        kPlate_SPUsedForCollisionCheck = 600,
        kPlate_SPUsedForNumbering,
        kPlate_SPDisplayRestriction,
        kPlate_SPExplicitQuantity,
        kPlate_MPUsedForCollisionCheck,
        kPlate_MPUsedForNumbering,
        kPlate_MPDisplayRestriction,
        kPlate_MPExplicitQuantity,
        kPlate_StructuralMember = 28,
        kPlate_Name = 700,
        /// <summary>
        /// Runs 717 to 720, ending with kPlate_PrelimnaryMark.
        /// </summary>
        kPlate_AssembyMark = 717,
        kPlate_SinglePartDrawingNo,
        kPlate_MainPartDrawingNo,
        kPlate_PrelimnaryMark,
        /// <summary>
        /// Runs 320 to 324, ending with kPlate_ApprovalStatus at 324.
        /// </summary>
        kPlate_Area = 320,
        kPlate_Shape,
        kPlate_Weight,
        kPlate_ExactWeight,
        kPlate_ApprovalStatus,
        kPlate_HolesUsedForNumbering = 235,
        /// <summary>
        /// Runs 620 to 622, placed between the 600-range flags and kBeam_IsCambered at 628.
        /// </summary>
        kFoldedPlaterelation_Angle = 620,
        kFoldedPlaterelation_Justification,
        kFoldedPlaterelation_Radius,
        /// <summary>
        /// Runs 51 to 57. kContourNotch_ZClip then jumps to 78 and kContourNotch_VertexInformation
        /// to 79, the same value as kBeamNotch_VertexInformation and
        /// kFeatContour_VertexInformation.
        /// </summary>
        kContourNotch_Length = 51,
        kContourNotch_Width,
        kContourNotch_Radius,
        kContourNotch_LengthIncrement,
        kContourNotch_RadIncrement,
        kContourNotch_Gap,
        kContourNotch_Offset,
        kContourNotch_ZClip = 78,
        kContourNotch_VertexInformation,
        kContourNotch_StraightCut = 69,
        kFeatContour_Length = 41,
        kFeatContour_Width,
        kFeatContour_Radius,
        kFeatContour_LengthIncrement,
        kFeatContour_RadIncrement,
        kFeatContour_Gap,
        kFeatContour_Offset,
        kFeatContour_VertexInformation = 79,
        kChamfer_Length = 31,
        kChamfer_Width,
        /// <summary>
        /// The explicit 33 equals what implicit numbering after kChamfer_Width at 32 would give.
        /// </summary>
        kChamfer_LengthIncrement = 33,
        kFillet_Radius = 21,
        kFillet_RadIncrement,
        kFillet_Type,
        kFillet_SecondDist,
        /// <summary>
        /// The counting, rectangle and arranger groups reuse 21 to 26 and 31 to 34 with matching
        /// suffixes, for example every Nx is 21 and every Wx is 31.
        /// </summary>
        kCircelScrew_NumberOfScrews = 21,
        kCircelScrew_Radius = 23,
        kCountAble_Nx = 21,
        kCountAble_Ny,
        kCountAble_Dx,
        kCountAble_Dy,
        kFinitRect_Wx = 31,
        kFinitRect_Wy,
        kFinitRect_Length,
        kFinitRect_Height,
        kInfinitRect_Wx = 31,
        kInfinitRect_Wy,
        kScrew_Holes = 90,
        kScrew_Diameter = 1,
        kScrew_Length,
        kScrew_BindingLength,
        kScrew_BindingLengthAddition,
        kScrew_HoleTolerance,
        kScrew_Norm,
        /// <summary>
        /// kScrew_Montageort becomes 9.
        /// </summary>
        kScrew_Garnitur = 8,
        kScrew_Montageort,
        kScrew_Material = 14,
        kScrew_Coating,
        kScrew_BoltInverted = 20,
        kScrew_Role = 100,
        kScrew_IgnoreMaxGap = 300,
        kScrew_Denotation = 10,
        kScrew_Note = 401,
        kScrew_ItemNumber = 402,
        kScrew_Assembly = 400,
        /// <summary>
        /// Screws set each value explicitly instead of relying on order, yet the results match the
        /// beam codes, for example Note 401 and ItemNumber 402.
        /// </summary>
        kScrew_SinglePartNumber = 16,
        kScrew_SinglePartPrefix = 80,
        /// <summary>
        /// The order here differs from beams: kScrew_DisplayRestriction is 601,
        /// kScrew_ExplicitQuantity 602 and kScrew_SPUsedForNumbering 603. 601 names the SP
        /// numbering flag in the beam group but display restriction here.
        /// </summary>
        kScrew_UsedForCollisionCheck = 600,
        kScrew_DisplayRestriction,
        kScrew_ExplicitQuantity,
        kScrew_SPUsedForNumbering,
        /// <summary>
        /// Runs 609 to 612. kSpecialPart_UseBlockNameAsDennotation ends at 608, just below.
        /// </summary>
        kScrew_ConnectedObjects = 609,
        kScrew_Type,
        kScrew_Weight,
        kScrew_Name,
        kScrew_HolesUsedForNumbering = 235,
        /// <summary>
        /// Thirteen per-connected-object hole members run 220 to 232.
        /// </summary>
        kScrew_HoleTypeForEachConnObject = 220,
        kScrew_HoleToleranceForEachConnObject,
        kScrew_HoleSlotOffsetForEachConnObject,
        kScrew_HoleSlotLengthForEachConnObject,
        kScrew_HoleSlotDirectionForEachConnObject,
        kScrew_HoleSunkDepthForEachConnObject,
        kScrew_HoleAlphaForEachConnObject,
        kScrew_HoleTappingForEachConnObject,
        kScrew_HoleBackTaperThreadForEachConnObject,
        kScrew_HoleRightHandedThreadForEachConnObject,
        kScrew_HoleHeadDiameterForEachConnObject,
        kScrew_HoleAngleForEachConnObject,
        kScrew_HoleUsedForNumberingForEachConnObject,
        /// <summary>
        /// Runs 60 to 65, overlapping kBeam_RefAxis at 60 and kBeam_Angle at 64.
        /// </summary>
        kBeamShortening_RefLength = 60,
        kBeamShortening_AngleY,
        kBeamShortening_AngleZ,
        kBeamShortening_CutStraight,
        kBeamShortening_CutOffset,
        kBeamShortening_CutOffsetRelative,
        /// <summary>
        /// kBeamShortening_CutOffsetType jumps to 970, so its value is not next to the other
        /// shortening members.
        /// </summary>
        kBeamShortening_CutOffsetType = 970,
        /// <summary>
        /// Runs 66 to 68. kPlateShortening_CutStraight then sets 69 explicitly, the same value
        /// implicit numbering would give.
        /// </summary>
        kPlateShortening_Distance = 66,
        kPlateShortening_Angle,
        kPlateShortening_CutOffset,
        kPlateShortening_CutStraight = 69,
        kPlateShortening_SuckDistance = 170,
        /// <summary>
        /// Runs 71 to 79, ending with kBeamNotch_VertexInformation.
        /// </summary>
        kBeamNotch_Length = 71,
        kBeamNotch_Width,
        kBeamNotch_Radius,
        kBeamNotch_LengthIncrement,
        kBeamNotch_RadIncrement,
        kBeamNotch_Gap,
        kBeamNotch_Offset,
        kBeamNotch_ZClip,
        kBeamNotch_VertexInformation,
        /// <summary>
        /// Runs 121 to 127, ending with kBeamEndNotch_NCSettings.
        /// </summary>
        kBeamEndNotch_X = 121,
        kBeamEndNotch_Depth,
        kBeamEndNotch_AngleX,
        kBeamEndNotch_AngleZ,
        kBeamEndNotch_AngleAxis,
        kBeamEndNotch_Radius,
        kBeamEndNotch_NCSettings,
        /// <summary>
        /// Runs 200 to 206. kWeldLevel1_SeamLength and kWeldLevel1_Closed later take 207 and 208,
        /// and kWeld_LowerSeamDirection takes 210.
        /// </summary>
        kWeld_AdditionalText = 200,
        kWeld_Thickness,
        kWeld_LowerDistance,
        kWeld_SeamType,
        kWeld_SeamExecuting,
        kWeld_SeamShape,
        kWeld_AssembleLocation,
        kWeld_LowerSeamDirection = 210,
        /// <summary>
        /// Runs 241 to 254, with kWeld_Prefix at 250 and kWeld_LowerThickness at 254.
        /// </summary>
        kWeld_Pitch = 241,
        kWeld_UpperText,
        kWeld_LowerText,
        kWeld_UpperRootOpening,
        kWeld_LowerRootOpening,
        kWeld_UpperEffectiveThroat,
        kWeld_LowerEffectiveThroat,
        kWeld_UpperPreparationDepth,
        kWeld_LowerPreparationDepth,
        kWeld_Prefix,
        kWeld_LowerSeamType,
        kWeld_LowerSeamExecuting,
        kWeld_LowerSeamShape,
        kWeld_LowerThickness,
        kWeldLevel1_SeamLength = 207,
        kWeldLevel1_Closed,
        kSpecialPart_Material = 14,
        kSpecialPart_Coating,
        kSpecialPart_SinglePartNumber,
        kSpecialPart_MainPartNumber,
        kSpecialPart_SinglePartPrefix = 80,
        kSpecialPart_MainPartPrefix,
        kSpecialPart_Denotation = 10,
        kSpecialPart_Assembly = 400,
        kSpecialPart_Note,
        kSpecialPart_ItemNumber,
        kSpecialPart_Role = 100,
        /// <summary>
        /// kSpecialPart_BlockName becomes 411 and kSpecialPart_Scale 412.
        /// </summary>
        kSpecialPart_Weight = 410,
        kSpecialPart_BlockName,
        kSpecialPart_Scale,
        kSpecialPart_SPUsedForCollisionCheck = 600,
        kSpecialPart_SPUsedForNumbering,
        kSpecialPart_SPDisplayRestriction,
        kSpecialPart_SPExplicitQuantity,
        kSpecialPart_MPUsedForCollisionCheck,
        kSpecialPart_MPUsedForNumbering,
        kSpecialPart_MPDisplayRestriction,
        kSpecialPart_MPExplicitQuantity,
        /// <summary>
        /// Follows kSpecialPart_MPExplicitQuantity at 607, so it becomes 608.
        /// </summary>
        kSpecialPart_UseBlockNameAsDennotation,
        kHole_Type = 91,
        kHole_Diameter = 1,
        /// <summary>
        /// Runs 500 to 504. kHole_Tapping skips 505 with an explicit 506.
        /// </summary>
        kHole_SlotDirection = 500,
        kHole_SlotLength,
        kHole_SunkDepth,
        kHole_HeadDiameter,
        kHole_Alpha_e,
        kHole_Tapping = 506,
        kHole_Arranger_Radius = 25,
        kHole_Arranger_NumElements,
        kHole_Arranger_Dx = 23,
        kHole_Arranger_Dy,
        kHole_Arranger_Nx = 21,
        kHole_Arranger_Ny,
        kHole_Arranger_Wx = 31,
        kHole_Arranger_Wy,
        kHole_Arranger_Length,
        kHole_Arranger_Width,
        kHole_UsedForNumbering = 95,
        kConnector_Standard = 6,
        kConnector_Material = 14,
        kConnector_Coating,
        kConnector_Role = 100,
        kConnector_Denotation = 10,
        kConnector_Note = 401,
        kConnector_ItemNumber = 402,
        kConnector_SinglePartNumber = 16,
        kConnector_SinglePartPrefix = 80,
        kConnector_Arranger_Radius = 25,
        kConnector_Arranger_NumElements,
        kConnector_Arranger_Dx = 23,
        kConnector_Arranger_Dy,
        kConnector_Arranger_Nx = 21,
        kConnector_Arranger_Ny,
        kConnector_Arranger_Wx = 31,
        kConnector_Arranger_Wy,
        kConnector_Arranger_Length,
        kConnector_Arranger_Width,
        kConnector_StudShear_Length = 2,
        kConnector_StudShear_Diameter = 1,
        /// <summary>
        /// kConnector_BoltLength becomes 456 and kConnector_Weight 457, just after
        /// kGrating_ExactWeight at 454.
        /// </summary>
        kConnector_BoltDiameter = 455,
        kConnector_BoltLength,
        kConnector_Weight,
        /// <summary>
        /// These three feature groups all restart at 1 and share values by position, for example
        /// each Type member is 2.
        /// </summary>
        kPlateFeatWeldFillet_Radius = 1,
        kPlateFeatWeldFillet_Type,
        kPlateFeatWeldFillet_YDist,
        kPlateFeatWeldFillet_StartOffset,
        kPlateFeatWeldFillet_EndOffset,
        kPlateFeatWeldFillet_Increment,
        kBeamFeatEdge_Radius = 1,
        kBeamFeatEdge_Type,
        kBeamFeatEdge_YDist,
        kBeamFeatEdge_StartOffset,
        kBeamFeatEdge_EndOffset,
        kBeamFeatEdge_Increment,
        kPlateFeatWeldBevel_X = 1,
        kPlateFeatWeldBevel_Y,
        /// <summary>
        /// kUserAttr1 to kUserAttr10 take 351 to 360. The grating block then continues from 361.
        /// </summary>
        kUserAttr1 = 351,
        kUserAttr2,
        kUserAttr3,
        kUserAttr4,
        kUserAttr5,
        kUserAttr6,
        kUserAttr7,
        kUserAttr8,
        kUserAttr9,
        kUserAttr10,
        /// <summary>
        /// The grating members run from 361 (kGrating_Class) through 379
        /// (kGrating_BarGratingCrossBarSpacing). Adding a member anywhere in this run pushes
        /// CrossBarSpacing onto 380, which kWeldPreparation_Angle sets explicitly.
        /// </summary>
        kGrating_Class,
        kGrating_Size,
        kGrating_UseStandardHatch,
        kGrating_CustomHatch,
        kGrating_Connector,
        kGrating_ConnectorName,
        kGrating_ConnectorQuantity,
        kGrating_TopSide,
        kGrating_Direction,
        kGrating_MaterialCoatingOption,
        kGrating_Length,
        kGrating_Width,
        kGrating_LengthIncrement,
        kGrating_BarGratingWidth,
        kGrating_BarGratingBearingBarSpacing,
        kGrating_BarGratingWidthExtensionLeft,
        kGrating_BarGratingWidthExtensionRight,
        kGrating_BarGratingCrossBar,
        kGrating_BarGratingCrossBarSpacing,
        /// <summary>
        /// Restarts at 384, so kGrating_BarGratingEDValue is 385 and 380 to 383 stay free for
        /// kWeldPreparation_.
        /// </summary>
        kGrating_BarGratingUseStandardED = 384,
        kGrating_BarGratingEDValue,
        kGrating_ExactWeight = 454,
        /// <summary>
        /// Fills 380 to 383 between the two grating runs.
        /// </summary>
        kWeldPreparation_Angle = 380,
        kWeldPreparation_BevelOppositeSide,
        kWeldPreparation_DistanceX,
        kWeldPreparation_DistanceY,
        /// <summary>
        /// Wall, isolated footing and slab groups follow the plate layout: size fields from 1,
        /// prefixes from 80, the assembly block from 400 and flags from 600.
        /// </summary>
        kWall_Thickness = 1,
        kWall_Portioning,
        kWall_Length,
        kWall_Width,
        kWall_Radius,
        kWall_Denotation = 10,
        kWall_Material = 14,
        kWall_SinglePartNumber = 16,
        kWall_MainPartNumber,
        kWall_SinglePartPrefix = 80,
        kWall_MainPartPrefix,
        kWall_TopZDirection = 18,
        kWall_Role = 100,
        kWall_Assembly = 400,
        kWall_Note,
        kWall_ItemNumber,
        kWall_SinglePartDetailStyle,
        kWall_MainPartDetailStyle,
        kWall_Type = 8,
        kWall_Offset = 9,
        kWall_SPUsedForCollisionCheck = 600,
        kWall_SPUsedForNumbering,
        kWall_SPDisplayRestriction,
        kWall_SPExplicitQuantity,
        kWall_MPUsedForCollisionCheck,
        kWall_MPUsedForNumbering,
        kWall_MPDisplayRestriction,
        kWall_MPExplicitQuantity,
        kWall_StructuralMember = 28,
        /// <summary>
        /// These values are set out of order: Portioning 2, Height 1, then Length 3, Width 4 and
        /// Radius 5.
        /// </summary>
        kFootingIsolated_Portioning = 2,
        kFootingIsolated_Height = 1,
        kFootingIsolated_Length = 3,
        kFootingIsolated_Width,
        kFootingIsolated_Radius,
        kFootingIsolated_Denotation = 10,
        kFootingIsolated_Material = 14,
        kFootingIsolated_SinglePartNumber = 16,
        kFootingIsolated_MainPartNumber,
        kFootingIsolated_SinglePartPrefix = 80,
        kFootingIsolated_MainPartPrefix,
        kFootingIsolated_TopZDirection = 18,
        kFootingIsolated_Role = 100,
        kFootingIsolated_Assembly = 400,
        kFootingIsolated_Note,
        kFootingIsolated_ItemNumber,
        kFootingIsolated_SinglePartDetailStyle,
        kFootingIsolated_MainPartDetailStyle,
        kFootingIsolated_Type = 8,
        kFootingIsolated_Offset,
        /// <summary>
        /// kFootingIsolated_Offset becomes 9 by implicit numbering and Rotation is set to 11, so 10
        /// stays with kFootingIsolated_Denotation.
        /// </summary>
        kFootingIsolated_Rotation = 11,
        kFootingIsolated_SPUsedForCollisionCheck = 600,
        kFootingIsolated_SPUsedForNumbering,
        kFootingIsolated_SPDisplayRestriction,
        kFootingIsolated_SPExplicitQuantity,
        kFootingIsolated_MPUsedForCollisionCheck,
        kFootingIsolated_MPUsedForNumbering,
        kFootingIsolated_MPDisplayRestriction,
        kFootingIsolated_MPExplicitQuantity,
        kFootingIsolated_StructuralMember = 28,
        kSlab_Thickness = 1,
        kSlab_Portioning,
        kSlab_Length,
        kSlab_Width,
        kSlab_Radius,
        kSlab_Denotation = 10,
        kSlab_Material = 14,
        kSlab_SinglePartNumber = 16,
        kSlab_MainPartNumber,
        kSlab_SinglePartPrefix = 80,
        kSlab_MainPartPrefix,
        kSlab_TopZDirection = 18,
        kSlab_Role = 100,
        kSlab_Assembly = 400,
        kSlab_Note,
        kSlab_ItemNumber,
        kSlab_SinglePartDetailStyle,
        kSlab_MainPartDetailStyle,
        kSlab_Type = 8,
        kSlab_Offset,
        kSlab_SPUsedForCollisionCheck = 600,
        kSlab_SPUsedForNumbering,
        kSlab_SPDisplayRestriction,
        kSlab_SPExplicitQuantity,
        kSlab_MPUsedForCollisionCheck,
        kSlab_MPUsedForNumbering,
        kSlab_MPDisplayRestriction,
        kSlab_MPExplicitQuantity,
        kSlab_StructuralMember = 28,
        /// <summary>
        /// Runs 510 to 534, ending with kGrid_GroupNumber. kGrid_Side1 and kGrid_Side2 are 527 and
        /// 532.
        /// </summary>
        kGrid_Length = 510,
        kGrid_Width,
        kGrid_Frame,
        kGrid_LabelType,
        kGrid_LabelStart,
        kGrid_LabelPrefix,
        kGrid_LabelSufix,
        kGrid_Radius,
        kGrid_SequenceIndex,
        kGrid_SequenceNumber,
        kGrid_SequenceDistance,
        kGrid_AxisIndex,
        kGrid_AxisName,
        kGrid_Side1MainAxisName,
        kGrid_Side1Prefix,
        kGrid_Side1Sufix,
        kGrid_Side1Dist,
        kGrid_Side1,
        kGrid_Side2MainAxisName,
        kGrid_Side2Prefix,
        kGrid_Side2Sufix,
        kGrid_Side2Dist,
        kGrid_Side2,
        kGrid_Name,
        kGrid_GroupNumber,
        /// <summary>
        /// Runs 800 to 806. These general camber members do not share values with the kBeam_ camber
        /// members at 628 to 634.
        /// </summary>
        kIsCambered = 800,
        kCamberDirection,
        kCamberStartOffset,
        kCamberEndOffset,
        kCamberHeight,
        kCamberAsymmetric,
        kCamberPosition,
        kAnchor_Length = 850,
        kAnchor_Orientation,
        kFitter_Priority = 901,
        kFitter_Location,
        kLevel = 950,
        kCompoundReprMode = 960,
        kCompoundName,
        /// <summary>
        /// kCoating becomes 646.
        /// </summary>
        kMaterial = 645,
        kCoating,
        /// <summary>
        /// Runs 707 to 712: kRole, kAssembly, kItemNumber, kNote, kDenotation, kSinglePartMark.
        /// </summary>
        kRole = 707,
        kAssembly,
        kItemNumber,
        kNote,
        kDenotation,
        kSinglePartMark,
        /// <summary>
        /// Runs 980 to 995, with kJoint_ApprovalStatus at 995.
        /// </summary>
        kApprovalStatus = 980,
        kApprovalCode,
        kApprovalComment,
        kLoadNumber,
        kCarrier,
        kShippedDate,
        kDeliveryDate,
        kGalvanizingConstructionClass,
        kGalvanizingDetailClass,
        kGalvanizingConfidence,
        kFabricationStation,
        kSupplier,
        kPONumber,
        kRequisitionNumber,
        kHeatNumber,
        kJoint_ApprovalStatus,
        /// <summary>
        /// Larger than every other member's value. The highest of the others is 995.
        /// </summary>
        kMaxAttribute = 1000,
    }

    /// <summary>
    /// Values run 1 to 4 with kUnknownRecipe last. As with eObjectsAttribute, default(eRecipeType)
    /// is 0, which no member names.
    /// </summary>
    public enum eRecipeType : int
    {
        kCutByPlane = 1,
        kCutByContour,
        kCutByHole,
        kUnknownRecipe
    }
}
