/*
 * Reads up to twelve end forces and moments for a Revit beam or column from a named force provider
 * add-in, and adds each value found to an applicability descriptor. Before reading, it compares
 * the Revit beam's direction with the direction of the linked Advance Steel beam. When the two
 * point opposite ways, each start request is sent as the matching end request and vice versa, so
 * the values land under the steel object's own start and end. Values from the built-in "Revit"
 * provider pass through a sign flip for selected components, and components the add-in does not
 * supply are left out.
 */
using System;

using Autodesk.AdvanceSteel.ApplicabilityRanges;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

using Autodesk.Revit.DB;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.SteelConnectionsDB
{
    internal static class ApplicabilityRangeForcesProvider
    {
        #region Forces
        /// <summary>
        /// Returns false only when the descriptor or element is missing or the named add-in is not
        /// registered; otherwise it returns true, even if no value was found.
        /// </summary>
        public static bool FillDesc(RuleApplicabilityObjectDescriptor beamDesc, Document doc, ElementId elemId, string forceAddInName, string forcesDataPath)
        {
            FamilyInstance rvtBeam = doc.GetElement(elemId) as FamilyInstance;
            if (beamDesc == null || rvtBeam == null)
                return false;

            // Check is Advance Steel object inverted.
            // Inverted in this context means that Revit object start point is AS end point and vice-versa.
            bool bInverted = IsSteelObjectInverted(doc, elemId);

            IForceProviderAddIn addIn = ForceProviderAddInManager.GetInstance().GetAddIn(forceAddInName);
            if (addIn == null)
                return false;
            // One variable is reused by ref for all twelve reads; each value found is added under
            // the steel object's start or end property.
            double dfForce = 0.0;
            // The request goes to the Revit end chosen by GetRevitEnd, while the value is stored
            // under the unswapped id. The sign mapping also gets the unswapped id, which is enough
            // because its rule depends only on the component and not on the end.
            if(addIn.GetForce(forcesDataPath, doc, elemId, GetRevitEnd(ForceId.FxStart, bInverted), ref dfForce))
            {
                MapRevitForceToRobotConvention(forceAddInName, ForceId.FxStart, ref dfForce);
                beamDesc.AddValue(new RuleApplicabilityValue(dfForce, Unit.eUnitType.kForceUnit, RuleApplicabilityPropertyId.kFx_Start));
            }

            if (addIn.GetForce(forcesDataPath, doc, elemId, GetRevitEnd(ForceId.FyStart, bInverted), ref dfForce))
            {
                MapRevitForceToRobotConvention(forceAddInName, ForceId.FyStart, ref dfForce);
                beamDesc.AddValue(new RuleApplicabilityValue(dfForce, Unit.eUnitType.kForceUnit, RuleApplicabilityPropertyId.kFy_Start));
            }

            if (addIn.GetForce(forcesDataPath, doc, elemId, GetRevitEnd(ForceId.FzStart, bInverted), ref dfForce))
            {
                MapRevitForceToRobotConvention(forceAddInName, ForceId.FzStart, ref dfForce);
                beamDesc.AddValue(new RuleApplicabilityValue(dfForce, Unit.eUnitType.kForceUnit, RuleApplicabilityPropertyId.kFz_Start));
            }

            if (addIn.GetForce(forcesDataPath, doc, elemId, GetRevitEnd(ForceId.MxStart, bInverted), ref dfForce))
            {
                MapRevitForceToRobotConvention(forceAddInName, ForceId.MxStart, ref dfForce);
                // Moments are tagged with the moment unit, and the forces above with the force
                // unit.
                beamDesc.AddValue(new RuleApplicabilityValue(dfForce, Unit.eUnitType.kMomentUnit, RuleApplicabilityPropertyId.kMx_Start));
            }

            if (addIn.GetForce(forcesDataPath, doc, elemId, GetRevitEnd(ForceId.MyStart, bInverted), ref dfForce))
            {
                MapRevitForceToRobotConvention(forceAddInName, ForceId.MyStart, ref dfForce);
                beamDesc.AddValue(new RuleApplicabilityValue(dfForce, Unit.eUnitType.kMomentUnit, RuleApplicabilityPropertyId.kMy_Start));
            }

            if (addIn.GetForce(forcesDataPath, doc, elemId, GetRevitEnd(ForceId.MzStart, bInverted), ref dfForce))
            {
                MapRevitForceToRobotConvention(forceAddInName, ForceId.MzStart, ref dfForce);
                beamDesc.AddValue(new RuleApplicabilityValue(dfForce, Unit.eUnitType.kMomentUnit, RuleApplicabilityPropertyId.kMz_Start));
            }

            // The end block mirrors the start block; for an inverted beam these requests read the
            // Revit start.
            if (addIn.GetForce(forcesDataPath, doc, elemId, GetRevitEnd(ForceId.FxEnd, bInverted), ref dfForce))
            {
                MapRevitForceToRobotConvention(forceAddInName, ForceId.FxEnd, ref dfForce);
                beamDesc.AddValue(new RuleApplicabilityValue(dfForce, Unit.eUnitType.kForceUnit, RuleApplicabilityPropertyId.kFx_End));
            }

            if (addIn.GetForce(forcesDataPath, doc, elemId, GetRevitEnd(ForceId.FyEnd, bInverted), ref dfForce))
            {
                MapRevitForceToRobotConvention(forceAddInName, ForceId.FyEnd, ref dfForce);
                beamDesc.AddValue(new RuleApplicabilityValue(dfForce, Unit.eUnitType.kForceUnit, RuleApplicabilityPropertyId.kFy_End));
            }

            if (addIn.GetForce(forcesDataPath, doc, elemId, GetRevitEnd(ForceId.FzEnd, bInverted), ref dfForce))
            {
                MapRevitForceToRobotConvention(forceAddInName, ForceId.FzEnd, ref dfForce);
                beamDesc.AddValue(new RuleApplicabilityValue(dfForce, Unit.eUnitType.kForceUnit, RuleApplicabilityPropertyId.kFz_End));
            }

            if (addIn.GetForce(forcesDataPath, doc, elemId, GetRevitEnd(ForceId.MxEnd, bInverted), ref dfForce))
            {
                MapRevitForceToRobotConvention(forceAddInName, ForceId.MxEnd, ref dfForce);
                beamDesc.AddValue(new RuleApplicabilityValue(dfForce, Unit.eUnitType.kMomentUnit, RuleApplicabilityPropertyId.kMx_End));
            }

            if (addIn.GetForce(forcesDataPath, doc, elemId, GetRevitEnd(ForceId.MyEnd, bInverted), ref dfForce))
            {
                MapRevitForceToRobotConvention(forceAddInName, ForceId.MyEnd, ref dfForce);
                beamDesc.AddValue(new RuleApplicabilityValue(dfForce, Unit.eUnitType.kMomentUnit, RuleApplicabilityPropertyId.kMy_End));
            }

            if (addIn.GetForce(forcesDataPath, doc, elemId, GetRevitEnd(ForceId.MzEnd, bInverted), ref dfForce))
            {
                MapRevitForceToRobotConvention(forceAddInName, ForceId.MzEnd, ref dfForce);
                beamDesc.AddValue(new RuleApplicabilityValue(dfForce, Unit.eUnitType.kMomentUnit, RuleApplicabilityPropertyId.kMz_End));
            }

            return true;
        }
        // Opposite End for Inverted Objects
        private static ForceId GetRevitEnd(ForceId forceId, bool bInverted)
        {
            // Relies on each end id being its start id plus 10: when inverted, an id of 13 becomes
            // 3 and an id of 3 becomes 13.
            if (!bInverted)
                return forceId;

            if ((int)forceId > 10)
                return forceId - 10;
            else
                return forceId + 10;
        }

        /// <summary>
        /// Returns true when the Revit beam and its linked straight steel beam run in opposite
        /// directions. Returns false when the element is not linked to a straight beam, or is not a
        /// beam or column.
        /// </summary>
        private static bool IsSteelObjectInverted(Document doc, ElementId elemId)
        {
            bool bFlag = false;

            // get the AS object instance
            StraightBeam steelBeam = ApplicabilityRangeDescBuilder.GetSteelObject(doc, elemId) as StraightBeam;
            FamilyInstance rvtBeam = doc.GetElement(elemId) as FamilyInstance;
            if (steelBeam != null && rvtBeam != null && (rvtBeam.IsBeam() || rvtBeam.IsColumn()))
            {
                XYZ xyzStart, xzyEnd;
                // The Revit end points are copied into Advance Steel points so that both
                // directions are computed with the same vector type.
                HelperMethods.GetEndPoints(rvtBeam, doc, out xyzStart, out xzyEnd);
                Point3d asRvtStart = new Point3d(xyzStart.X, xyzStart.Y, xyzStart.Z);
                Point3d asRvtEnd = new Point3d(xzyEnd.X, xzyEnd.Y, xzyEnd.Z);
                // Only unit directions are compared, so a difference of scale between the two
                // models' coordinates does not change the result.
                Vector3d revitDir = asRvtEnd.Subtract(asRvtStart).GetNormal();

                Vector3d asDir = steelBeam.GetPointAtEnd().Subtract(steelBeam.GetPointAtStart()).GetNormal();

                // An angle above 90 degrees means the directions oppose: an exact reversal gives π
                // and counts as inverted, while a perpendicular pair gives π/2 and does not.
                if (revitDir.GetAngleTo(asDir) > Math.PI / 2.0)
                    bFlag = true;
            }

            return bFlag;
        }

        /// <summary>
        /// Negates Fx, Fz, Mx and Mz at both ends when the values come from the add-in named
        /// RevitForceAddInName, and returns whether it did so. Fy and My pass unchanged, so an Fx
        /// of 5.0 becomes -5.0 and an Fy of 5.0 stays 5.0.
        /// </summary>
        private static bool MapRevitForceToRobotConvention(string strAddIn, ForceId fId, ref double dfForce)
        {
            bool bRet = false;

            // The check is by name only; values from any other add-in, including a cache filled
            // from Revit under another name, are stored as given.
            if (RevitForceProviderAddIn.RevitForceAddInName == strAddIn)
            {
                if (ForceId.FxStart == fId ||
                ForceId.FxEnd == fId ||
                ForceId.FzStart == fId ||
                ForceId.FzEnd == fId ||
                ForceId.MxStart == fId ||
                ForceId.MxEnd == fId ||
                ForceId.MzStart == fId ||
                ForceId.MzEnd == fId)
                {
                    bRet = true;
                }
            }

            if(bRet)
            {
                dfForce = -dfForce;
            }

            return bRet;
        }

        #endregion
    }
}
