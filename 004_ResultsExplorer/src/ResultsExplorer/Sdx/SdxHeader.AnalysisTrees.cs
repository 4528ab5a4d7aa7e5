/*
 * Turns Revit ResultsBuilder measurement descriptions into three-level trees of result group, then
 * measure, then physical quantities, and appends those trees to a list the caller supplies. Each
 * tree entry pairs an SdxData.EGroup with an ordered list of EMeasure keys, and each EMeasure key
 * holds the EPhysical items matched from description names. Static analysis fills the reaction,
 * bar, surface and deformation groups in that order, and it keeps flags between its passes.
 * Reinforcement merges bar and surface required areas into one group. Arbitrary results add one
 * placeholder physical per description. The methods share no state other than the caller's data
 * list, which they only append to.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace ResultsExplorer.Sdx
{
	public partial class SdxHeader: SdxMultiFormatItem
    {
        /// <summary>
        /// Runs four filtered passes over the same measurements: world-axis reactions, combined
        /// reactions, linear (bar) results and surface results. A deformation group follows them
        /// when bar or surface translational displacements were found. The output order is fixed as
        /// reactions, bar, surface, deformation, and a group that finds nothing is left out. Within
        /// each pass, a description name is matched against enum names in a fixed order and the
        /// first match wins. Names that match nothing are silently ignored.
        /// </summary>
        public void GetTreeForStaticAnalysis(List<KeyValuePair<SdxData.EGroup, System.Collections.Generic.List<KeyValuePair<SdxData.EMeasure, System.Collections.Generic.List<SdxData.EPhysical>>>>> data, ICollection<MeasurementDescription> measurements)
        {
            // These scratch variables are reused across the passes. item2 in particular is
            // reassigned to a new list before each use, so lists already stored in data are not
            // changed afterwards.
            SdxData.EPhysical item;
            List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>> value = null;
            List<SdxData.EPhysical> item2 = null;
            // Only descriptions that actually carry results count. Descriptions without results
            // are dropped here and in every later filter.
            List<MeasurementDescription> list = measurements.Where<MeasurementDescription>(delegate(MeasurementDescription m)
            {
                if (m.HasResults)
                {
                    return m.ResultType == MeasurementResultType.ReactionForcesInWorldAxes;
                }
                return false;
            }).ToList<MeasurementDescription>();
            // These flags record which reaction measures the world-axis pass has already produced.
            // The combined pass checks them so that force or moment components are not added
            // twice. The final check also uses them to decide whether the reactions group is
            // emitted at all.
            bool addedForce = false;
            bool addedMoment = false;
            bool addedDisplacement = false;
            bool addedRotation = false;
            // value is created only when world-axis reactions exist. Otherwise it stays null until
            // the combined pass needs it.
            if (list.Count > 0)
            {
                value = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                foreach (MeasurementDescription description in list)
                {
                    // A world-axis description is matched on its literal name, not on an enum. One
                    // description expands to all three components of its measure. For example, a
                    // description named "Force" yields I_UT_REACTION_FORCE with the physicals FX,
                    // FY and FZ.
                    string name = description.Name;
                    if (name == "Force")
                    {
                        // A fresh list is created for each matched description. If the same name
                        // appears twice, two separate measure entries with identical components
                        // are added.
                        item2 = new List<SdxData.EPhysical>();
                        item = SdxData.EPhysical.I_EVT_REACTION_FX;
                        item2.Add(item);
                        item = SdxData.EPhysical.I_EVT_REACTION_FY;
                        item2.Add(item);
                        item = SdxData.EPhysical.I_EVT_REACTION_FZ;
                        item2.Add(item);
                        value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_REACTION_FORCE, item2));
                        addedForce = true;
                    }
                    else if (name == "Moment")
                    {
                        item2 = new List<SdxData.EPhysical>();
                        item = SdxData.EPhysical.I_EVT_REACTION_MX;
                        item2.Add(item);
                        item = SdxData.EPhysical.I_EVT_REACTION_MY;
                        item2.Add(item);
                        item = SdxData.EPhysical.I_EVT_REACTION_MZ;
                        item2.Add(item);
                        value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_REACTION_MOMENT, item2));
                        addedMoment = true;
                    }
                    else if (name == "Displacement")
                    {
                        item2 = new List<SdxData.EPhysical>();
                        item = SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX;
                        item2.Add(item);
                        item = SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY;
                        item2.Add(item);
                        item = SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ;
                        item2.Add(item);
                        value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_DISPLACEMENT, item2));
                        addedDisplacement = true;
                    }
                    else if (name == "Rotation")
                    {
                        item2 = new List<SdxData.EPhysical>();
                        item = SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX;
                        item2.Add(item);
                        item = SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY;
                        item2.Add(item);
                        item = SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ;
                        item2.Add(item);
                        value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_ROTATION, item2));
                        addedRotation = true;
                    }
                }
            }
            // The second pass picks up combined reaction force and combined reaction moment
            // descriptions. Each of these holds a single component, identified by its enum name.
            list = measurements.Where<MeasurementDescription>(delegate(MeasurementDescription m)
            {
                if (m.HasResults)
                {
                    if (m.ResultType != MeasurementResultType.CombinedReactionForce)
                    {
                        return m.ResultType == MeasurementResultType.CombinedReactionMoment;
                    }
                    return true;
                }
                return false;
            }).ToList<MeasurementDescription>();
            if (list.Count > 0)
            {
                // item2 gathers force components and list2 gathers moment components. Each
                // matching combined description adds one entry to the list it belongs to.
                item2 = new List<SdxData.EPhysical>();
                List<SdxData.EPhysical> list2 = new List<SdxData.EPhysical>();
                foreach (MeasurementDescription description2 in list)
                {
                    // Combined force components are used only when the world-axis pass produced no
                    // force. For example, if a world-axis "Force" was seen, a combined
                    // ReactionForceFx is skipped, so the force measure keeps exactly FX, FY and
                    // FZ.
                    if (!addedForce)
                    {
                        // The name is compared with both the LinearResultType and the
                        // SurfaceResultType spelling. A combined reaction therefore matches
                        // whether it came from a bar or from a surface.
                        if (description2.Name == LinearResultType.ReactionForceFx.ToString() || description2.Name == SurfaceResultType.ReactionForceFx.ToString())
                        {
                            item2.Add(SdxData.EPhysical.I_EVT_REACTION_FX);
                        }
                        else if (description2.Name == LinearResultType.ReactionForceFy.ToString() || description2.Name == SurfaceResultType.ReactionForceFy.ToString())
                        {
                            item2.Add(SdxData.EPhysical.I_EVT_REACTION_FY);
                        }
                        else if (description2.Name == LinearResultType.ReactionForceFz.ToString() || description2.Name == SurfaceResultType.ReactionForceFz.ToString())
                        {
                            item2.Add(SdxData.EPhysical.I_EVT_REACTION_FZ);
                        }
                    }
                    // This applies the same guard to moments. Combined moment components are
                    // collected only if no world-axis "Moment" description was found.
                    if (!addedMoment)
                    {
                        if (description2.Name == LinearResultType.ReactionMomentMx.ToString() || description2.Name == SurfaceResultType.ReactionMomentMx.ToString())
                        {
                            list2.Add(SdxData.EPhysical.I_EVT_REACTION_MX);
                        }
                        else if (description2.Name == LinearResultType.ReactionMomentMy.ToString() || description2.Name == SurfaceResultType.ReactionMomentMy.ToString())
                        {
                            list2.Add(SdxData.EPhysical.I_EVT_REACTION_MY);
                        }
                        else if (description2.Name == LinearResultType.ReactionMomentMz.ToString() || description2.Name == SurfaceResultType.ReactionMomentMz.ToString())
                        {
                            list2.Add(SdxData.EPhysical.I_EVT_REACTION_MZ);
                        }
                    }
                }
                // value can still be null here when the world-axis filter matched nothing. It must
                // exist before the combined entries are appended.
                if (value == null)
                {
                    value = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                }
                // Empty component lists never become measures. Setting the flag here allows the
                // reactions group to be emitted below.
                if (item2.Count > 0)
                {
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_REACTION_FORCE, item2));
                    addedForce = true;
                }
                if (list2.Count > 0)
                {
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_REACTION_MOMENT, list2));
                    addedMoment = true;
                }
            }
            // The reactions group is added only if some measure was actually produced. A value
            // list that was created but whose names all went unmatched is discarded.
            if (((addedForce || addedMoment) || addedDisplacement) || addedRotation)
            {
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_REACTIONS, value));
            }
            // hasDisplacements is set by bar or surface translational displacements. Rotations do
            // not set it. It controls whether the deformation group is added at the end.
            bool hasDisplacements = false;
            // These are fresh lists for the bar pass. item2 holds forces, list3 moments, list4
            // translations, list5 rotations and list6 stresses.
            item2 = new List<SdxData.EPhysical>();
            List<SdxData.EPhysical> list3 = new List<SdxData.EPhysical>();
            List<SdxData.EPhysical> list4 = new List<SdxData.EPhysical>();
            List<SdxData.EPhysical> list5 = new List<SdxData.EPhysical>();
            List<SdxData.EPhysical> list6 = new List<SdxData.EPhysical>();
            List<SdxData.EPhysical> list7 = new List<SdxData.EPhysical>();
            list = measurements.Where<MeasurementDescription>(delegate(MeasurementDescription m)
            {
                if (m.HasResults)
                {
                    return m.ResultType == MeasurementResultType.LinearResults;
                }
                return false;
            }).ToList<MeasurementDescription>();
            // Assigning a new value list here leaves the reactions list already stored in data
            // untouched.
            if (list.Count > 0)
            {
                value = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                foreach (MeasurementDescription description3 in list)
                {
                    // Each linear description is checked against the LinearResultType names in
                    // sequence. The component's category decides which list receives it.
                    if (description3.Name == LinearResultType.ForceFx.ToString())
                    {
                        item2.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FX);
                    }
                    else if (description3.Name == LinearResultType.ForceFy.ToString())
                    {
                        item2.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FY);
                    }
                    else if (description3.Name == LinearResultType.ForceFz.ToString())
                    {
                        item2.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FZ);
                    }
                    else if (description3.Name == LinearResultType.ForceMx.ToString())
                    {
                        list3.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MX);
                    }
                    else if (description3.Name == LinearResultType.ForceMy.ToString())
                    {
                        list3.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MY);
                    }
                    else if (description3.Name == LinearResultType.ForceMz.ToString())
                    {
                        list3.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MZ);
                    }
                    else if (description3.Name == LinearResultType.DisplacementUx.ToString())
                    {
                        list4.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX);
                    }
                    else if (description3.Name == LinearResultType.DisplacementUy.ToString())
                    {
                        list4.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY);
                    }
                    else if (description3.Name == LinearResultType.DisplacementUz.ToString())
                    {
                        list4.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ);
                    }
                    else if (description3.Name == LinearResultType.DisplacementRx.ToString())
                    {
                        list5.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RX);
                    }
                    else if (description3.Name == LinearResultType.DisplacementRy.ToString())
                    {
                        list5.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RY);
                    }
                    else if (description3.Name == LinearResultType.DisplacementRz.ToString())
                    {
                        list5.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ);
                    }
                    else if (description3.Name == LinearResultType.StressMax.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX);
                    }
                    else if (description3.Name == LinearResultType.StressMin.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN);
                    }
                    else if (description3.Name == LinearResultType.StressMaxMy.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY);
                    }
                    else if (description3.Name == LinearResultType.StressMaxMz.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ);
                    }
                    else if (description3.Name == LinearResultType.StressMinMy.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY);
                    }
                    else if (description3.Name == LinearResultType.StressMinMz.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ);
                    }
                    else if (description3.Name == LinearResultType.StressShearY.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y);
                    }
                    else if (description3.Name == LinearResultType.StressShearZ.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z);
                    }
                    else if (description3.Name == LinearResultType.StressFX.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SFX);
                    }
                    else if (description3.Name == LinearResultType.IrreducibleReactionKy.ToString())
                    {
                        list7.Add(SdxData.EPhysical.I_BAR_REACTION_KY);
                    }
                    else if (description3.Name == LinearResultType.IrreducibleReactionKz.ToString())
                    {
                        list7.Add(SdxData.EPhysical.I_BAR_REACTION_KZ);
                    }
                }

                // The measures are appended in a fixed order (force, moment, bar displacement,
                // rotation, stress), whatever order the descriptions came in. Empty categories are
                // skipped.
                if (item2.Count > 0)
                {
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_FORCE, item2));
                }
                if (list3.Count > 0)
                {
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_MOMENT, list3));
                }
                if (list4.Count > 0)
                {
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_BAR_DISPLACEMENT, list4));
                    // Only bar translations mark displacements as present. Bar rotations alone do
                    // not produce a deformation group.
                    hasDisplacements = true;
                }
                if (list5.Count > 0)
                {
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_ROTATION, list5));
                }
                if (list6.Count > 0)
                {
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_STRESS, list6));
                }
                // The bar group is appended whenever any linear description with results exists.
                // If none of the names matched, its measure list is empty but it is still added.
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_RESULT_BAR, value));
            }
            list = measurements.Where<MeasurementDescription>(delegate(MeasurementDescription m)
            {
                if (m.HasResults)
                {
                    return m.ResultType == MeasurementResultType.SurfaceResults;
                }
                return false;
            }).ToList<MeasurementDescription>();
            if (list.Count > 0)
            {
                // New lists replace the bar lists, because those are now referenced from data, and
                // filling them again would change the bar group. list5 is not recreated because
                // surface results contribute no rotations.
                value = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                item2 = new List<SdxData.EPhysical>();
                list3 = new List<SdxData.EPhysical>();
                list4 = new List<SdxData.EPhysical>();
                list6 = new List<SdxData.EPhysical>();
                foreach (MeasurementDescription description4 in list)
                {
                    // Surface descriptions are matched against SurfaceResultType names. Membrane
                    // and shear forces go to item2, plate moments to list3, node translations to
                    // list4 and stresses to list6.
                    if (description4.Name == SurfaceResultType.ForceNxx.ToString())
                    {
                        item2.Add(SdxData.EPhysical.I_FRT_DETAILED_NXX);
                    }
                    else if (description4.Name == SurfaceResultType.ForceNxy.ToString())
                    {
                        item2.Add(SdxData.EPhysical.I_FRT_DETAILED_NXY);
                    }
                    else if (description4.Name == SurfaceResultType.ForceNyy.ToString())
                    {
                        item2.Add(SdxData.EPhysical.I_FRT_DETAILED_NYY);
                    }
                    else if (description4.Name == SurfaceResultType.ForceQxx.ToString())
                    {
                        item2.Add(SdxData.EPhysical.I_FRT_DETAILED_QXX);
                    }
                    else if (description4.Name == SurfaceResultType.ForceQyy.ToString())
                    {
                        item2.Add(SdxData.EPhysical.I_FRT_DETAILED_QYY);
                    }
                    else if (description4.Name == SurfaceResultType.ForceMxx.ToString())
                    {
                        list3.Add(SdxData.EPhysical.I_FRT_DETAILED_MXX);
                    }
                    else if (description4.Name == SurfaceResultType.ForceMyy.ToString())
                    {
                        list3.Add(SdxData.EPhysical.I_FRT_DETAILED_MYY);
                    }
                    else if (description4.Name == SurfaceResultType.ForceMxy.ToString())
                    {
                        list3.Add(SdxData.EPhysical.I_FRT_DETAILED_MXY);
                    }
                    else if (description4.Name == SurfaceResultType.DisplacementUx.ToString())
                    {
                        list4.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX);
                    }
                    else if (description4.Name == SurfaceResultType.DisplacementUy.ToString())
                    {
                        list4.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY);
                    }
                    else if (description4.Name == SurfaceResultType.DisplacementUz.ToString())
                    {
                        list4.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ);
                    }
                    else if (description4.Name == SurfaceResultType.StressSxx.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_FRT_DETAILED_SXX);
                    }
                    else if (description4.Name == SurfaceResultType.StressSyy.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_FRT_DETAILED_SYY);
                    }
                    else if (description4.Name == SurfaceResultType.StressSxy.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_FRT_DETAILED_SXY);
                    }
                    else if (description4.Name == SurfaceResultType.StressTxx.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_FRT_DETAILED_TXX);
                    }
                    else if (description4.Name == SurfaceResultType.StressTyy.ToString())
                    {
                        list6.Add(SdxData.EPhysical.I_FRT_DETAILED_TYY);
                    }
                }
                // The surface measure order is linear force, linear moment, stress, then node
                // displacement. Stress comes before displacement here, the reverse of the bar
                // order.
                if (item2.Count > 0)
                {
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LINEAR_FORCE, item2));
                }
                if (list3.Count > 0)
                {
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LINEAR_MOMENT, list3));
                }
                if (list6.Count > 0)
                {
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_STRESS, list6));
                }
                if (list4.Count > 0)
                {
                    // Surface node translations also set hasDisplacements. Either bar or surface
                    // displacements are therefore enough to produce the deformation group.
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT, list4));
                    if (!hasDisplacements)
                    {
                        hasDisplacements = true;
                    }
                }
                // As with bars, the surface group is added whenever any surface description has
                // results, even if none of its names matched.
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_RESULT_SURFACE, value));
            }
            // The deformation group always holds one displacement measure with the single
            // I_RES_DEFORMATION physical, added after all the other groups.
            if (hasDisplacements)
            {
                List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>> list8 = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                list8.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_DISPLACEMENT, new List<SdxData.EPhysical>() { SdxData.EPhysical.I_RES_DEFORMATION }));
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_RESULT_DEFORMATION, list8));
            }
        }

        /// <summary>
        /// The caller supplies bar and surface descriptions already separated, and no HasResults
        /// filter is applied here. Bar area measures come first, then surface area measures, both
        /// inside one reinforcement group. The group is appended only if at least one name matched.
        /// </summary>
        public void GetTreeForReinforcement(IList<MeasurementDescription> measurementsBar, IList<MeasurementDescription> measurementsSurf, List<KeyValuePair<SdxData.EGroup, System.Collections.Generic.List<KeyValuePair<SdxData.EMeasure, System.Collections.Generic.List<SdxData.EPhysical>>>>> data)
        {
            // value stays null if both inputs are empty. In that case both lists stay empty, so
            // the null is never added to data.
            List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>> value = null;
            List<SdxData.EPhysical> list = new List<SdxData.EPhysical>();
            if (measurementsBar.Count > 0)
            {
                value = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                // Each bar description is matched by its LinearResultType name. Longitudinal areas
                // and transverse density all land in the single bar reinforcement measure.
                foreach (MeasurementDescription description in measurementsBar)
                {
                    if (description.Name == LinearResultType.AsBottom.ToString())
                    {
                        list.Add(SdxData.EPhysical.I_REINF_BAR_AS_BOTTOM);
                    }
                    else if (description.Name == LinearResultType.AsTop.ToString())
                    {
                        list.Add(SdxData.EPhysical.I_REINF_BAR_AS_TOP);
                    }
                    else if (description.Name == LinearResultType.AsLeft.ToString())
                    {
                        list.Add(SdxData.EPhysical.I_REINF_BAR_AS_LEFT);
                    }
                    else if (description.Name == LinearResultType.AsRight.ToString())
                    {
                        list.Add(SdxData.EPhysical.I_REINF_BAR_AS_RIGHT);
                    }
                    else if (description.Name == LinearResultType.TransvReinfDensity.ToString())
                    {
                        list.Add(SdxData.EPhysical.I_REINF_BAR_TRANS_DENSITY);
                    }
                }
                // A bar measure is added only if some name matched. value may still exist with no
                // entries when every bar name went unmatched.
                if (list.Count > 0)
                {
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_REINF_AREA_BAR, list));
                }
            }
            // Surface
            List<SdxData.EPhysical> list2 = new List<SdxData.EPhysical>();
            if (measurementsSurf.Count > 0)
            {
                // value is reused if the bar section created it, so that bar and surface measures
                // share one group entry.
                if (value == null)
                {
                    value = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                }
                foreach (MeasurementDescription description2 in measurementsSurf)
                {
                    // The surface areas for the X and Y directions at bottom and top all land in
                    // the single surface reinforcement measure.
                    if (description2.Name == SurfaceResultType.AsBottomX.ToString())
                    {
                        list2.Add(SdxData.EPhysical.I_AREA_AX_BOTTOM);
                    }
                    else if (description2.Name == SurfaceResultType.AsTopX.ToString())
                    {
                        list2.Add(SdxData.EPhysical.I_AREA_AX_TOP);
                    }
                    else if (description2.Name == SurfaceResultType.AsBottomY.ToString())
                    {
                        list2.Add(SdxData.EPhysical.I_AREA_AY_BOTTOM);
                    }
                    else if (description2.Name == SurfaceResultType.AsTopY.ToString())
                    {
                        list2.Add(SdxData.EPhysical.I_AREA_AY_TOP);
                    }
                }
                if (list2.Count > 0)
                {
                    value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_REINF_AREA_SURFACE, list2));
                }
            }
            // This relies on the matched-item counts, not on the input counts. For example, if the
            // bar input holds AsTop plus one unmatched name and the surface input is empty, the
            // group gets one measure, I_UT_REINF_AREA_BAR, holding [I_REINF_BAR_AS_TOP].
            if (list.Count > 0 || list2.Count > 0)
            {
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_RESULT_REINFORCEMENT, value));
            }
        }

        /// <summary>
        /// Each description adds one generic physical for its element kind, and names are never
        /// inspected. For example, with 2 bar, 0 surface and 3 node descriptions the group holds
        /// I_UT_OTHER_VECTOR with 3 node entries, then I_UT_OTHER_BAR with 2 bar entries. Node
        /// measures always come first, then bar, then surface.
        /// </summary>
        public void GetTreeForArbitraryResults(IList<MeasurementDescription> otherMeasurementsNode, IList<MeasurementDescription> otherMeasurementsBar, IList<MeasurementDescription> otherMeasurementsSurface, List<KeyValuePair<SdxData.EGroup, System.Collections.Generic.List<KeyValuePair<SdxData.EMeasure, System.Collections.Generic.List<SdxData.EPhysical>>>>> data)
        {
            List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>> value = null;
            List<SdxData.EPhysical> list = new List<SdxData.EPhysical>();
            List<SdxData.EPhysical> list2 = new List<SdxData.EPhysical>();
            List<SdxData.EPhysical> list3 = new List<SdxData.EPhysical>();
            // value is allocated whenever any input is non-empty. Each non-empty input yields a
            // non-empty list, so an allocated value always ends up in data.
            if (otherMeasurementsBar.Count > 0 || otherMeasurementsSurface.Count > 0 || otherMeasurementsNode.Count > 0)
            {
                value = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
            }
            if (otherMeasurementsBar.Count > 0)
            {
                // Bar
                foreach (MeasurementDescription description in otherMeasurementsBar)
                {
                    // Every bar description contributes the same entry. Only the number of entries
                    // carries information, and it equals the number of bar descriptions.
                    list.Add(SdxData.EPhysical.I_RES_OTHER_BAR);
                }
            }
            if (otherMeasurementsSurface.Count > 0)
            {
                // Surface
                foreach (MeasurementDescription description2 in otherMeasurementsSurface)
                {
                    list2.Add(SdxData.EPhysical.I_RES_OTHER_SURF);
                }
            }
            if (otherMeasurementsNode.Count > 0)
            {
                foreach (MeasurementDescription description3 in otherMeasurementsNode)
                {
                    list3.Add(SdxData.EPhysical.I_RES_OTHER_NODE);
                }
            }
            // The node measure is appended before the bar and surface measures, even though the
            // node list was filled last.
            if (list3.Count > 0)
            {
                value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_OTHER_VECTOR, list3));
            }

            if (list.Count > 0)
            {
                value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_OTHER_BAR, list));
            }
            if (list2.Count > 0)
            {
                value.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_OTHER_SURFACE, list2));
            }

            // The group is added only when at least one list has entries. That happens exactly
            // when value was allocated above, so a null value is never appended.
            if (list3.Count > 0 || list.Count > 0 || list2.Count > 0)
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_OTHER, value));
        }
    }
}
