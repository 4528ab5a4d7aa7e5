/*
 * Reads stored analysis results for structural elements back out as per-node results for load
 * cases and linear load combinations. It also has helpers that expand measurement groups and
 * collect the load cases that combinations need. Both readers walk the elements, then the
 * requested cases or combinations. Each linear combination is split into component load cases with
 * summed factors. Values for each component come either from the in-memory resultsTreeStorage,
 * when state is Provided, or from the element's extensible storage entity. Every value is
 * multiplied by its factor and summed, so a combination's result is the factored sum of its cases'
 * results.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB.ResultsBuilder
{
  public partial class ResultsPackage
  {
    #region Results Access functions
    /// <summary>
    /// Produces bar node results: for each element, requested case or combination, and type, one
    /// result per stored position along the bar, pairing an XN position with the factored sum of
    /// that type's values.
    /// </summary>
    internal IList<BarNodeResult> GetBarNodeResults_(
      ICollection<ElementId> elementIds,
      ICollection<ElementId> loadCasesOrCombinations,
      ICollection<LinearResultType> types, UnitsSystem unitsSystem)
    {
      // Caches load case lookups by name for this call, so each component name goes through
      // FindLoadCaseByName at most once even across elements.
      Dictionary<string, ElementId> mapNameToLoadCase = new Dictionary<string, ElementId>();
      // The capacity is only an estimate; bars usually yield several positions per pair, so the
      // list can grow beyond it.
      List<BarNodeResult> results = new List<BarNodeResult>(elementIds.Count * loadCasesOrCombinations.Count);


      foreach (ElementId elementId in elementIds)
      {
        Element e = resultsAccess.doc.GetElement(elementId);
        // Ids that do not resolve to an element are skipped silently and produce no results.
        if (e == null)
          continue;
        Entity element_es = null;
        // In Provided mode the element must have an entry keyed by its integer id in
        // resultsTreeStorage; otherwise its results must be in a valid entity of the element
        // schema.
        if (state == State.Provided)
        {
          if (!resultsTreeStorage.ContainsKey(e.Id.IntegerValue))
            continue;
        }
        else
        {
          Schema schemaForElement = BuildSchemaForElement();
          element_es = e.GetEntity(schemaForElement);
          if (!element_es.IsValid())
            continue;
        }
        foreach (ElementId loadCaseFactored in loadCasesOrCombinations)
        {
          if (loadCaseFactored == null)
            continue;
          // Maps each component load case id to its total factor for the current requested id.
          Dictionary<ElementId, double> loadCases = new Dictionary<ElementId, double>();

          // When the id does not resolve to a combination, including when GetElement finds
          // nothing, the else branch treats it as a plain load case with factor 1.0.
          Element el = resultsAccess.doc.GetElement(loadCaseFactored);

          LoadCombination loadCombination = el as LoadCombination;

          if (loadCombination != null)
          {
            // Non-linear combinations leave loadCases empty, so they produce no results.
            if (loadCombination.Type == LoadCombinationType.Linear)
            {
              IList<LoadComponent> components = loadCombination.GetComponents();
              int components_size = components.Count;
              for (int i = 0; i < components_size; i++)
              {
                // Components are matched to load cases by the name of the component's element, not
                // by its id.
                string name = loadCombination.Document.GetElement(components[i].LoadCaseOrCombinationId).Name;
                ElementId lcId;
                if (mapNameToLoadCase.ContainsKey(name))
                {
                  lcId = mapNameToLoadCase[name];
                }
                else
                {
                  LoadCase loadcase = FindLoadCaseByName(name);
                  if (loadcase != null)
                    lcId = loadcase.Id;
                  else
                    lcId = ElementId.InvalidElementId;
                  // Failed lookups are cached as InvalidElementId too, so a missing name is not
                  // searched for again.
                  mapNameToLoadCase.Add(name, lcId);
                }

                // A load case that appears in several components gets the sum of their factors,
                // for example 1.2 and 0.3 give 1.5.
                if (lcId != ElementId.InvalidElementId)
                  if (loadCases.ContainsKey(lcId))
                    loadCases[lcId] += loadCombination.GetComponents()[i].Factor;
                  else
                    loadCases.Add(lcId, loadCombination.GetComponents()[i].Factor);
              }
            }
          }
          else
          {
            // It's load case
            loadCases.Add(loadCaseFactored, 1.0);
          }

          if (loadCases.Count > 0)
          {
            // Map that contains load cases
            IDictionary<ElementId, Entity> mapElIdToEntity = null;
            if (state == State.Provided)
            {
              // This variable shouldn't be used
            }
            else
            {
              // Reads the per-load-case entity map stored on the element; it is read only in the
              // non-Provided branches below.
              mapElIdToEntity = element_es.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
            }
            // Declared outside the load case loop, so the emitters read its final value when they
            // run after every load case has been processed.
            bool hasDataForExternalDataService = false;
            // One running sum per result type across all load cases of the current requested id.
            Dictionary<LinearResultType, IList<double>> summedValues = new Dictionary<LinearResultType, IList<double>>();
            Dictionary<LinearResultType, Action> emitters = new Dictionary<LinearResultType, Action>();

            // For each combination
            foreach (KeyValuePair<ElementId, double> pair in loadCases)
            {
              // Looks up the domain measurement holding the XN positions along the bar; if it is
              // absent or out of range, this load case adds nothing.
              int index = FindMeasurementIndex(DomainResultType.XN.ToString(), MeasurementResultType.Domain);

              if ((0 <= index) && (index < measurements.Count))
              {
                IList<double> arrX = null;

                // External ED service
                if (state == State.Provided)
                {
                  // Both levels of the tree must hold data: load case id under the element, then
                  // the measurement index under that load case.
                  if (!resultsTreeStorage[e.Id.IntegerValue].ContainsKey(pair.Key.IntegerValue))
                    continue;
                  if (!resultsTreeStorage[e.Id.IntegerValue][pair.Key.IntegerValue].data.ContainsKey(index))
                    continue;
                  arrX = resultsTreeStorage[e.Id.IntegerValue][pair.Key.IntegerValue].data[index];
                }
                else
                {
                  if (!mapElIdToEntity.ContainsKey(pair.Key))
                    continue;// no data for this load case
                  Entity entityForLoadCase = mapElIdToEntity[pair.Key];
                  if (!entityForLoadCase.IsValid())
                    continue; // entity is not valid.

                  // The values schema depends on the measurement index, so it is built per
                  // measurement before its fields can be read.
                  Schema schemaForMeasurement = BuildSchemaForValues(index);
                  Field fieldForValuesMode = schemaForMeasurement.GetField(fieldNameValuesMode);
                  Field fieldForValues = schemaForMeasurement.GetField(fieldNameValuesArray);

                  Entity entityForMeasurement = entityForLoadCase.Get<Entity>(MeasurementDescriptionFieldName(index));
                  if (!entityForMeasurement.IsValid())
                    continue;

                  ForgeTypeId dutT = measurements[index].DisplayUnitType;

                  ResultsPackage.ValuesMode valuesMode = (ResultsPackage.ValuesMode)entityForMeasurement.Get<int>(fieldForValuesMode);
                  // In Zero mode arrX stays null, so every type below skips this load case.
                  if (valuesMode != ValuesMode.Zero)
                  {
                    Dictionary<ForgeTypeId, ForgeTypeId> map = null;
                    // For Imperial or Metric, the default map may replace the measurement's
                    // display unit with that system's unit. Unknown keeps the stored display unit.
                    switch (unitsSystem)
                    {
                      case UnitsSystem.Unknown:
                        break;
                      case UnitsSystem.Imperial:
                        map = GetDefaultImperialUnitsMap();
                        break;
                      case UnitsSystem.Metric:
                        map = GetDefaultMetricUnitsMap();
                        break;
                    }
                    if (map != null)
                    {
                      if (map.ContainsKey(measurements[index].UnitType))
                        dutT = map[measurements[index].UnitType];
                    }

                    // Revit's extensible storage converts the stored values into the chosen
                    // display unit as it reads them.
                    arrX = entityForMeasurement.Get<IList<double>>(fieldForValues, dutT);
                  }
                }

                foreach (LinearResultType type in types)
                {
                  // Each requested type must match a VectorBar measurement name; types without a
                  // matching measurement are skipped.
                  int index_ = FindMeasurementIndex(type.ToString(), MeasurementResultType.VectorBar);
                  if ((0 > index_) || !(index_ < measurements.Count))
                    continue;

                  if (arrX == null)
                    continue;

                  LinearResultType ltype = LinearResultType.Unknown;
                  // The result type is taken from the measurement's name, and stays Unknown when
                  // the name is not a LinearResultType member.
                  if (Enum.TryParse(measurements[index_].Name, out LinearResultType parsedLinResType)) {
                    ltype = parsedLinResType;
            }

                  // Shared by all load cases of a type, so the emitted set holds the sum of each
                  // load case's values scaled by its factor.
                  IList<double> values;
                  if (!summedValues.TryGetValue(type, out values))
                  {
                    values = new List<double>();
                    summedValues.Add(type, values);
                  }

                  IList<double> arrY = null;

                  // External ED service
                  if (state == State.Provided)
                  {
                    // These are the same tree lookups as for positions, but keyed by this type's
                    // measurement index.
                    if (!resultsTreeStorage[e.Id.IntegerValue].ContainsKey(pair.Key.IntegerValue))
                      continue;
                    if (!resultsTreeStorage[e.Id.IntegerValue][pair.Key.IntegerValue].data.ContainsKey(index_))
                      continue;
                    arrY = resultsTreeStorage[e.Id.IntegerValue][pair.Key.IntegerValue].data[index_];
                    // This marks that a value array was found, which allows the emitters to
                    // produce results.
                    hasDataForExternalDataService = true;
                  }
                  else
                  {
                    if (!mapElIdToEntity.ContainsKey(pair.Key))
                      continue;// no data for this load case
                    Entity entityForLoadCase = mapElIdToEntity[pair.Key];
                    if (!entityForLoadCase.IsValid())
                      continue; // entity is not valid.

                    Schema schemaForMeasurement = BuildSchemaForValues(index_);
                    Field fieldForValuesMode = schemaForMeasurement.GetField(fieldNameValuesMode);
                    Field fieldForValues = schemaForMeasurement.GetField(fieldNameValuesArray);

                    Entity entityForMeasurement = entityForLoadCase.Get<Entity>(MeasurementDescriptionFieldName(index_));
                    if (!entityForMeasurement.IsValid())
                      continue;
                    // #ResultsPackage: Unit type 
                    ForgeTypeId dutT = measurements[index_].DisplayUnitType;

                    // The flag is set once the measurement entity is valid, even when its mode is
                    // Zero and no values are read.
                    hasDataForExternalDataService = true;
                    // #ResultsPackage: Modes 
                    ResultsPackage.ValuesMode valuesMode = (ResultsPackage.ValuesMode)entityForMeasurement.Get<int>(fieldForValuesMode);
                    if (valuesMode != ValuesMode.Zero)
                    {
                      // #ResultsPackage: Unit type 
                      Dictionary<ForgeTypeId, ForgeTypeId> map = null;
                      switch (unitsSystem)
                      {
                        case UnitsSystem.Unknown:
                          break;
                        case UnitsSystem.Imperial:
                          map = GetDefaultImperialUnitsMap();
                          break;
                        case UnitsSystem.Metric:
                          map = GetDefaultMetricUnitsMap();
                          break;
                      }
                      if (map != null)
                      {
                        if (map.ContainsKey(measurements[index_].UnitType))
                          dutT = map[measurements[index_].UnitType];
                      }

                      arrY = entityForMeasurement.Get<IList<double>>(fieldForValues, dutT);
                    }
                  }

                  // Missing or empty value arrays leave the running sum unchanged.
                  if ((arrY != null) && (arrY.Count > 0))
                  {
                    while (values.Count < arrY.Count) values.Add(0.0);
                    for (int j = 0; j < arrY.Count; j++)
                    {
                      // With factors A 1.5 and B 1.0 and values A [2, 4] and B [1, 1], values
                      // becomes [4, 7]. A shorter array adds only to the leading entries, because
                      // the zero padding keeps the list at its longest length so far.
                      values[j] += pair.Value * arrY[j];
                    }
                  }

                  // Results are emitted only when positions and values match one to one. For
                  // example, 5 positions and 5 values give 5 results, while an empty values list
                  // gives none unless arrX is empty too. Results are emitted once all load cases
                  // are summed.
                  emitters[type] = () =>
                  {
                  if (hasDataForExternalDataService && (arrX.Count == values.Count))
                  {
                    for (int j = 0; j < values.Count; j++)
                    {
                      results.Add(new BarNodeResult(elementId, loadCaseFactored, arrX[j], values[j], ltype));
                    }
                  }
                  };
                }
              }
            }

            // Running the emitters only after every load case has been summed gives each type a
            // single set of results. Each emitter holds the arrX and ltype of the last load case
            // that reached its assignment.
            foreach (Action emit in emitters.Values)
              emit();
          }
        }
      }
      // Results carry the requested case or combination id, not the component load case ids.
      return results;
    }

    /// <summary>
    /// Produces one vector node result per element and requested case or combination for the named
    /// result type, with components summed over the component load cases and scaled by their
    /// factors.
    /// </summary>
    internal IList<NodeResult> GetNodeResults_(
      ICollection<ElementId> elementIds,
      ICollection<ElementId> loadCasesOrCombinations,
      string type, UnitsSystem unitsSystem)
    {
      // This cache works the same way as in the bar reader and is scoped to this call.
      Dictionary<string, ElementId> mapNameToLoadCase = new Dictionary<string, ElementId>();
      NodeResultType rtype = NodeResultType.Unknown;
      // The result type comes from the type string itself; if the string is not a NodeResultType
      // member, it stays Unknown.
      if (Enum.TryParse(type, out NodeResultType parsedResType)) {
        rtype = parsedResType;
    }

      // Sized for at most one result per element and case or combination pair.
      List<NodeResult> results = new List<NodeResult>(elementIds.Count * loadCasesOrCombinations.Count);

      foreach (ElementId elementId in elementIds)
      {
        Element e = resultsAccess.doc.GetElement(elementId);
        if (e == null)
          continue;

        Entity element_es = null;
        // This uses the same element gate as the bar reader: a tree entry in Provided mode, or
        // else a valid element entity.
        if (state == State.Provided)
        {
          if (!resultsTreeStorage.ContainsKey(e.Id.IntegerValue))
            continue;
        }
        else
        {
          Schema schemaForElement = BuildSchemaForElement();
          element_es = e.GetEntity(schemaForElement);
          if (!element_es.IsValid())
            continue;
        }

        // for each load case...
        foreach (ElementId loadCaseFactored in loadCasesOrCombinations)
        {
          if (loadCaseFactored == null)
            continue;

          // factored load cases
          Dictionary<ElementId, double> loadCases = new Dictionary<ElementId, double>();

          // Ids that are not combinations, including unresolved ones, are treated as single load
          // cases with factor 1.0.
          Element el1 = resultsAccess.doc.GetElement(loadCaseFactored);

          LoadCombination loadCombination = el1 as LoadCombination;

          if (loadCombination != null)
          {
            if (loadCombination.Type == LoadCombinationType.Linear)
            {
              IList<LoadComponent> components = loadCombination.GetComponents();
              int components_size = components.Count;
              for (int i = 0; i < components_size; i++)
              {
                string name = loadCombination.Document.GetElement(components[i].LoadCaseOrCombinationId).Name;
                ElementId lcId;
                if (mapNameToLoadCase.ContainsKey(name))
                {
                  lcId = mapNameToLoadCase[name];
                }
                else
                {
                  LoadCase loadcase = FindLoadCaseByName(name);
                  if (loadcase != null)
                    lcId = loadcase.Id;
                  else
                    lcId = ElementId.InvalidElementId;
                  mapNameToLoadCase.Add(name, lcId);
                }

                // Duplicate component load cases accumulate their factors.
                if (lcId != ElementId.InvalidElementId)
                  if (loadCases.ContainsKey(lcId))
                    loadCases[lcId] += loadCombination.GetComponents()[i].Factor;
                  else
                    loadCases.Add(lcId, loadCombination.GetComponents()[i].Factor);
              }
            }
          }
          else
          {
            // It's load case
            loadCases.Add(loadCaseFactored, 1.0);
          }

          if (loadCases.Count > 0)
          {
            // Map that contains load cases
            IDictionary<ElementId, Entity> mapElIdToEntity = null;
            if (state == State.Provided)
            {
              // This variable shouldn't be used
            }
            else
            {
              // This map is used only in the non-Provided branch below.
              mapElIdToEntity = element_es.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
            }
            // For each combination
            double vx = 0.0;
            // vx, vy and vz hold the factored sums of the x, y and z components over all load
            // cases.
            double vy = 0.0;
            double vz = 0.0;
            // This becomes true once any load case supplies data, which decides whether a result
            // is emitted at all.
            bool hasDataForExternalDataService = false;
            foreach (KeyValuePair<ElementId, double> pair in loadCases)
            {
              IList<double> values = null;

              // The measurement must be a Vector measurement named after the type; if none exists,
              // no load case contributes and nothing is emitted.
              int index = FindMeasurementIndex(type.ToString(), MeasurementResultType.Vector);
              if ((0 > index) || !(index < measurements.Count))
                continue;
              if (state == State.Provided)
              {
                if (!resultsTreeStorage[e.Id.IntegerValue].ContainsKey(pair.Key.IntegerValue))
                  continue;
                if (!resultsTreeStorage[e.Id.IntegerValue][pair.Key.IntegerValue].data.ContainsKey(index))
                  continue;
                // In Provided mode, the raw array from the tree is used with no unit mapping.
                values = resultsTreeStorage[e.Id.IntegerValue][pair.Key.IntegerValue].data[index];
                hasDataForExternalDataService = true;
              }
              else
              {
                if (!mapElIdToEntity.ContainsKey(pair.Key))
                  continue;// no data for this load case
                Entity entityForLoadCase = mapElIdToEntity[pair.Key];
                if (!entityForLoadCase.IsValid())
                  continue; // entity is not valid.

                Schema schemaForMeasurement = BuildSchemaForValues(index);
                Field fieldForValuesMode = schemaForMeasurement.GetField(fieldNameValuesMode);
                Field fieldForValues = schemaForMeasurement.GetField(fieldNameValuesArray);

                Entity entityForMeasurement = entityForLoadCase.Get<Entity>(MeasurementDescriptionFieldName(index));
                if (!entityForMeasurement.IsValid())
                  continue;
                // #ResultsPackage: Unit type 
                ForgeTypeId dutT = measurements[index].DisplayUnitType;

                // Set before the mode check, so a Zero-mode entity still leads to a result, one
                // that may be all zeros.
                hasDataForExternalDataService = true;
                // #ResultsPackage: Modes 
                ResultsPackage.ValuesMode valuesMode = (ResultsPackage.ValuesMode)entityForMeasurement.Get<int>(fieldForValuesMode);
                // Zero mode leaves values null, so this load case adds nothing to the sums.
                if (valuesMode != ValuesMode.Zero)
                {
                  // #ResultsPackage: Unit type 
                  Dictionary<ForgeTypeId, ForgeTypeId> map = null;
                  switch (unitsSystem)
                  {
                    case UnitsSystem.Unknown:
                      break;
                    case UnitsSystem.Imperial:
                      map = GetDefaultImperialUnitsMap();
                      break;
                    case UnitsSystem.Metric:
                      map = GetDefaultMetricUnitsMap();
                      break;
                  }
                  if (map != null)
                  {
                    if (map.ContainsKey(measurements[index].UnitType))
                      dutT = map[measurements[index].UnitType];
                  }

                  // This reads the values converted to the selected display unit.
                  values = entityForMeasurement.Get<IList<double>>(fieldForValues, dutT);
                }
              }




              // All values must be added: vx, vy and vz
              if ((values != null) && (values.Count == 3))
              {
                // Only three-component arrays count. For example, factors 1.5 and 1.0 with [1, 0,
                // 2] and [0, 3, 1] give vx 1.5, vy 3 and vz 4.
                vx += pair.Value * values[0];
                vy += pair.Value * values[1];
                vz += pair.Value * values[2];
              }
            }
            // If no load case supplied data, no result is added, even a zero one.
            if (hasDataForExternalDataService)
            {
              NodeResult nodeResult = new NodeResult(elementId, loadCaseFactored, vx, vy, vz, rtype);
              results.Add(nodeResult);
            }
          }
        }
      }
      return results;
    }

    #endregion

    #region Indexes

    /// <summary>
    /// Returns boolean value that shows whether the measurement is excess for results calculation
    /// </summary>
    /// <param name="measurementName">Name of measurement to be checked</param>
    static private bool IsConvertableMeasurement3(
      String measurementName,
      out String nameXX, out String nameYY, out String nameXY)
    {
      // Scans each row of threes; the first row containing the name in any column wins.
      for (int i = 0; i < threes.GetLength(0); i++)
      {
        if (measurementName == threes[i, 0] || measurementName == threes[i, 1] ||
          measurementName == threes[i, 2])
        {
          // All three names of the matched row are returned, whichever column the name was found
          // in.
          nameXX = threes[i, 0];
          nameYY = threes[i, 1];
          nameXY = threes[i, 2];
          return true;
        }
      }
      // When nothing matches, the outputs are empty strings and the method returns false.
      nameXX = "";
      nameYY = "";
      nameXY = "";
      return false;
    }

    /// <summary>
    /// Returns boolean value that shows whether the measurement is excess for results calculation
    /// </summary>
    /// <param name="measurementName">Name of measurement to be checked</param>
    static private bool IsConvertableMeasurement4(
      String measurementName,
      out String nameX1, out String nameY1, out String nameX2, out String nameY2)
    {
      // The same search over the four-column fours table; the first matching row supplies all four
      // names.
      for (int i = 0; i < fours.GetLength(0); i++)
      {
        if (measurementName == fours[i, 0] || measurementName == fours[i, 1] ||
          measurementName == fours[i, 2] || measurementName == fours[i, 3])
        {
          nameX1 = fours[i, 0];
          nameY1 = fours[i, 1];
          nameX2 = fours[i, 2];
          nameY2 = fours[i, 3];
          return true;
        }
      }
      nameX1 = "";
      nameY1 = "";
      nameX2 = "";
      nameY2 = "";
      return false;
    }

    /// <summary>
    /// Function to calculate AUX-s list
    /// </summary>
    /// <returns>List of AUX-s. It is necessary for CheckData().</returns>
    private List<int> GetAuxResultsIndexes(ICollection<int>resultsIndexes)
    {
      // Collects indexes of Surface measurements that share a group with a requested measurement
      // but were not requested themselves.
      List<int> auxResults = new List<int>();
      foreach (int i in resultsIndexes)
      {
        // Only Surface measurements take part; any other result type adds nothing.
        if (
          measurements[i].ResultType == MeasurementResultType.Surface)
        {
          // Surface
          string nameX1, nameY1, nameX2, nameY2;
          // A name in a four-member group pulls in the other members of its group.
          if (IsConvertableMeasurement4(measurements[i].Name, out nameX1, out nameY1, out nameX2, out nameY2))
          {
            int X1Index = FindMeasurementIndex(nameX1, MeasurementResultType.Surface);
            int Y1Index = FindMeasurementIndex(nameY1, MeasurementResultType.Surface);
            int X2Index = FindMeasurementIndex(nameX2, MeasurementResultType.Surface);
            int Y2Index = FindMeasurementIndex(nameY2, MeasurementResultType.Surface);

            // Each index is added only if it is neither requested nor already collected. The list
            // therefore has no duplicates, and its order follows the requests, with four-groups
            // added as X1, X2, Y1, Y2.
            if (!resultsIndexes.Contains (X1Index) && !(auxResults.Contains(X1Index)))
                auxResults.Add(X1Index);
            if (!resultsIndexes.Contains(X2Index) && !(auxResults.Contains(X2Index)))
                auxResults.Add(X2Index);
            if (!resultsIndexes.Contains(Y1Index) && !(auxResults.Contains(Y1Index)))
                auxResults.Add(Y1Index);
            if (!resultsIndexes.Contains(Y2Index) && !(auxResults.Contains(Y2Index)))
                auxResults.Add(Y2Index);

          }
          // A name can belong to both a four-group and a three-group; in that case the members of
          // both are considered.
          String XXName, YYName, XYName;
          if (IsConvertableMeasurement3(measurements[i].Name, out XXName, out YYName, out XYName))
          {
            int XXIndex = FindMeasurementIndex(XXName, MeasurementResultType.Surface);
            int YYIndex = FindMeasurementIndex(YYName, MeasurementResultType.Surface);
            int XYIndex = FindMeasurementIndex(XYName, MeasurementResultType.Surface);
            if (!resultsIndexes.Contains (XXIndex) && !(auxResults.Contains(XXIndex)))
                auxResults.Add(XXIndex);
            if (!resultsIndexes.Contains(YYIndex) && !(auxResults.Contains(YYIndex)))
                auxResults.Add(YYIndex);
            if (!resultsIndexes.Contains(XYIndex) && !(auxResults.Contains(XYIndex)))
                auxResults.Add(XYIndex);
          }
        }
      }
      // The caller receives indexes in the order they were first found.
      return auxResults;
    }

    #endregion

    #region LoadCombinationState

    /// <summary>
    /// Builds the full set of load cases needed to evaluate the given linear combinations. It
    /// starts from the simple load cases and adds component load cases that are known by name but
    /// absent from the simple map.
    /// </summary>
    private void FillLoadCombinations(
      IList<ElementId> simpleLoadCases,
      ICollection<ElementId> loadCasesOrCombinations,
      ref Dictionary<string, ElementId> mapNameToSimpleLoadCaseId,
      out List<ElementId> allLoadCases,
      out Dictionary<string, ElementId> mapNameToAllLoadCasesId)
    {
      // Both outputs start as copies, and the ref map passed in is only read here.
      allLoadCases = new List<ElementId>(simpleLoadCases);
      mapNameToAllLoadCasesId = new Dictionary<string, ElementId>(mapNameToSimpleLoadCaseId);
      foreach (ElementId loadCaseId in loadCasesOrCombinations)
      {
        // Null ids are skipped; ids that are not linear combinations contribute nothing.
        if (loadCaseId != null)
        {
          LoadCombination loadCombination = resultsAccess.doc.GetElement(loadCaseId) as LoadCombination;

          if (loadCombination != null)
          {
            if (loadCombination.Type == LoadCombinationType.Linear)
            {
              IList<LoadComponent> components = loadCombination.GetComponents();
              int components_size = components.Count;
              for (int i = 0; i < components_size; i++)
              {
                // As in the readers, components are resolved by the name of their element.
                string name = loadCombination.Document.GetElement(components[i].LoadCaseOrCombinationId).Name;
                // Names already in the simple map are already covered by simpleLoadCases.
                if (!mapNameToSimpleLoadCaseId.ContainsKey(name))
                {
                  // we have to calc combination for current state

                  LoadCase loadcase = FindLoadCaseByName(name);
                  // Names that FindLoadCaseByName cannot resolve are dropped.
                  if (loadcase != null)
                  {
                    // The list gains one entry each time a component is resolved, while the map
                    // below keeps one entry per name.
                    allLoadCases.Add(loadcase.Id);
                    if (!mapNameToAllLoadCasesId.ContainsKey(loadcase.Name))
                    {
                      mapNameToAllLoadCasesId.Add(loadcase.Name, loadcase.Id);
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    #endregion
  }
}
