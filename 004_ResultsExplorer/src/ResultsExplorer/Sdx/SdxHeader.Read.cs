/*
 * Builds a structural-results header from a Revit results package. It sorts the package's
 * measurements that have results into node, bar and surface groups, and then fills the header in a
 * fixed order: load cases, elements, result infos, measure units and last the display tree. Later
 * steps read what earlier ones filled, for example the unit pass reads the extremes held in
 * Result. The two IsTheoreticalReinfPack overloads apply the same reinforcement test to a local
 * package and to a remote package descriptor.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ResultsExplorer.Sdx
{
  /// <summary>
  /// SAF header types
  /// </summary>
  public partial class SdxHeader : SdxMultiFormatItem
  {
    /// <summary>
    /// Read the Results data package and fill up the header accordingly
    /// </summary>
    /// <param name="package">The results package reference</param>
    /// <param name="revitDoc">Revit doc to be used.</param>
    public void ReadResultsBuilder(ResultsPackage package, Autodesk.Revit.DB.Document revitDoc)
    {
      // Node gets a fresh empty map on each call, so reading another package starts from an empty
      // node set instead of adding to the old one.
      Node = new Dictionary<int, SortedList<int, SdxNode>>();

      // The load case list is created and its change handler attached before either branch below
      // adds cases to it.
      this.LoadCase = new SdxList<SdxLoadCase>(this, "s_case");
      this.LoadCase.ListChanged += new Action(this.LoadCase_ListChanged);

      // True when at least one measurement with results depends on a load case; a Count > 0 on the
      // filtered list works as an Any test.
      var loadCaseDependent =
      package.Measurements.Where(
      m => m.HasResults && m.DependencyType == MeasurementDependencyType.LoadCaseDependent).ToList().Count > 0;
      if (loadCaseDependent)
      {
        this.SetHeaderLoadCases(package.LoadCaseIds, revitDoc);
      }
      else
      {
        // With no load-case-dependent results, a single placeholder case is added (id -1, empty
        // name, IsNotEmpty false), so the header still holds one load case.
        SdxLoadCase loadCase = SdxLoadCase.Create(this);
        loadCase.Id = new ElementId(-1);
        loadCase.IsEnvelope = false;
        loadCase.IsNotEmpty = false;
        loadCase.Name = "";
        this.LoadCase.Add(loadCase);
      }

      // The element dictionary is keyed by the member whose name is read from the IdRevit lambda,
      // so renaming that property changes the key name with it.
      this.Element = new SdxDictionary<int, SdxModelItem>(
          this,
          "s_elem",
          SdxItem.GetMemberInfo<SdxModelItem, int>(p => p.IdRevit).Name);

      // Despite the node name, this flag is also true for BarResultsForAll and
      // SurfaceResultsForAll measurements of any name, because those feed the bar and surface
      // reaction lists below.
      bool resultsOnNode = package.Measurements
      .Where(m => m.HasResults && (m.ResultType == MeasurementResultType.NodeReaction ||
      m.ResultType == MeasurementResultType.BarResultsForAll ||
      m.ResultType == MeasurementResultType.SurfaceResultsForAll)).ToList().Count > 0;

      // Bar results are BarIndRes measurements, plus BarResultsForAll ones only when named
      // TheoreticalRebar; this is the same filter as genericsBars, so the flag is true exactly
      // when that list is non-empty.
      bool resultsBars = package.Measurements
      .Where(m => m.HasResults && (m.ResultType == MeasurementResultType.BarIndRes ||
      (m.ResultType == MeasurementResultType.BarResultsForAll && m.Name == LinearResultType.TheoreticalRebar.ToString()))).ToList().Count > 0;
      // Same rule for surfaces: SurfaceIndRes, SurfaceIndResForAll, or SurfaceResultsForAll only
      // when named RebarArea, matching genericsSurfaces.
      bool resultsSurfaces = package.Measurements
      .Where(m => m.HasResults && (m.ResultType == MeasurementResultType.SurfaceIndRes ||
        m.ResultType == MeasurementResultType.SurfaceIndResForAll ||
        (m.ResultType == MeasurementResultType.SurfaceResultsForAll && m.Name == SurfaceResultType.RebarArea.ToString()))).ToList().Count > 0;

      // The full enum name lists set which bar and surface names count as known; BarIndRes or
      // SurfaceIndRes measurements with other names are treated as arbitrary results.
      string[] arrayResBar = Enum.GetNames(typeof(LinearResultType));
      string[] arrayResSurf = Enum.GetNames(typeof(SurfaceResultType));


      // NodeReaction measurements named with one of these four go to reactions, and all others go
      // to reactionOthers, so the two lists split node reactions with no overlap.
      string[] arrayResNode = { "Force", "Moment", "Displacement", "Rotation" };
      // The six force and moment components that qualify a BarResultsForAll measurement as a bar
      // reaction.
      string[] arrayResBarNode = { LinearResultType.ForceX.ToString(),
                                   LinearResultType.ForceY.ToString(),
                                   LinearResultType.ForceZ.ToString(),
                                   LinearResultType.MomentX.ToString(),
                                   LinearResultType.MomentY.ToString(),
                                   LinearResultType.MomentZ.ToString()
                                  };
      // The six in-plane force and moment components that qualify a SurfaceResultsForAll
      // measurement as a surface reaction.
      string[] arrayResSurfNode = { SurfaceResultType.ForceX.ToString(),
                                    SurfaceResultType.ForceY.ToString(),
                                    SurfaceResultType.ForceXY.ToString(),
                                    SurfaceResultType.MomentX.ToString(),
                                    SurfaceResultType.MomentY.ToString(),
                                    SurfaceResultType.MomentXY.ToString()};

      List<MeasurementDescription> reactions = package.Measurements
      .Where(m => m.HasResults && m.ResultType == MeasurementResultType.NodeReaction && (arrayResNode).Contains(m.Name)).ToList();

      List<MeasurementDescription> reactionBars = package.Measurements
      .Where(m => m.HasResults && m.ResultType == MeasurementResultType.BarResultsForAll
      && (arrayResBarNode).Contains(m.Name)).ToList();

      List<MeasurementDescription> reactionSurfaces = package.Measurements
      .Where(m => m.HasResults && m.ResultType == MeasurementResultType.SurfaceResultsForAll
      && (arrayResSurfNode).Contains(m.Name)).ToList();

      // This is genericsBars restricted to names in LinearResultType; a TheoreticalRebar
      // measurement passes because that name is itself in the enum.
      List<MeasurementDescription> reinfReactionBars = package.Measurements
      .Where(m => m.HasResults && (m.ResultType == MeasurementResultType.BarIndRes ||
        (m.ResultType == MeasurementResultType.BarResultsForAll && m.Name == LinearResultType.TheoreticalRebar.ToString()))
      && (arrayResBar).Contains(m.Name)).ToList();

      // This is genericsSurfaces restricted to names in SurfaceResultType, used for both the
      // result infos and the reinforcement tree.
      List<MeasurementDescription> reinfReactionSurfaces = package.Measurements
      .Where(m => m.HasResults && (m.ResultType == MeasurementResultType.SurfaceIndRes ||
        m.ResultType == MeasurementResultType.SurfaceIndResForAll ||
        (m.ResultType == MeasurementResultType.SurfaceResultsForAll && m.Name == SurfaceResultType.RebarArea.ToString())) && (arrayResSurf).Contains(m.Name)).ToList();

      List<MeasurementDescription> reactionOthers = package.Measurements
      .Where(m => m.HasResults && m.ResultType == MeasurementResultType.NodeReaction && !(arrayResNode).Contains(m.Name)).ToList();

      // Only BarIndRes measurements can be arbitrary bar results; BarResultsForAll ones never land
      // here.
      List<MeasurementDescription> reactionOthersBars = package.Measurements
      .Where(m => m.HasResults && m.ResultType == MeasurementResultType.BarIndRes && !(arrayResBar).Contains(m.Name)).ToList();

      List<MeasurementDescription> reactionOthersSurfaces = package.Measurements
      .Where(m => m.HasResults && m.ResultType == MeasurementResultType.SurfaceIndRes && !(arrayResSurf).Contains(m.Name)).ToList();

      List<MeasurementDescription> genericsBars = package.Measurements
      .Where(m => m.HasResults && (m.ResultType == MeasurementResultType.BarIndRes ||
      (m.ResultType == MeasurementResultType.BarResultsForAll && m.Name == LinearResultType.TheoreticalRebar.ToString()))).ToList();

      List<MeasurementDescription> genericsSurfaces = package.Measurements
      .Where(m => m.HasResults && (m.ResultType == MeasurementResultType.SurfaceIndRes ||
        m.ResultType == MeasurementResultType.SurfaceIndResForAll ||
        (m.ResultType == MeasurementResultType.SurfaceResultsForAll && m.Name == SurfaceResultType.RebarArea.ToString()))).ToList();

      // These three name lists let GetTree, at the end, tell the arbitrary results apart from the
      // known ones.
      List<string> arrayReactionOtherNames = new List<string>();
      foreach (MeasurementDescription measureDesc in reactionOthers)
      {
        arrayReactionOtherNames.Add(measureDesc.Name);
      }

      List<string> arrayReactionOtherBarNames = new List<string>();
      foreach (MeasurementDescription measureDesc in reactionOthersBars)
      {
        arrayReactionOtherBarNames.Add(measureDesc.Name);
      }

      List<string> arrayReactionOtherSurfNames = new List<string>();
      foreach (MeasurementDescription measureDesc in reactionOthersSurfaces)
      {
        arrayReactionOtherSurfNames.Add(measureDesc.Name);
      }

      // Element
      if (resultsOnNode)
      {
        // Known and other node reactions go through the same element setter with the same false
        // flag; only the measurement list differs.
        if (reactions.Count > 0)
          this.SetHeaderElementsReactions(false, package.ElementIds, revitDoc, reactions);
        if (reactionBars.Count > 0)
          this.SetHeaderElementsReactionsBars(package.ElementIds, revitDoc, reactionBars);
        if (reactionSurfaces.Count > 0)
          this.SetHeaderElementsReactionsSurfaces(package.ResultsPackageType, package.ElementIds, revitDoc, reactionSurfaces);
        if (reactionOthers.Count > 0)
          this.SetHeaderElementsReactions(false, package.ElementIds, revitDoc, reactionOthers);
      }

      // Elements for bars and surfaces use the unfiltered generic lists, so every element carrying
      // a bar or surface result is registered, whether or not its name is known.
      if (resultsBars)
      {
        if (genericsBars.Count > 0)
          this.SetHeaderElementsBars(package.ElementIds, revitDoc, genericsBars);
      }

      if (resultsSurfaces)
      {
        if (genericsSurfaces.Count > 0)
          this.SetHeaderElementsSurfaces(package.ElementIds, revitDoc, genericsSurfaces);
      }

      // Results
      this.Result = new SdxDictionary<int, SdxResultInfo>(
          this,
          "s_res",
          SdxItem.GetMemberInfo<SdxResultInfo, int>(p => p.IdPhysical).Name);

      // Result infos are added in the same group order as the elements above: node reactions, then
      // bar and surface results, then the arbitrary ones.
      if (resultsOnNode)
      {
        if (reactions.Count > 0)
          this.SetHeaderResultsForNode(reactions, package);
        if (reactionBars.Count > 0)
          this.SetHeaderResults(reactionBars, package);
        if (reactionSurfaces.Count > 0)
          this.SetHeaderResults(reactionSurfaces, package);
        if (reactionOthers.Count > 0)
          this.SetHeaderResultsOtherNode(reactionOthers, package);
      }

      if (resultsBars)
      {
        if (reinfReactionBars.Count > 0)
          this.SetHeaderResults(reinfReactionBars, package);
        if (reactionOthersBars.Count > 0)
          this.SetHeaderResultsOtherBar(reactionOthersBars, package);
      }

      if (resultsSurfaces)
      {
        if (reinfReactionSurfaces.Count > 0)
          this.SetHeaderResults(reinfReactionSurfaces, package);
        if (reactionOthersSurfaces.Count > 0)
          this.SetHeaderResultsOtherSurface(reactionOthersSurfaces, package);
      }

      // Deformation result infos are added once when bar results include Strains, Stress or Force,
      // or surface results include StrainMax, StrainMin or StrainAbsoluteMax.
      if ((resultsBars && reinfReactionBars.Exists(m => m.Name == LinearResultType.Strains.ToString() || m.Name == LinearResultType.Stress.ToString() || m.Name == LinearResultType.Force.ToString())) ||
          (resultsSurfaces && reinfReactionSurfaces.Exists(m => m.Name == SurfaceResultType.StrainMax.ToString() || m.Name == SurfaceResultType.StrainMin.ToString() || m.Name == SurfaceResultType.StrainAbsoluteMax.ToString())))
      {
        this.SetHeaderResultsForDeformations(package);
      }

      // The Measure dictionary is keyed by each unit's Measure id, which SetHeaderMeasures assigns
      // in numeric blocks.
      this.Measure = new SdxDictionary<int, SdxMeasureUnits>(
          this,
          "s_unit",
          SdxItem.GetMemberInfo<SdxMeasureUnits, int>(p => p.Measure).Name);
      // Default measures come first; each call after it adds the arbitrary measures of one group
      // and updates the ranges of results in that group's id block.
      this.SetHeaderMeasures(); // Default
      if (reactionOthers.Count > 0)
      {
        this.SetHeaderMeasures(revitDoc, reactionOthers, MeasurementResultType.NodeReaction);
      }
      if (reactionOthersBars.Count > 0)
      {
        this.SetHeaderMeasures(revitDoc, reactionOthersBars, MeasurementResultType.BarIndRes);
      }
      if (reactionOthersSurfaces.Count > 0)
      {
        this.SetHeaderMeasures(revitDoc, reactionOthersSurfaces, MeasurementResultType.SurfaceIndRes);
      }

      // groupMap holds, for each group, its measures and each measure's physical quantities; the
      // GetTree helpers fill it and GetTree turns it into the header tree.
      List<KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>> groupMap =
        new List<KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>>();

      // Only these package types add their own branch; any other type goes straight to the
      // arbitrary results, which are appended for every package.
      switch (package.ResultsPackageType)
      {
        case ResultsPackageTypes.StaticAnalysis:
          this.GetTreeForStaticAnalysis(groupMap, package.Measurements);
          break;
        case ResultsPackageTypes.Reinforcement:
        case ResultsPackageTypes.TheoreticalReinforcementPrint:
          this.GetTreeForReinforcement(reinfReactionBars, reinfReactionSurfaces, groupMap);
          break;
        case ResultsPackageTypes.LtdAnalysis:
          this.GetTreeForLTDAnalysis(groupMap, package.Measurements);
          break;
      }
      this.GetTreeForArbitraryResults(reactionOthers, reactionOthersBars, reactionOthersSurfaces, groupMap);

      // The tree is built last because it reads the elements, results and measures set up above.
      this.Tree = GetTree(
          arrayReactionOtherNames,
          arrayReactionOtherBarNames,
          arrayReactionOtherSurfNames,
          this,
          groupMap);
    }


    /// <summary>
    /// Returns whether the data package contains theoretical reinforcement print data
    /// </summary>
    /// <param name="package">Results data package</param>
    /// <returns>Returns True if reinforcement data exists, else False</returns>
    public bool IsTheoreticalReinfPack(ResultsPackage package)
    {
      // Check all the result names, if any of them is reiforcement dependent, then
      // current data package contains reinforcement data
      if (package != null)
      {
        // A Reinforcement package qualifies at once; otherwise the package qualifies if any
        // measurement with results uses the ReinforcementArea spec, and a null package gives
        // false.
        if (package.ResultsPackageType == ResultsPackageTypes.Reinforcement)
        {
          return true;
        }
        else
        {
          MeasurementDescription[] results = package.Measurements
              .Where(m => m.HasResults)
              .ToArray();
          foreach (MeasurementDescription result in results)
          {
            if (result.UnitType == SpecTypeId.ReinforcementArea)
            {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Returns whether the data package contains theoretical reinforcement print data
    /// </summary>
    /// <param name="packageRemote">Results data package</param>
    /// <returns>Returns True if reinforcement data exists. Else False</returns>
    public bool IsTheoreticalReinfPack(ResultsPackageDescriptor packageRemote)
    {
      // Check all the result names, if any of them is reiforcement dependent, then
      // current data package contains reinforcement data
      if (packageRemote != null)
      {
        // Same test as the local overload, applied to a remote package descriptor and its
        // measurement list.
        if (packageRemote.ResultsPackageTypes == ResultsPackageTypes.Reinforcement)
        {
          return true;
        }
        else
        {
          MeasurementDescription[] results = packageRemote.Measurements
              .Where(m => m.HasResults)
              .ToArray();
          foreach (MeasurementDescription result in results)
          {
            if (result.UnitType == SpecTypeId.ReinforcementArea)
            {
              return true;
            }
          }
        }
      }
      return false;
    }


    #region Units

    /// <summary>
    /// Sets the header measures given a list of measurement descriptions and the type of results 
    /// </summary>
    /// <param name="doc">Revit document</param>
    /// <param name="measurements">List of measurement descriptions</param>
    /// <param name="resultsType">Type of results</param>
    /// <returns>Returns a boolean if everything went well</returns>
    protected bool SetHeaderMeasures(Autodesk.Revit.DB.Document doc, IList<MeasurementDescription> measurements, MeasurementResultType resultsType)
    {
      // index counts only the measurements of this call and is added to a per-type base, e.g.
      // three BarIndRes measurements get ids 4000, 4001 and 4002; each block has room for 1000 ids
      // before reaching the next base.
      int index = 0;
      foreach (MeasurementDescription measure in measurements)
      {
        SdxMeasureUnits unit = SdxMeasureUnits.Create(this.Measure);
        // set actually the Measure id based on the type of results
        switch (measure.ResultType)
        {
          // The base comes from each measurement's own ResultType, not from the resultsType
          // argument, which is used only by the range update below.
          case MeasurementResultType.BarIndRes:
            unit.Measure = 4000 + index;
            break;
          case MeasurementResultType.SurfaceIndRes:
            unit.Measure = 5000 + index;
            break;
          case MeasurementResultType.NodeReaction:
            unit.Measure = 6000 + index;
            break;
          case MeasurementResultType.GlobalMaxMin:
            unit.Measure = 7000 + index;
            break;
          default:
            // Any other result type shares the bar block starting at 4000.
            unit.Measure = 4000 + index;
            break;
        }
        unit.MeasureUnitType = measure.UnitType;
        unit.DisplayUnitType = measure.DisplayUnitType;

        // The unit label comes from the document's format options for the measurement's spec, and
        // stays "?" when those options give no symbol.
        FormatOptions options = doc.GetUnits().GetFormatOptions(measure.UnitType);
        string unitString = "?";
        if (options.GetSymbolTypeId() != null && !options.GetSymbolTypeId().Empty())
          unitString = LabelUtils.GetLabelForSymbol(options.GetSymbolTypeId());

        double toInternal = UnitUtils.ConvertToInternalUnits(1.0, measure.DisplayUnitType);
        double toFE = UnitUtils.ConvertFromInternalUnits(1.0, measure.DisplayUnitType);

        SdxUnitInfo unitInfo = SdxUnitInfo.Create(unit);
        unitInfo.Name = unitString;
        double multiplier = toFE / toInternal;
        if (measure.UnitType == SpecTypeId.Length)
          multiplier = UnitUtils.Convert(
                  1.0,
                  UnitTypeId.Meters, // we need meter as the intermediary unit because addin nodes are always in meters
                  measure.DisplayUnitType);
        else
          multiplier = 1.0;
        // Multiplier is the value of one internal unit in the display unit; with internal feet and
        // a display unit of meters it is 0.3048.
        unitInfo.Multiplier = UnitUtils.ConvertFromInternalUnits(1.0, measure.DisplayUnitType);
        unit.Add(unitInfo);

        // Each unit is stored under its block id, where result infos look it up through their
        // MeasureType.
        this.Measure.Add(unit);
        index++;
      }

      // Update max/min
      foreach (KeyValuePair<int, SdxResultInfo> entry in this.Result)
      {
        // The try wraps one result entry, so an exception ends work on that entry's remaining
        // extremes and the loop goes on with the next entry.
        try
        {
          foreach (SdxExtreme extreme in entry.Value.LoadCaseExtremes.Values)
          {
            // Infinite maxima are skipped, so they never become a measure's stored maximum.
            if (!double.IsInfinity(extreme.Max))
            {
              switch (resultsType)
              {
                case MeasurementResultType.BarIndRes:
                  // Bar results own ids 4000 to 4999; a result outside that range is left
                  // unchanged for this call.
                  if (entry.Value.MeasureType >= 4000 &&
                      entry.Value.MeasureType < 5000)
                    this.Measure[entry.Value.MeasureType].MaxValue = Math.Max(this.Measure[entry.Value.MeasureType].MaxValue, extreme.Max);
                  break;
                case MeasurementResultType.SurfaceIndRes:
                  if (entry.Value.MeasureType >= 5000 &&
                      entry.Value.MeasureType < 6000)
                    this.Measure[entry.Value.MeasureType].MaxValue = Math.Max(this.Measure[entry.Value.MeasureType].MaxValue, extreme.Max);
                  break;
                case MeasurementResultType.NodeReaction:
                  if (entry.Value.MeasureType >= 6000 &&
                      entry.Value.MeasureType < 7000)
                    this.Measure[entry.Value.MeasureType].MaxValue = Math.Max(this.Measure[entry.Value.MeasureType].MaxValue, extreme.Max);
                  break;
                case MeasurementResultType.GlobalMaxMin:
                  // The global block has only a lower bound, so it covers every id from 7000
                  // upward.
                  if (entry.Value.MeasureType >= 7000)
                    this.Measure[entry.Value.MeasureType].MaxValue = Math.Max(this.Measure[entry.Value.MeasureType].MaxValue, extreme.Max);
                  break;
              }
            }
            // Minima follow the same pattern, reading the extreme's MinValue and skipping infinite
            // values.
            if (!double.IsInfinity(extreme.MinValue))
            {
              switch (resultsType)
              {
                case MeasurementResultType.BarIndRes:
                  if (entry.Value.MeasureType >= 4000 &&
                      entry.Value.MeasureType < 5000)
                    this.Measure[entry.Value.MeasureType].MinValue = Math.Min(this.Measure[entry.Value.MeasureType].MinValue, extreme.MinValue);
                  break;
                case MeasurementResultType.SurfaceIndRes:
                  if (entry.Value.MeasureType >= 5000 &&
                      entry.Value.MeasureType < 6000)
                    this.Measure[entry.Value.MeasureType].MinValue = Math.Min(this.Measure[entry.Value.MeasureType].MinValue, extreme.MinValue);
                  break;
                case MeasurementResultType.NodeReaction:
                  if (entry.Value.MeasureType >= 6000)
                    this.Measure[entry.Value.MeasureType].MinValue = Math.Min(this.Measure[entry.Value.MeasureType].MinValue, extreme.MinValue);
                  break;
                case MeasurementResultType.GlobalMaxMin:
                  break;
              }
            }
          }
        }
        catch (Exception)
        {
        }
      }

      // The method returns true on every path, including when exceptions occurred during the range
      // update.
      return true;
    }
    #endregion
  }
}
