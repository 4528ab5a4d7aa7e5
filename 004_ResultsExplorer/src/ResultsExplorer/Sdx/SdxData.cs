/*
 * Holds the static tables that translate result kinds between integer EPhysical codes, the member
 * names of Revit ResultsBuilder linear and surface result types, display names, measures with unit
 * factors, and the groups that gather codes. Static field initializers build every table when
 * SdxData's statics are first used. A duplicate key in any initializer throws there, and the whole
 * type becomes unusable. The getters hand out those same mutable instances, so all callers share
 * one copy. The methods resolve a format version from a GUID, build result file names, and split
 * an envelope code into its base code and its side.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ResultsExplorer.Sdx
{
    /// <summary>
    /// Several initializers call ToString on Revit enum members, so the Revit API assembly must be
    /// loadable before any static field here is read. The const string and number values are
    /// different: they are inlined into callers at compile time, and reading them does not run
    /// those initializers.
    /// </summary>
    public static class SdxData
    {
        /// <summary>
        /// Exact length of one foot in metres. Multiplying feet by it gives metres, for example 10
        /// ft × 0.3048 = 3.048 m, and dividing by it goes back.
        /// </summary>
        public const double FeetToMeters = 0.3048;
        /// <summary>
        /// Holds the extension without its dot, because GetResultFileName puts the dot in its
        /// format string. A value written as ".xml" here would produce names ending in "..xml".
        /// </summary>
        public const string ExtensionXml = "xml";

        /// <summary>
        /// Tag strings grouped by role. Being public const, each value is copied into every
        /// assembly that uses it when that assembly compiles. A changed value therefore reaches
        /// another assembly only after that assembly is rebuilt.
        /// </summary>
        public static class Node
        {
            /// <summary>
            /// Table tags all carry the "s_" prefix except PointsTable, whose value is "pts". Code
            /// that picks tables out by that prefix would not see the points table.
            /// </summary>
            public const string Version = "ver";
            public const string ModelData = "s_model";
            public const string MainData = "s_data";
            public const string ElementsTable = "s_elem";
            public const string TreeTable = "s_tree";
            public const string PointsTable = "pts";
            public const string ResultTable = "s_res";
            public const string MergedTable = "s_merged";

            /// <summary>
            /// Tags for the parts of one element record: several distinct id tags, a local system
            /// made of an origin and three axis tags, and points with their three coordinate tags.
            /// The values are short and distinct from one another, which any lookup by exact text
            /// relies on.
            /// </summary>
            public const string Element = "el";
            public const string IdRobot = "idrsa";
            public const string IdCalc = "idc";
            public const string IdRelative = "idr";
            public const string Id = "id";
            public const string IdRevit = "idrst";
            public const string Lcs = "lcs";
            public const string LcsOrigin = "org";
            public const string LcsX = "ax";
            public const string LcsY = "ay";
            public const string LcsZ = "az";
            public const string Point = "pt";
            public const string IdPoint = "idp";
            public const string CoordX = "x";
            public const string CoordY = "y";
            public const string CoordZ = "z";
            public const string Vector = "vec";
            public const string IsVector = "isv";
            public const string IsEnvelope = "isenv";

            /// <summary>
            /// Tags describing a load case and its table. Coeff, ValueMin, ValueMax and Index are
            /// plain short strings, so a new tag must not reuse one of the values already taken in
            /// this class.
            /// </summary>
            public const string CaseTable = "s_case";
            public const string Case = "lc";
            public const string FileName = "fn";
            public const string Name = "name";
            public const string Unit = "unit";
            public const string Coeff = "cf";
            public const string ValueMin = "min";
            public const string ValueMax = "max";
            public const string Index = "idx";

            /// <summary>
            /// Result tags. Value is the single letter "v", so it must stay distinct from every
            /// other one-letter tag here ("x", "y", "z").
            /// </summary>
            public const string ResultsInfo = "resinf";
            public const string Result = "res";
            public const string QuantityType = "qnt";
            public const string Value = "v";
            public const string Extreme = "ex";

            /// <summary>
            /// Follows the "s_" naming of the other tables.
            /// </summary>
            public const string UnitsTable = "s_unit";
        }

        /// <summary>
        /// Side of an envelope code as decided by GetEnvelopeTypeFromPhysical. The values are
        /// implicit (0, 1, 2), and I_ENV_UNKNOWN is 0, the default of the type, so an unassigned
        /// field of this type reads as unknown.
        /// </summary>
        public enum EEnvelopeType
        {
            I_ENV_UNKNOWN,
            I_ENV_BOTTOM,
            I_ENV_TOP
        }

        /// <summary>
        /// Negative codes that lie outside the positive EPhysical range. Each system has a base
        /// code, and its axis codes are the base minus 1, 2 or 3. For example, the local Y
        /// direction is -300 - 2 = -302.
        /// </summary>
        public enum EFalsePhysical
        {
            I_FLS_NULL = 0,
            /// <summary>
            /// The span direction has a single code, with no per-axis members below it.
            /// </summary>
            I_FLS_SPAN_DIRECTION = -100,

            I_FLS_GLOBAL_SYSTEM = -200,
            /// <summary>
            /// Written relative to the base, so moving the base moves all three axis codes. With
            /// the base at -200, global X, Y and Z are -201, -202 and -203.
            /// </summary>
            I_FLS_GLOBAL_SYSTEM_DIR_X = I_FLS_GLOBAL_SYSTEM - 1,
            I_FLS_GLOBAL_SYSTEM_DIR_Y = I_FLS_GLOBAL_SYSTEM - 2,
            I_FLS_GLOBAL_SYSTEM_DIR_Z = I_FLS_GLOBAL_SYSTEM - 3,

            /// <summary>
            /// The local system repeats the same pattern 100 lower: -301, -302 and -303 for X, Y
            /// and Z.
            /// </summary>
            I_FLS_LOCAL_SYSTEM = -300,
            I_FLS_LOCAL_SYSTEM_DIR_X = I_FLS_LOCAL_SYSTEM - 1,
            I_FLS_LOCAL_SYSTEM_DIR_Y = I_FLS_LOCAL_SYSTEM - 2,
            I_FLS_LOCAL_SYSTEM_DIR_Z = I_FLS_LOCAL_SYSTEM - 3,
        }

        /// <summary>
        /// Codes are zero or negative. The odd negatives -1, -3 and -5 are the top side of a kind,
        /// and the next even value (-2, -4, -6) is the bottom side of the same kind.
        /// </summary>
        public enum EEnvelope
        {
            // the dialog's kind of a load case: a plain load case has no envelope, an envelope shows its top (max)
            LOADCASE = I_ENV_NULL,

            /// <summary>
            /// LOADCASE above names this same 0 before it is declared, which C# allows. The two
            /// names are one value, so a switch may list only one of them as a case label, and a
            /// dictionary may hold only one of them as a key.
            /// </summary>
            I_ENV_NULL = 0,

            /// <summary>
            /// A plain load case used as an envelope: top is -1, bottom is -2.
            /// </summary>
            I_ENV_SIMPLECASE_TOP = -1,
            I_ENV_SIMPLECASE_BOTTOM = -2,

            /// <summary>
            /// Ultimate-limit combinations take the next pair: top -3, bottom -4.
            /// </summary>
            I_ENV_COMBINATION_ULS_TOP = -3,
            I_ENV_COMBINATION_ULS_BOTTOM = -4,

            /// <summary>
            /// Serviceability combinations take the last pair: top -5, bottom -6.
            /// </summary>
            I_ENV_COMBINATION_SLS_TOP = -5,
            I_ENV_COMBINATION_SLS_BOTTOM = -6,

            /// <summary>
            /// Alias of -1. That is the envelope code closest to zero; every other envelope code is
            /// smaller, down to -6.
            /// </summary>
            MAXENV = I_ENV_SIMPLECASE_TOP,
        }

        /// <summary>
        /// Each result family takes three consecutive codes: the plain result at its base, the
        /// bottom envelope at base + 1 and the top at base + 2. Inserting a member inside a block
        /// shifts every implicit value after it, up to the next explicit "= n". The shift would
        /// change codes already written into file names by GetResultFileName.
        /// </summary>
        public enum EPhysical
        {
            /// <summary>
            /// Zero is also what GetResultFromIdEnvelope returns for any code that is not one of
            /// its listed bottom or top variants.
            /// </summary>
            I_NULL = 0,

            // Reactions

            I_EVT_REACTION_FX = 109,
            /// <summary>
            /// FX is 109, so this is 110 and FX_TOP is 111. FY resumes at 112, and the six reaction
            /// families fill 109 to 126.
            /// </summary>
            I_EVT_REACTION_FX_BOTTOM,
            I_EVT_REACTION_FX_TOP,

            I_EVT_REACTION_FY,
            I_EVT_REACTION_FY_BOTTOM,
            I_EVT_REACTION_FY_TOP,

            I_EVT_REACTION_FZ,
            I_EVT_REACTION_FZ_BOTTOM,
            I_EVT_REACTION_FZ_TOP,

            I_EVT_REACTION_MX,
            I_EVT_REACTION_MX_BOTTOM,
            I_EVT_REACTION_MX_TOP,

            I_EVT_REACTION_MY,
            I_EVT_REACTION_MY_BOTTOM,
            I_EVT_REACTION_MY_TOP,

            I_EVT_REACTION_MZ,
            I_EVT_REACTION_MZ_BOTTOM,
            I_EVT_REACTION_MZ_TOP,

            // Displacement nodes

            I_EVT_DISPLACEMENT_NODE_UX = 141,
            /// <summary>
            /// Node displacements restart at 141, which leaves 127 to 140 unused. The six families
            /// fill 141 to 158: UX 141, UY 144, UZ 147, RX 150, RY 153, RZ 156.
            /// </summary>
            I_EVT_DISPLACEMENT_NODE_UX_BOTTOM,
            I_EVT_DISPLACEMENT_NODE_UX_TOP,

            I_EVT_DISPLACEMENT_NODE_UY,
            I_EVT_DISPLACEMENT_NODE_UY_BOTTOM,
            I_EVT_DISPLACEMENT_NODE_UY_TOP,

            I_EVT_DISPLACEMENT_NODE_UZ,
            I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM,
            I_EVT_DISPLACEMENT_NODE_UZ_TOP,

            I_EVT_DISPLACEMENT_NODE_RX,
            I_EVT_DISPLACEMENT_NODE_RX_BOTTOM,
            I_EVT_DISPLACEMENT_NODE_RX_TOP,

            I_EVT_DISPLACEMENT_NODE_RY,
            I_EVT_DISPLACEMENT_NODE_RY_BOTTOM,
            I_EVT_DISPLACEMENT_NODE_RY_TOP,

            I_EVT_DISPLACEMENT_NODE_RZ,
            I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM,
            I_EVT_DISPLACEMENT_NODE_RZ_TOP,

            // Displacement bars

            I_EVT_DISPLACEMENT_BAR_UX = 161,
            /// <summary>
            /// Bar displacements fill 161 to 169 with three translation families (UX 161, UY 164,
            /// UZ 167). Bar rotations are a separate block at 190.
            /// </summary>
            I_EVT_DISPLACEMENT_BAR_UX_BOTTOM,
            I_EVT_DISPLACEMENT_BAR_UX_TOP,

            I_EVT_DISPLACEMENT_BAR_UY,
            I_EVT_DISPLACEMENT_BAR_UY_BOTTOM,
            I_EVT_DISPLACEMENT_BAR_UY_TOP,

            I_EVT_DISPLACEMENT_BAR_UZ,
            I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM,
            I_EVT_DISPLACEMENT_BAR_UZ_TOP,

            // Forces bars

            I_EVT_FORCE_BAR_FX = 170,
            /// <summary>
            /// Bar forces fill 170 to 187 (FX 170, FY 173, FZ 176, MX 179, MY 182, MZ 185). The
            /// block starts right after the bar displacements end at 169. A fourth displacement
            /// family added above would therefore take 170 and silently become an alias of FX.
            /// </summary>
            I_EVT_FORCE_BAR_FX_BOTTOM,
            I_EVT_FORCE_BAR_FX_TOP,

            I_EVT_FORCE_BAR_FY,
            I_EVT_FORCE_BAR_FY_BOTTOM,
            I_EVT_FORCE_BAR_FY_TOP,

            I_EVT_FORCE_BAR_FZ,
            I_EVT_FORCE_BAR_FZ_BOTTOM,
            I_EVT_FORCE_BAR_FZ_TOP,

            I_EVT_FORCE_BAR_MX,
            I_EVT_FORCE_BAR_MX_BOTTOM,
            I_EVT_FORCE_BAR_MX_TOP,

            I_EVT_FORCE_BAR_MY,
            I_EVT_FORCE_BAR_MY_BOTTOM,
            I_EVT_FORCE_BAR_MY_TOP,

            I_EVT_FORCE_BAR_MZ,
            I_EVT_FORCE_BAR_MZ_BOTTOM,
            I_EVT_FORCE_BAR_MZ_TOP,

            // Rotation bars

            I_EVT_ROTATION_BAR_RX = 190,
            /// <summary>
            /// Bar rotations fill 190 to 198 (RX 190, RY 193, RZ 196).
            /// </summary>
            I_EVT_ROTATION_BAR_RX_BOTTOM,
            I_EVT_ROTATION_BAR_RX_TOP,

            I_EVT_ROTATION_BAR_RY,
            I_EVT_ROTATION_BAR_RY_BOTTOM,
            I_EVT_ROTATION_BAR_RY_TOP,

            I_EVT_ROTATION_BAR_RZ,
            I_EVT_ROTATION_BAR_RZ_BOTTOM,
            I_EVT_ROTATION_BAR_RZ_TOP,

            // Nomin hidden
            I_BAR_REACTION_KY,
            /// <summary>
            /// KY takes 199 and KZ 200, continuing implicitly from the rotation block. They have no
            /// bottom or top variants, are in no list of Physical and have no PhysicalMeasure
            /// entry.
            /// </summary>
            I_BAR_REACTION_KZ,

            // Stress values bar

            I_EVT_STRESS_BAR_SMAX = 210,
            /// <summary>
            /// Stress families fill 210 to 236 in steps of three: SMAX 210, SMIN 213, SMAX_MY 216,
            /// SMAX_MZ 219, SMIN_MY 222, SMIN_MZ 225, SFX 228, SHEAR_Y 231, SHEAR_Z 234.
            /// </summary>
            I_EVT_STRESS_BAR_SMAX_BOTTOM,
            I_EVT_STRESS_BAR_SMAX_TOP,

            I_EVT_STRESS_BAR_SMIN,
            I_EVT_STRESS_BAR_SMIN_BOTTOM,
            I_EVT_STRESS_BAR_SMIN_TOP,

            I_EVT_STRESS_BAR_SMAX_MY,
            I_EVT_STRESS_BAR_SMAX_MY_BOTTOM,
            I_EVT_STRESS_BAR_SMAX_MY_TOP,

            I_EVT_STRESS_BAR_SMAX_MZ,
            I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM,
            I_EVT_STRESS_BAR_SMAX_MZ_TOP,

            I_EVT_STRESS_BAR_SMIN_MY,
            I_EVT_STRESS_BAR_SMIN_MY_BOTTOM,
            I_EVT_STRESS_BAR_SMIN_MY_TOP,

            I_EVT_STRESS_BAR_SMIN_MZ,
            I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM,
            I_EVT_STRESS_BAR_SMIN_MZ_TOP,

            I_EVT_STRESS_BAR_SFX,
            I_EVT_STRESS_BAR_SFX_BOTTOM,
            I_EVT_STRESS_BAR_SFX_TOP,

            I_EVT_STRESS_BAR_SHEAR_Y,
            I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM,
            I_EVT_STRESS_BAR_SHEAR_Y_TOP,

            I_EVT_STRESS_BAR_SHEAR_Z,
            I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM,
            I_EVT_STRESS_BAR_SHEAR_Z_TOP,

            // Surface result detailed
            I_FRT_DETAILED_NXX = 492,
            /// <summary>
            /// Membrane forces and moments fill 492 to 509: NXX 492, NYY 495, NXY 498, MXX 501, MYY
            /// 504, MXY 507. With NXX at 492, its bottom code is 493 and its top code 494.
            /// </summary>
            I_FRT_DETAILED_NXX_BOTTOM,
            I_FRT_DETAILED_NXX_TOP,

            I_FRT_DETAILED_NYY,
            I_FRT_DETAILED_NYY_BOTTOM,
            I_FRT_DETAILED_NYY_TOP,

            I_FRT_DETAILED_NXY,
            I_FRT_DETAILED_NXY_BOTTOM,
            I_FRT_DETAILED_NXY_TOP,

            I_FRT_DETAILED_MXX,
            I_FRT_DETAILED_MXX_BOTTOM,
            I_FRT_DETAILED_MXX_TOP,

            I_FRT_DETAILED_MYY,
            I_FRT_DETAILED_MYY_BOTTOM,
            I_FRT_DETAILED_MYY_TOP,

            I_FRT_DETAILED_MXY,
            I_FRT_DETAILED_MXY_BOTTOM,
            I_FRT_DETAILED_MXY_TOP,

            /// <summary>
            /// Pinned explicitly, which leaves 510 to 518 unused. QXX and QYY take 519 to 524, and
            /// SXX is pinned at 525, so these two blocks meet without a gap.
            /// </summary>
            I_FRT_DETAILED_QXX = 519,
            I_FRT_DETAILED_QXX_BOTTOM,
            I_FRT_DETAILED_QXX_TOP,

            I_FRT_DETAILED_QYY,
            I_FRT_DETAILED_QYY_BOTTOM,
            I_FRT_DETAILED_QYY_TOP,

            /// <summary>
            /// Surface stresses fill 525 to 539: SXX 525, SYY 528, SXY 531, TXX 534, TYY 537.
            /// </summary>
            I_FRT_DETAILED_SXX = 525,
            I_FRT_DETAILED_SXX_BOTTOM,
            I_FRT_DETAILED_SXX_TOP,

            I_FRT_DETAILED_SYY,
            I_FRT_DETAILED_SYY_BOTTOM,
            I_FRT_DETAILED_SYY_TOP,

            I_FRT_DETAILED_SXY,
            I_FRT_DETAILED_SXY_BOTTOM,
            I_FRT_DETAILED_SXY_TOP,

            I_FRT_DETAILED_TXX,
            I_FRT_DETAILED_TXX_BOTTOM,
            I_FRT_DETAILED_TXX_TOP,

            I_FRT_DETAILED_TYY,
            I_FRT_DETAILED_TYY_BOTTOM,
            I_FRT_DETAILED_TYY_TOP,

            // LTD
            I_LTD_LOAD_BAR_FZ = 902,
            /// <summary>
            /// Pinned at 1002. The next four members take 1003 (reduction factors), 1004 (reduction
            /// percentage), 1005 (point reactions) and 1006 (linear reactions). The two surface
            /// load codes are pinned separately at 1012 and 1015.
            /// </summary>
            I_LTD_POINT_LOAD_BAR_FZ = 1002,
            I_LTD_REDUCTION_FACTORS,
            I_LTD_REDUCTION_PERCENTAGE,
            I_LTD_REACTIONS_POINT,
            I_LTD_REACTIONS_LINEAR,

            I_LTD_LOAD_SURF_FZ = 1012,
            I_LTD_POINT_LOAD_SURF_FZ = 1015,

            // Derivatives
            I_FRT_PRINCIPAL_UGX = 1302,
            /// <summary>
            /// UGX, UGY and UGZ are each pinned (1302, 1303, 1304). They have no envelope variants,
            /// and they map only to a name and a measure.
            /// </summary>
            I_FRT_PRINCIPAL_UGY = 1303,
            I_FRT_PRINCIPAL_UGZ = 1304,

            // Displacement nodes
            I_FRT_DISPLACEMENT_NODE_UX = 1501,
            /// <summary>
            /// Surface node displacements fill 1501 to 1509 (UX 1501, UY 1504, UZ 1507). The soil
            /// reaction member after them continues implicitly at 1510.
            /// </summary>
            I_FRT_DISPLACEMENT_NODE_UX_BOTTOM,
            I_FRT_DISPLACEMENT_NODE_UX_TOP,

            I_FRT_DISPLACEMENT_NODE_UY,
            I_FRT_DISPLACEMENT_NODE_UY_BOTTOM,
            I_FRT_DISPLACEMENT_NODE_UY_TOP,

            I_FRT_DISPLACEMENT_NODE_UZ,
            I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM,
            I_FRT_DISPLACEMENT_NODE_UZ_TOP,

            // Nomin hidden
            I_FRT_DETAILED_SOIL_REACTION_KZ,

            // Area
            I_AREA_AX_TOP = 2001,
            /// <summary>
            /// AX_TOP is 2001, AY_TOP 2002, AX_BOTTOM 2003 and AY_BOTTOM 2004. Both tops come
            /// first, unlike the base, bottom, top order of the result families, and none of these
            /// four is handled by the two envelope methods.
            /// </summary>
            I_AREA_AY_TOP,
            I_AREA_AX_BOTTOM,
            I_AREA_AY_BOTTOM,

            // Reinforcement
            I_REINF_BAR_AS_BOTTOM = 3001,
            /// <summary>
            /// Bar reinforcement codes run 3001 to 3005 in the order bottom, top, left, right,
            /// transverse density.
            /// </summary>
            I_REINF_BAR_AS_TOP,
            I_REINF_BAR_AS_LEFT,
            I_REINF_BAR_AS_RIGHT,
            I_REINF_BAR_TRANS_DENSITY,

            // Deformation
            I_RES_DEFORMATION = 3500,
            /// <summary>
            /// An alias of 3500. As a dictionary key or a switch label it is the same value as
            /// I_RES_DEFORMATION, so only one of the two may appear in any one initializer or
            /// switch.
            /// </summary>
            I_RES_DEF = I_RES_DEFORMATION,

            // Others
            I_RES_OTHER_NODE = 4000,
            /// <summary>
            /// These codes sit on round thousands. PhysicalMeasure links each to an "other"
            /// measure, and Units holds factors only for the bar band (4000) and the surface band
            /// (5000).
            /// </summary>
            I_RES_OTHER_BAR = 5000,
            I_RES_OTHER_SURF = 6000,
            I_RES_OTHER_SCALAR = 7000
        }

        /// <summary>
        /// Values are implicit, 0 to 4, with NONE being 0 and so the default of the type.
        /// </summary>
        public enum EDisplaType
        {
            NONE,
            VECTOR,         // Display as vector
            DIAGRAM,        // Display as diagram
            MAP,            // Display as map
            DEFORMATION     // Display as deformation (Head <-> Col, Frame and Plate)
        }

        /// <summary>
        /// Values are implicit, 0 to 16, so inserting a member renumbers every group after it. Only
        /// eight groups are keys of Physical (reactions, bar, surface, deformation and the four LTD
        /// groups). Indexing Physical with any other group throws KeyNotFoundException.
        /// </summary>
        public enum EGroup
        {
            I_VG_NULL,

            I_VG_REACTIONS,
            I_VG_RESULT_BAR,
            I_VG_RESULT_SURFACE,
            I_VG_RESULT_REINFORCEMENT,
            I_VG_RESULT_DEFORMATION,
            I_VG_OTHER,

            I_VG_LTD_BAR,
            I_VG_LTD_SURF,
            I_VG_LTD_LIVE_LOAD_REDUCTION,
            I_VG_LTD_REACTIONS,

            // groups of the result tree that no header of this version fills
            I_VG_RESULT_FORCE,
            I_VG_RESULT_STRESS,
            I_VG_RESULT_STRAIN,
            I_VG_GLOBAL,
            I_VG_OGS_RESULTS,
            I_VG_LTD_RESULTS
        }

        /// <summary>
        /// Related measures differ by fixed offsets. Point force, moment and stress are 7, 8 and 9.
        /// Their per-length forms are 100 higher (107, 108, 109), and reaction force and moment are
        /// 1000 higher (1007, 1008).
        /// </summary>
        public enum EMeasure
        {
            I_UT_NULL = 0,

            /// <summary>
            /// MOMENT and STRESS take 8 and 9 implicitly. The "+ 100" and "+ 1000" offsets below
            /// line up with them only because of that.
            /// </summary>
            I_UT_FORCE = 7,
            I_UT_MOMENT,
            I_UT_STRESS,

            // second names (here and below) stand where the first name still prints: style names and tree labels show it
            I_UT_GRAPH_LENGTH = I_UT_DISPLACEMENT,
            /// <summary>
            /// Evaluates to 7 + 100 - 7 = 100, and ROTATION follows at 101. The alias above refers
            /// forward to this member, which C# allows.
            /// </summary>
            I_UT_DISPLACEMENT = I_UT_FORCE + 100 - 7,
            I_UT_ROTATION,

            /// <summary>
            /// 7 + 100 = 107. LINEAR_MOMENT and LINEAR_STRESS follow at 108 and 109.
            /// </summary>
            I_UT_LINEAR_FORCE = I_UT_FORCE + 100,
            I_UT_LINEAR_MOMENT,
            I_UT_LINEAR_STRESS,

            /// <summary>
            /// 1000 lies between the per-length band and the reaction band, and it has no entry in
            /// Units.
            /// </summary>
            I_UT_ALL = 1000,

            /// <summary>
            /// 7 + 1000 = 1007. After REACTION_MOMENT (1008), the three reinforcement measures
            /// continue implicitly at 1009, 1010 and 1011.
            /// </summary>
            I_UT_REACTION_FORCE = I_UT_FORCE + 1000,
            I_UT_REACTION_MOMENT,

            I_UT_REINF_AREA_BAR,
            I_UT_REINF_AREA_SURFACE,
            I_UT_REINF_TRANS_DENSITY,

            // LTD
            I_UT_LTD_LINEAR_BAR = 1500,
            /// <summary>
            /// The LTD measures run 1500 to 1507 in the written order, from linear bar up to
            /// concentrated reactions.
            /// </summary>
            I_UT_LTD_CONCENTRATED_BAR,
            I_UT_LTD_LINEAR_SURFACE,
            I_UT_LTD_CONCENTRATED_SURFACE,
            I_UT_LTD_REDUCTION_FACTOR,
            I_UT_LTD_REDUCTION_PERCENTAGE,
            I_UT_LTD_LINEAR_REACTIONS,
            I_UT_LTD_CONCENTRATED_REACTIONS,

            /// <summary>
            /// Bar displacement is 2000 and surface node displacement 3000. DEFORMATION is 3000 +
            /// 500 = 3500, inside the surface-node band.
            /// </summary>
            I_UT_BAR_DISPLACEMENT = 2 * 1000,
            I_UT_SURFACE_NODE_DISPLACEMENT = 3 * 1000,
            I_UT_DEFORMATION = I_UT_SURFACE_NODE_DISPLACEMENT + 500,

            /// <summary>
            /// The "other" bands are bar 4000, surface 5000, vector 6000 and scalar 7000. The
            /// aliases declared before their targets are legal forward references.
            /// </summary>
            I_UT_OTHER_BAR = 4 * 1000,
            // the result tree's names of the bands of "other" measures (bar, surf, strain, node)
            I_UT_OTHER_SURF = I_UT_OTHER_SURFACE,
            I_UT_OTHER_STRAIN = I_UT_OTHER_VECTOR,
            I_UT_OTHER_SURFACE = 5 * 1000,
            I_UT_OTHER_VECTOR = 6 * 1000,
            I_UT_OTHER_SCALAR = 7 * 1000,
            /// <summary>
            /// Same value as I_UT_OTHER_SCALAR. Enum aliases are a single value, so a table keyed
            /// by measure can hold only one entry for the pair.
            /// </summary>
            I_UT_OTHER_NODE = I_UT_OTHER_SCALAR
        }

        /// <summary>
        /// Known format identifiers, in order. GetVersion returns a position in this list, and
        /// GetCurrentGuid returns its last element. Appending a GUID makes it current and keeps the
        /// earlier version numbers, while inserting or reordering changes them. The list is a
        /// mutable static shared by all code in the assembly.
        /// </summary>
        internal static List<string> sdxGuid = new List<string> { "7D525CA8-E6EB-4241-ABE8-AC9BA67FB90C", "160848A3-DC4C-4AFB-8DE2-A930D5C12EF8"};

        /// <summary>
        /// Maps each group to its result codes, keeping the written order within each list. The bar
        /// group also carries bar reinforcement, the surface group carries the area codes, and the
        /// reactions group carries node displacements and rotations. I_BAR_REACTION_KY and KZ, the
        /// soil reaction, the derivative codes and the "other" codes are in no list, so a walk over
        /// these groups never yields them.
        /// </summary>
        private static Dictionary<EGroup, List<EPhysical>> physical = new Dictionary<EGroup, List<EPhysical>> 
        {
            {
                EGroup.I_VG_RESULT_BAR, new List<EPhysical>
                {
                    EPhysical.I_EVT_FORCE_BAR_FX, EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM, EPhysical.I_EVT_FORCE_BAR_FX_TOP,
                    EPhysical.I_EVT_FORCE_BAR_FY, EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM, EPhysical.I_EVT_FORCE_BAR_FY_TOP,
                    EPhysical.I_EVT_FORCE_BAR_FZ, EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM, EPhysical.I_EVT_FORCE_BAR_FZ_TOP,
                    EPhysical.I_EVT_FORCE_BAR_MX, EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM, EPhysical.I_EVT_FORCE_BAR_MX_TOP,
                    EPhysical.I_EVT_FORCE_BAR_MY, EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM, EPhysical.I_EVT_FORCE_BAR_MY_TOP,
                    EPhysical.I_EVT_FORCE_BAR_MZ, EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM, EPhysical.I_EVT_FORCE_BAR_MZ_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_BAR_UX, EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM, EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_BAR_UY, EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM, EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_BAR_UZ, EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM, EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP,
                    EPhysical.I_EVT_ROTATION_BAR_RX, EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM, EPhysical.I_EVT_ROTATION_BAR_RX_TOP,
                    EPhysical.I_EVT_ROTATION_BAR_RY, EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM, EPhysical.I_EVT_ROTATION_BAR_RY_TOP,
                    EPhysical.I_EVT_ROTATION_BAR_RZ, EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM, EPhysical.I_EVT_ROTATION_BAR_RZ_TOP,
                    EPhysical.I_EVT_STRESS_BAR_SMAX, EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM, EPhysical.I_EVT_STRESS_BAR_SMAX_TOP,
                    EPhysical.I_EVT_STRESS_BAR_SMIN, EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM, EPhysical.I_EVT_STRESS_BAR_SMIN_TOP,
                    EPhysical.I_EVT_STRESS_BAR_SMAX_MY, EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM, EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP,
                    EPhysical.I_EVT_STRESS_BAR_SMAX_MZ, EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM, EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP,
                    EPhysical.I_EVT_STRESS_BAR_SMIN_MY, EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM, EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP,
                    EPhysical.I_EVT_STRESS_BAR_SMIN_MZ, EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM, EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP,
                    EPhysical.I_EVT_STRESS_BAR_SFX, EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM, EPhysical.I_EVT_STRESS_BAR_SFX_TOP,
                    EPhysical.I_EVT_STRESS_BAR_SHEAR_Y, EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM, EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP,
                    EPhysical.I_EVT_STRESS_BAR_SHEAR_Z, EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM, EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP,
                    EPhysical.I_REINF_BAR_AS_BOTTOM, EPhysical.I_REINF_BAR_AS_TOP, EPhysical.I_REINF_BAR_AS_LEFT, EPhysical.I_REINF_BAR_AS_RIGHT,
                    EPhysical.I_REINF_BAR_TRANS_DENSITY
                }
            },
            {
                EGroup.I_VG_RESULT_SURFACE, new List<EPhysical>
                {
                    EPhysical.I_FRT_DETAILED_NXX, EPhysical.I_FRT_DETAILED_NXX_BOTTOM, EPhysical.I_FRT_DETAILED_NXX_TOP,
                    EPhysical.I_FRT_DETAILED_NYY, EPhysical.I_FRT_DETAILED_NYY_BOTTOM, EPhysical.I_FRT_DETAILED_NYY_TOP,
                    EPhysical.I_FRT_DETAILED_NXY, EPhysical.I_FRT_DETAILED_NXY_BOTTOM, EPhysical.I_FRT_DETAILED_NXY_TOP,
                    EPhysical.I_FRT_DETAILED_MXX, EPhysical.I_FRT_DETAILED_MXX_BOTTOM, EPhysical.I_FRT_DETAILED_MXX_TOP,
                    EPhysical.I_FRT_DETAILED_MYY, EPhysical.I_FRT_DETAILED_MYY_BOTTOM, EPhysical.I_FRT_DETAILED_MYY_TOP,
                    EPhysical.I_FRT_DETAILED_MXY, EPhysical.I_FRT_DETAILED_MXY_BOTTOM, EPhysical.I_FRT_DETAILED_MXY_TOP,
                    EPhysical.I_FRT_DETAILED_QXX, EPhysical.I_FRT_DETAILED_QXX_BOTTOM, EPhysical.I_FRT_DETAILED_QXX_TOP,
                    EPhysical.I_FRT_DETAILED_QYY, EPhysical.I_FRT_DETAILED_QYY_BOTTOM, EPhysical.I_FRT_DETAILED_QYY_TOP,
                    EPhysical.I_FRT_DISPLACEMENT_NODE_UX, EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM, EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP,
                    EPhysical.I_FRT_DISPLACEMENT_NODE_UY, EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM, EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP,
                    EPhysical.I_FRT_DISPLACEMENT_NODE_UZ, EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM, EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP,
                    EPhysical.I_FRT_DETAILED_SXX, EPhysical.I_FRT_DETAILED_SXX_BOTTOM, EPhysical.I_FRT_DETAILED_SXX_TOP,
                    EPhysical.I_FRT_DETAILED_SYY, EPhysical.I_FRT_DETAILED_SYY_BOTTOM, EPhysical.I_FRT_DETAILED_SYY_TOP,
                    EPhysical.I_FRT_DETAILED_SXY, EPhysical.I_FRT_DETAILED_SXY_BOTTOM, EPhysical.I_FRT_DETAILED_SXY_TOP,
                    EPhysical.I_FRT_DETAILED_TXX, EPhysical.I_FRT_DETAILED_TXX_BOTTOM, EPhysical.I_FRT_DETAILED_TXX_TOP,
                    EPhysical.I_FRT_DETAILED_TYY, EPhysical.I_FRT_DETAILED_TYY_BOTTOM, EPhysical.I_FRT_DETAILED_TYY_TOP,

                    EPhysical.I_AREA_AX_BOTTOM, EPhysical.I_AREA_AX_TOP,
                    EPhysical.I_AREA_AY_BOTTOM, EPhysical.I_AREA_AY_TOP
                }
            },
            {
                EGroup.I_VG_REACTIONS, new List<EPhysical>
                {
                    EPhysical.I_EVT_REACTION_FX, EPhysical.I_EVT_REACTION_FX_BOTTOM, EPhysical.I_EVT_REACTION_FX_TOP,
                    EPhysical.I_EVT_REACTION_FY, EPhysical.I_EVT_REACTION_FY_BOTTOM, EPhysical.I_EVT_REACTION_FY_TOP,
                    EPhysical.I_EVT_REACTION_FZ, EPhysical.I_EVT_REACTION_FZ_BOTTOM, EPhysical.I_EVT_REACTION_FZ_TOP,
                    EPhysical.I_EVT_REACTION_MX, EPhysical.I_EVT_REACTION_MX_BOTTOM, EPhysical.I_EVT_REACTION_MX_TOP,
                    EPhysical.I_EVT_REACTION_MY, EPhysical.I_EVT_REACTION_MY_BOTTOM, EPhysical.I_EVT_REACTION_MY_TOP,
                    EPhysical.I_EVT_REACTION_MZ, EPhysical.I_EVT_REACTION_MZ_BOTTOM, EPhysical.I_EVT_REACTION_MZ_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_NODE_UX, EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM, EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_NODE_UY, EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM, EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_NODE_UZ, EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM, EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP,

                    EPhysical.I_EVT_DISPLACEMENT_NODE_RX, EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM, EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_NODE_RY, EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM, EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_NODE_RZ, EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM, EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP
                }
            },
            {
                EGroup.I_VG_RESULT_DEFORMATION, new List<EPhysical>
                {
                    EPhysical.I_RES_DEFORMATION
                }
            },
            {
                EGroup.I_VG_LTD_BAR, new List<EPhysical>
                {
                    EPhysical.I_LTD_LOAD_BAR_FZ,
                    EPhysical.I_LTD_POINT_LOAD_BAR_FZ
                }
            },
            {
                EGroup.I_VG_LTD_SURF, new List<EPhysical>
                {
                    EPhysical.I_LTD_LOAD_SURF_FZ,
                    EPhysical.I_LTD_POINT_LOAD_SURF_FZ
                }
            },
            {
                EGroup.I_VG_LTD_LIVE_LOAD_REDUCTION, new List<EPhysical>
                {
                    EPhysical.I_LTD_REDUCTION_FACTORS,
                    EPhysical.I_LTD_REDUCTION_PERCENTAGE
                }
            },
            {
                EGroup.I_VG_LTD_REACTIONS, new List<EPhysical>
                {
                    EPhysical.I_LTD_REACTIONS_POINT,
                    EPhysical.I_LTD_REACTIONS_LINEAR
                }
            }
        };

        /// <summary>
        /// Keyed by the member names that ToString gives for Revit's LinearResultType, plus one
        /// literal key, "ReductionPercentage", which equals the display name of
        /// I_LTD_REDUCTION_PERCENTAGE. Lookups use the default case-sensitive string comparison.
        /// Every value is a base code, never a bottom or top variant. For example, the name "SMAX"
        /// gives I_EVT_STRESS_BAR_SMAX, 210.
        /// </summary>
        private static Dictionary<string, EPhysical> resultBarToPhysical = new Dictionary<string, EPhysical>
        {
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.MX.ToString(), EPhysical.I_EVT_FORCE_BAR_FX },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.MY.ToString(), EPhysical.I_EVT_FORCE_BAR_FY },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.MZ.ToString(), EPhysical.I_EVT_FORCE_BAR_FZ },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FX.ToString(), EPhysical.I_EVT_FORCE_BAR_MX },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FY.ToString(), EPhysical.I_EVT_FORCE_BAR_MY },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FZ.ToString(), EPhysical.I_EVT_FORCE_BAR_MZ },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DX.ToString(), EPhysical.I_EVT_DISPLACEMENT_BAR_UX },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DY.ToString(), EPhysical.I_EVT_DISPLACEMENT_BAR_UY },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DZ.ToString(), EPhysical.I_EVT_DISPLACEMENT_BAR_UZ },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SX.ToString(), EPhysical.I_EVT_ROTATION_BAR_RX },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SY.ToString(), EPhysical.I_EVT_ROTATION_BAR_RY },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SZ.ToString(), EPhysical.I_EVT_ROTATION_BAR_RZ },

            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RXT.ToString(), EPhysical.I_REINF_BAR_AS_TOP },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RXB.ToString(), EPhysical.I_REINF_BAR_AS_BOTTOM },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RYL.ToString(), EPhysical.I_REINF_BAR_AS_LEFT },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RYR.ToString(), EPhysical.I_REINF_BAR_AS_RIGHT },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DR.ToString(), EPhysical.I_REINF_BAR_TRANS_DENSITY },

            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.ZY.ToString(), EPhysical.I_BAR_REACTION_KY },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.ZZ.ToString(), EPhysical.I_BAR_REACTION_KZ },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMAX.ToString(), EPhysical.I_EVT_STRESS_BAR_SMAX },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMIN.ToString(), EPhysical.I_EVT_STRESS_BAR_SMIN },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMAXMY.ToString(), EPhysical.I_EVT_STRESS_BAR_SMAX_MY },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMAXMZ.ToString(), EPhysical.I_EVT_STRESS_BAR_SMAX_MZ },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMINMY.ToString(), EPhysical.I_EVT_STRESS_BAR_SMIN_MY },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMINMZ.ToString(), EPhysical.I_EVT_STRESS_BAR_SMIN_MZ },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SFX.ToString(), EPhysical.I_EVT_STRESS_BAR_SFX },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.TAUY.ToString(), EPhysical.I_EVT_STRESS_BAR_SHEAR_Y },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.TAUZ.ToString(), EPhysical.I_EVT_STRESS_BAR_SHEAR_Z },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RZXT.ToString(), EPhysical.I_EVT_REACTION_FX },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RZYT.ToString(), EPhysical.I_EVT_REACTION_FY },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RZZT.ToString(), EPhysical.I_EVT_REACTION_FZ },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.ZXT.ToString(), EPhysical.I_EVT_REACTION_MX },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.ZYT.ToString(), EPhysical.I_EVT_REACTION_MY },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.ZZT.ToString(), EPhysical.I_EVT_REACTION_MZ },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDREACTIONSLINEAR.ToString(), EPhysical.I_LTD_REACTIONS_LINEAR },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDLOADBAR.ToString(), EPhysical.I_LTD_LOAD_BAR_FZ },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDLOADPOINTBAR.ToString(), EPhysical.I_LTD_POINT_LOAD_BAR_FZ },
            { Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDREDUCTIONFACTORS.ToString(), EPhysical.I_LTD_REDUCTION_FACTORS },
            { "ReductionPercentage", EPhysical.I_LTD_REDUCTION_PERCENTAGE }
        };

        /// <summary>
        /// Built the same way from SurfaceResultType names. The reaction names (RZXT to ZZT) map to
        /// the same I_EVT_REACTION codes as in the bar table, so results from bars and surfaces
        /// meet at one code. For example, "UZ" gives I_FRT_DISPLACEMENT_NODE_UZ, 1507.
        /// </summary>
        private static Dictionary<string, EPhysical> resultSurfaceToPhysical = new Dictionary<string, EPhysical>
        {
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.NXX.ToString(), EPhysical.I_FRT_DETAILED_NXX },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.NYY.ToString(), EPhysical.I_FRT_DETAILED_NYY },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.NXY.ToString(), EPhysical.I_FRT_DETAILED_NXY },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.QXX.ToString(), EPhysical.I_FRT_DETAILED_QXX },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.QYY.ToString(), EPhysical.I_FRT_DETAILED_QYY },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.MXX.ToString(), EPhysical.I_FRT_DETAILED_MXX },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.MYY.ToString(), EPhysical.I_FRT_DETAILED_MYY },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.MXY.ToString(), EPhysical.I_FRT_DETAILED_MXY },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.UX.ToString(), EPhysical.I_FRT_DISPLACEMENT_NODE_UX },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.UY.ToString(), EPhysical.I_FRT_DISPLACEMENT_NODE_UY },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.UZ.ToString(), EPhysical.I_FRT_DISPLACEMENT_NODE_UZ },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RX.ToString(), EPhysical.I_EVT_DISPLACEMENT_NODE_RX },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RY.ToString(), EPhysical.I_EVT_DISPLACEMENT_NODE_RY },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RZ.ToString(), EPhysical.I_EVT_DISPLACEMENT_NODE_RZ },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.AXT.ToString(), EPhysical.I_AREA_AX_TOP },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.AXB.ToString(), EPhysical.I_AREA_AX_BOTTOM },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.AYT.ToString(), EPhysical.I_AREA_AY_TOP },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.AYB.ToString(), EPhysical.I_AREA_AY_BOTTOM },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SXX.ToString(), EPhysical.I_FRT_DETAILED_SXX },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SYY.ToString(), EPhysical.I_FRT_DETAILED_SYY },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SXY.ToString(), EPhysical.I_FRT_DETAILED_SXY },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.TXX.ToString(), EPhysical.I_FRT_DETAILED_TXX },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.TYY.ToString(), EPhysical.I_FRT_DETAILED_TYY },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.ZZ.ToString(), EPhysical.I_FRT_DETAILED_SOIL_REACTION_KZ },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RZXT.ToString(), EPhysical.I_EVT_REACTION_FX },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RZYT.ToString(), EPhysical.I_EVT_REACTION_FY },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RZZT.ToString(), EPhysical.I_EVT_REACTION_FZ },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.ZXT.ToString(), EPhysical.I_EVT_REACTION_MX },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.ZYT.ToString(), EPhysical.I_EVT_REACTION_MY },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.ZZT.ToString(), EPhysical.I_EVT_REACTION_MZ },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.LTD_LOADSURF.ToString(), EPhysical.I_LTD_LOAD_SURF_FZ },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.LTD_LOADPOINTSURF.ToString(), EPhysical.I_LTD_POINT_LOAD_SURF_FZ },
            { Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.LTD_REACTIONLINEAR.ToString(), EPhysical.I_LTD_REACTIONS_LINEAR }
        };

        /// <summary>
        /// Runs from code to Revit type. Keys are base codes only, so a bottom or top code must
        /// first pass through GetResultFromIdEnvelope. Values need not be unique. Both reduction
        /// codes (1003 and 1004) give LTDREDUCTIONFACTORS, and going back through
        /// ResultBarToPhysical with that name yields 1003 only.
        /// </summary>
        private static Dictionary<EPhysical, Autodesk.Revit.DB.ResultsBuilder.LinearResultType> physicalToLinearResults =
            new Dictionary<EPhysical, Autodesk.Revit.DB.ResultsBuilder.LinearResultType>
        {
            { EPhysical.I_EVT_FORCE_BAR_FX, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.MX},
            { EPhysical.I_EVT_FORCE_BAR_FY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.MY },
            { EPhysical.I_EVT_FORCE_BAR_FZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.MZ },
            { EPhysical.I_EVT_FORCE_BAR_MX, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FX },
            { EPhysical.I_EVT_FORCE_BAR_MY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FY },
            { EPhysical.I_EVT_FORCE_BAR_MZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FZ },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DX },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DY },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DZ },
            { EPhysical.I_EVT_ROTATION_BAR_RX, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SX },
            { EPhysical.I_EVT_ROTATION_BAR_RY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SY },
            { EPhysical.I_EVT_ROTATION_BAR_RZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SZ },
            { EPhysical.I_REINF_BAR_AS_TOP, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RXT },
            { EPhysical.I_REINF_BAR_AS_BOTTOM, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RXB },
            { EPhysical.I_REINF_BAR_AS_LEFT, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RYL },
            { EPhysical.I_REINF_BAR_AS_RIGHT, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RYR },
            { EPhysical.I_REINF_BAR_TRANS_DENSITY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DR },
            { EPhysical.I_BAR_REACTION_KY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.ZY },
            { EPhysical.I_BAR_REACTION_KZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.ZZ },
            { EPhysical.I_EVT_STRESS_BAR_SMAX, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMAX },
            { EPhysical.I_EVT_STRESS_BAR_SMIN, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMIN },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMAXMY },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMAXMZ },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMINMY },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMINMZ },
            { EPhysical.I_EVT_STRESS_BAR_SFX, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SFX },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.TAUY },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.TAUZ },
            { EPhysical.I_EVT_REACTION_FX, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RZXT },
            { EPhysical.I_EVT_REACTION_FY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RZYT },
            { EPhysical.I_EVT_REACTION_FZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.RZZT },
            { EPhysical.I_EVT_REACTION_MX, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.ZXT },
            { EPhysical.I_EVT_REACTION_MY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.ZYT },
            { EPhysical.I_EVT_REACTION_MZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.ZZT },
            { EPhysical.I_LTD_REACTIONS_LINEAR, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDREACTIONSLINEAR },
            { EPhysical.I_LTD_LOAD_BAR_FZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDLOADBAR },
            { EPhysical.I_LTD_POINT_LOAD_BAR_FZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDLOADPOINTBAR },
            { EPhysical.I_LTD_REDUCTION_FACTORS, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDREDUCTIONFACTORS },
            { EPhysical.I_LTD_REDUCTION_PERCENTAGE, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDREDUCTIONFACTORS }
        };
        /// <summary>
        /// Keys are base codes only, as in the linear table. RZZT is the value for both
        /// I_EVT_REACTION_FZ (115) and I_LTD_REACTIONS_POINT (1005). ResultSurfaceToPhysical turns
        /// the name "RZZT" back into 115 alone.
        /// </summary>
        private static Dictionary<EPhysical, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType> physicalToSurfaceResults =
            new Dictionary<EPhysical, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType>
        {
            { EPhysical.I_FRT_DETAILED_NXX, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.NXX },
            { EPhysical.I_FRT_DETAILED_NYY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.NYY },
            { EPhysical.I_FRT_DETAILED_NXY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.NXY },
            { EPhysical.I_FRT_DETAILED_QXX, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.QXX },
            { EPhysical.I_FRT_DETAILED_QYY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.QYY },
            { EPhysical.I_FRT_DETAILED_MXX, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.MXX },
            { EPhysical.I_FRT_DETAILED_MYY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.MYY },
            { EPhysical.I_FRT_DETAILED_MXY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.MXY },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.UX },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.UY },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.UZ },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RX },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RY },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RZ },
            { EPhysical.I_FRT_DETAILED_SXX, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SXX },
            { EPhysical.I_FRT_DETAILED_SYY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SYY },
            { EPhysical.I_FRT_DETAILED_SXY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SXY },
            { EPhysical.I_FRT_DETAILED_TXX, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.TXX },
            { EPhysical.I_FRT_DETAILED_TYY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.TYY },
            { EPhysical.I_AREA_AX_TOP, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.AXT },
            { EPhysical.I_AREA_AX_BOTTOM, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.AXB },
            { EPhysical.I_AREA_AY_TOP, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.AYT },
            { EPhysical.I_AREA_AY_BOTTOM, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.AYB },
            { EPhysical.I_FRT_DETAILED_SOIL_REACTION_KZ, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.ZZ },
            { EPhysical.I_EVT_REACTION_FX, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RZXT },
            { EPhysical.I_EVT_REACTION_FY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RZYT },
            { EPhysical.I_EVT_REACTION_FZ, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RZZT },
            { EPhysical.I_EVT_REACTION_MX, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.ZXT },
            { EPhysical.I_EVT_REACTION_MY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.ZYT },
            { EPhysical.I_EVT_REACTION_MZ, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.ZZT },

            { EPhysical.I_LTD_REACTIONS_POINT, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.RZZT },

            { EPhysical.I_LTD_LOAD_SURF_FZ, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.LTD_LOADSURF },
            { EPhysical.I_LTD_POINT_LOAD_SURF_FZ, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.LTD_LOADPOINTSURF },
            { EPhysical.I_LTD_REACTIONS_LINEAR, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.LTD_REACTIONLINEAR }
        };

        /// <summary>
        /// Keyed by the int value of an EMeasure, so a lookup needs a cast, for example
        /// Units[(int)EMeasure.I_UT_FORCE], and aliases share one entry. Each factor is how many of
        /// that unit make one of the unit whose factor is 1: metres, radians, MPa, N, N-m or N/m.
        /// For example, 0.012 m × 1000 = 12 mm, and 250 MPa × 145.03773801 ≈ 36259 psi. Keys such
        /// as "°" and "N/m²" use non-ASCII characters and match only exactly.
        /// </summary>
        private static Dictionary<int, Dictionary<string, double>> units = new Dictionary<int, Dictionary<string, double>>
        {
            {(int)EMeasure.I_UT_DEFORMATION, new Dictionary<string, double> { { "m", 1.0 }, { "dm", 10.0 }, { "cm", 100.0 }, { "mm", 1000.0 }, { "ft", 3.280839895 }, { "in", 39.37007874 } } },
            {(int)EMeasure.I_UT_DISPLACEMENT, new Dictionary<string, double> { { "m", 1.0 }, { "dm", 10.0 }, { "cm", 100.0 }, { "mm", 1000.0 }, { "ft", 3.280839895 }, { "in", 39.37007874 } } },
            {(int)EMeasure.I_UT_BAR_DISPLACEMENT, new Dictionary<string, double> { { "m", 1.0 }, { "dm", 10.0 }, { "cm", 100.0 }, { "mm", 1000.0 }, { "ft", 3.280839895 }, { "in", 39.37007874 } } },
            {(int)EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT, new Dictionary<string, double> { { "m", 1.0 }, { "dm", 10.0 }, { "cm", 100.0 }, { "mm", 1000.0 }, { "ft", 3.280839895 }, { "in", 39.37007874 } } },
            {(int)EMeasure.I_UT_ROTATION, new Dictionary<string, double> { {"rad", 1.0 }, { "°", 57.295779513 }, { "grad", 63.661977237 } } },
            {(int)EMeasure.I_UT_STRESS, new Dictionary<string, double> { { "Pa", 1000000 }, { "kPa", 1000 }, { "MPa", 1 }, { "psi", 145.03773801 }, { "bar", 10 }, { "N/m²", 1000000 }, { "daN/m²", 100000}, { "kN/m²", 1000}, { "MN/m²", 1}, { "kN/cm²", 0.09999999999999999}, {"N/mm²",1 } , { "kN/mm²", 0.001 }, { "ksf", 20.885434273}, { "kgf/m²", 101971.6213 }, { "Tf/m²", 101.97162130000001 }, { "psf", 20885.434273 }, { "ksi", 0.14503773801 } } },
            {(int)EMeasure.I_UT_REACTION_FORCE, new Dictionary<string, double> { { "N", 1 }, { "daN", 0.1 }, { "kN", 0.001 }, { "MN", 0.000001 }, { "kip", 0.00022480894387 }, { "kgf", 0.1019716213 }, { "Tf", 0.0001019716213 }, { "lb", 0.22480894387 } } },
            {(int)EMeasure.I_UT_REACTION_MOMENT, new Dictionary<string, double> { { "N-m", 1 }, { "daN-m", 0.1 }, { "kN-m", 0.001 }, { "MN-m", 0.000001 }, {"kip-ft", 0.0007375621518015117 }, { "kgf-m", 0.1019716213 }, { "Tf-m", 0.0001019716213 }, {"lb-ft", 0.7375621518015117} } },
            {(int)EMeasure.I_UT_FORCE, new Dictionary<string, double> { { "N", 1 }, { "daN", 0.1 }, { "kN", 0.001 }, { "MN", 0.000001 }, { "kip", 0.00022480894387 }, { "kgf", 0.1019716213 }, { "Tf", 0.0001019716213 }, { "lb", 0.22480894387 } } },
            {(int)EMeasure.I_UT_MOMENT, new Dictionary<string, double> { { "N-m", 1 }, { "daN-m", 0.1 }, { "kN-m", 0.001 }, { "MN-m", 0.000001 }, {"kip-ft", 0.0007375621518015117 }, { "kgf-m", 0.1019716213 }, { "Tf-m", 0.0001019716213 }, {"lb-ft", 0.7375621518015117} } },
            {(int)EMeasure.I_UT_LINEAR_FORCE, new Dictionary<string, double> { { "N/m", 1 }, { "daN/m", 0.1 }, { "kN/m", 0.001 }, { "MN/m", 0.000001 }, {"kip/ft", 6.852176609185009E-05 }, {"kgf/m" , 0.1019716213}, {"Tf/m", 0.0001019716213 }, { "lb/ft", 0.06852176609185008 }, { "kip/in", 5.710147174320841E-06 } } },
            {(int)EMeasure.I_UT_LTD_LINEAR_BAR, new Dictionary<string, double> { { "N/m", 1 }, { "daN/m", 0.1 }, { "kN/m", 0.001 }, { "MN/m", 0.000001 }, {"kip/ft", 6.852176609185009E-05 }, {"kgf/m" , 0.1019716213}, {"Tf/m", 0.0001019716213 }, { "lb/ft", 0.06852176609185008 }, { "kip/in", 5.710147174320841E-06 } } },
            {(int)EMeasure.I_UT_LTD_CONCENTRATED_BAR, new Dictionary<string, double> { { "N", 1 }, { "daN", 0.1 }, { "kN", 0.001 }, { "MN", 0.000001 }, { "kip", 0.00022480894387 }, { "kgf", 0.1019716213 }, { "Tf", 0.0001019716213 }, { "lb", 0.22480894387 } } },
            {(int)EMeasure.I_UT_LTD_LINEAR_SURFACE, new Dictionary<string, double> { { "N/m", 1 }, { "daN/m", 0.1 }, { "kN/m", 0.001 }, { "MN/m", 0.000001 }, {"kip/ft", 6.852176609185009E-05 }, {"kgf/m" , 0.1019716213}, {"Tf/m", 0.0001019716213 }, { "lb/ft", 0.06852176609185008 }, { "kip/in", 5.710147174320841E-06 } } },
            {(int)EMeasure.I_UT_LTD_CONCENTRATED_SURFACE, new Dictionary<string, double> { { "N", 1 }, { "daN", 0.1 }, { "kN", 0.001 }, { "MN", 0.000001 }, { "kip", 0.00022480894387 }, { "kgf", 0.1019716213 }, { "Tf", 0.0001019716213 }, { "lb", 0.22480894387 } } },
            {(int)EMeasure.I_UT_LTD_REDUCTION_FACTOR, new Dictionary<string, double> { { "-", 1 } } },
            {(int)EMeasure.I_UT_LTD_REDUCTION_PERCENTAGE, new Dictionary<string, double> { { "%", 1 } } },
            {(int)EMeasure.I_UT_LTD_CONCENTRATED_REACTIONS, new Dictionary<string, double> { { "N", 1 }, { "daN", 0.1 }, { "kN", 0.001 }, { "MN", 0.000001 }, { "kip", 0.00022480894387 }, { "kgf", 0.1019716213 }, { "Tf", 0.0001019716213 }, { "lb", 0.22480894387 } } },
            {(int)EMeasure.I_UT_LTD_LINEAR_REACTIONS, new Dictionary<string, double> { { "N/m", 1 }, { "daN/m", 0.1 }, { "kN/m", 0.001 }, { "MN/m", 0.000001 }, {"kip/ft", 6.852176609185009E-05 }, {"kgf/m" , 0.1019716213}, {"Tf/m", 0.0001019716213 }, { "lb/ft", 0.06852176609185008 }, { "kip/in", 5.710147174320841E-06 } } },
            {(int)EMeasure.I_UT_LINEAR_MOMENT, new Dictionary<string, double> { { "N-m/m", 1 }, { "daN-m/m", 0.1 }, { "kN-m/m", 0.001 }, { "MN-m/m", 0.000001 }, {"kip-ft/ft", 0.00022480894387 }, { "kgf-m/m", 0.1019716213 }, { "Tf-m/m", 0.0001019716213 }, {"lb-ft/ft", 0.22480894387 } } },
            {(int)EMeasure.I_UT_LINEAR_STRESS, new Dictionary<string, double> { { "Pa", 1000000 }, { "kPa", 1000 }, { "MPa", 1 }, { "psi", 145.03773801 }, { "bar", 10 }, { "N/m²", 1000000 }, { "daN/m²", 100000}, { "kN/m²", 1000}, { "MN/m²", 1}, { "kN/cm²", 0.09999999999999999}, {"N/mm²",1 } , { "kN/mm²", 0.001 }, { "ksf", 20.885434273}, { "kgf/m²", 101971.6213 }, { "Tf/m²", 101.97162130000001 }, { "psf", 20885.434273 }, { "ksi", 0.14503773801 } } },
            {(int)EMeasure.I_UT_REINF_AREA_BAR, new Dictionary<string, double> { { "SF", 10.7639104167 }, { "in²", 1550.0031000062 }, { "cm²", 10000 }, { "mm²", 1000000 } } },
            {(int)EMeasure.I_UT_REINF_AREA_SURFACE, new Dictionary<string, double> { { "ft²/ft", 3.280839895013123 }, { "in²/ft", 472.44094488188983 }, { "mm²/m", 1000000 },{ "cm²/m", 10000 }, { "m²/m", 1 } }  },
            {(int)EMeasure.I_UT_REINF_TRANS_DENSITY, new Dictionary<string, double> { { "ft²/ft", 3.280839895013123 }, { "in²/ft", 472.44094488188983 }, { "mm²/m", 1000000 }, { "cm²/m", 10000 }, { "m²/m", 1 } } },
            {(int)EMeasure.I_UT_OTHER_BAR, new Dictionary<string, double> { { "m", 1 }, { "dm", 10 }, { "cm", 100 }, { "mm", 1000 }, { "ft", 3.280839895 }, { "in", 39.37007874 } } },
            {(int)EMeasure.I_UT_OTHER_SURFACE, new Dictionary<string, double> { { "N/m", 1 }, { "daN/m", 0.1 }, { "kN/m", 0.001 }, { "MN/m", 0.000001 }, {"kip/ft", 6.852176609185009E-05 }, {"kgf/m" , 0.1019716213}, {"Tf/m", 0.0001019716213 }, { "lb/ft", 0.06852176609185008 }, { "kip/in", 5.710147174320841E-06 } } },
        };
 
        /// <summary>
        /// Returns the shared table itself, so an entry a caller adds or removes is seen by every
        /// later user. There are no entries for I_UT_NULL, I_UT_ALL, I_UT_OTHER_VECTOR or
        /// I_UT_OTHER_SCALAR, and indexing with any of those throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<int, Dictionary<string, double>> Units
        {
            get
            {
                return units;
            }
        }

        /// <summary>
        /// Worked lookup: the name of LinearResultType.DZ gives I_EVT_DISPLACEMENT_BAR_UZ (167). A
        /// name that is not a key throws through the indexer, so TryGetValue suits names read from
        /// outside.
        /// </summary>
        public static Dictionary<string, EPhysical> ResultBarToPhysical
        {
            get
            {
                return resultBarToPhysical;
            }
        }

        /// <summary>
        /// Worked chain: "UZ" gives 1507. PhysicalMeasure maps that to
        /// I_UT_SURFACE_NODE_DISPLACEMENT (3000), and Units[3000]["mm"] is 1000, so 0.004 m reads
        /// as 4 mm.
        /// </summary>
        public static Dictionary<string, EPhysical> ResultSurfaceToPhysical
        {
            get
            {
                return resultSurfaceToPhysical;
            }
        }

        /// <summary>
        /// Indexing with a bottom or top variant, or with a surface-only code such as 492, throws
        /// KeyNotFoundException. The returned dictionary is the shared instance.
        /// </summary>
        public static Dictionary<EPhysical, Autodesk.Revit.DB.ResultsBuilder.LinearResultType> PhysicalTooLinearResult
        {
            get
            {
                return physicalToLinearResults;
            }
        }

        /// <summary>
        /// Like the linear getter: only base codes, plus the LTD reaction and load codes, are keys.
        /// A bar-only code such as 170 throws through the indexer.
        /// </summary>
        public static Dictionary<EPhysical, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType> PhysicalToSurfaceResult
        {
            get
            {
                return physicalToSurfaceResults;
            }
        }

        /// <summary>
        /// Display names, which need not be unique. All reaction forces, including
        /// I_LTD_REACTIONS_POINT, share "Force", and reaction and node families give the same name
        /// to base and variants. A name therefore cannot be turned back into a single code. Some
        /// entries reuse a Revit member name, and the two surface LTD entries append "surf", so
        /// LTD_LOADSURF becomes "LTD_LOADSURFsurf".
        /// </summary>
        private static Dictionary<EPhysical, string> physicalName = new Dictionary<EPhysical, string>
        {
            { EPhysical.I_EVT_REACTION_FX, "Force" },
            { EPhysical.I_EVT_REACTION_FX_BOTTOM, "Force" },
            { EPhysical.I_EVT_REACTION_FX_TOP, "Force" },

            { EPhysical.I_EVT_REACTION_FY, "Force" },
            { EPhysical.I_EVT_REACTION_FY_BOTTOM, "Force" },
            { EPhysical.I_EVT_REACTION_FY_TOP, "Force" },

            { EPhysical.I_EVT_REACTION_FZ, "Force" },
            { EPhysical.I_EVT_REACTION_FZ_BOTTOM, "Force" },
            { EPhysical.I_EVT_REACTION_FZ_TOP, "Force" },

            { EPhysical.I_EVT_REACTION_MX, "Moment" },
            { EPhysical.I_EVT_REACTION_MX_BOTTOM, "Moment" },
            { EPhysical.I_EVT_REACTION_MX_TOP, "Moment" },

            { EPhysical.I_EVT_REACTION_MY, "Moment" },
            { EPhysical.I_EVT_REACTION_MY_BOTTOM, "Moment" },
            { EPhysical.I_EVT_REACTION_MY_TOP, "Moment" },

            { EPhysical.I_EVT_REACTION_MZ, "Moment" },
            { EPhysical.I_EVT_REACTION_MZ_BOTTOM, "Moment" },
            { EPhysical.I_EVT_REACTION_MZ_TOP, "Moment" },

            // Displacement nodes

            { EPhysical.I_EVT_DISPLACEMENT_NODE_UX, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP, "Displacement" },

            { EPhysical.I_EVT_DISPLACEMENT_NODE_UY, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP, "Displacement" },

            { EPhysical.I_EVT_DISPLACEMENT_NODE_UZ, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP, "Displacement" },

            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP, "Rotation" },

            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP, "Rotation" },

            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP, "Rotation" },

            // Forces bars

            { EPhysical.I_EVT_FORCE_BAR_FX, "Fx" },
            { EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM, "Fx_Bottom" },
            { EPhysical.I_EVT_FORCE_BAR_FX_TOP, "Fx_Top" },

            { EPhysical.I_EVT_FORCE_BAR_FY, "Fy" },
            { EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM, "Fy_Bottom" },
            { EPhysical.I_EVT_FORCE_BAR_FY_TOP, "Fy_Top" },

            { EPhysical.I_EVT_FORCE_BAR_FZ, "Fz" },
            { EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM, "Fz_Bottom" },
            { EPhysical.I_EVT_FORCE_BAR_FZ_TOP, "Fz_Top" },

            { EPhysical.I_EVT_FORCE_BAR_MX, "Mx" },
            { EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM, "Mx_Bottom" },
            { EPhysical.I_EVT_FORCE_BAR_MX_TOP, "Mx_Top" },

            { EPhysical.I_EVT_FORCE_BAR_MY, "My" },
            { EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM, "My_Bottom" },
            { EPhysical.I_EVT_FORCE_BAR_MY_TOP, "My_Top" },

            { EPhysical.I_EVT_FORCE_BAR_MZ, "Mz" },
            { EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM, "Mz_Bottom" },
            { EPhysical.I_EVT_FORCE_BAR_MZ_TOP, "Mz_Top" },

            // Displacement bars
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX, "Ux" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM, "Ux_Bottom" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP, "Ux_Top" },

            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY, "Uy" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM, "Uy_Bottom" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP, "Uy_Top" },

            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ, "Uz" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM, "Uz_Bottom" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP, "Uz_Top" },

            // Rotation bars
            { EPhysical.I_EVT_ROTATION_BAR_RX, "Rx" },
            { EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM, "Rx_Bottom" },
            { EPhysical.I_EVT_ROTATION_BAR_RX_TOP, "Rx_Top" },

            { EPhysical.I_EVT_ROTATION_BAR_RY, "Ry" },
            { EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM, "Ry_Bottom" },
            { EPhysical.I_EVT_ROTATION_BAR_RY_TOP, "Ry_Top" },

            { EPhysical.I_EVT_ROTATION_BAR_RZ, "Rz" },
            { EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM, "Rz_Bottom" },
            { EPhysical.I_EVT_ROTATION_BAR_RZ_TOP, "Rz_Top" },

            // Stress values bar
            { EPhysical.I_EVT_STRESS_BAR_SMAX, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMAX.ToString()},
            { EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM, "Smax_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_TOP, "Smax_Top" },

            { EPhysical.I_EVT_STRESS_BAR_SMIN, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMIN.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM, "Smin_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_TOP, "Smin_Top" },

            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMAXMY.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM, "SmaxMy_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP, "SmaxMy_Top" },

            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMINMY.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM, "SminMy_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP, "SminMy_Top" },

            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMAXMZ.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM, "SmaxMz_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP, "SmaxMz_Top" },

            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SMINMZ.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM, "SminMz_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP, "SminMz_Top" },

            { EPhysical.I_EVT_STRESS_BAR_SFX, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.SFX.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM, "SFx_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SFX_TOP, "SFx_Top" },

            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.TAUY.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM, "ShearY_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP, "ShearY_Top" },

            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.TAUZ.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM, "ShearZ_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP, "ShearZ_Top" },

            { EPhysical.I_BAR_REACTION_KY, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.ZY.ToString() },
            { EPhysical.I_BAR_REACTION_KZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.ZZ.ToString() },

            // Detailed shell results
            { EPhysical.I_FRT_DETAILED_NXX, "Fxx" },
            { EPhysical.I_FRT_DETAILED_NXX_BOTTOM, "Fxx_Bottom" },
            { EPhysical.I_FRT_DETAILED_NXX_TOP, "Fxx_Top" },

            { EPhysical.I_FRT_DETAILED_NYY, "Fyy" },
            { EPhysical.I_FRT_DETAILED_NYY_BOTTOM, "Fyy_Bottom" },
            { EPhysical.I_FRT_DETAILED_NYY_TOP, "Fyy_Top" },

            { EPhysical.I_FRT_DETAILED_NXY, "Fxy" },
            { EPhysical.I_FRT_DETAILED_NXY_BOTTOM, "Fxy_Bottom" },
            { EPhysical.I_FRT_DETAILED_NXY_TOP, "Fxy_Top" },

            { EPhysical.I_FRT_DETAILED_QXX, "Qxx" },
            { EPhysical.I_FRT_DETAILED_QXX_BOTTOM, "Qxx_Bottom" },
            { EPhysical.I_FRT_DETAILED_QXX_TOP, "Qxx_Top" },

            { EPhysical.I_FRT_DETAILED_QYY, "Qyy" },
            { EPhysical.I_FRT_DETAILED_QYY_BOTTOM, "Qyy_Bottom" },
            { EPhysical.I_FRT_DETAILED_QYY_TOP, "Qyy_Top" },

            { EPhysical.I_FRT_DETAILED_MXX, "Mxx" },
            { EPhysical.I_FRT_DETAILED_MXX_BOTTOM, "Mxx_Bottom" },
            { EPhysical.I_FRT_DETAILED_MXX_TOP, "Mxx_Top" },

            { EPhysical.I_FRT_DETAILED_MYY, "Myy" },
            { EPhysical.I_FRT_DETAILED_MYY_BOTTOM, "Myy_Bottom" },
            { EPhysical.I_FRT_DETAILED_MYY_TOP, "Myy_Top" },

            { EPhysical.I_FRT_DETAILED_MXY, "Mxy" },
            { EPhysical.I_FRT_DETAILED_MXY_BOTTOM, "Mxy_Bottom" },
            { EPhysical.I_FRT_DETAILED_MXY_TOP, "Mxy_Top" },

            { EPhysical.I_FRT_DETAILED_SXX, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SXX.ToString() },
            { EPhysical.I_FRT_DETAILED_SXX_BOTTOM, "Sxx_Bottom"},
            { EPhysical.I_FRT_DETAILED_SXX_TOP, "Sxx_Top" },

            { EPhysical.I_FRT_DETAILED_SYY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SYY.ToString() },
            { EPhysical.I_FRT_DETAILED_SYY_BOTTOM, "Syy_Bottom"},
            { EPhysical.I_FRT_DETAILED_SYY_TOP, "Syy_Top" },

            { EPhysical.I_FRT_DETAILED_SXY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SXY.ToString() },
            { EPhysical.I_FRT_DETAILED_SXY_BOTTOM, "Sxy_Bottom"},
            { EPhysical.I_FRT_DETAILED_SXY_TOP, "Sxy_Top" },

            { EPhysical.I_FRT_DETAILED_TXX, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.TXX.ToString() },
            { EPhysical.I_FRT_DETAILED_TXX_BOTTOM, "Txx_Bottom"},
            { EPhysical.I_FRT_DETAILED_TXX_TOP, "Txx_Top" },

            { EPhysical.I_FRT_DETAILED_TYY, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.TYY.ToString() },
            { EPhysical.I_FRT_DETAILED_TYY_BOTTOM, "Tyy_Bottom"},
            { EPhysical.I_FRT_DETAILED_TYY_TOP, "Tyy_Top" },

            // Derivatives
            { EPhysical.I_FRT_PRINCIPAL_UGX, "UX" },
            { EPhysical.I_FRT_PRINCIPAL_UGY, "UY" },
            { EPhysical.I_FRT_PRINCIPAL_UGZ, "UZ" },

            // Displacement nodes
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX, "NodeUx" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM, "NodeUx_Bottom" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP, "NodeUx_Top" },

            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY, "NodeUy" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM, "NodeUy_Bottom" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP, "NodeUy_Top" },

            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ, "NodeUz" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM, "NodeUz_Bottom" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP, "NodeUz_Top" },

            // Reinforcement
            { EPhysical.I_REINF_BAR_AS_TOP, "AsTop" },
            { EPhysical.I_REINF_BAR_AS_BOTTOM, "AsBottom" },
            { EPhysical.I_REINF_BAR_AS_LEFT, "AsLeft"  },
            { EPhysical.I_REINF_BAR_AS_RIGHT, "AsRight" },
            { EPhysical.I_REINF_BAR_TRANS_DENSITY, "TransDensity" },

            // Area
            { EPhysical.I_AREA_AX_BOTTOM, "AxxBottom" },
            { EPhysical.I_AREA_AX_TOP, "AxxTop" },
            { EPhysical.I_AREA_AY_BOTTOM, "AyyBottom" },
            { EPhysical.I_AREA_AY_TOP, "AyyTop" },

            // LTD
            { EPhysical.I_LTD_REACTIONS_LINEAR, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDREACTIONSLINEAR.ToString() },
            { EPhysical.I_LTD_REACTIONS_POINT, "Force" },

            { EPhysical.I_LTD_LOAD_BAR_FZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDLOADBAR.ToString() },
            { EPhysical.I_LTD_POINT_LOAD_BAR_FZ, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDLOADPOINTBAR.ToString() },
            { EPhysical.I_LTD_REDUCTION_FACTORS, Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTDREDUCTIONFACTORS.ToString() },
            { EPhysical.I_LTD_REDUCTION_PERCENTAGE, "ReductionPercentage" },
            { EPhysical.I_LTD_LOAD_SURF_FZ, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.LTD_LOADSURF.ToString() + "surf" },
            { EPhysical.I_LTD_POINT_LOAD_SURF_FZ, Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.LTD_LOADPOINTSURF.ToString() + "surf" },

        };

        /// <summary>
        /// Codes without a name here include I_NULL, I_RES_DEFORMATION, the "other" codes and
        /// I_FRT_DETAILED_SOIL_REACTION_KZ. The indexer throws KeyNotFoundException for those.
        /// </summary>
        public static Dictionary<EPhysical, string> PhysicaName
        {
            get
            {
                return physicalName;
            }
        }

        /// <summary>
        /// Gives each code its measure, and the measure's int value selects a row of Units. Base
        /// and variants always share a measure. Node displacements use I_UT_DISPLACEMENT (100), bar
        /// displacements I_UT_BAR_DISPLACEMENT (2000) and surface node displacements
        /// I_UT_SURFACE_NODE_DISPLACEMENT (3000); all three rows hold the same length factors. Node
        /// and bar rotations share I_UT_ROTATION (101).
        /// </summary>
        private static Dictionary<EPhysical, EMeasure> physicalMeasure = new Dictionary<EPhysical, EMeasure>
        {
            { EPhysical.I_RES_OTHER_BAR, EMeasure.I_UT_OTHER_BAR },
            { EPhysical.I_RES_OTHER_SURF, EMeasure.I_UT_OTHER_SURFACE },
            { EPhysical.I_RES_OTHER_NODE, EMeasure.I_UT_OTHER_VECTOR },
            { EPhysical.I_RES_OTHER_SCALAR, EMeasure.I_UT_OTHER_SCALAR },
            { EPhysical.I_RES_DEFORMATION, EMeasure.I_UT_DEFORMATION },

            { EPhysical.I_EVT_REACTION_FX, EMeasure.I_UT_REACTION_FORCE },
            { EPhysical.I_EVT_REACTION_FX_BOTTOM, EMeasure.I_UT_REACTION_FORCE },
            { EPhysical.I_EVT_REACTION_FX_TOP, EMeasure.I_UT_REACTION_FORCE },

            { EPhysical.I_EVT_REACTION_FY, EMeasure.I_UT_REACTION_FORCE },
            { EPhysical.I_EVT_REACTION_FY_BOTTOM, EMeasure.I_UT_REACTION_FORCE },
            { EPhysical.I_EVT_REACTION_FY_TOP, EMeasure.I_UT_REACTION_FORCE },

            { EPhysical.I_EVT_REACTION_FZ, EMeasure.I_UT_REACTION_FORCE },
            { EPhysical.I_EVT_REACTION_FZ_BOTTOM, EMeasure.I_UT_REACTION_FORCE },
            { EPhysical.I_EVT_REACTION_FZ_TOP, EMeasure.I_UT_REACTION_FORCE },

            { EPhysical.I_EVT_REACTION_MX, EMeasure.I_UT_REACTION_MOMENT },
            { EPhysical.I_EVT_REACTION_MX_BOTTOM, EMeasure.I_UT_REACTION_MOMENT },
            { EPhysical.I_EVT_REACTION_MX_TOP, EMeasure.I_UT_REACTION_MOMENT },

            { EPhysical.I_EVT_REACTION_MY, EMeasure.I_UT_REACTION_MOMENT },
            { EPhysical.I_EVT_REACTION_MY_BOTTOM, EMeasure.I_UT_REACTION_MOMENT },
            { EPhysical.I_EVT_REACTION_MY_TOP, EMeasure.I_UT_REACTION_MOMENT },

            { EPhysical.I_EVT_REACTION_MZ, EMeasure.I_UT_REACTION_MOMENT },
            { EPhysical.I_EVT_REACTION_MZ_BOTTOM, EMeasure.I_UT_REACTION_MOMENT },
            { EPhysical.I_EVT_REACTION_MZ_TOP, EMeasure.I_UT_REACTION_MOMENT },

            // Displacement nodes

            { EPhysical.I_EVT_DISPLACEMENT_NODE_UX, EMeasure.I_UT_DISPLACEMENT },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM, EMeasure.I_UT_DISPLACEMENT },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP, EMeasure.I_UT_DISPLACEMENT },

            { EPhysical.I_EVT_DISPLACEMENT_NODE_UY, EMeasure.I_UT_DISPLACEMENT },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM, EMeasure.I_UT_DISPLACEMENT },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP, EMeasure.I_UT_DISPLACEMENT },

            { EPhysical.I_EVT_DISPLACEMENT_NODE_UZ, EMeasure.I_UT_DISPLACEMENT },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM, EMeasure.I_UT_DISPLACEMENT },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP, EMeasure.I_UT_DISPLACEMENT },

            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX, EMeasure.I_UT_ROTATION },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM, EMeasure.I_UT_ROTATION },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP, EMeasure.I_UT_ROTATION },

            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY, EMeasure.I_UT_ROTATION },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM, EMeasure.I_UT_ROTATION },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP, EMeasure.I_UT_ROTATION },

            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ, EMeasure.I_UT_ROTATION },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM, EMeasure.I_UT_ROTATION },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP, EMeasure.I_UT_ROTATION },

            // Forces bars

            { EPhysical.I_EVT_FORCE_BAR_FX, EMeasure.I_UT_FORCE },
            { EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM, EMeasure.I_UT_FORCE },
            { EPhysical.I_EVT_FORCE_BAR_FX_TOP, EMeasure.I_UT_FORCE },

            { EPhysical.I_EVT_FORCE_BAR_FY, EMeasure.I_UT_FORCE },
            { EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM, EMeasure.I_UT_FORCE },
            { EPhysical.I_EVT_FORCE_BAR_FY_TOP, EMeasure.I_UT_FORCE },

            { EPhysical.I_EVT_FORCE_BAR_FZ, EMeasure.I_UT_FORCE },
            { EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM, EMeasure.I_UT_FORCE },
            { EPhysical.I_EVT_FORCE_BAR_FZ_TOP, EMeasure.I_UT_FORCE },

            { EPhysical.I_EVT_FORCE_BAR_MX, EMeasure.I_UT_MOMENT },
            { EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM, EMeasure.I_UT_MOMENT },
            { EPhysical.I_EVT_FORCE_BAR_MX_TOP, EMeasure.I_UT_MOMENT },

            { EPhysical.I_EVT_FORCE_BAR_MY, EMeasure.I_UT_MOMENT },
            { EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM, EMeasure.I_UT_MOMENT },
            { EPhysical.I_EVT_FORCE_BAR_MY_TOP, EMeasure.I_UT_MOMENT },

            { EPhysical.I_EVT_FORCE_BAR_MZ, EMeasure.I_UT_MOMENT },
            { EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM, EMeasure.I_UT_MOMENT },
            { EPhysical.I_EVT_FORCE_BAR_MZ_TOP, EMeasure.I_UT_MOMENT },

            // Stress values bar

            { EPhysical.I_EVT_STRESS_BAR_SMAX, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_TOP, EMeasure.I_UT_STRESS },

            { EPhysical.I_EVT_STRESS_BAR_SMIN, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_TOP, EMeasure.I_UT_STRESS },

            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP, EMeasure.I_UT_STRESS },

            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP, EMeasure.I_UT_STRESS },

            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP, EMeasure.I_UT_STRESS },

            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP, EMeasure.I_UT_STRESS },

            { EPhysical.I_EVT_STRESS_BAR_SFX, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SFX_TOP, EMeasure.I_UT_STRESS },

            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP, EMeasure.I_UT_STRESS },

            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM, EMeasure.I_UT_STRESS },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP, EMeasure.I_UT_STRESS },

            // Displacement bars
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX, EMeasure.I_UT_BAR_DISPLACEMENT },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM, EMeasure.I_UT_BAR_DISPLACEMENT },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP, EMeasure.I_UT_BAR_DISPLACEMENT },

            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY, EMeasure.I_UT_BAR_DISPLACEMENT },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM, EMeasure.I_UT_BAR_DISPLACEMENT },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP, EMeasure.I_UT_BAR_DISPLACEMENT },

            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ, EMeasure.I_UT_BAR_DISPLACEMENT },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM, EMeasure.I_UT_BAR_DISPLACEMENT },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP, EMeasure.I_UT_BAR_DISPLACEMENT },

            // Rotation bars
            { EPhysical.I_EVT_ROTATION_BAR_RX, EMeasure.I_UT_ROTATION },
            { EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM, EMeasure.I_UT_ROTATION },
            { EPhysical.I_EVT_ROTATION_BAR_RX_TOP, EMeasure.I_UT_ROTATION },

            { EPhysical.I_EVT_ROTATION_BAR_RY, EMeasure.I_UT_ROTATION },
            { EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM, EMeasure.I_UT_ROTATION },
            { EPhysical.I_EVT_ROTATION_BAR_RY_TOP, EMeasure.I_UT_ROTATION },

            { EPhysical.I_EVT_ROTATION_BAR_RZ, EMeasure.I_UT_ROTATION },
            { EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM, EMeasure.I_UT_ROTATION },
            { EPhysical.I_EVT_ROTATION_BAR_RZ_TOP, EMeasure.I_UT_ROTATION },

            // Detailed shell results
            { EPhysical.I_FRT_DETAILED_NXX, EMeasure.I_UT_LINEAR_FORCE },
            { EPhysical.I_FRT_DETAILED_NXX_BOTTOM, EMeasure.I_UT_LINEAR_FORCE },
            { EPhysical.I_FRT_DETAILED_NXX_TOP, EMeasure.I_UT_LINEAR_FORCE },

            { EPhysical.I_FRT_DETAILED_NYY, EMeasure.I_UT_LINEAR_FORCE },
            { EPhysical.I_FRT_DETAILED_NYY_BOTTOM, EMeasure.I_UT_LINEAR_FORCE },
            { EPhysical.I_FRT_DETAILED_NYY_TOP, EMeasure.I_UT_LINEAR_FORCE },

            { EPhysical.I_FRT_DETAILED_NXY, EMeasure.I_UT_LINEAR_FORCE },
            { EPhysical.I_FRT_DETAILED_NXY_BOTTOM, EMeasure.I_UT_LINEAR_FORCE },
            { EPhysical.I_FRT_DETAILED_NXY_TOP, EMeasure.I_UT_LINEAR_FORCE },

            { EPhysical.I_FRT_DETAILED_QXX, EMeasure.I_UT_LINEAR_FORCE },
            { EPhysical.I_FRT_DETAILED_QXX_BOTTOM, EMeasure.I_UT_LINEAR_FORCE },
            { EPhysical.I_FRT_DETAILED_QXX_TOP, EMeasure.I_UT_LINEAR_FORCE },

            { EPhysical.I_FRT_DETAILED_QYY, EMeasure.I_UT_LINEAR_FORCE },
            { EPhysical.I_FRT_DETAILED_QYY_BOTTOM, EMeasure.I_UT_LINEAR_FORCE },
            { EPhysical.I_FRT_DETAILED_QYY_TOP, EMeasure.I_UT_LINEAR_FORCE },

            { EPhysical.I_FRT_DETAILED_MXX, EMeasure.I_UT_LINEAR_MOMENT },
            { EPhysical.I_FRT_DETAILED_MXX_BOTTOM, EMeasure.I_UT_LINEAR_MOMENT },
            { EPhysical.I_FRT_DETAILED_MXX_TOP, EMeasure.I_UT_LINEAR_MOMENT },

            { EPhysical.I_FRT_DETAILED_MYY, EMeasure.I_UT_LINEAR_MOMENT },
            { EPhysical.I_FRT_DETAILED_MYY_BOTTOM, EMeasure.I_UT_LINEAR_MOMENT },
            { EPhysical.I_FRT_DETAILED_MYY_TOP, EMeasure.I_UT_LINEAR_MOMENT },

            { EPhysical.I_FRT_DETAILED_MXY, EMeasure.I_UT_LINEAR_MOMENT },
            { EPhysical.I_FRT_DETAILED_MXY_BOTTOM, EMeasure.I_UT_LINEAR_MOMENT },
            { EPhysical.I_FRT_DETAILED_MXY_TOP, EMeasure.I_UT_LINEAR_MOMENT },

            { EPhysical.I_FRT_DETAILED_SXX, EMeasure.I_UT_LINEAR_STRESS },
            { EPhysical.I_FRT_DETAILED_SXX_BOTTOM, EMeasure.I_UT_LINEAR_STRESS },
            { EPhysical.I_FRT_DETAILED_SXX_TOP, EMeasure.I_UT_LINEAR_STRESS },

            { EPhysical.I_FRT_DETAILED_SYY, EMeasure.I_UT_LINEAR_STRESS },
            { EPhysical.I_FRT_DETAILED_SYY_BOTTOM, EMeasure.I_UT_LINEAR_STRESS },
            { EPhysical.I_FRT_DETAILED_SYY_TOP, EMeasure.I_UT_LINEAR_STRESS },

            { EPhysical.I_FRT_DETAILED_SXY, EMeasure.I_UT_LINEAR_STRESS },
            { EPhysical.I_FRT_DETAILED_SXY_BOTTOM, EMeasure.I_UT_LINEAR_STRESS },
            { EPhysical.I_FRT_DETAILED_SXY_TOP, EMeasure.I_UT_LINEAR_STRESS },

            { EPhysical.I_FRT_DETAILED_TXX, EMeasure.I_UT_LINEAR_STRESS },
            { EPhysical.I_FRT_DETAILED_TXX_BOTTOM, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_TXX_TOP, EMeasure.I_UT_LINEAR_STRESS },

            { EPhysical.I_FRT_DETAILED_TYY, EMeasure.I_UT_LINEAR_STRESS },
            { EPhysical.I_FRT_DETAILED_TYY_BOTTOM, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_TYY_TOP, EMeasure.I_UT_LINEAR_STRESS },

            // Derivatives
            { EPhysical.I_FRT_PRINCIPAL_UGX, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT },
            { EPhysical.I_FRT_PRINCIPAL_UGY, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT },
            { EPhysical.I_FRT_PRINCIPAL_UGZ, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT },

            // Displacement nodes
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT },

            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT },

            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT },

            // Reinforcement

            { EPhysical.I_REINF_BAR_AS_TOP, EMeasure.I_UT_REINF_AREA_BAR },
            { EPhysical.I_REINF_BAR_AS_BOTTOM, EMeasure.I_UT_REINF_AREA_BAR  },
            { EPhysical.I_REINF_BAR_AS_LEFT, EMeasure.I_UT_REINF_AREA_BAR  },
            { EPhysical.I_REINF_BAR_AS_RIGHT, EMeasure.I_UT_REINF_AREA_BAR  },
            { EPhysical.I_REINF_BAR_TRANS_DENSITY, EMeasure.I_UT_REINF_TRANS_DENSITY  },

            // Area
            { EPhysical.I_AREA_AX_BOTTOM, EMeasure.I_UT_REINF_AREA_SURFACE },
            { EPhysical.I_AREA_AX_TOP, EMeasure.I_UT_REINF_AREA_SURFACE },
            { EPhysical.I_AREA_AY_BOTTOM, EMeasure.I_UT_REINF_AREA_SURFACE },
            { EPhysical.I_AREA_AY_TOP, EMeasure.I_UT_REINF_AREA_SURFACE },

            // LTD
            { EPhysical.I_LTD_REACTIONS_LINEAR,  EMeasure.I_UT_LTD_LINEAR_REACTIONS},
            { EPhysical.I_LTD_REACTIONS_POINT,  EMeasure.I_UT_LTD_CONCENTRATED_REACTIONS},

            { EPhysical.I_LTD_LOAD_BAR_FZ,  EMeasure.I_UT_LTD_LINEAR_BAR},
            { EPhysical.I_LTD_POINT_LOAD_BAR_FZ,  EMeasure.I_UT_LTD_CONCENTRATED_BAR},
            { EPhysical.I_LTD_REDUCTION_FACTORS,  EMeasure.I_UT_LTD_REDUCTION_FACTOR},
            { EPhysical.I_LTD_REDUCTION_PERCENTAGE,  EMeasure.I_UT_LTD_REDUCTION_PERCENTAGE},
            { EPhysical.I_LTD_LOAD_SURF_FZ,  EMeasure.I_UT_LTD_LINEAR_SURFACE},
            { EPhysical.I_LTD_POINT_LOAD_SURF_FZ,  EMeasure.I_UT_LTD_CONCENTRATED_SURFACE}
        };

        /// <summary>
        /// Worked chain: I_EVT_FORCE_BAR_MY (182) gives I_UT_MOMENT (8), and Units[8]["kN-m"] is
        /// 0.001, so 2500 N-m reads as 2.5 kN-m. KY, KZ, the soil reaction and I_NULL have no entry
        /// here.
        /// </summary>
        public static Dictionary<EPhysical, EMeasure> PhysicalMeasure
        {
            get
            {
                return physicalMeasure;
            }
        }

        /// <summary>
        /// The lists are the shared instances. A caller that adds a code to one changes what every
        /// later walk of that group returns.
        /// </summary>
        public static Dictionary<EGroup, List<EPhysical>> Physical
        {
            get
            {
                return physical;
            }
        }

        /// <summary>
        /// Returns 0 or 1 for the two listed GUIDs and -1 for anything else.
        /// List&lt;string&gt;.Contains compares with ordinal, case-sensitive equality, so the same
        /// GUID in lower case or wrapped in braces returns -1. A null argument also returns -1,
        /// because the list holds no null.
        /// </summary>
        public static int GetVersion(string guid)
        {
            if (sdxGuid.Contains(guid))
            {
                // IndexOf returns the first match, so a GUID listed twice would always report its
                // earlier position.
                return sdxGuid.IndexOf(guid);
            }
            else
            {
                // Kept distinct from 0 so that an unknown identifier is never taken for the first
                // format.
                return -1;
            }
        }

        /// <summary>
        /// Returns the GUID with the highest index, which is 1 with the two entries now listed.
        /// Last() throws InvalidOperationException if the shared list has been emptied.
        /// </summary>
        public static string GetCurrentGuid()
        {
            return sdxGuid.Last();
        }

        /// <summary>
        /// Delegates through the int overload and then the string overload. For example, ("12",
        /// I_EVT_REACTION_FZ) becomes 115 and then "12_115.xml".
        /// </summary>
        public static string GetResultFileName(string idLoadCase, EPhysical physical)
        {
            string resultFileName = GetResultFileName(idLoadCase, (int)physical);
            return resultFileName;
        }

        /// <summary>
        /// The code is written as decimal digits, so the negative codes of EFalsePhysical would
        /// keep their minus sign in the name.
        /// </summary>
        public static string GetResultFileName(string idLoadCase, int idPhysical)
        {
            string resultFileName = GetResultFileName(idLoadCase, idPhysical.ToString());
            return resultFileName;
        }

        /// <summary>
        /// Builds load case, underscore, code, dot, extension, with no checks on its inputs.
        /// string.Format writes a null argument as empty text, so (null, "7") gives "_7.xml".
        /// </summary>
        public static string GetResultFileName(string idLoadCase, string idPhysical)
        {
            string resultFileName = string.Format("{0}_{1}.{2}", idLoadCase, idPhysical, ExtensionXml);
            return resultFileName;
        }

        /// <summary>
        /// Maps a bottom or top variant to its base code, for example 494 (I_FRT_DETAILED_NXX_TOP)
        /// to 492. Every other integer gives I_NULL, including a base code itself, because the
        /// switch lists only variants.
        /// </summary>
        public static EPhysical GetResultFromIdEnvelope(int id)
        {
            // The cast accepts any integer, even one with no named member, so unknown values fall
            // through to the default branch instead of throwing.
            EPhysical physical = (EPhysical)id;

            switch (physical)
            {
                // Each pair of labels covers bottom (base + 1) and top (base + 2) of one family.
                // For example, 110 and 111 both give 109.
                case EPhysical.I_EVT_REACTION_FX_BOTTOM:
                case EPhysical.I_EVT_REACTION_FX_TOP:
                    physical = EPhysical.I_EVT_REACTION_FX;
                    break;
                case EPhysical.I_EVT_REACTION_FY_BOTTOM:
                case EPhysical.I_EVT_REACTION_FY_TOP:
                    physical = EPhysical.I_EVT_REACTION_FY;
                    break;
                case EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                case EPhysical.I_EVT_REACTION_FZ_TOP:
                    physical = EPhysical.I_EVT_REACTION_FZ;
                    break;
                case EPhysical.I_EVT_REACTION_MX_BOTTOM:
                case EPhysical.I_EVT_REACTION_MX_TOP:
                    physical = EPhysical.I_EVT_REACTION_MX;
                    break;
                case EPhysical.I_EVT_REACTION_MY_BOTTOM:
                case EPhysical.I_EVT_REACTION_MY_TOP:
                    physical = EPhysical.I_EVT_REACTION_MY;
                    break;
                case EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                case EPhysical.I_EVT_REACTION_MZ_TOP:
                    physical = EPhysical.I_EVT_REACTION_MZ;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_NODE_UX;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_NODE_UY;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_NODE_UZ;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_NODE_RX;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_NODE_RY;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_NODE_RZ;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_BAR_UX;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_BAR_UY;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_BAR_UZ;
                    break;
                case EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_FX_TOP:
                    physical = EPhysical.I_EVT_FORCE_BAR_FX;
                    break;
                case EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_FY_TOP:
                    physical = EPhysical.I_EVT_FORCE_BAR_FY;
                    break;
                case EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_FZ_TOP:
                    physical = EPhysical.I_EVT_FORCE_BAR_FZ;
                    break;
                case EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_MX_TOP:
                    physical = EPhysical.I_EVT_FORCE_BAR_MX;
                    break;
                case EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_MY_TOP:
                    physical = EPhysical.I_EVT_FORCE_BAR_MY;
                    break;
                case EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_MZ_TOP:
                    physical = EPhysical.I_EVT_FORCE_BAR_MZ;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SMAX;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SMIN;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SMAX_MY;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SMIN_MY;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SMAX_MZ;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SMIN_MZ;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SFX_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SFX;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SHEAR_Y;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SHEAR_Z;
                    break;
                // The surface families follow the same rule, for example 505 (MYY_BOTTOM) and 506
                // (MYY_TOP) give 504.
                case EPhysical.I_FRT_DETAILED_NXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_NXX_TOP:
                    physical = EPhysical.I_FRT_DETAILED_NXX;
                    break;
                case EPhysical.I_FRT_DETAILED_NYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_NYY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_NYY;
                    break;
                case EPhysical.I_FRT_DETAILED_NXY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_NXY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_NXY;
                    break;
                case EPhysical.I_FRT_DETAILED_MXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_MXX_TOP:
                    physical = EPhysical.I_FRT_DETAILED_MXX;
                    break;
                case EPhysical.I_FRT_DETAILED_MYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_MYY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_MYY;
                    break;
                case EPhysical.I_FRT_DETAILED_MXY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_MXY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_MXY;
                    break;
                case EPhysical.I_FRT_DETAILED_QXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_QXX_TOP:
                    physical = EPhysical.I_FRT_DETAILED_QXX;
                    break;
                case EPhysical.I_FRT_DETAILED_QYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_QYY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_QYY;
                    break;
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP:
                    physical = EPhysical.I_FRT_DISPLACEMENT_NODE_UX;
                    break;
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP:
                    physical = EPhysical.I_FRT_DISPLACEMENT_NODE_UY;
                    break;
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP:
                    physical = EPhysical.I_FRT_DISPLACEMENT_NODE_UZ;
                    break;
                case EPhysical.I_FRT_DETAILED_SXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_SXX_TOP:
                    physical = EPhysical.I_FRT_DETAILED_SXX;
                    break;
                case EPhysical.I_FRT_DETAILED_SYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_SYY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_SYY;
                    break;
                case EPhysical.I_FRT_DETAILED_SXY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_SXY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_SXY;
                    break;
                case EPhysical.I_FRT_DETAILED_TXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_TXX_TOP:
                    physical = EPhysical.I_FRT_DETAILED_TXX;
                    break;
                case EPhysical.I_FRT_DETAILED_TYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_TYY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_TYY;
                    break;

                // Base codes land here too: an input of 109 returns I_NULL, not I_EVT_REACTION_FX.
                // A caller that wants a base code for any input has to handle I_NULL itself.
                default:
                    physical = EPhysical.I_NULL;
                    break;
            }

            return physical;
        }

        /// <summary>
        /// Uses the same families as GetResultFromIdEnvelope, so the two agree. A code gets BOTTOM
        /// or TOP exactly when GetResultFromIdEnvelope returns a non-null base. Adding a family to
        /// one switch and not the other would break that agreement.
        /// </summary>
        public static EEnvelopeType GetEnvelopeTypeFromPhysical(EPhysical physical)
        {
            // Set first because the switch has no default branch. Base codes, unknown integers and
            // unlisted families keep this value, for example 109 gives I_ENV_UNKNOWN.
            EEnvelopeType envelopeType = EEnvelopeType.I_ENV_UNKNOWN;

            switch (physical)
            {
                // Bottom
                case EPhysical.I_EVT_REACTION_FX_BOTTOM:
                // All labels above the first break are bottom variants (base + 1), for example 110
                // or 493.
                case EPhysical.I_EVT_REACTION_FY_BOTTOM:
                case EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                case EPhysical.I_EVT_REACTION_MX_BOTTOM:
                case EPhysical.I_EVT_REACTION_MY_BOTTOM:
                case EPhysical.I_EVT_REACTION_MZ_BOTTOM:

                case EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM:

                case EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM:

                case EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM:

                case EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM:

                // Detailed shell results
                case EPhysical.I_FRT_DETAILED_NXX_BOTTOM:
                // Surface bottoms include QXX_BOTTOM (520) and QYY_BOTTOM (523) from the block
                // pinned at 519.
                case EPhysical.I_FRT_DETAILED_NYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_NXY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_MXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_MYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_MXY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_QXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_QYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_SXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_SYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_SXY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_TXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_TYY_BOTTOM:

                // Displacement nodes
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM:

                    // Reached by every bottom label, for example 110 (I_EVT_REACTION_FX_BOTTOM).
                    envelopeType = EEnvelopeType.I_ENV_BOTTOM;
                    break;

                // Top
                case EPhysical.I_EVT_REACTION_FX_TOP:
                // The top labels mirror the bottom ones family for family, each one higher (base +
                // 2), for example 111 or 494.
                case EPhysical.I_EVT_REACTION_FY_TOP:
                case EPhysical.I_EVT_REACTION_FZ_TOP:
                case EPhysical.I_EVT_REACTION_MX_TOP:
                case EPhysical.I_EVT_REACTION_MY_TOP:
                case EPhysical.I_EVT_REACTION_MZ_TOP:

                case EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP:

                case EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP:

                case EPhysical.I_EVT_FORCE_BAR_FX_TOP:
                case EPhysical.I_EVT_FORCE_BAR_FY_TOP:
                case EPhysical.I_EVT_FORCE_BAR_FZ_TOP:
                case EPhysical.I_EVT_FORCE_BAR_MX_TOP:
                case EPhysical.I_EVT_FORCE_BAR_MY_TOP:
                case EPhysical.I_EVT_FORCE_BAR_MZ_TOP:

                case EPhysical.I_EVT_STRESS_BAR_SMAX_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SFX_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP:

                // Detailed shell results
                case EPhysical.I_FRT_DETAILED_NXX_TOP:
                case EPhysical.I_FRT_DETAILED_NYY_TOP:
                case EPhysical.I_FRT_DETAILED_NXY_TOP:
                case EPhysical.I_FRT_DETAILED_MXX_TOP:
                case EPhysical.I_FRT_DETAILED_MYY_TOP:
                case EPhysical.I_FRT_DETAILED_MXY_TOP:
                case EPhysical.I_FRT_DETAILED_QXX_TOP:
                case EPhysical.I_FRT_DETAILED_QYY_TOP:
                case EPhysical.I_FRT_DETAILED_SXX_TOP:
                case EPhysical.I_FRT_DETAILED_SYY_TOP:
                case EPhysical.I_FRT_DETAILED_SXY_TOP:
                case EPhysical.I_FRT_DETAILED_TXX_TOP:
                case EPhysical.I_FRT_DETAILED_TYY_TOP:

                // Displacement nodes
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP:

                    // Reached by every top label, for example 111 (I_EVT_REACTION_FX_TOP).
                    envelopeType = EEnvelopeType.I_ENV_TOP;
                    break;
            }
            // Any code not in either case group returns the I_ENV_UNKNOWN set before the switch.
            return envelopeType;
        }
    }
}
