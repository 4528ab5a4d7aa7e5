/*
 * Builds the root "s_data" header of the Sdx result data, which owns the collections of load
 * cases, elements, results, unit measures and tree groups. SetHeaderMeasures fills Measure from
 * the SdxData.Units table and then widens each measure's range from the load-case extremes in
 * Result, so Result must be filled before it runs. A cached list of non-empty load-case ids is
 * built on first read and dropped whenever LoadCase raises ListChanged. GetTreeForLTDAnalysis
 * turns Revit results-builder measurement descriptions into group, measure and physical entries
 * for an LTD tree.
 */
#region Using

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.Revit.DB.ResultsBuilder;

#endregion

#region ResultsExplorer Namespace
namespace ResultsExplorer.Sdx
{
    #region Headers

    public partial class SdxHeader : SdxMultiFormatItem
    {
        #region Protected Methods
        /// <summary>
        /// Runs in two passes: it creates one SdxMeasureUnits per measure type, then folds result
        /// extremes into those measures. It always returns true.
        /// </summary>
        protected bool SetHeaderMeasures()
        {
            foreach (int measureTp in SdxData.Units.Keys)
            {
                // Only measure types below 4000 get an entry. The second pass applies the same
                // bound, so it only indexes measures that this loop could have created.
                if (measureTp < 4000)
                {
                    SdxMeasureUnits measure = SdxMeasureUnits.Create(this.Measure);
                    measure.Measure = measureTp;
                    // Each unit name under the measure type becomes an SdxUnitInfo that carries
                    // its multiplier from the same nested table.
                    foreach (string unit in SdxData.Units[measureTp].Keys)
                    {
                        SdxUnitInfo unitInfo = SdxUnitInfo.Create(measure);
                        unitInfo.Name = unit;
                        unitInfo.Multiplier = SdxData.Units[measureTp][unit];
                        measure.Add(unitInfo);
                    }
                    this.Measure.Add(measure);
                }
            }

            // MaxValue and MinValue start from whatever SdxMeasureUnits holds. Math.Max and
            // Math.Min then widen them over every load-case extreme of every result that shares
            // the measure type.
            foreach (var result in Result)
            {
                foreach (var extreme in result.Value.LoadCaseExtremes.Values)
                {
                    // Infinite bounds are skipped so they cannot swamp the range. For example,
                    // extremes of 5, +∞ and 12 give a MaxValue of at least 12.
                    if (!Double.IsInfinity(extreme.Max))
                    {
                        if (result.Value.MeasureType < 4000)
                            Measure[result.Value.MeasureType].MaxValue = Math.Max(Measure[result.Value.MeasureType].MaxValue, extreme.Max);
                    }
                    if (!Double.IsInfinity(extreme.MinValue))
                    {
                        if (result.Value.MeasureType < 4000)
                            Measure[result.Value.MeasureType].MinValue = Math.Min(Measure[result.Value.MeasureType].MinValue, extreme.MinValue);
                    }
                }

            }


            return true;
        }
        #endregion

        /// <summary>
        /// Caches the ids returned by LoadCaseNotEmptyIndices. Setting it to null in
        /// LoadCase_ListChanged forces a rebuild.
        /// </summary>
        private List<Autodesk.Revit.DB.ElementId> objLoadCaseNotEmpty = null;

        public Guid CurrentPackageName { get; set; }
        public SdxList<SdxLoadCase> LoadCase { get; set; }
        /// <summary>
        /// Returns the Ids of load cases whose IsNotEmpty is true, keeping LoadCase order.
        /// </summary>
        public List<Autodesk.Revit.DB.ElementId> LoadCaseNotEmptyIndices
        {
            get
            {
                // The cache is rebuilt whenever IsNullOrEmpty reports it so. If no load case is
                // non-empty, the empty list is rebuilt on every read.
                if (objLoadCaseNotEmpty.IsNullOrEmpty())
                {
                    // With a null or empty LoadCase nothing is built, and the current cache,
                    // possibly null, is returned.
                    if (LoadCase != null && LoadCase.Count > 0)
                    {
                        objLoadCaseNotEmpty = new List<Autodesk.Revit.DB.ElementId>(LoadCase.Count);
                        foreach (var lc in LoadCase.Where(lc => lc.IsNotEmpty))
                        {
                            objLoadCaseNotEmpty.Add(lc.Id);
                        }
                    }
                }
                return objLoadCaseNotEmpty;
            }
        }


        public Dictionary<int, SortedList<int, SdxNode>> Node { get; set; }
        public SdxDictionary<int, SdxModelItem> Element { get; set; }
        public SdxDictionary<int, SdxResultInfo> Result { get; set; }
        public SdxDictionary<int, SdxMeasureUnits> Measure { get; set; }
        public SdxList<SdxTreeGroup> Tree { get; set; }

        /// <summary>
        /// Private so that instances come from Create. Each child collection is given its XML-style
        /// node name.
        /// </summary>
        private SdxHeader(SdxItem parent, string nodeName) : base(parent, nodeName)
        {

            LoadCase = new SdxList<SdxLoadCase>(parent,"s_case");
            LoadCase.ListChanged += new Action(LoadCase_ListChanged);
            
            // The dictionaries are keyed by a member of their item type. That member's name is
            // taken from a lambda, so Element is keyed by IdRevit, Result by IdPhysical and
            // Measure by Measure.
            Element = new SdxDictionary<int, SdxModelItem>(parent,"s_elem",GetMemberInfo<SdxModelItem, int>(p => p.IdRevit).Name);
            Result = new SdxDictionary<int, SdxResultInfo>(parent,"s_res",GetMemberInfo<SdxResultInfo, int>(p => p.IdPhysical).Name);
            Measure = new SdxDictionary<int,SdxMeasureUnits> (parent,"s_unit",GetMemberInfo<SdxMeasureUnits, int>(p => p.Measure).Name);
            Tree = new SdxList<SdxTreeGroup>(parent,"s_tree");
        }

        /// <summary>
        /// Creates a header with no parent under the node name "s_data".
        /// </summary>
        public static SdxHeader Create() 
        {
            SdxHeader header = new SdxHeader(null,"s_data");
            return header;
        }

        /// <summary>
        /// Subscribed in the constructor, so any change to LoadCase invalidates the cached
        /// non-empty id list.
        /// </summary>
        void LoadCase_ListChanged()
        {
            objLoadCaseNotEmpty = null;
        }

        /// <summary>
        /// The header file name comes from SdxData.GetResultFileName with an empty first argument
        /// and the "HEADER" key.
        /// </summary>
        public static string GetFileName()
        {
            return SdxData.GetResultFileName(string.Empty, "HEADER");
        }

        /// <summary>
        /// Always reports the header as valid; no checks are made.
        /// </summary>
        public override bool IsValid()
        {

            return true;
        }

        /// <summary>
        /// Appends, never clears, up to four groups to data, in the order bar, surface, reactions,
        /// live load reduction. A group is added only when at least one of its filtered
        /// measurements has results. Matching uses the measurement's ResultType plus equality of
        /// Name with an enum member's ToString().
        /// </summary>
        public void GetTreeForLTDAnalysis(List<KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>> data, ICollection<MeasurementDescription> measurements)
        {
            bool blHasContent = false;
            List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>> measures = null;
            List<SdxData.EPhysical> physicals = null;
            // Linear Buckling Deformation
            List<MeasurementDescription> measurementList = measurements
                .Where(m => m.HasResults && m.ResultType == MeasurementResultType.ResultLinearBarForce && m.Name == LinearResultType.LinearLoadBarBucklingFZ.ToString())
                .ToList();
            // One physical entry is added per matching measurement. Three matching bar-buckling
            // descriptions therefore give a list with three I_LTD_LOAD_BAR_FZ entries.
            if (measurementList.Count > 0)
            {
                physicals = new List<SdxData.EPhysical>();
                measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                foreach (var m in measurementList)
                {
                    physicals.Add(SdxData.EPhysical.I_LTD_LOAD_BAR_FZ);
                }
                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_LINEAR_BAR, physicals));

                blHasContent = true;
            }

            measurementList = measurements
                .Where(m => m.HasResults && m.ResultType == MeasurementResultType.ResultPointBarForce && m.Name == LinearResultType.LinearLoadPointBarBucklingFZ.ToString())
                .ToList();
            if (measurementList.Count > 0)
            {
                physicals = new List<SdxData.EPhysical>();
                // The measures list is created here only if the linear block found nothing, so
                // both measures can share one I_VG_LTD_BAR group.
                if (measures == null)
                    measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                foreach (var m in measurementList)
                {
                    physicals.Add(SdxData.EPhysical.I_LTD_POINT_LOAD_BAR_FZ);
                }
                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_CONCENTRATED_BAR, physicals));

                blHasContent = true;
            }

            if (blHasContent)
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_LTD_BAR, measures));

            // The flag is reset so each group is judged only by its own measurements.
            blHasContent = false;
            // Surface - Linear Buckling Deformation
            measurementList = measurements
                .Where(m => m.HasResults && m.ResultType == MeasurementResultType.ResultSurfaceForce && m.Name == SurfaceResultType.SurfaceLoadFZ.ToString())
                .ToList();
            // A fresh measures list is made so the surface group does not reuse the list already
            // handed to the bar group.
            if (measurementList.Count > 0)
            {
                measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                physicals = new List<SdxData.EPhysical>();

                foreach (var m in measurementList)
                {
                    physicals.Add(SdxData.EPhysical.I_LTD_LOAD_SURF_FZ);
                }
                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_LINEAR_SURFACE, physicals));

                blHasContent = true;
            }

            measurementList = measurements
                .Where(m => m.HasResults && m.ResultType == MeasurementResultType.ResultPointSurfaceForce && m.Name == SurfaceResultType.PointSurfaceLoadFZ.ToString())
                .ToList();
            if (measurementList.Count > 0)
            {
                
                // The list is reused when the linear surface block already filled it; otherwise a
                // new one is started.
                if (!blHasContent)
                    measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();

                physicals = new List<SdxData.EPhysical>();

                foreach (var m in measurementList)
                {
                    physicals.Add(SdxData.EPhysical.I_LTD_POINT_LOAD_SURF_FZ);
                }
                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_CONCENTRATED_SURFACE, physicals));

                blHasContent = true;
            }

            if (blHasContent)
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_LTD_SURF, measures));

            blHasContent = false;
            // Linear Reactions
            measurementList = measurements
                .Where(m => m.HasResults && m.ResultType == MeasurementResultType.ResultLinearBarForce && m.Name == LinearResultType.LinearBarReactionsFZ.ToString())
                .ToList();
            // Starts the reactions group with a new list, again kept apart from the lists already
            // added to data.
            if (measurementList.Count > 0)
            {
                measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                physicals = new List<SdxData.EPhysical>();

                foreach (var m in measurementList)
                {
                    physicals.Add(SdxData.EPhysical.I_LTD_REACTIONS_LINEAR);
                }
                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_LINEAR_REACTIONS, physicals));

                blHasContent = true;
            }

            // Point Reactions
            measurementList = measurements
                .Where(m => m.HasResults && (m.ResultType == MeasurementResultType.ResultPointReactionForce || m.ResultType == MeasurementResultType.ResultPointSurfaceForce && m.Name == SurfaceResultType.SurfaceReactionsFZ.ToString()))
                .ToList();
            // && binds tighter than ||. So any ResultPointReactionForce with results matches
            // whatever its name, while ResultPointSurfaceForce must also be named
            // SurfaceReactionsFZ.
            if (measurementList.Count > 0)
            {
                if (!blHasContent)
                    measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();

                physicals = new List<SdxData.EPhysical>();
                // Unlike the other blocks, a single point-reaction physical is added however many
                // measurements match.
                physicals.Add(SdxData.EPhysical.I_LTD_REACTIONS_POINT);

                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_CONCENTRATED_REACTIONS, physicals));

                blHasContent = true;
            }

            if (blHasContent)
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_LTD_REACTIONS, measures));

            measurementList = measurements
                .Where(m => m.HasResults && m.ResultType == MeasurementResultType.ResultLinearBarForce && m.Name == LinearResultType.LinearLoadReductionPercentageFZ.ToString())
                .ToList();
            // The live load reduction group depends only on the LinearLoadReductionPercentageFZ
            // bar measurement. When found, it always holds two measures, percentage and factor,
            // each with one physical.
            if (measurementList.Count > 0)
            {
                physicals = new List<SdxData.EPhysical>() { SdxData.EPhysical.I_LTD_REDUCTION_PERCENTAGE };
                measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();

                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_REDUCTION_PERCENTAGE, physicals));

                physicals = new List<SdxData.EPhysical>() { SdxData.EPhysical.I_LTD_REDUCTION_FACTORS };
                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_REDUCTION_FACTOR, physicals));

                // The group is added directly, so no content flag is involved.
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_LTD_LIVE_LOAD_REDUCTION, measures));
            }
        }
    }

    #endregion



}
#endregion
