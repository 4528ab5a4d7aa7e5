/*
 * Fills the results dialog's data from a parsed Sdx header and the Revit document.
 * Dialog_SetResultsTree builds the result tree for a view. The GetData methods build per-analysis
 * caches on the project data: load case names, envelope kinds, unit lists and style lists.
 * Dialog_SetResultsDataPhysical then brings the tree up to date for one load case, restoring
 * checked and expanded state, min/max extremes, units, styles and file names. DataStyle must be
 * filled before that pass, because the style step throws when a visualization has no styles.
 * Project_Header.Measure ranges are reset and then widened during each pass.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using static RevitHelpers;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Properties;
using ResultsExplorer.Sdx;
using ResultsManager.Properties;
using System;
using System.Linq;
using System.Windows.Forms;

namespace ResultsExplorer.Explorer { 
  public partial class ResultsExplorerClass : AvfClient, IWin32Window, IDisposable {

    #region Dialog: SetResultsData

    /// <summary>
    /// Refreshes the view's result tree for one load case. It returns false with a message when the
    /// view or header is null, or when any step throws, including the style check and the Single
    /// lookups. It returns true with an emptied tree when the load case holds no data and the
    /// package is not remote.
    /// </summary>
    protected virtual bool Dialog_SetResultsDataPhysical(Dialog.DialogDataProject dataProject, Dialog.DialogDataView dataView, Sdx.SdxHeader header, ElementId idLoadCase, out string error) {
      error = String.Empty;

      // Starts from the current dialog selection, but the load case argument overrides the
      // selected one, so the error text below reports the requested case.
      var loca = NitrogenId.GetSelected(dataProject, dataView);
      loca.LoadCase = idLoadCase;

      if (dataView == null || header == null) { error = String.Format(ResultsExplorer.Properties.Resources.PARSER_ERROR_LoadCaseNoData, loca.LoadCase); return false; }

      try {
        // Checked and expanded state is read before the tree is refreshed so the per-result pass
        // can restore it onto the nodes.
        var currChecked     = dataView.GetCheckedResultIds();
        var currExpandeds   = dataView.GetExpandedNodeIds();
        var currNoExpandeds = dataView.GetNoExpandedGroup();

        var isEnvelope          = false;
        var isCombination       = false;
        var isAvailable         = true;

        var remoteResults = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);
        var resultsPackage         = remoteResults.GetResultsPackage(loca.AnalysisGuid);
        var resultsPackageDescript = remoteResults.GetResultsPackageDescriptor(loca.AnalysisGuid);
        var resultsPackageTypes    = ResultsPackageTypes.None;
        // Single throws when the load case id is missing from the header or appears twice; the
        // catch below turns that into a false return with the exception message.
        if (header.LoadCase.Count > 0) {
          isEnvelope              = header.LoadCase.Single(s => s.Id.Equals(idLoadCase)).IsEnvelope;
          isCombination           = header.LoadCase.Single(s => s.Id.Equals(idLoadCase)).IsCombination;
          // The package type comes from the loaded package, else from its descriptor, else it
          // stays None.
          if (resultsPackage == null) {
            if (resultsPackageDescript != null) { resultsPackageTypes = resultsPackageDescript.ResultsPackageTypes; }
          } else { resultsPackageTypes = resultsPackage.ResultsPackageType; }

          // The emptiness flag is only consulted when the type is not exactly Remote or
          // Remote|FEA; for those two, isAvailable stays true, so remote results are always shown.
          if (resultsPackageTypes != ResultsPackageTypes.Remote && resultsPackageTypes != (ResultsPackageTypes.Remote | ResultsPackageTypes.FEA)) {
            isAvailable         = header.LoadCase.Single(s => s.Id.Equals(idLoadCase)).IsNotEmpty;
          }
        }
        // An empty load case is reported as success with no rows rather than as an error.
        if (!isAvailable) {
          dataView.Result.Clear();
          return true;
        }

        // BeamTime packages pass the combination flag, all other package types pass the envelope
        // flag; the error set by this call is not checked here.
        Dialog_SetResultsTreeForCurrLoad(((resultsPackageTypes == ResultsPackageTypes.BeamTime) ? isCombination : isEnvelope), dataView, header, out error);

        // Envelope data is taken from the loaded package when there is one, otherwise from the
        // descriptor, and is skipped when neither exists.
        if (isEnvelope) {
          if (resultsPackage == null) { if (resultsPackageDescript != null) { header.SetDataForEnvelopes(resultsPackageDescript, RevitDocument); } }
          else { header.SetDataForEnvelopes(resultsPackage, RevitDocument); }
        }

        if (dataView.Result != null) { 

          // Each measure range is reset to inverted extremes so the Math.Max/Math.Min calls in the
          // per-result pass start fresh; a measure that gets no values keeps MinValue =
          // Double.MaxValue and MaxValue = Double.MinValue.
          foreach (var m in Project_Header.Measure.Keys) {
            Project_Header.Measure[m].MaxValue = Double.MinValue;
            Project_Header.Measure[m].MinValue = Double.MaxValue;
          }

          // Each top-level group is walked recursively, first for data and units, then for file
          // names.
          foreach (var res in dataView.Result) {
            Dialog_SetResultsDataPhysical_Result(res, dataProject, header, loca, currNoExpandeds, currChecked, currExpandeds);
            Dialog_SetResultsDataPhysical_LocalStatus(res, loca);
          }
          // Header and Structure files only change if they are available DialogGridTreeResult
          // instances; the type test below returns early otherwise.
          Dialog_SetResultsDataPhysical_LocalStatus(dataView.Header, loca);
          Dialog_SetResultsDataPhysical_LocalStatus(dataView.Structure, loca);
        }
      } catch (Exception e) { error = e.Message; return false; }

      return true;
    }


    /// <summary>
    /// Sets the result file name from the load case id and the physical id. A null file, a file
    /// that is not an available DialogGridTreeResult, or an IdPhysical not defined in EPhysical
    /// leaves FileName unchanged. An unavailable parent also stops the walk into its children.
    /// </summary>
    protected virtual void Dialog_SetResultsDataPhysical_LocalStatus(DialogGridTreeFile file, NitrogenId id) {
      if (file == null) { return; }

      if (file is DialogGridTreeResult result && result.IsAvailable) {
        if (result.IsPhysical && Enum.IsDefined(typeof(SdxData.EPhysical), result.IdPhysical)) {
          file.FileName      = SdxData.GetResultFileName(id.LoadCase.ToString(), result.IdPhysical);
        }
        if (result.IsParent) {
          foreach (var child in result.Children) { Dialog_SetResultsDataPhysical_LocalStatus(child, id); }
        }
      }
    }


    /// <summary>
    /// Recursively applies the saved UI state and the load case data to one node. Unavailable nodes
    /// are skipped together with their whole subtree.
    /// </summary>
    protected virtual void Dialog_SetResultsDataPhysical_Result(DialogGridTreeResult result, DialogDataProject dataProject, SdxHeader header, NitrogenId id, System.Collections.Generic.List<int> isNoExpandedGroup, System.Collections.Generic.List<int> idCheckedResults, System.Collections.Generic.List<int> isExpandedNode) {
      if (result == null || !result.IsAvailable) { return; }
      if (result.IsPhysical) {
        var j = result.IdPhysical;
        // Checked state is only ever set to true here; a node already checked stays checked even
        // if its id is not in the saved list.
        if (idCheckedResults.Count > 0) { if (idCheckedResults.Contains(result.IdPhysical)) { result.IsChecked = true; } }
        // Header results are indexed by IdPhysical; when the load case has no extremes for that
        // result, its min/max and IsSetMinAndMaxValue keep their previous values.
        if (header.Result[j].LoadCaseExtremes.Keys.Contains(id.LoadCase)) {
            result.MaxValue             = header.Result[j].LoadCaseExtremes[id.LoadCase].Max;
            result.MinValue             = header.Result[j].LoadCaseExtremes[id.LoadCase].MinValue;
            result.IsSetMinAndMaxValue  = true; 
              var resinfo               = header.Result[j];
              // Widens the range of the result's measure type across all results sharing it; for
              // example results with ranges [-2, 5] and [-7, 3] leave that measure at [-7, 5].
              Project_Header.Measure[resinfo.MeasureType].MaxValue = Math.Max(Project_Header.Measure[resinfo.MeasureType].MaxValue, result.MaxValue);
              Project_Header.Measure[resinfo.MeasureType].MinValue = Math.Min(Project_Header.Measure[resinfo.MeasureType].MinValue, result.MinValue);
        }

        // Only empty or default-formatted units are replaced, so a unit the user chose explicitly
        // survives the refresh.
        if (String.IsNullOrEmpty(result.Unit) || Dialog_IsDefaultUnit(result.Unit)) {
            if (Enum.IsDefined(typeof(SdxData.EMeasure), result.IdMeasure)) {
                var j1 = result.IdMeasure;
                // Prefers the first entry of the analysis's cached unit list, which is the
                // document default when one was found; otherwise falls back to the first unit of
                // the static SdxData table.
                if (dataProject.DataUnits.TryGetValue(id.AnalysisGuid, out var resultss) && resultss.TryGetValue(j1, out var list) && !list.IsNullOrEmpty()) {
                  result.Unit            = list[0].Key;
                  result.UnitMultiplier  = list[0].Value;
                } else {
                  result.Unit            = SdxData.Units[j1].Keys.ElementAt(0);
                  result.UnitMultiplier  = SdxData.Units[j1][result.Unit];
                }
            }
        }

        // Can throw when the visualization has no styles; the caller's catch reports it as a
        // failure.
        Dialog_SetResultsDataPhysical_DefaultStyleForResult(dataProject, result);
      }
      if (result.IsParent) {
        // Group nodes (IdMeasure 0) listed as collapsed are closed first; then nodes whose
        // IdMeasure is in the expanded list are opened, so expansion wins when both match.
        if (isNoExpandedGroup.Count > 0) { if (result.IdMeasure == 0 && isNoExpandedGroup.Contains(result.IdGroup)) { result.IsExpanded = false; } }
        if (isExpandedNode.Count > 0) { if (isExpandedNode.Contains(result.IdMeasure))                             { result.IsExpanded = true;  } }
        foreach (var child in result.Children) {
          Dialog_SetResultsDataPhysical_Result(child, dataProject, header, id, isNoExpandedGroup, idCheckedResults, isExpandedNode);
        }
      }
    }

    #endregion


    #region Dialog: GetData

    /// <summary>
    /// Reads diagram length, text note types and styles from the document, in this order, before
    /// copying MaxDiagramLength. It then replaces DataStyle with a map keyed by visualization id as
    /// int, and returns false when no styles exist.
    /// </summary>
    protected virtual bool Dialog_SetResultsDataStyle(Dialog.DialogDataProject dataProject) {
      SetMaxDiagramLength(RevitDocument);
      SetTextNoteTypes(RevitDocument);
      GetDefinedStyles(RevitDocument);
      SetDefaultStyles(RevitDocument);

      dataProject.MaxDiagramLenght = MaxDiagramLength;

      var style = GetDefinedStylesByVisualization(RevitDocument);
      dataProject.DataStyle = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>>(style.Count);
      foreach (var b in style.Keys) { dataProject.DataStyle.Add((int) b, style[b]); }

      return !(dataProject.DataStyle.IsNullOrEmpty());
    }


    /// <summary>
    /// Builds the load case name map and the envelope kind map for one analysis, once. Later calls
    /// reuse the cached maps unless either is missing, in which case both are rebuilt and
    /// overwritten. A duplicate load case id in the header makes Add throw.
    /// </summary>
    protected virtual bool Dialog_SetResultsDataLoadCase(Dialog.DialogDataProject dataProject, Sdx.SdxHeader header, Guid idAnalysis, out string error) {
      error = String.Empty;
      if (idAnalysis.IsNullOrEmpty()) { error = ResultsExplorer.Properties.Resources.PARSER_ERROR_AnalyseIdNullOrEmpty; return false; }

      if (dataProject.DataLoadCase == null) {
        dataProject.DataLoadCase = new System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.Dictionary<ElementId, string>>();
      }
      if (dataProject.DataEnvelope == null) {
        dataProject.DataEnvelope = new System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.Dictionary<ElementId, int>>();
      }
      if (!dataProject.DataLoadCase.ContainsKey(idAnalysis) || !dataProject.DataEnvelope.ContainsKey(idAnalysis)) {
        var loadCase = new System.Collections.Generic.Dictionary<ElementId, string>(header.LoadCase.Count);
        var envelopes = new System.Collections.Generic.Dictionary<ElementId, int>(header.LoadCase.Count);
        for (int m = 0, n = header.LoadCase.Count; m < n; m++) {
          var sdxLoadCase = header.LoadCase[m];
          // Only envelope names go through GetFriendlyName; ordinary load case names are kept as
          // read from the header.
          var name        = sdxLoadCase.IsEnvelope ? GetFriendlyName(sdxLoadCase.Name) : sdxLoadCase.Name;
          loadCase.Add(sdxLoadCase.Id, name);
          if (sdxLoadCase.IsEnvelope) {
            // Envelopes are recorded as MAXENV and all other load cases as LOADCASE.
            envelopes.Add(sdxLoadCase.Id, (int) SdxData.EEnvelope.MAXENV);
          } else { envelopes.Add(sdxLoadCase.Id, (int) SdxData.EEnvelope.LOADCASE); }
        }
        dataProject.DataLoadCase[idAnalysis] = loadCase;
        dataProject.DataEnvelope[idAnalysis] = envelopes;
      }
      return true;
    }


    /// <summary>
    /// Builds, once per analysis, a list of (display name, multiplier) pairs for each measure in
    /// the header. For standard measures, entry 0 is the document's unit in default format when the
    /// static table knows it. The header's own units follow in key order.
    /// </summary>
    protected virtual bool Dialog_SetResultsDataUnits(Dialog.DialogDataProject dataProject, Sdx.SdxHeader header, Guid idAnalysis, out string error) {
      error = String.Empty;
      if (idAnalysis.IsNullOrEmpty()) { error = ResultsExplorer.Properties.Resources.PARSER_ERROR_AnalyseIdNullOrEmpty; return false; }

      if (dataProject.DataUnits == null) {
        dataProject.DataUnits = new System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>>>>();
      }
      if (!dataProject.DataUnits.ContainsKey(idAnalysis)) {
        var units = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>>>(header.Measure.Count);
        foreach (var idMeasure in header.Measure.Keys) {
          var measure = header.Measure[idMeasure];

          System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>> list = null;
          // Ids from I_UT_OTHER_BAR upward are per-result measures with no document unit; they get
          // only the header's units, so the capacity has no extra slot.
          if (idMeasure < (int) SdxData.EMeasure.I_UT_OTHER_BAR) {
            list = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>>(measure.Count + 1);
            var enuM = (SdxData.EMeasure) idMeasure;
            // When the document unit cannot be resolved or is not in the static table, no default
            // entry is added and the header's first unit becomes entry 0.
            if (RevitHelpers.Units.GetUnitExternal(RevitDocument, RevitHelpers.Units.GetUnitType(enuM.ToString(), measure.MeasureUnitType), out var name, out var multiplier)) {
              var iL = (int) enuM;
              if (SdxData.Units[iL].ContainsKey(name)) { 
                list.Add(new System.Collections.Generic.KeyValuePair<string, double>(Dialog_GetDefaultUnitFormatted(name), SdxData.Units[iL][name])); }
            }
          } else { list = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>>(measure.Count); }
          foreach (var name in measure.Keys) { list.Add(new System.Collections.Generic.KeyValuePair<string, double>(measure[name].Name, measure[name].Multiplier)); }
          units.Add(idMeasure, list);
        }
        dataProject.DataUnits.Add(idAnalysis, units);
      }
      return true;
    }


    /// <summary>
    /// Treats a unit as default-formatted when its first character equals the first character of
    /// the default format; the string must not be empty, and callers check IsNullOrEmpty first.
    /// </summary>
    protected virtual bool Dialog_IsDefaultUnit(string unit) {
      return (unit[0] == ResultsExplorer.Properties.Resources.COMBO_FORMAT_DefaultUnit[0]);
    }

    /// <summary>
    /// Produces the display form that Dialog_IsDefaultUnit later recognises.
    /// </summary>
    protected virtual string Dialog_GetDefaultUnitFormatted(string unit) {
      return String.Format(ResultsExplorer.Properties.Resources.COMBO_FORMAT_DefaultUnit, unit);
    }


    /// <summary>
    /// Overwrites entry 0 of every cached unit list for one analysis with the document's current
    /// default unit. The currentDefaultUnits map lets several analyses share one lookup per
    /// measure. Measures not in EMeasure, or whose document unit is not in the table, are skipped
    /// and keep their entry. A null map is replaced by a local one, so nothing is returned to the
    /// caller.
    /// </summary>
    protected virtual void Dialog_SetResultsDataUnits_DefaultUnits(Dialog.DialogDataProject dataProject, Guid idAnalysis, System.Collections.Generic.Dictionary<int, System.Collections.Generic.KeyValuePair<string, double>> currentDefaultUnits) {
      if (currentDefaultUnits == null) {
        currentDefaultUnits = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.KeyValuePair<string, double>>(); }

      if (dataProject.DataUnits.TryGetValue(idAnalysis, out var units)) {
        foreach (var id in units.Keys) {
          if (!currentDefaultUnits.ContainsKey(id)) {

            if (Enum.IsDefined(typeof(SdxData.EMeasure), id) && RevitHelpers.Units.GetUnitExternal(RevitDocument, RevitHelpers.Units.GetUnitType(((SdxData.EMeasure) id).ToString(), null), out var name, out var multi) && SdxData.Units[id].ContainsKey(name)) {

              currentDefaultUnits.Add(id, new System.Collections.Generic.KeyValuePair<string, double>(Dialog_GetDefaultUnitFormatted(name), SdxData.Units[id][name])); }
            else { continue; }
          }
          units[id][0] = currentDefaultUnits[id];
        }
      }
    }

    /// <summary>
    /// Shares one map across all analyses so each measure's document unit is resolved only once per
    /// call.
    /// </summary>
    protected virtual void Dialog_SetResultsDataUnits_DefaultUnits(Dialog.DialogDataProject dataProject) {
      var units = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.KeyValuePair<string, double>>();
      foreach (var idAnalysis in dataProject.DataUnits.Keys) { Dialog_SetResultsDataUnits_DefaultUnits(dataProject, idAnalysis, units); }
    }

    /// <summary>
    /// Re-applies default units to the whole tree of the view; unlike the load case pass, it also
    /// visits unavailable nodes.
    /// </summary>
    protected virtual void Dialog_SetResultsDataPhysical_DefaultUnits(Dialog.DialogDataProject dataProject, Dialog.DialogDataView dataView) {
      foreach (var result in dataView.Result) { Dialog_SetResultsDataPhysical_DefaultUnitForResult(dataProject, dataView, result); }
    }

    protected virtual void Dialog_SetResultsDataPhysical_DefaultUnitForResult(Dialog.DialogDataProject dataProject, Dialog.DialogDataView dataView, Dialog.DialogGridTreeResult result) {
      if (result == null) { return; }
      if (result.IsPhysical) {
        if (String.IsNullOrEmpty(result.Unit) || Dialog_IsDefaultUnit(result.Unit)) {
            // Uses entry 0 of the selected analysis's cached list when present; the static table
            // is used only for measures defined in EMeasure.
            if (dataProject.DataUnits.TryGetValue(dataView.SelectedAnalysisId, out var units) && units.TryGetValue(result.IdMeasure, out var list) && !list.IsNullOrEmpty()) {
              var item = list[0];
              result.Unit           = item.Key;
              result.UnitMultiplier = item.Value;
            } else if (Enum.IsDefined(typeof(SdxData.EMeasure), result.IdMeasure)) {
              var j       = result.IdMeasure;
              result.Unit = SdxData.Units[j].Keys.ElementAt(0);
              result.UnitMultiplier = SdxData.Units[j][result.Unit];
            }
        }
      }
      if (result.IsParent) { foreach(var child in result.Children) { Dialog_SetResultsDataPhysical_DefaultUnitForResult(dataProject, dataView, child); } }
    }


    /// <summary>
    /// Checks the style of every physical node in the view against the current style lists.
    /// </summary>
    protected virtual void Dialog_SetResultsDataPhysical_DefaultStyle(Dialog.DialogDataProject dataProject, Dialog.DialogDataView dataView) {
      foreach (var result in dataView.Result) { Dialog_SetResultsDataPhysical_DefaultStyleForResult(dataProject, result); }
    }

    /// <summary>
    /// Keeps a valid style. Otherwise it tries the default from GetStyle, then falls back to the
    /// first style of the visualization. It throws when the visualization has no styles at all.
    /// </summary>
    protected virtual void Dialog_SetResultsDataPhysical_DefaultStyleForResult(Dialog.DialogDataProject dataProject, Dialog.DialogGridTreeResult result) {
      if (result == null) { return; }
      if (result.IsPhysical) {
        if (!dataProject.DataStyle.ContainsKey(result.IdVisualization) || dataProject.DataStyle[result.IdVisualization].IsNullOrEmpty()) { throw new Exception(ResultsExplorer.Properties.Resources.Dialog_NoStyles); }
        if (!dataProject.DataStyle[result.IdVisualization].Contains(result.Style)) {
          result.Style = GetStyle(result.IdVisualization, result.IdMeasure, false);
          if (!dataProject.DataStyle[result.IdVisualization].Contains(result.Style)) { result.Style = dataProject.DataStyle[result.IdVisualization][0]; } 
        }
      }
      if (result.IsParent) { foreach (var child in result.Children) { Dialog_SetResultsDataPhysical_DefaultStyleForResult(dataProject, child); } }
    }

    #endregion


    #region Dialog: SetResultsTreeForCurrLoad

    /// <summary>
    /// Replaces the view's tree with one built from the header, in three shapes. Deformation is a
    /// single physical leaf. Force, stress and strain are a flat list of physical leaves. Every
    /// other group nests measure nodes over physical leaves. It fails only when the view, the
    /// header or the header's validity check fails.
    /// </summary>
    protected virtual bool Dialog_SetResultsTree(Dialog.DialogDataView dataView, Sdx.SdxHeader header, out string error) {
      error = String.Empty;

      if (!(dataView != null && header != null && header.IsValid())) { error = ResultsExplorer.Properties.Resources.Info_CanNotReadHeader; return false; }

      dataView.Result = new System.Collections.Generic.List<Dialog.DialogGridTreeResult>(header.Tree.Count);

      for (int i = 0, l = header.Tree.Count; i < l; i++) {
        var group       = header.Tree[i];

        // Nodes start with an empty child array; only the group kinds that need children replace
        // it with a list.
        var resultGroup = new Dialog.DialogGridTreeResult(GetFriendlyName(group.Group.ToString()), Array.Empty<Dialog.DialogGridTreeResult>());
        switch (group.Group) {

          // The deformation group is itself the selectable result, with a fixed physical id and
          // length measure, and has no children.
          case SdxData.EGroup.I_VG_RESULT_DEFORMATION:
            resultGroup.IdPhysical    = (int) SdxData.EPhysical.I_RES_DEF;
            resultGroup.IsPhysical    = true;
            resultGroup.IdMeasure     = (int) SdxData.EMeasure.I_UT_GRAPH_LENGTH;
            resultGroup.ScaleFactor   = 1;

            resultGroup.IdVisualization = (int) GetVisualization(resultGroup.IdPhysical);
            resultGroup.Style           = GetStyle(resultGroup.IdVisualization, resultGroup.IdMeasure, false);
            break;

          case SdxData.EGroup.I_VG_RESULT_FORCE:
          case SdxData.EGroup.I_VG_RESULT_STRESS:
          case SdxData.EGroup.I_VG_RESULT_STRAIN:
            // Children from all measures of the group are flattened into one list, so the measure
            // level does not appear in the tree.
            resultGroup.Children = new System.Collections.Generic.List<Dialog.DialogGridTreeResult>(group.Count);
            for (int j = 0, m = group.Count; j < m; j++) {
              var measure = group[j];
              foreach (var physical in measure) {
                var name                    = GetFriendlyName(physical.Physical.ToString());
                var result                  = new Dialog.DialogGridTreeResult(name, Array.Empty<Dialog.DialogGridTreeResult>());
                result.IdPhysical           = (int) physical.Physical;
                result.IsPhysical           = true;
                result.IdMeasure            = (int) measure.Measure;
                result.ScaleFactor          = 1;
                result.IdVisualization      = (int) GetVisualization(result.IdPhysical);
                result.Style                = GetStyle(result.IdVisualization, result.IdMeasure, false);
                resultGroup.Children.Add(result);
              }
            }
            break;

          default:
            resultGroup.Children          = new System.Collections.Generic.List<Dialog.DialogGridTreeResult>(group.Count);
            // Surface and other groups are marked IsExcludingParent; the other grouped kinds are
            // not.
            resultGroup.IsExcludingParent = ((group.Group == SdxData.EGroup.I_VG_RESULT_SURFACE) || (group.Group == SdxData.EGroup.I_VG_OTHER));
            for (int j = 0, k = group.Count; j < k; j++) {
              var measure         = group[j];
              var measureResult   = new Dialog.DialogGridTreeResult(GetFriendlyName(measure.Measure.ToString()), Array.Empty<Dialog.DialogGridTreeResult>());
              measureResult.Children = new System.Collections.Generic.List<Dialog.DialogGridTreeResult>(measure.Count);
              measureResult.IsExpanded = false;

              // Counters start at -1 so the first matching entry gets offset 0. othersNodes counts
              // every "other" entry in this measure, so it sets IdPhysical; the other four
              // counters each count one kind and set IdMeasure.
              var othersNodes = -1;
              var othersSurfs = -1;
              var othersBars  = -1;
              var withMeasure = -1;
              var others      = -1;

              foreach (var physical in measure) {
                Dialog.DialogGridTreeResult result = null;

                switch (physical.Physical) {
                  case SdxData.EPhysical.I_RES_OTHER_NODE:
                  case SdxData.EPhysical.I_RES_OTHER_BAR:
                  case SdxData.EPhysical.I_RES_OTHER_SURF:
                  case SdxData.EPhysical.I_RES_OTHER_SCALAR:
                    result                = new Dialog.DialogGridTreeResult(physical.PhysicalName, Array.Empty<Dialog.DialogGridTreeResult>());

                    result.PhysicalName   = physical.PhysicalName;

                    ++othersNodes;
                    // Offsets keep the ids of repeated "other" entries distinct. For example
                    // OTHER_BAR, OTHER_BAR, OTHER_SURF get IdPhysical offsets 0, 1, 2 on their own
                    // base values and IdMeasure offsets 0, 1, 0.
                    result.IdPhysical     = (int) physical.Physical + othersNodes;

                    if (physical.Physical == SdxData.EPhysical.I_RES_OTHER_BAR) {
                      ++othersBars;
                      result.IdMeasure   = (int) measure.Measure + othersBars; }
                    else if (physical.Physical == SdxData.EPhysical.I_RES_OTHER_SURF) {
                      ++othersSurfs;
                      result.IdMeasure   = (int) measure.Measure + othersSurfs; }
                    else if (physical.Physical == SdxData.EPhysical.I_RES_OTHER_NODE) {
                      ++withMeasure;
                      result.IdMeasure   = (int) measure.Measure + withMeasure; }
                    else {
                      ++others;
                      result.IdMeasure   = (int) measure.Measure + others; }
                    break;

                  default:
                    result                = new Dialog.DialogGridTreeResult(GetFriendlyName(physical.Physical.ToString()), Array.Empty<Dialog.DialogGridTreeResult>());
                    result.IdPhysical     = (int) physical.Physical;
                    result.IdMeasure      = (int) measure.Measure;
                    break;
                }

                result.IsPhysical       = true;
                // Results in the surface group get a scale factor of -1; every other group gets 1.
                result.ScaleFactor      = (group.Group == SdxData.EGroup.I_VG_RESULT_SURFACE) ? -1 : 1;

                result.IdVisualization  = (int) GetVisualization(result.IdPhysical);
                // Offset measure ids are folded back to the base of their band for style lookup.
                // For instance I_UT_OTHER_BAR + 1 uses I_UT_OTHER_BAR's style while it stays below
                // I_UT_OTHER_SURF, and anything from I_UT_OTHER_NODE up uses that id.
                if (result.IdMeasure < (int) SdxData.EMeasure.I_UT_OTHER_BAR) { result.Style = GetStyle(result.IdVisualization, result.IdMeasure, false); } else {
                  if (result.IdMeasure >= (int) SdxData.EMeasure.I_UT_OTHER_BAR && result.IdMeasure < (int) SdxData.EMeasure.I_UT_OTHER_SURF) { result.Style = GetStyle(result.IdVisualization, (int) SdxData.EMeasure.I_UT_OTHER_BAR, false);   }
                  else if (result.IdMeasure >= (int) SdxData.EMeasure.I_UT_OTHER_SURF && result.IdMeasure < (int) SdxData.EMeasure.I_UT_OTHER_STRAIN) { result.Style = GetStyle(result.IdVisualization, (int) SdxData.EMeasure.I_UT_OTHER_SURF, false); }
                  else if (result.IdMeasure >= (int) SdxData.EMeasure.I_UT_OTHER_STRAIN && result.IdMeasure < (int) SdxData.EMeasure.I_UT_OTHER_NODE)      { result.Style = GetStyle(result.IdVisualization, (int) SdxData.EMeasure.I_UT_OTHER_STRAIN, false); }
                  else { result.Style = GetStyle(result.IdVisualization, (int) SdxData.EMeasure.I_UT_OTHER_NODE, false); }
                }
                    
                measureResult.Children.Add(result);
              }
              resultGroup.Children.Add(measureResult);
            }
            break;
        }

        // Every header group adds exactly one top-level node, in header order.
        dataView.Result.Add(resultGroup);
      }
      return true;
    }

    #endregion
  }
}
