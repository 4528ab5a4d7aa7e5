/*
 * Force provider registered under the name "Revit" that reads end forces and moments directly from
 * the analytical model parameters of a Revit family instance. Each ForceId maps to one start or
 * end force or moment parameter. Forces are converted from Revit internal units to kilonewtons and
 * moments to kilonewton-metres. It offers a single data path, the empty string, and ignores the
 * path passed to GetForce. Elements that are not family instances, have no enabled analytical
 * model or lack the parameter yield false.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.SteelConnectionsDB
{
    internal class RevitForceProviderAddIn : IForceProviderAddIn
    {
        /// <summary>
        /// Static and mutable: ApplicabilityRangeForcesProvider compares add-in names against this
        /// value to decide the sign flip, so changing it changes both GetName and that check.
        /// </summary>
        public static string RevitForceAddInName = "Revit";

        // the name of the add in
        public string GetName()
        {
            return RevitForceProviderAddIn.RevitForceAddInName;
        }

        public List<string> GetForcePaths(Document doc)
        {
            List<string> list = new List<string>();
            // A single empty-string path, so callers that iterate over paths, such as the cached
            // add-in, make exactly one pass.
            list.Add("");
            return list;
        }
        public bool GetForce(string dataPath, Document doc, ElementId elemId, ForceId forceId, ref double f)
        {
            FamilyInstance rvtBeam = doc.GetElement(elemId) as FamilyInstance;
            if (rvtBeam == null)
                return false;
            BuiltInParameter resType = getBuiltInParam(forceId);

            // The caller's variable is reset to 0 first, so a failed read leaves 0 in it.
            f = 0.0;
            bool retval = GetEndForceVal(rvtBeam, resType, ref f);
            return retval;
        }
        private static bool GetEndForceVal(Element rvtBeam, BuiltInParameter resType, ref double value)
        {
            value = 0.0;

            AnalyticalModel anMod = rvtBeam.GetAnalyticalModel();
            // A missing or disabled analytical model gives false with the value at 0.
            if (anMod != null && anMod.IsEnabled())
            {
                Parameter param = anMod.get_Parameter(resType);
                if (param != null)
                {
                    // The parameter kind picks the conversion; any other parameter, including
                    // INVALID for an unmapped id, returns false.
                    switch (resType)
                    {
                        case BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_FORCE_X:
                        case BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_FORCE_Y:
                        case BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_FORCE_Z:
                        case BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_FORCE_X:
                        case BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_FORCE_Y:
                        case BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_FORCE_Z:
                            value = UnitUtils.ConvertFromInternalUnits(param.AsDouble(), UnitTypeId.Kilonewtons);
                            break;
                        case BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_MOMENT_X:
                        case BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_MOMENT_Y:
                        case BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_MOMENT_Z:
                        case BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_MOMENT_X:
                        case BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_MOMENT_Y:
                        case BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_MOMENT_Z:
                            value = UnitUtils.ConvertFromInternalUnits(param.AsDouble(), UnitTypeId.KilonewtonMeters);
                            break;
                        default:
                            return false;
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Any ForceId not listed maps to INVALID, which later leads GetEndForceVal to return
        /// false.
        /// </summary>
        private BuiltInParameter getBuiltInParam(ForceId forceId)
        {
            switch (forceId)
            {
                case ForceId.FxStart: return BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_FORCE_X;
                case ForceId.FyStart: return BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_FORCE_Y;
                case ForceId.FzStart: return BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_FORCE_Z;
                case ForceId.MxStart: return BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_MOMENT_X;
                case ForceId.MyStart: return BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_MOMENT_Y;
                case ForceId.MzStart: return BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_MOMENT_Z;
                case ForceId.FxEnd: return BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_FORCE_X;
                case ForceId.FyEnd: return BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_FORCE_Y;
                case ForceId.FzEnd: return BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_FORCE_Z;
                case ForceId.MxEnd: return BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_MOMENT_X;
                case ForceId.MyEnd: return BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_MOMENT_Y;
                case ForceId.MzEnd: return BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_MOMENT_Z;
            }

            return BuiltInParameter.INVALID;
        }
    }
}
