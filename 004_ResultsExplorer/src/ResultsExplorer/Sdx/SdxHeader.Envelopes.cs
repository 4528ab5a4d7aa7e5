/*
 * Builds the header's model items and result descriptors for surface elements and for envelope
 * result packages read through the Revit Results Builder API. SetHeaderElementsSurfaces narrows a
 * set of element ids to floor, wall, slab and foundation surfaces. It creates one model item per
 * kept element with a global-axis coordinate system and attaches one result descriptor per
 * measurement, plus an optional deformation entry. The two SetDataForEnvelopes overloads do the
 * same grouping for a local ResultsPackage and a remote ResultsPackageDescriptor. They split
 * measurements that have results into node, bar and surface groups, add reaction and displacement
 * descriptors to the first model item, then build elements before building result lists.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using System.Collections.Generic;
using System;
using System.Linq;

namespace ResultsExplorer.Sdx
{
    public partial class SdxHeader : SdxMultiFormatItem
    {
        // categories read as surfaces that come from an analytical model
        private const BuiltInCategory AnalyticalSurfaceFloorCategory = (BuiltInCategory)(-2000546);
        /// <summary>
        /// Second category constant. Like the floor constant it passes the surface filter below,
        /// but unlike it, it also counts toward isAnalytic.
        /// </summary>
        private const BuiltInCategory AnalyticalSurfaceWallCategory = (BuiltInCategory)(-2000545);

        /// <summary>
        /// Appends one model item to Element for each id that resolves to a kept surface category
        /// and is not an isolated foundation. The only value returned is true, so a caller cannot
        /// learn from it how many ids were skipped.
        /// </summary>
        protected bool
            SetHeaderElementsSurfaces(ICollection<ElementId> elements, Document revitDoc,
                                      List<MeasurementDescription> measurements)
        {
            // Ids are handled in the collection's order, so model items are appended in that
            // order. A repeated id produces a repeated model item, because nothing here checks
            // Element for an existing entry.
            foreach (ElementId id in elements)
            {
                // A resolved element reads its category below, so an element without a category
                // cannot pass this point.
                Element element = revitDoc.GetElement(id);
                // Ids that no longer resolve to an element in the document are skipped without any
                // record.
                if (element == null) continue;
                // The category's integer id is cast to BuiltInCategory so one comparison style
                // covers both the enum members and the two numeric constants above.
                BuiltInCategory cat = (BuiltInCategory)element.Category.Id.IntegerValue;
                // filtro para no cargar superficies que no tiene datos asociados
                if (cat != BuiltInCategory.OST_FoundationSlabAnalytical && cat != BuiltInCategory.OST_WallAnalytical &&
                    cat != BuiltInCategory.OST_FloorAnalytical && cat != BuiltInCategory.OST_StructuralFoundation &&
                    cat != AnalyticalSurfaceFloorCategory && cat != AnalyticalSurfaceWallCategory &&
                    cat != BuiltInCategory.OST_Floors && cat != BuiltInCategory.OST_Walls) continue;
                // True only for physical walls, analytical walls and the wall surface constant.
                // Floors, slabs and foundations get false. The flag goes to SetModelItemResultInfo
                // for every measurement descriptor but not for the deformation entry.
                bool isAnalytic = cat == BuiltInCategory.OST_Walls ||
                                  cat == BuiltInCategory.OST_WallAnalytical ||
                                  cat == AnalyticalSurfaceWallCategory;
                // Only structural foundations need the extra lookup; every other kept category
                // goes straight to model item creation.
                if (cat == BuiltInCategory.OST_StructuralFoundation)
                {
                    // A structural foundation may have an analytical element. The
                    // foundation is skipped only when that element's category is an isolated
                    // foundation; any other foundation loads as a surface.
                    ElementId analyId = element.GetAnalyticalModelId();
                    // When this lookup yields no element, the inner check is skipped and the
                    // foundation is kept as a surface.
                    Element anEleme = revitDoc.GetElement(analyId);
                    if (anEleme != null)
                    {
                        // The analytical element's category is read the same way as the outer
                        // element's, by casting its integer id.
                        BuiltInCategory analyCat = (BuiltInCategory)anEleme.Category.Id.IntegerValue;
                        // isolated foundations are not loaded as surfaces
                        if (analyCat == BuiltInCategory.OST_IsolatedFoundationAnalytical)
                            continue;
                    }
                }
                // The item is created with this header as its parent, but it joins Element only at
                // the end of the loop body, after all its results are attached.
                SdxModelItem modelItem = SdxModelItem.Create(this);
                // For the five analytical surface categories, the stored id is taken from the
                // element that AnalyticalModel.GetElementId points to, not from the analytical
                // element's own id. Physical floors, walls and structural foundations take their
                // own id in the else branch.
                if (cat == BuiltInCategory.OST_FloorAnalytical
                    || cat == AnalyticalSurfaceFloorCategory
                    || cat == BuiltInCategory.OST_WallAnalytical
                    || cat == BuiltInCategory.OST_FoundationSlabAnalytical
                    || cat == AnalyticalSurfaceWallCategory)
                {
                    Element family = revitDoc.GetElement((element as AnalyticalModel).GetElementId());
                    // IdRevit keeps the integer form and IdRevitMy the ElementId form. Both come
                    // from the same element, so they always agree.
                    modelItem.IdRevit = family.Id.IntegerValue;
                    modelItem.IdRevitMy = family.Id;
                }
                else
                {
                    // Physical categories and structural foundations are keyed by the id that was
                    // passed in.
                    modelItem.IdRevit = id.IntegerValue;
                    modelItem.IdRevitMy = id;
                }
                // must fill lcs in child elements
                modelItem.Lcs = SdxLcs.Create(modelItem);
                // The three basis vectors form the identity frame (1,0,0), (0,1,0), (0,0,1), so
                // local axes match global axes for every surface item.
                modelItem.Lcs.BasisX.Set(1.0, 0.0, 0.0);
                modelItem.Lcs.BasisY.Set(0.0, 1.0, 0.0);
                modelItem.Lcs.BasisZ.Set(0.0, 0.0, 1.0);
                // first set results;
                // any case is needed to correct unit with SetModelItemResultInfo
                int i = 0;
                // The counter i grows only for measurements without a mapped physical kind, so it
                // numbers the unmapped ones alone.
                foreach (MeasurementDescription measurement in measurements)
                {
                    // Names found in ResultSurfaceToPhysical take their physical kind, id and
                    // display name from the SdxData tables instead of the measurement itself.
                    if (SdxData.ResultSurfaceToPhysical.Keys.Contains(measurement.Name))
                    {
                        SdxResultItemInfo resInfo2 = SdxResultItemInfo.Create(modelItem);
                        SdxData.EPhysical physical2 = SdxData.ResultSurfaceToPhysical[measurement.Name];
                        resInfo2.Physical = physical2;
                        // For mapped results the id is the enum's integer value, so two mapped
                        // measurements with the same kind get the same id.
                        resInfo2.IdPhysical = (int)physical2;
                        resInfo2.PhysicalName = SdxData.PhysicaName[physical2];
                        // Every surface descriptor gets direction (0,0,1) and is marked scalar,
                        // whatever its result type.
                        resInfo2.Direction.Set(0.0, 0.0, 1.0);
                        resInfo2.IsVector = false;
                        // Called before DisplayType is assigned, so the switch below overrides any
                        // display type left here for Surface, Vector and Diagram measurements.
                        SetModelItemResultInfo(modelItem, resInfo2, isAnalytic);
                        // Surface maps to MAP, Vector to VECTOR and Diagram to DIAGRAM.
                        switch (measurement.ResultType)
                        {
                            case MeasurementResultType.Surface:
                                resInfo2.DisplayType = SdxData.EDisplaType.MAP;
                                break;
                            case MeasurementResultType.Vector:
                                resInfo2.DisplayType = SdxData.EDisplaType.VECTOR;
                                break;
                            case MeasurementResultType.Diagram:
                                resInfo2.DisplayType = SdxData.EDisplaType.DIAGRAM;
                                break;
                            // Any other result type keeps whatever DisplayType the descriptor
                            // already holds.
                            default:
                                break;
                        }
                        modelItem.Result.Add(resInfo2);
                    }
                    else
                    {
                        // Unmapped names all share the I_RES_OTHER_SURF kind and keep the
                        // measurement's own name for display.
                        SdxResultItemInfo resInfo = SdxResultItemInfo.Create(modelItem);
                        resInfo.Physical = SdxData.EPhysical.I_RES_OTHER_SURF;
                        resInfo.PhysicalName = measurement.Name;
                        // Each unmapped id is offset by its position among the unmapped
                        // measurements. For measurements [A unmapped, B mapped, C unmapped], A
                        // gets (int)I_RES_OTHER_SURF + 0 and C gets + 1, so the ids stay distinct
                        // even when mapped names are interleaved.
                        resInfo.IdPhysical = (int)resInfo.Physical + i;
                        resInfo.Direction.Set(0.0, 0.0, 1.0);
                        resInfo.IsVector = false;
                        SetModelItemResultInfo(modelItem, resInfo, isAnalytic);
                        // Same type-to-display mapping as the mapped branch, applied after
                        // SetModelItemResultInfo for the same reason.
                        switch (measurement.ResultType)
                        {
                            case MeasurementResultType.Surface:
                                resInfo.DisplayType = SdxData.EDisplaType.MAP;
                                break;
                            case MeasurementResultType.Vector:
                                resInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                                break;
                            case MeasurementResultType.Diagram:
                                resInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                                break;
                            default:
                                break;
                        }
                        modelItem.Result.Add(resInfo);
                        // Incremented only here, so mapped measurements do not use up offsets.
                        i += 1;
                    }
                }
                // need this to select na view
                var resVector = measurements.Where(m => m.HasResults == true &&
                                                      ((m.Name == SurfaceResultType.DecompositionStress.ToString()) ||
                                                       (m.Name == SurfaceResultType.DecompositionStrain.ToString()) ||
                                                       (m.Name == SurfaceResultType.ForceXYZ.ToString()))).ToList();
                // A single deformation entry is added per item when any decomposition stress,
                // decomposition strain or ForceXYZ measurement has results, however many of them
                // match.
                if (resVector.Count > 0)
                {
                    SdxResultItemInfo resInfo = SdxResultItemInfo.Create(modelItem);
                    resInfo.Physical = SdxData.EPhysical.I_RES_DEFORMATION;
                    // Uses a fixed IdPhysical of 3500 rather than the enum's integer value, unlike
                    // the mapped descriptors above.
                    resInfo.IdPhysical = 3500;
                    resInfo.PhysicalName = "Deformation";
                    resInfo.DisplayType = SdxData.EDisplaType.DEFORMATION;
                    // isAnalytic is passed as false here whatever the element's category.
                    SetModelItemResultInfo(modelItem, resInfo, false);
                    modelItem.Result.Add(resInfo);
                }
                // add a new node model in element dictionary
                Element.Add(modelItem);
            }
            // Reached only after every id has been processed.
            return true;
        }
        
        /// <summary>
        /// Envelope setup for a local ResultsPackage. It reads Measurements to pick which helpers
        /// run and ElementIds for the element-building calls.
        /// </summary>
        public void SetDataForEnvelopes(ResultsPackage package, Document revitDoc)
        {
            // envelopes has 4 cases
            // -only nodes / internal edges: case 1
            // -surface inside model: case 2
            // in both case 1 and 2 , node model envelopes properties should be added
            // -bar: case 3
            // -surface at boundary: case 4
            bool hasReactions = package.Measurements.Where(m => m.HasResults == true &&
                                             m.ResultType == MeasurementResultType.EdgeLinear).ToList().Count > 0;
            // Each flag is true when at least one measurement with results has that type. The name
            // filters below do not affect them.
            bool hasBars = package.Measurements.Where(m => m.HasResults == true &&
                                             m.ResultType == MeasurementResultType.LinearResult).ToList().Count > 0;
            // Surface measurements decide whether the surface element and result helpers run.
            bool hasSurfaces = package.Measurements.Where(m => m.HasResults == true &&
                                             m.ResultType == MeasurementResultType.Surface).ToList().Count > 0;
            // name categories
            string[] arrayResBar = Enum.GetNames(typeof(LinearResultType));
            // Surface names are accepted only when they exactly match a SurfaceResultType member
            // name. Array Contains on strings compares case-sensitively.
            string[] arrayResSurf = Enum.GetNames(typeof(SurfaceResultType));
            // These four names must match the switch cases below; a name added here without a case
            // expands to no physicals.
            string[] arrayResNode = new string[] { "Force", "Moment", "Displacement", "Rotation" };
            // hasReactions can be true while this list is empty, for example when every EdgeLinear
            // name falls outside the four names. Then the expansion loop adds nothing, but
            // SetHeaderResultsForNodeEnvelope still runs with an empty list.
            List<MeasurementDescription> resNodes = package.Measurements.Where(m => m.HasResults == true &&
                                                   m.ResultType == MeasurementResultType.EdgeLinear && arrayResNode.Contains(m.Name)).ToList();
            List<MeasurementDescription> resBars = package.Measurements.Where(m => m.HasResults == true &&
                                                   m.ResultType == MeasurementResultType.LinearResult && arrayResBar.Contains(m.Name)).ToList();
            List<MeasurementDescription> resSurfaces = package.Measurements.Where(m => m.HasResults == true &&
                                                   m.ResultType == MeasurementResultType.Surface && arrayResSurf.Contains(m.Name)).ToList();
            // These complementary lists hold measurements with results whose names fall outside
            // the known names for each type.
            List<MeasurementDescription> otherNodes = package.Measurements.Where(m => m.HasResults == true &&
                                                   m.ResultType == MeasurementResultType.EdgeLinear && !arrayResNode.Contains(m.Name)).ToList();
            List<MeasurementDescription> otherBars = package.Measurements.Where(m => m.HasResults == true &&
                                                   m.ResultType == MeasurementResultType.LinearResult && !arrayResBar.Contains(m.Name)).ToList();
            List<MeasurementDescription> otherSurfaces = package.Measurements.Where(m => m.HasResults == true &&
                                                   m.ResultType == MeasurementResultType.Surface && !arrayResSurf.Contains(m.Name)).ToList();
            // set blank results per element, for all case
            if (hasReactions)
            {
                // Reaction and displacement descriptors go on the first model item only. Element
                // must already hold at least one item whenever any EdgeLinear measurement has
                // results.
                SdxModelItem element = Element[0];
                foreach (MeasurementDescription measurment in resNodes)
                {
                    // Each of the four names expands to six physicals, bottom and top for the X, Y
                    // and Z components.
                    List<SdxData.EPhysical> list = new List<SdxData.EPhysical>();
                    switch (measurment.Name)
                    {
                        case "Force":
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_FX_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_FY_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_TOP);
                            break;
                        case "Moment":
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_MX_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_MY_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_TOP);
                            break;
                        case "Displacement":
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP);
                            break;
                        case "Rotation":
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP);
                            break;
                    }
                    // set results for each node
                    foreach (SdxData.EPhysical e in list)
                    {
                        // set results
                        int idKey = (int)e;
                        // Result is checked by the integer physical id, so a second "Force"
                        // measurement, or a repeated call, adds no duplicate descriptors.
                        if (!element.Result.Keys.Contains(idKey))
                        {
                            SdxResultItemInfo resInfo = SdxResultItemInfo.Create(element);
                            resInfo.Physical = e;
                            resInfo.IdPhysical = idKey;
                            resInfo.PhysicalName = SdxData.PhysicaName[e];
                            // Node descriptors are always set up with isAnalytic false.
                            SetModelItemResultInfo(element, resInfo, false);
                            element.Result.Add(resInfo);
                        }
                    }
                }
            }
            // All element-building calls run before any result-building calls, so both bar and
            // surface items exist before either result list is processed.
            if (hasBars)
            {
                // Bar elements come from the package's ElementIds and take only the bar
                // measurements with known names.
                SetHeaderElementsBarsEnvelope(package.ElementIds, revitDoc, resBars);
            }
            if (hasSurfaces)
            {
                // Surface elements come from the same ElementIds but take only the surface
                // measurements with known names.
                SetHeaderElementsSurfacesEnvelope(package.ElementIds, revitDoc, resSurfaces);
            }
            if (hasReactions)
            {
                // Node results use resNodes only; EdgeLinear measurements with other names are not
                // passed on.
                SetHeaderResultsForNodeEnvelope(resNodes);
            }
            if (hasBars)
            {
                // Bars and surfaces share one result helper and differ only in the filtered list
                // each receives.
                SetHeaderResultsForEnvelope(resBars);
            }
            if (hasSurfaces)
            {
                SetHeaderResultsForEnvelope(resSurfaces);
            }
        }
        /// <summary>
        /// Same steps as the ResultsPackage overload, reading Measurements and Elements from a
        /// remote ResultsPackageDescriptor. A change to one body needs the same change in the other
        /// for both sources to build the same header.
        /// </summary>
        public void SetDataForEnvelopes(ResultsPackageDescriptor packageCloud, Document revitDoc)
        {
            // envelopes has 4 cases
            // -only nodes / internal edges: case 1
            // -surface inside model: case 2
            // in both case 1 and 2 , node model envelopes properties should be added
            // -bar: case 3
            // -surface at boundary: case 4
            bool hasReactions = packageCloud.Measurements.Where(m => m.HasResults == true &&
                                             m.ResultType == MeasurementResultType.EdgeLinear).ToList().Count > 0;
            // As in the local overload, each flag only checks result type and HasResults, not the
            // name.
            bool hasBars = packageCloud.Measurements.Where(m => m.HasResults == true &&
                                             m.ResultType == MeasurementResultType.LinearResult).ToList().Count > 0;
            bool hasSurfaces = packageCloud.Measurements.Where(m => m.HasResults == true &&
                                             m.ResultType == MeasurementResultType.Surface).ToList().Count > 0;
            // name categories
            string[] arrayResBar = Enum.GetNames(typeof(LinearResultType));
            // Exact, case-sensitive match against SurfaceResultType member names, as in the local
            // overload.
            string[] arrayResSurf = Enum.GetNames(typeof(SurfaceResultType));
            string[] arrayResNode = new string[] { "Force", "Moment", "Displacement", "Rotation" };
            // An empty list here with hasReactions true still leads to a node-envelope call with
            // no measurements.
            List<MeasurementDescription> resNodes = packageCloud.Measurements.Where(m => m.HasResults == true &&
                                                   m.ResultType == MeasurementResultType.EdgeLinear && arrayResNode.Contains(m.Name)).ToList();
            List<MeasurementDescription> resBars = packageCloud.Measurements.Where(m => m.HasResults == true &&
                                                   m.ResultType == MeasurementResultType.LinearResult && arrayResBar.Contains(m.Name)).ToList();
            List<MeasurementDescription> resSurfaces = packageCloud.Measurements.Where(m => m.HasResults == true &&
                                                   m.ResultType == MeasurementResultType.Surface && arrayResSurf.Contains(m.Name)).ToList();
            List<MeasurementDescription> otherNodes = packageCloud.Measurements.Where(m => m.HasResults == true &&
                                                   m.ResultType == MeasurementResultType.EdgeLinear && !arrayResNode.Contains(m.Name)).ToList();
            List<MeasurementDescription> otherBars = packageCloud.Measurements.Where(m => m.HasResults == true &&
                                                   m.ResultType == MeasurementResultType.LinearResult && !arrayResBar.Contains(m.Name)).ToList();
            List<MeasurementDescription> otherSurfaces = packageCloud.Measurements.Where(m => m.HasResults == true &&
                                                   m.ResultType == MeasurementResultType.Surface && !arrayResSurf.Contains(m.Name)).ToList();
            // set blank results per element, for all case
            if (hasReactions)
            {
                // Needs at least one model item in Element before this runs, and only that first
                // item receives the node descriptors.
                SdxModelItem element = Element[0];
                foreach (MeasurementDescription measurment in resNodes)
                {
                    List<SdxData.EPhysical> list = new List<SdxData.EPhysical>();
                    switch (measurment.Name)
                    {
                        case "Force":
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_FX_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_FY_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_TOP);
                            break;
                        case "Moment":
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_MX_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_MY_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_TOP);
                            break;
                        case "Displacement":
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP);
                            break;
                        case "Rotation":
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM);
                            list.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP);
                            break;
                    }
                    // set results for each node
                    foreach (SdxData.EPhysical e in list)
                    {
                        // set results
                        int idKey = (int)e;
                        // The integer-id check keeps repeated names or calls from adding duplicate
                        // descriptors to the first item.
                        if (!element.Result.Keys.Contains(idKey))
                        {
                            SdxResultItemInfo resInfo = SdxResultItemInfo.Create(element);
                            resInfo.Physical = e;
                            resInfo.IdPhysical = idKey;
                            resInfo.PhysicalName = SdxData.PhysicaName[e];
                            // isAnalytic is false for every node descriptor here too.
                            SetModelItemResultInfo(element, resInfo, false);
                            element.Result.Add(resInfo);
                        }
                    }
                }
            }
            if (hasBars)
            {
                // The descriptor's Elements take the place of the local package's ElementIds as
                // the source of element ids.
                SetHeaderElementsBarsEnvelope(packageCloud.Elements, revitDoc, resBars);
            }
            if (hasSurfaces)
            {
                // Surface elements are built from the same Elements collection with the known
                // surface measurements.
                SetHeaderElementsSurfacesEnvelope(packageCloud.Elements, revitDoc, resSurfaces);
            }
            if (hasReactions)
            {
                // Node results are set up only from the four known node names.
                SetHeaderResultsForNodeEnvelope(resNodes);
            }
            if (hasBars)
            {
                // Result helpers run only after both element helpers, matching the order in the
                // local overload.
                SetHeaderResultsForEnvelope(resBars);
            }
            if (hasSurfaces)
            {
                SetHeaderResultsForEnvelope(resSurfaces);
            }
        }
    }
}
