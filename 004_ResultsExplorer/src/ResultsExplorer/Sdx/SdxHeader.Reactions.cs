/*
 * Turns analysis-result measurements into header entries: physical result kinds registered for
 * envelopes, and model items that carry reaction or displacement result descriptors for bars,
 * surfaces, boundary conditions and foundations. Each measurement name is mapped to an
 * SdxData.EPhysical value through the bar or surface lookup tables or a literal name switch, and
 * envelope requests expand each quantity into a BOTTOM/TOP pair. Header-level kinds go into the
 * Result collection, keyed by the integer value of the physical kind. Per-element descriptors go
 * into model items, which are appended to the Element collection. A separate method fills a model
 * item's local coordinate system from the element's analytical model, or from identity axes for
 * boundary conditions.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;


namespace ResultsExplorer.Sdx
{
    public partial class SdxHeader : SdxMultiFormatItem
    {
        /// <summary>
        /// Registers envelope result kinds at header level. It returns false only for an empty list
        /// and true otherwise, even when no new kind was added. Each Bar or Surface measurement is
        /// translated to its base physical kind, and that kind is then replaced by its BOTTOM and
        /// TOP variants.
        /// </summary>
        protected bool SetHeaderResultsForEnvelope(IList<MeasurementDescription> measurements)
        {
            if (measurements.Count == 0)
            {
                return false;
            }

            // Iterate measurements.
            foreach (MeasurementDescription measurement in measurements)
            {
                // I_NULL stays for result types other than Bar and Surface. No case in the second
                // switch matches it, so such measurements add nothing.
                SdxData.EPhysical physicalType = SdxData.EPhysical.I_NULL;
                switch (measurement.ResultType)
                {
                    case MeasurementResultType.Bar:
                        // Unlike the element methods below, this lookup does not test
                        // Keys.Contains first, so every Bar measurement name is expected to be a
                        // key of ResultBarToPhysical.
                        physicalType = SdxData.ResultBarToPhysical[measurement.Name];
                        break;
                    case MeasurementResultType.Surface:
                        // The same expectation holds for Surface measurement names and
                        // ResultSurfaceToPhysical.
                        physicalType = SdxData.ResultSurfaceToPhysical[measurement.Name];
                        break;
                }
                // Each listed base kind yields exactly two entries, BOTTOM first and TOP second.
                // For example, I_EVT_FORCE_BAR_FX gives I_EVT_FORCE_BAR_FX_BOTTOM and
                // I_EVT_FORCE_BAR_FX_TOP. Any kind not listed, including surface reaction kinds,
                // leaves the list empty and registers nothing.
                List<SdxData.EPhysical> physicalTypes = new List<SdxData.EPhysical>();
                switch(physicalType)
                {
                    case SdxData.EPhysical.I_EVT_FORCE_BAR_FX:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FX_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_FORCE_BAR_FY:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FY_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_FORCE_BAR_FZ:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_FORCE_BAR_MX:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MX_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_FORCE_BAR_MY:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MY_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_FORCE_BAR_MZ:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_ROTATION_BAR_RX:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RX_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_ROTATION_BAR_RY:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RY_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_STRESS_BAR_SFX:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SFX_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP);
                        break;
                    case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z:
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_NXX:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_NXX_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_NXX_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_NYY:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_NYY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_NYY_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_NXY:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_NXY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_NXY_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_MXX:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_MXX_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_MXX_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_MYY:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_MYY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_MYY_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_MXY:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_MXY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_MXY_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_QXX:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_QXX_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_QXX_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_QYY:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_QYY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_QYY_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_SXX:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_SXX_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_SXX_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_SYY:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_SYY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_SYY_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_SXY:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_SXY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_SXY_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_TXX:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_TXX_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_TXX_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DETAILED_TYY:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_TYY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DETAILED_TYY_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP);
                        break;
                    case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ:
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM);
                        physicalTypes.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP);
                        break;
                }
                foreach(SdxData.EPhysical envPhysical in physicalTypes)
                {
                    // Result is keyed by the integer value of the physical kind. The Contains
                    // check keeps a kind from being registered twice when several measurements map
                    // to the same pair or the method runs again.
                    int idEnv = (int)envPhysical;
                    if (!Result.Keys.Contains(idEnv))
                    {
                        // The new entry is created against the Result collection and only then
                        // added to it. Physical and IdPhysical are set together so the key used by
                        // the Contains check above matches the stored id.
                        SdxResultInfo result = SdxResultInfo.Create(Result);
                        result.Physical = envPhysical;
                        result.IdPhysical = (int)result.Physical;
                        result.HasEnvelope = HasEnvelope(result.Physical);
                        // PhysicalMeasure must hold an entry for every BOTTOM and TOP kind reached
                        // above, because the value is read through the indexer with no fallback.
                        result.MeasureType = (int)SdxData.PhysicalMeasure[result.Physical];
                        Result.Add(result);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Builds result descriptors for bar-type elements, meaning structural columns, framing and
        /// analytical columns, braces and beams. All matching elements feed one model item with
        /// IdRevit 0 in global axes, so the descriptors describe the result set as a whole rather
        /// than each element. Always returns true.
        /// </summary>
        protected bool SetHeaderElementsReactionsBars(ICollection<ElementId> elements, Document revitDoc, List<MeasurementDescription> measurements)
        {
            foreach (ElementId elementId in elements)
            {
                Autodesk.Revit.DB.Element revitElem = revitDoc.GetElement(elementId);
                // Ids that no longer resolve to an element in the document are skipped silently.
                if (revitElem == null)
                    continue;
                // The category is recovered by casting the integer value of the category id to
                // BuiltInCategory, and the category lists below compare against it.
                BuiltInCategory category = (BuiltInCategory)revitElem.Category.Id.IntegerValue;
                if (category == BuiltInCategory.OST_StructuralColumns || category == BuiltInCategory.OST_StructuralFraming || category == BuiltInCategory.OST_ColumnAnalytical || category == BuiltInCategory.OST_BraceAnalytical || category == BuiltInCategory.OST_BeamAnalytical)
                {
                    SdxModelItem modelItem = null;
                    // If Element already holds key 0, that item is reused and the descriptors are
                    // appended to it. Otherwise a fresh item is built.
                    if (Element.Keys.Contains(0))
                    {
                        modelItem = Element[0];
                    }
                    else
                    {
                        modelItem = SdxModelItem.Create(this);
                        modelItem.IdRevit = 0;
                        // The item gets the global coordinate system rather than one taken from
                        // any element, because it is shared across all matching elements.
                        modelItem.Lcs = SdxLcs.Global(modelItem);
                    }
                    
                    // The measurement loop runs once for each matching element, always writing
                    // into the same item selected above.
                    foreach (MeasurementDescription mez in measurements)
                    {
                        // Measurement names missing from the bar table are skipped, so the indexer
                        // on the next line always finds its key.
                        if (SdxData.ResultBarToPhysical.Keys.Contains(mez.Name))
                        {
                            SdxResultItemInfo result = SdxResultItemInfo.Create(modelItem);
                            SdxData.EPhysical physical = SdxData.ResultBarToPhysical[mez.Name];
                            result.Physical = physical;
                            result.IdPhysical = (int)physical;
                            result.DisplayType = SdxData.EDisplaType.VECTOR;
                            result.PhysicalName = SdxData.PhysicaName[physical];
                            // Called before the descriptor is added to modelItem.Result, with the
                            // same false flag used in every other call in this file.
                            SetModelItemResultInfo(modelItem, result, false);
                            modelItem.Result.Add(result);
                        }

                    }
                    // Element.Add runs both for a newly created item and for one that was fetched
                    // under key 0.
                    Element.Add(modelItem);
                }
            }
            return true;
        }
        /// <summary>
        /// Surface counterpart of the bar method, for floors, walls and structural foundations,
        /// using ResultSurfaceToPhysical. It also gets or creates the shared item with IdRevit 0.
        /// The packageType argument only matters for the FZ reaction remap below.
        /// </summary>
        protected bool SetHeaderElementsReactionsSurfaces(ResultsPackageTypes packageType, ICollection<ElementId> elements, Document revitDoc, List<MeasurementDescription> measurements)
        {
            foreach (ElementId elementId in elements)
            {
                Autodesk.Revit.DB.Element revitElem = revitDoc.GetElement(elementId);
                if (revitElem == null)
                    continue;
                BuiltInCategory category = (BuiltInCategory)revitElem.Category.Id.IntegerValue;
                if (category == BuiltInCategory.OST_Floors || category == BuiltInCategory.OST_Walls || category == BuiltInCategory.OST_StructuralFoundation)
                {
                    SdxModelItem modelItem = null;
                    if (Element.Keys.Contains(0))
                    {
                        modelItem = Element[0];
                    }
                    else
                    {
                        modelItem = SdxModelItem.Create(this);
                        modelItem.IdRevit = 0;
                        modelItem.Lcs = SdxLcs.Global(modelItem);
                    }

                    // As with bars, the loop repeats for each matching element and appends to the
                    // single shared item.
                    foreach (MeasurementDescription mez in measurements)
                    {
                        // Names absent from the surface table are ignored, which keeps the indexer
                        // below from failing.
                        if (SdxData.ResultSurfaceToPhysical.Keys.Contains(mez.Name))
                        {
                            SdxResultItemInfo result = SdxResultItemInfo.Create(modelItem);
                            SdxData.EPhysical physical = SdxData.ResultSurfaceToPhysical[mez.Name];
                            // For a PointReactions package, the vertical reaction is recorded
                            // under the point-reaction kind. For example, a name mapped to
                            // I_EVT_REACTION_FZ ends up with IdPhysical and PhysicalName taken
                            // from I_LTD_REACTIONS_POINT. All other kinds, and all other package
                            // types, keep the mapped kind.
                            if (packageType == ResultsPackageTypes.PointReactions)
                            {
                                if (physical == SdxData.EPhysical.I_EVT_REACTION_FZ)
                                    physical = SdxData.EPhysical.I_LTD_REACTIONS_POINT;
                            }
                            result.Physical = physical;
                            result.IdPhysical = (int)physical;
                            result.DisplayType = SdxData.EDisplaType.VECTOR;
                            result.PhysicalName = SdxData.PhysicaName[physical];
                            SetModelItemResultInfo(modelItem, result, false);
                            modelItem.Result.Add(result);
                        }

                    }
                    // Appended whether the item was newly created or reused from key 0, as in the
                    // bar method.
                    Element.Add(modelItem);
                }
            }
            return true;
        }
        /// <summary>
        /// Builds reaction and nodal result descriptors for boundary conditions and structural
        /// foundations. Unlike the two methods above, it creates a fresh model item for every
        /// matching element, always with IdRevit 0 and global axes, and never looks up an existing
        /// one. The isEnvelope flag chooses between per-axis BOTTOM/TOP pairs and single per-axis
        /// kinds.
        /// </summary>
        protected bool SetHeaderElementsReactions(bool isEnvelope, ICollection<ElementId> elements, Document revitDoc, List<MeasurementDescription> measurements)
        {
            foreach (ElementId elementId in elements)
            {
                Autodesk.Revit.DB.Element revitElem = revitDoc.GetElement(elementId);
                if (revitElem == null)
                    continue;
                BuiltInCategory category = (BuiltInCategory)revitElem.Category.Id.IntegerValue;
                // The boundary-condition branch and the foundation branch in the else part build
                // identical descriptor lists. Elements of any other category are ignored.
                if (category == BuiltInCategory.OST_BoundaryConditions)
                {
                    BoundaryConditions bc = revitElem as BoundaryConditions;
                    // A new item is created for this element alone, and it is added to Element
                    // after all measurements have been processed.
                    SdxModelItem modelItem = SdxModelItem.Create(this);
                    modelItem.IdRevit = 0;
                    modelItem.Lcs = SdxLcs.Global(modelItem);
                    foreach (MeasurementDescription mez in measurements)
                    {
                        List<SdxData.EPhysical> phys = new List<SdxData.EPhysical>();
                        // Measurement names are matched literally and are case-sensitive. Only
                        // Force, Moment, Displacement and Rotation produce entries, and any other
                        // name leaves phys empty. With isEnvelope each name yields six kinds,
                        // BOTTOM and TOP for each axis.
                        switch (mez.Name)
                        {
                            case "Force":
                                if (isEnvelope)
                                {
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_FX_TOP);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_FY_TOP);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_TOP);
                                }
                                else
                                {
                                    // The non-envelope Force case adds the point-reaction kind as
                                    // a fourth entry after FX, FY and FZ. So, for example, Force
                                    // plus Moment without envelope gives 4 + 3 = 7 descriptors on
                                    // the item.
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_FX);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_FY);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_FZ);
                                    phys.Add(SdxData.EPhysical.I_LTD_REACTIONS_POINT);
                                }
                                break;
                            case "Moment":
                                if (isEnvelope)
                                {
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_MX_TOP);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_MY_TOP);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_TOP);
                                }
                                else
                                {
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_MX);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_MY);
                                    phys.Add(SdxData.EPhysical.I_EVT_REACTION_MZ);
                                }
                                break;
                            case "Displacement":
                                if (isEnvelope)
                                {
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP);
                                }
                                else
                                {
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ);
                                }
                                break;
                            case "Rotation":
                                // Rotation results use the nodal displacement rotation kinds (RX,
                                // RY, RZ), not reaction kinds.
                                if (isEnvelope)
                                {
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP);
                                }
                                else
                                {
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY);
                                    phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ);
                                }
                                break;
                        }
                        // One descriptor per kind, always shown as a vector. PhysicaName is read
                        // through its indexer, so every kind listed above must be a key of that
                        // table.
                        foreach(SdxData.EPhysical ph in phys)
                        {
                            SdxResultItemInfo result = SdxResultItemInfo.Create(modelItem);
                            result.Physical = ph;
                            result.IdPhysical = (int)ph;
                            result.DisplayType = SdxData.EDisplaType.VECTOR;
                            result.PhysicalName = SdxData.PhysicaName[ph];
                            result.DisplayType = SdxData.EDisplaType.VECTOR;
                            SetModelItemResultInfo(modelItem, result, false);
                            modelItem.Result.Add(result);
                        }
                        
                    }

                    // One item per boundary-condition element is appended, even when measurements
                    // produced no descriptors.
                    Element.Add(modelItem);
                }
                else
                {
                    // Foundations reach this branch only because they failed the
                    // boundary-condition test. The descriptor lists here repeat the ones above
                    // entry for entry.
                    if (category == BuiltInCategory.OST_StructuralFoundation)
                    {
                        SdxModelItem modelItem = SdxModelItem.Create(this);
                        modelItem.IdRevit = 0;
                        modelItem.Lcs = SdxLcs.Global(modelItem);
                        foreach (MeasurementDescription mez in measurements)
                        {
                            List<SdxData.EPhysical> phys = new List<SdxData.EPhysical>();
                            switch (mez.Name)
                            {
                                case "Force":
                                    if (isEnvelope)
                                    {
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_FX_TOP);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_FY_TOP);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_TOP);
                                    }
                                    else
                                    {
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_FX);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_FY);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_FZ);
                                        phys.Add(SdxData.EPhysical.I_LTD_REACTIONS_POINT);
                                    }
                                    break;
                                case "Moment":
                                    if (isEnvelope)
                                    {
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_MX_TOP);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_MY_TOP);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_TOP);
                                    }
                                    else
                                    {
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_MX);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_MY);
                                        phys.Add(SdxData.EPhysical.I_EVT_REACTION_MZ);
                                    }
                                    break;
                                case "Displacement":
                                    if (isEnvelope)
                                    {
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP);
                                    }
                                    else
                                    {
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ);
                                    }
                                    break;
                                case "Rotation":
                                    if (isEnvelope)
                                    {
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP);
                                    }
                                    else
                                    {
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY);
                                        phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ);
                                    }
                                    break;
                            }
                            foreach (SdxData.EPhysical ph in phys)
                            {
                                SdxResultItemInfo result = SdxResultItemInfo.Create(modelItem);
                                result.Physical = ph;
                                result.IdPhysical = (int)ph;
                                result.DisplayType = SdxData.EDisplaType.VECTOR;
                                result.PhysicalName = SdxData.PhysicaName[ph];
                                SetModelItemResultInfo(modelItem, result, false);
                                modelItem.Result.Add(result);
                            }

                        }

                        // As in the boundary branch, each foundation element contributes its own
                        // item to Element.
                        Element.Add(modelItem);
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Function for setting the item lcs
        /// </summary>
        public void SetElementLcsBar(SdxModelItem modelItem, Autodesk.Revit.DB.Element elem)
        {
            // Boundary conditions get identity axes at the origin. Bar categories and structural
            // foundations take their axes from the analytical model when one is found and it has
            // at least one raw curve. For any other category, or when no analytical model or curve
            // is found, modelItem.Lcs is left unchanged.
            BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
            AnalyticalModel analytic = null;
            // Boundary conditions return early with an explicit identity frame, so none of the
            // analytical lookup below runs for them.
            if (category == BuiltInCategory.OST_BoundaryConditions)
            {
                modelItem.Lcs = SdxLcs.Create(modelItem);
                modelItem.Lcs.BasisX.Set(1, 0, 0);
                modelItem.Lcs.BasisY.Set(0, 1, 0);
                modelItem.Lcs.BasisZ.Set(0, 0, 1);
                modelItem.Lcs.Origin.Set(0, 0, 0);
                return;
            }
            if (category == BuiltInCategory.OST_StructuralColumns || category == BuiltInCategory.OST_StructuralFraming || category == BuiltInCategory.OST_StructuralFoundation ||
                category == BuiltInCategory.OST_ColumnAnalytical || category == BuiltInCategory.OST_BraceAnalytical || category == BuiltInCategory.OST_BeamAnalytical)
            {
                // The angle defaults to 0.0 when the rotation parameter is absent, empty or not
                // stored as a double.
                double angle = 0.0;
                // Analytical-category elements are themselves the analytical model and are cast
                // directly. Physical elements ask for their analytical model, through
                // FamilyInstance when the cast succeeds and through Element otherwise.
                if (category == BuiltInCategory.OST_ColumnAnalytical || category == BuiltInCategory.OST_BraceAnalytical || category == BuiltInCategory.OST_BeamAnalytical)
                {
                    analytic = (elem as AnalyticalModel);
                }
                else
                {
                    FamilyInstance fa = elem as FamilyInstance;
                    if (fa == null)
                    {
                        analytic = elem.GetAnalyticalModel();
                    }
                    else
                        analytic = fa.GetAnalyticalModel();
                }

                if (analytic != null)
                {
                    // The angle read here is used only when the frame is built with GetLocalPlane.
                    // When the analytical model's own coordinate system is used, the angle has no
                    // effect.
                    Parameter rotationParameter = analytic.get_Parameter((BuiltInParameter)(-1150501)); //STRUCTURAL_ANALYTICAL_MODEL_SELECTED_LOCAL_CS_ROTATION
                    if (rotationParameter != null)
                    {
                        if (rotationParameter.HasValue)
                        {
                            StorageType storageType = rotationParameter.StorageType;
                            if (storageType == StorageType.Double)
                            {
                                // AsDouble returns the value in Revit internal units, which for an
                                // angle are radians.
                                angle = rotationParameter.AsDouble();
                            }
                        }
                    }
                    // Only the first raw curve is used. It supplies both the frame, when computed
                    // by GetLocalPlane, and the origin. With no curves the method returns without
                    // touching Lcs.
                    IList<Curve> curves = analytic.GetCurves(AnalyticalCurveType.RawCurves);
                    if (curves.Count >= 1)
                    {
                        Curve mainCurve = curves[0];
                        Transform t = Transform.Identity;
                        // Every category except structural foundation takes the analytical model's
                        // own local coordinate system. Foundations always get a frame computed
                        // from the main curve, the element and the angle.
                        if (analytic != null && category != BuiltInCategory.OST_StructuralFoundation)
                        {
                            t = analytic.GetLocalCoordinateSystem();
                        }
                        else
                        {
                            t = GetLocalPlane(mainCurve, elem, angle);
                        }
                        // Fallback for when GetLocalCoordinateSystem returns null, so the axes are
                        // always copied from a non-null transform.
                        if (t == null)
                        {
                            t = GetLocalPlane(mainCurve, elem, angle);
                        }
                        // A new Lcs replaces any earlier one, and the three basis vectors are
                        // copied component by component from the transform.
                        modelItem.Lcs = SdxLcs.Create(modelItem);
                        modelItem.Lcs.BasisX.Set(t.BasisX.X, t.BasisX.Y, t.BasisX.Z);
                        modelItem.Lcs.BasisY.Set(t.BasisY.X, t.BasisY.Y, t.BasisY.Z);
                        modelItem.Lcs.BasisZ.Set(t.BasisZ.X, t.BasisZ.Y, t.BasisZ.Z);
                        // The origin is the start point (end index 0) of the main curve, not the
                        // transform's own origin.
                        XYZ pointStart = mainCurve.GetEndPoint(0);
                        modelItem.Lcs.Origin.Set(pointStart.X, pointStart.Y, pointStart.Z);
                    }

                }
            }
        }
    }
}
