/*
 * Adds a beam's material name to an applicability descriptor. The name comes from the Revit family
 * instance's structural material or, when that does not resolve to a Material, from its category's
 * material if the category has material quantities.
 */
using Autodesk.AdvanceSteel.ApplicabilityRanges;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
    internal static class ApplicabilityRangeMaterialProvider
    {
        #region Material
        public static bool FillDesc(RuleApplicabilityObjectDescriptor beamDesc, Document doc, ElementId elemId)
        {
            FamilyInstance rvtBeam = doc.GetElement(elemId) as FamilyInstance;
            Material rvtMaterial = rvtBeam != null ? doc.GetElement(rvtBeam.StructuralMaterialId) as Material : null;
            if (rvtMaterial == null)
            {
                if (rvtBeam?.Category != null && rvtBeam.Category.HasMaterialQuantities)
                {
                    rvtMaterial = rvtBeam.Category.Material;
                }
            }

            // Returns false and leaves the descriptor unchanged when no element or no material
            // could be found.
            if (beamDesc == null || rvtBeam == null || rvtMaterial == null)
                return false;

            string strMaterialName = rvtMaterial.Name;
            beamDesc.AddValue(new RuleApplicabilityValue(strMaterialName, Unit.eUnitType.kNoUnitType, RuleApplicabilityPropertyId.kMaterial_Name));

            return true;
        }
        #endregion
    }
}
