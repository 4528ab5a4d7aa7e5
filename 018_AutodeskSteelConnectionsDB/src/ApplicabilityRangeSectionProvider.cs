using System.Collections.Generic;
using Autodesk.AdvanceSteel.ApplicabilityRanges;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Modelling;

using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Adds the section shape of a beam's steel profile to its applicability descriptor: the height, width, web and
    /// flange thickness the profile has, in millimetres.
    /// </summary>
    internal static class ApplicabilityRangeSectionProvider
    {
        #region Section
        public static bool FillDesc(RuleApplicabilityObjectDescriptor beamDesc, Document doc, ElementId elemId)
        {
            Beam steelBeam = ApplicabilityRangeDescBuilder.GetSteelObject(doc, elemId) as Beam;
            if (beamDesc == null || steelBeam == null)
                return false;

            Dictionary<string, object> dimensions = steelBeam.GetProfType().GetParameters();
            AddDimension(beamDesc, dimensions, "H", RuleApplicabilityPropertyId.kSectionShape_Height);
            AddDimension(beamDesc, dimensions, "B", RuleApplicabilityPropertyId.kSectionShape_Width);
            AddDimension(beamDesc, dimensions, "Tw", RuleApplicabilityPropertyId.kSectionShape_WebThickness);
            AddDimension(beamDesc, dimensions, "Tf", RuleApplicabilityPropertyId.kSectionShape_FlangeThickness);

            return true;
        }

        // A profile kind without the dimension adds nothing for it.
        private static void AddDimension(RuleApplicabilityObjectDescriptor beamDesc, Dictionary<string, object> dimensions, string name, RuleApplicabilityPropertyId id)
        {
            object value;
            if (dimensions.TryGetValue(name, out value) && value is double)
                beamDesc.AddValue(new RuleApplicabilityValue((double)value, Unit.eUnitType.kDistance, id));
        }
        #endregion
    }
}
