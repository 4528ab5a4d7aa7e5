/*
 * Builds an applicability descriptor for a Revit beam or column that is linked to an Advance Steel
 * beam. It fills the descriptor with the family name, the type name, end forces, section values
 * and material values, using the provider classes. A Revit element is resolved to its steel object
 * in two steps: the document's Revit link gives an external handle for the element, and the
 * attached steel database turns that handle into an object id. GetSteelObject builds on
 * GetSteelId, and Build checks GetSteelObject before it creates anything, so an element without a
 * linked steel beam yields null.
 */
using Autodesk.AdvanceSteel.ApplicabilityRanges;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Geometry;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.SteelConnectionsDB
{
    internal static class ApplicabilityRangeDescBuilder
    {
        /// <summary>
        /// Create "applicability descriptor" for the object. Used to extract object's properties.
        /// Will be used in "Applicaility Rule Editor" and "Profile calc. plugins" on Adv.Steel side.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elemId"></param>
        /// <returns>null in case of errors</returns>
        public static RuleApplicabilityObjectDescriptor Build(Document doc, ElementId elemId, string forceAddInName = "Revit", string forcesDataPath = "")
        {
            RuleApplicabilityObjectDescriptor retval = null;
            if (doc == null || elemId == null)
                return retval;

            // Validate is exchanged object still exist in steel model?
            // We need Advance Steel entity for computations.
            FilerObject fo = GetSteelObject(doc, elemId);
            // Precondition for any result: the linked steel object must exist and be a beam kind;
            // otherwise Build returns null without reading the Revit element.
            if (fo == null || !fo.IsKindOf(FilerObject.eObjectType.kBeam))
                return retval;

            FamilyInstance famInst = doc.GetElement(elemId) as FamilyInstance;
            if (famInst != null)
            {
                // Other family instances leave retval null, so the fill block below is skipped and
                // null is returned.
                if (famInst.IsBeam() || famInst.IsColumn())
                {
                    // The descriptor carries both ids: the Revit element's integer value and the
                    // steel object id.
                    retval = new RuleApplicabilityBeamDescriptor(elemId.IntegerValue, GetSteelId(doc, elemId));
                }
            }

            // fill descriptor with data
            if (retval != null)
            {
                string strFamilyName;
                // famInst is non-null here, since retval is only set inside its null check; the
                // family name is stored as the section class and the type name below as the
                // section name.
                if (GetFamilyName(famInst, out strFamilyName))
                    retval.AddValue(new RuleApplicabilityValue(strFamilyName, Unit.eUnitType.kNoUnitType, RuleApplicabilityPropertyId.kSection_Class));

                string strTypeName;
                if (GetTypeName(famInst, out strTypeName))
                    retval.AddValue(new RuleApplicabilityValue(strTypeName, Unit.eUnitType.kNoUnitType, RuleApplicabilityPropertyId.kSection_Name));

                // force
                bool bRet = ApplicabilityRangeForcesProvider.FillDesc(retval, doc, elemId, forceAddInName, forcesDataPath);

                // section
                bool fret = ApplicabilityRangeSectionProvider.FillDesc(retval, doc, elemId);

                // material
                bool fret2 = ApplicabilityRangeMaterialProvider.FillDesc(retval, doc, elemId);
            }

            // A non-null result only means the element is a linked beam or column; the force,
            // section and material providers may still have added nothing.
            return retval;
        }

        public static Autodesk.AdvanceSteel.CADLink.Database.ObjectId GetSteelId(Document doc, ElementId elemId)
        {
            // kNull is returned when the document has no steel attachments, no Revit link or no
            // open database.
            Autodesk.AdvanceSteel.CADLink.Database.ObjectId retval = Autodesk.AdvanceSteel.CADLink.Database.ObjectId.kNull;

            SteelAttDocument steeDoc = SteelModelManager.Instance.GetAttachments(doc);
            RvtExtLink link = steeDoc != null ? steeDoc.RevitLink : null;
            if (link != null)
            {
                Autodesk.AdvanceSteel.DocumentManagement.OpenDatabase odb = steeDoc.Db;
                if (odb != null)
                    retval = odb.getObjectIdFromHandle(link.GetExtHandle(elemId));
            }

            return retval;
        }

        public static FilerObject GetSteelObject(Document doc, ElementId elemId)
        {
            FilerObject retval = null;

            Autodesk.AdvanceSteel.CADLink.Database.ObjectId id = GetSteelId(doc, elemId);
            // An unlinked element gives a null id, so no lookup is made and null is returned.
            if (!id.IsNull())
            {
                retval = FilerObject.GetFilerObject(id);
            }

            return retval;
        }
        
        private static bool GetFamilyName(FamilyInstance famInstance, out string strFamilyName)
        {
            strFamilyName = famInstance.Symbol.FamilyName;
            return true;
        }
        private static bool GetTypeName(FamilyInstance famInstance, out string strTypeName)
        {
            strTypeName = famInstance.Symbol.Name;
            return true;
        }
    }
}
