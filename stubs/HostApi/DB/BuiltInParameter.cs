// Stand-in for the host API: built-in parameter ids (add-ins name them by number) and the host's exceptions.
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        SPOT_ELEV_POSITION_NUMBER_2VAL = -1006530,
        // The analytical model's end results (forces and moments at a member's start and end), for 018.
        STRUCTURAL_ANALYTICAL_MODEL_START_FORCE_X, STRUCTURAL_ANALYTICAL_MODEL_START_FORCE_Y, STRUCTURAL_ANALYTICAL_MODEL_START_FORCE_Z,
        STRUCTURAL_ANALYTICAL_MODEL_START_MOMENT_X, STRUCTURAL_ANALYTICAL_MODEL_START_MOMENT_Y, STRUCTURAL_ANALYTICAL_MODEL_START_MOMENT_Z,
        STRUCTURAL_ANALYTICAL_MODEL_END_FORCE_X, STRUCTURAL_ANALYTICAL_MODEL_END_FORCE_Y, STRUCTURAL_ANALYTICAL_MODEL_END_FORCE_Z,
        STRUCTURAL_ANALYTICAL_MODEL_END_MOMENT_X, STRUCTURAL_ANALYTICAL_MODEL_END_MOMENT_Y, STRUCTURAL_ANALYTICAL_MODEL_END_MOMENT_Z,
        // An element's structural material (a material's element id), for 018.
        STRUCTURAL_MATERIAL_PARAM,
        INVALID = -1,
        VIEW_PLAN_ASSOCIATED_LEVEL_ELEVATION = -1005190,
        STRUCTURAL_BEND_DIR_ANGLE = -1133700,
        // an analysis legend's offset upwards and outline width
        ABD_LEGEND_OFFSET_UP = -1150001,
        ABD_LEGEND_OUTLINE_WIDTH = -1150002
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.Exception
    {
        public ApplicationException() { }

        protected ApplicationException(string message) : base(message) { }
    }
}
