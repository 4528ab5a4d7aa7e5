/*
 * Reads surface and bar node results of a results package for chosen elements, load cases or
 * combinations and result types. In Provided state the data comes from the in-memory results tree;
 * otherwise it comes from extensible storage entities attached to the elements. The public getters
 * may first let a queryable provider run a synchronous query, then delegate to internal readers.
 * GetSurfaceNodeResults_ expands each combination into load cases with factors, reads the X, Y and
 * Z coordinate arrays and the value arrays, and sums factor times value per node.
 * GetSurfaceLineGraphs uses that reader in line mode and splits each series into separate graphs
 * using line lengths from GetLinesLengths or the results tree.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    public partial class ResultsPackage
    {
        /// <summary>
        /// Builds line graphs per element, load and result type. Each type is read separately in
        /// line mode and then grouped. When stored line lengths describe more than one line, the
        /// node series is cut into consecutive runs of those lengths, one graph per run.
        /// </summary>
        public IList<SurfaceLineGraph> GetSurfaceLineGraphs(ICollection<ElementId> elementIds, ICollection<ElementId> loadCasesOrCombinations, ICollection<SurfaceResultType> types)
        {
            // Only a Provided package with a queryable provider is asked to query. CanQuery
            // decides whether this request needs it, and the query runs with ControlType.Sync
            // before the results are read below.
            if (state == State.Provided && ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
            {
                if (CanQuery(elementIds, loadCasesOrCombinations, new List<string>(types.Select(r => r.ToString()))))
                {
                    QueryAction(() => ProviderDescriptor.Provider.Query(this, elementIds, ToSimpleCases(loadCasesOrCombinations), types, resultsAccess.Document, ControlType.Sync));
                }
            }

            List<SurfaceLineGraph> result = new List<SurfaceLineGraph>();
            List<SurfaceNodeResult> source = new List<SurfaceNodeResult>();

            // Makes one reader call per type because the reader picks reaction or load coordinate
            // measurements from the first type it is given. A single call mixing both kinds would
            // pair some types with the wrong coordinates.
            foreach (SurfaceResultType surfaceResultType in types)
            {
                source.AddRange(GetSurfaceNodeResults_(elementIds, loadCasesOrCombinations, new List<SurfaceResultType> { surfaceResultType }, UnitsSystem.Unknown, true));
            }

            // These two buffers are reused for every line and are cleared before each one is
            // filled.
            List<XYZ> points = new List<XYZ>();
            List<double> values = new List<double>();

            // Groups by element, then load, then result type, so each innermost group is one
            // series in the order the reader produced it.
            foreach (IList<SurfaceNodeResult> results1 in source.GroupBy(e => e.ElementId))
            {
                foreach (IList<SurfaceNodeResult> results2 in results1.GroupBy(e => e.LoadId))
                {
                    foreach (IList<SurfaceNodeResult> results3 in results2.GroupBy(e => e.ResultType))
                    {
                        SurfaceNodeResult first = results3.First();
                        // Line reactions have their own line lengths, separate from line loads, so
                        // this flag decides which length list applies.
                        bool isReac = first.ResultType == SurfaceResultType.LineReactionX || first.ResultType == SurfaceResultType.LineReactionY || first.ResultType == SurfaceResultType.LineReactionZ;

                        IList<int> linesLengths = null;
                        // A Provided package takes lengths from the results tree when the tree
                        // holds this element and load. Otherwise the lengths are read from the
                        // element's storage entity.
                        if (state == State.Provided && resultsTreeStorage != null && resultsTreeStorage.ContainsKey(first.ElementId.IntegerValue) && resultsTreeStorage[first.ElementId.IntegerValue].ContainsKey(first.LoadId.IntegerValue))
                        {
                            if (isReac)
                                linesLengths = resultsTreeStorage[first.ElementId.IntegerValue][first.LoadId.IntegerValue].reacsLengths;
                            else
                                linesLengths = resultsTreeStorage[first.ElementId.IntegerValue][first.LoadId.IntegerValue].loadsLengths;
                        }
                        else
                        {
                            linesLengths = GetLinesLengths(first.ElementId, first.LoadId, isReac);
                        }

                        // With no lengths, or only one, the series counts as a single line, so all
                        // of its nodes go into one graph.
                        if (linesLengths == null || linesLengths.Count <= 1)
                        {
                            SurfaceLineGraph item = new SurfaceLineGraph(results3.Select(t => new XYZ(t.X, t.Y, t.Z)), results3.Select(t => t.Value), first.ElementId, first.LoadId, first.ResultType, first.DomainDisplayUnitType, first.ValueDisplayUnitType);
                            result.Add(item);
                        }
                        else
                        {
                            // index walks the series across all lines. For example, lengths [3, 2]
                            // with 6 nodes give graphs of nodes 0–2 and 3–4, and node 5 is left
                            // out. With 4 nodes, the second graph holds only node 3.
                            int index = 0;

                            for (int i = 0; i < linesLengths.Count; i++)
                            {
                                points.Clear();
                                values.Clear();

                                for (int j = 0; j < linesLengths[i]; j++)
                                {
                                    // Ends a line early when the series has fewer nodes than the
                                    // lengths add up to.
                                    if (index >= results3.Count)
                                        break;

                                    points.Add(new XYZ(results3[index].X, results3[index].Y, results3[index].Z));
                                    values.Add(results3[index].Value);

                                    index++;
                                }

                                // A line that got no nodes because the series ran out produces no
                                // graph.
                                if (points.Count > 0)
                                {
                                    SurfaceLineGraph item = new SurfaceLineGraph(points, values, first.ElementId, first.LoadId, first.ResultType, first.DomainDisplayUnitType, first.ValueDisplayUnitType);
                                    result.Add(item);
                                }
                            }
                        }

                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the per-line node counts for one element and load from extensible storage. It
        /// returns an empty list when the element, its entity, the load entry or the load entity is
        /// missing or invalid, or when the schema version is too old. GetSurfaceLineGraphs treats
        /// an empty list as one single line.
        /// </summary>
        IList<int> GetLinesLengths(ElementId elemId, ElementId loadId, bool isReac)
        {
            List<int> lengths = new List<int>();

            Element element = resultsAccess.doc.GetElement(elemId);
            if (element != null)
            {
                Schema schema = BuildSchemaForElement();
                Entity entity = element.GetEntity(schema);
                if (entity.IsValid())
                {
                    IDictionary<ElementId, Entity> loadCaseMap = entity.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
                    if (loadCaseMap.ContainsKey(loadId))
                    {
                        Entity loadEntity = loadCaseMap[loadId];
                        if (loadEntity.IsValid())
                        {
                            if (isReac)
                            {
                                // Reaction line lengths are read only from schema version 17 on;
                                // load line lengths are read from version 16 on.
                                if (ResultsAccess.ParseExtensibleStorageVersion(loadEntity.Schema) >= 17)
                                    lengths = new List<int>(loadEntity.Get<IList<int>>(fieldNameReacsLengths));
                            }
                            else
                            {
                                if (ResultsAccess.ParseExtensibleStorageVersion(loadEntity.Schema) >= 16)
                                    lengths = new List<int>(loadEntity.Get<IList<int>>(fieldNameLinesLengths));
                            }
                        }
                    }
                }
            }


            return lengths;
        }

        /// <summary>
        /// Scans every surface node result for the package's own elements collection and the given
        /// loads and types. For example, values 3, -2 and 5 give min -2 and max 5. With no results
        /// it returns false and both outputs stay 0.
        /// </summary>
        public bool GetSurfaceNodeResultsExtremes(ICollection<ElementId> loadCases, ICollection<SurfaceResultType> resultsTypes, out double min, out double max)
        {
            IList<SurfaceNodeResult> results = GetSurfaceNodeResults(elements, loadCases, resultsTypes);
            min = 0.0;
            max = 0.0;
            int count = results.Count;
            if (count > 0)
            {
                max = results[0].Value;
                min = results[0].Value;
                for (int i = 1; i < count; i++)
                {
                    max = System.Math.Max(max, results[i].Value);
                    min = System.Math.Min(min, results[i].Value);
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Get node results for specified elements, load cases and combinations and result types
        /// </summary>
        /// <param name="elementIds">Element IDs</param>
        /// <param name="loadCasesOrCombinations">Load case or combination IDs</param>
        /// <param name="types">Result types</param>
        /// <returns>Node results</returns>
        public IList<SurfaceNodeResult> GetSurfaceNodeResults(ICollection<ElementId> elementIds, ICollection<ElementId> loadCasesOrCombinations, ICollection<SurfaceResultType> types)
        {
            return GetSurfaceNodeResults(elementIds, loadCasesOrCombinations, types, UnitsSystem.Unknown);
        }

        /// <summary>
        /// Core surface reader. For each element and load it builds a map from load case id to
        /// factor, reads coordinates and values for each case, and adds factor times value into one
        /// running sum per result type. It then emits one result per node. lineResults switches
        /// both the coordinate measurements and the value measurements to their line variants.
        /// </summary>
        internal IList<SurfaceNodeResult> GetSurfaceNodeResults_(ICollection<ElementId> elementIds, ICollection<ElementId> loadCasesOrCombinations, ICollection<SurfaceResultType> types, UnitsSystem unitsSystem, bool lineResults)
        {
            // Caches the mapping from combination component names to load case ids across all
            // elements and loads, so each name is looked up only once.
            Dictionary<string, ElementId> loadNameToId = new Dictionary<string, ElementId>();

            List<SurfaceNodeResult> results = new List<SurfaceNodeResult>(elementIds.Count * loadCasesOrCombinations.Count);

            // In Provided state all data comes from resultsTreeStorage, so without it there is
            // nothing to read.
            if (state == State.Provided)
            {
                if (resultsTreeStorage == null)
                {
                    return results;
                }
            }

            foreach (ElementId elemId in elementIds)
            {
                Element element = resultsAccess.doc.GetElement(elemId);
                if (element == null)
                    continue;

                Entity entity;
                if (state == State.Provided)
                {
                    // We don't use entity if results are loaded presaved or provided
                    entity = null;
                    // Elements absent from the results tree have no provided results and are
                    // skipped.
                    if (!resultsTreeStorage.ContainsKey(element.Id.IntegerValue))
                        continue;
                }
                else
                {
                    Schema schema = BuildSchemaForElement();
                    entity = element.GetEntity(schema);
                    // Elements without a valid results entity are skipped.
                    if (!entity.IsValid())
                    {
                        continue;
                    }
                }

                foreach (ElementId loadId in loadCasesOrCombinations)
                {
                    if (loadId == null)
                        continue;

                    // Maps each load case id to the factor applied to its stored values.
                    Dictionary<ElementId, double> createdIdices = new Dictionary<ElementId, double>();

                    Element loadElement = resultsAccess.doc.GetElement(loadId);
                    // A null element, or any element that is not a LoadCombination, is treated as
                    // a single load case.
                    Autodesk.Revit.DB.Structure.LoadCombination loadCombination = loadElement as Autodesk.Revit.DB.Structure.LoadCombination;

                    // load combination
                    if (loadCombination != null)
                    {
                        // Only combinations of type Combination are expanded. Other types leave
                        // the map empty, and the load is then skipped below.
                        if (loadCombination.Type == LoadCombinationType.Combination)
                        {
                            IList<LoadComponent> components = loadCombination.GetComponents();
                            int count = components.Count;
                            for (int i = 0; i < count; i++)
                            {
                                // Components are matched to load cases by name, not by id. For
                                // example, components A ×1.35 and B ×1.5 give {A: 1.35, B: 1.5}.
                                // Two components naming the same case add their factors, so 1.0
                                // and 0.5 give 1.5.
                                string loadCaseName = loadCombination.Document.GetElement(components[i].LoadCaseOrCombinationId).Name;
                                ElementId keyId;

                                if (loadNameToId.ContainsKey(loadCaseName))
                                {
                                    keyId = loadNameToId[loadCaseName];
                                }
                                else
                                {
                                    LoadCase loadCasePair = FindLoadCaseByName(loadCaseName);
                                    if (loadCasePair != null)
                                        keyId = loadCasePair.Id;
                                    else
                                        keyId = ElementId.InvalidElementId;


                                    // Names with no matching load case are cached as
                                    // InvalidElementId and then ignored.
                                    loadNameToId.Add(loadCaseName, keyId);
                                }

                                if (keyId != ElementId.InvalidElementId)
                                {
                                    if (createdIdices.ContainsKey(keyId))
                                        createdIdices[keyId] += loadCombination.GetComponents()[i].Factor;
                                    else
                                        createdIdices.Add(keyId, loadCombination.GetComponents()[i].Factor);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A plain load case gets factor 1.0, so its stored values pass through
                        // unchanged.
                        createdIdices.Add(loadId, 1.0);
                    }

                    // There is nothing to read when a combination yields no usable case.
                    if (createdIdices.Count <= 0)
                        continue;

                    IDictionary<ElementId, Entity> loadCaseMap;

                    // loadCaseMap is used only outside Provided state, where the element entity
                    // holds one entity per load case id.
                    if (state == State.Provided)
                    {
                        loadCaseMap = null;
                    }
                    else
                    {
                        loadCaseMap = entity.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
                    }

                    bool performedCalculations = false;

                    // Surface results use node coordinates XN, YN and ZN. Line results use line
                    // coordinates, with separate measurements for reactions.
                    DomainResultType pX = DomainResultType.XN;
                    DomainResultType pY = DomainResultType.YN;
                    DomainResultType pZ = DomainResultType.ZN;

                    if (lineResults)
                    {
                        // Only the first requested type decides between reaction and load
                        // coordinates for every type in this call.
                        SurfaceResultType type = types.FirstOrDefault();
                        bool isReac = (type == SurfaceResultType.LineReactionX || type == SurfaceResultType.LineReactionY || type == SurfaceResultType.LineReactionZ);
                        pX = isReac ? DomainResultType.XL_XN_Reaction : DomainResultType.XL_XN;
                        pY = isReac ? DomainResultType.YL_YN_Reaction : DomainResultType.YL_YN;
                        pZ = isReac ? DomainResultType.ZL_ZN_Reaction : DomainResultType.ZL_ZN;
                    }

                    // Both maps are kept per load. summedValues accumulates each type across all
                    // components. emitters keeps, for each type, the emit step built last, and
                    // those steps run only after the whole component loop.
                    Dictionary<SurfaceResultType, IList<double>> summedValues = new Dictionary<SurfaceResultType, IList<double>>();
                    Dictionary<SurfaceResultType, Action> emitters = new Dictionary<SurfaceResultType, Action>();

                    foreach (KeyValuePair<ElementId, double> pair in createdIdices)
                    {
                        // Measurement indices are positions in the measurements list. If a
                        // coordinate measurement is not found, this component is skipped.
                        int indexX = FindMeasurementIndex(pX.ToString(), MeasurementResultType.Domain);
                        if (indexX < 0 || indexX >= measurements.Count) // free internal storage measurements index
                            continue;

                        int indexY = FindMeasurementIndex(pY.ToString(), MeasurementResultType.Domain);
                        if (indexY < 0 || indexY >= measurements.Count) // free internal storage measurements index
                            continue;

                        int indexZ = FindMeasurementIndex(pZ.ToString(), MeasurementResultType.Domain);
                        if (indexZ < 0 || indexZ >= measurements.Count) // free internal storage measurements index
                            continue;

                        IList<double> xValues = null, yValues = null, zValues = null;

                        ForgeTypeId displayUnitType = null;

                        if (state == State.Provided)
                        {
                            // Provided data is keyed by element id, then load case id, then
                            // measurement index. A component lacking any of the three coordinate
                            // arrays is skipped.
                            if (!resultsTreeStorage[element.Id.IntegerValue].ContainsKey(pair.Key.IntegerValue))
                                continue;

                            if (!resultsTreeStorage[element.Id.IntegerValue][pair.Key.IntegerValue].data.ContainsKey(indexX))
                                continue;
                            xValues = resultsTreeStorage[element.Id.IntegerValue][pair.Key.IntegerValue].data[indexX];

                            if (!resultsTreeStorage[element.Id.IntegerValue][pair.Key.IntegerValue].data.ContainsKey(indexY))
                                continue;
                            yValues = resultsTreeStorage[element.Id.IntegerValue][pair.Key.IntegerValue].data[indexY];

                            if (!resultsTreeStorage[element.Id.IntegerValue][pair.Key.IntegerValue].data.ContainsKey(indexZ))
                                continue;
                            zValues = resultsTreeStorage[element.Id.IntegerValue][pair.Key.IntegerValue].data[indexZ];
                        }
                        else
                        {
                            if (!loadCaseMap.ContainsKey(pair.Key))
                                continue;

                            Entity loadEntity = loadCaseMap[pair.Key];
                            if (!loadEntity.IsValid())
                                continue;

                            // Each measurement is stored as a sub-entity with a mode field and a
                            // values array, read through a schema built for that measurement
                            // index.
                            Schema measurementXSchema = BuildSchemaForValues(indexX);
                            Field measurementXModeField = measurementXSchema.GetField(fieldNameValuesMode);
                            Field measurementXArrayField = measurementXSchema.GetField(fieldNameValuesArray);
                            Entity measurementXEntity = loadEntity.Get<Entity>(MeasurementDescriptionFieldName(indexX));
                            if (!measurementXEntity.IsValid())
                                continue;

                            Schema measurementYSchema = BuildSchemaForValues(indexY);
                            Field measurementYModeField = measurementYSchema.GetField(fieldNameValuesMode);
                            Field measurementYArrayField = measurementYSchema.GetField(fieldNameValuesArray);
                            Entity measurementYEntity = loadEntity.Get<Entity>(MeasurementDescriptionFieldName(indexY));
                            if (!measurementYEntity.IsValid())
                                continue;

                            Schema measurementZSchema = BuildSchemaForValues(indexZ);
                            Field measurementZModeField = measurementZSchema.GetField(fieldNameValuesMode);
                            Field measurementZArrayField = measurementZSchema.GetField(fieldNameValuesArray);
                            Entity measurementZEntity = loadEntity.Get<Entity>(MeasurementDescriptionFieldName(indexZ));
                            if (!measurementZEntity.IsValid())
                                continue;

                            ValuesMode xMode = (ValuesMode)measurementXEntity.Get<int>(measurementXModeField);
                            ValuesMode yMode = (ValuesMode)measurementYEntity.Get<int>(measurementYModeField);
                            ValuesMode zMode = (ValuesMode)measurementZEntity.Get<int>(measurementZModeField);

                            // Coordinates default to the display unit of the X measurement, and
                            // that same unit is used to read Y and Z.
                            displayUnitType = measurements[indexX].DisplayUnitType;

                            // If any coordinate mode is Zero, the arrays are not read and stay
                            // null, so every type of this component is skipped below.
                            if (xMode != ValuesMode.Zero && yMode != ValuesMode.Zero && zMode != ValuesMode.Zero)
                            {
                                // Unknown keeps the stored display unit. Imperial or Metric swap
                                // in a default unit for the measurement's unit type when the map
                                // has one.
                                Dictionary<ForgeTypeId, ForgeTypeId> unitTypesMap = null;
                                switch (unitsSystem)
                                {
                                    case UnitsSystem.Unknown:
                                        break;
                                    case UnitsSystem.Imperial:
                                        unitTypesMap = GetDefaultImperialUnitsMap();
                                        break;
                                    case UnitsSystem.Metric:
                                        unitTypesMap = GetDefaultMetricUnitsMap();
                                        break;
                                }

                                if (unitTypesMap != null)
                                {
                                    if (unitTypesMap.ContainsKey(measurements[indexX].UnitType))
                                    {
                                        displayUnitType = unitTypesMap[measurements[indexX].UnitType];
                                    }
                                }

                                xValues = measurementXEntity.Get<IList<double>>(measurementXArrayField, displayUnitType);
                                yValues = measurementYEntity.Get<IList<double>>(measurementYArrayField, displayUnitType);
                                zValues = measurementZEntity.Get<IList<double>>(measurementZArrayField, displayUnitType);
                            }
                        }

                        foreach (SurfaceResultType type in types)
                        {
                            // Value measurements are looked up by type name among the Surface or
                            // the SurfaceLine measurements.
                            int index = FindMeasurementIndex(type.ToString(), (lineResults ? MeasurementResultType.SurfaceLine : MeasurementResultType.Surface));
                            if (index < 0 || index >= measurements.Count) // free internal storage measurements index
                                continue;

                            if (xValues == null)
                                continue;
                            if (yValues == null)
                                continue;
                            if (zValues == null)
                                continue;

                            SurfaceResultType mapType = SurfaceResultType.Unknown;

                            // The result type reported comes from the measurement's name. A name
                            // that does not parse gives Unknown.
                            if (Enum.TryParse(measurements[index].Name, out SurfaceResultType parsedType))
                            {
                                mapType = parsedType;
                            }

                            ForgeTypeId unitType = null;
                            // The list is shared by all components of a type. Each emitted value
                            // is the sum of component factor times stored value; for example,
                            // factor 1.35 and stored 2.0 give 2.7.
                            IList<double> values;
                            if (!summedValues.TryGetValue(type, out values))
                            {
                                values = new List<double>();
                                summedValues.Add(type, values);
                            }
                            // factors holds this case's stored values and stays null when nothing
                            // is to be added.
                            IList<double> factors = null;

                            if (state == State.Provided)
                            {
                                if (!resultsTreeStorage[element.Id.IntegerValue].ContainsKey(pair.Key.IntegerValue))
                                    continue;

                                if (!resultsTreeStorage[element.Id.IntegerValue][pair.Key.IntegerValue].data.ContainsKey(index))
                                    continue;
                                factors = resultsTreeStorage[element.Id.IntegerValue][pair.Key.IntegerValue].data[index];

                                // The flag is set as soon as a case has a value entry for this
                                // type. It is one flag shared by all types and components of this
                                // load.
                                performedCalculations = true;
                            }
                            else
                            {
                                if (!loadCaseMap.ContainsKey(pair.Key))
                                    continue;

                                Entity loadEntity = loadCaseMap[pair.Key];
                                if (!loadEntity.IsValid())
                                    continue;

                                Schema measurementSchema = BuildSchemaForValues(index);
                                Field measurementModeField = measurementSchema.GetField(fieldNameValuesMode);
                                Field measurementArrayField = measurementSchema.GetField(fieldNameValuesArray);
                                Entity measurementEntity = loadEntity.Get<Entity>(MeasurementDescriptionFieldName(index));
                                if (!measurementEntity.IsValid())
                                    continue;

                                // Values are read in their display unit unless the units system
                                // maps that unit to another one.
                                unitType = measurements[index].DisplayUnitType;
                                performedCalculations = true;

                                ValuesMode mode = (ValuesMode)measurementEntity.Get<int>(measurementModeField);
                                // A Zero mode adds nothing to the sum, although the flag above has
                                // already been set.
                                if (mode != ValuesMode.Zero)
                                {
                                    Dictionary<ForgeTypeId, ForgeTypeId> unitTypesMap = null;
                                    switch (unitsSystem)
                                    {
                                        case UnitsSystem.Unknown:
                                            break;
                                        case UnitsSystem.Imperial:
                                            unitTypesMap = GetDefaultImperialUnitsMap();
                                            break;
                                        case UnitsSystem.Metric:
                                            unitTypesMap = GetDefaultMetricUnitsMap();
                                            break;
                                    }

                                    if (unitTypesMap != null)
                                    {
                                        if (unitTypesMap.ContainsKey(measurements[index].UnitType))
                                        {
                                            unitType = unitTypesMap[measurements[index].UnitType];
                                        }
                                    }

                                    factors = measurementEntity.Get<IList<double>>(measurementArrayField, unitType);
                                }
                            }


                            if (factors != null && factors.Count > 0)
                            {
                                // The running sum grows to the longest value array seen so far,
                                // padding with 0.0.
                                while (values.Count < factors.Count)
                                    values.Add(0.0);

                                for (int i = 0; i < factors.Count; i++)
                                {
                                    values[i] += pair.Value * factors[i];
                                }
                            }

                            // Results are emitted only when the coordinate arrays and the value
                            // array match one-to-one. A length mismatch silently drops that whole
                            // type. Results are emitted once all components are summed.
                            emitters[type] = () =>
                            {
                            // The closure uses the coordinate arrays of the component that built
                            // it. It reads the shared sum and the shared flag as they stand when
                            // it runs.
                            if (performedCalculations && xValues.Count == values.Count && yValues.Count == values.Count && zValues.Count == values.Count)
                            {
                                for (int i = 0; i < values.Count; i++)
                                    results.Add(new SurfaceNodeResult(elemId, loadId, xValues[i], yValues[i], zValues[i], values[i], mapType, displayUnitType, unitType));
                            }
                            };
                        }
                    }

                    // Emits this load's results once all of its components are summed.
                    foreach (Action emit in emitters.Values)
                        emit();
                }
            }

            return results;
        }

        /// <summary>
        /// Works like the three-argument overload but reads values in the default units of the
        /// given units system. For a Provided queryable package, a synchronous provider query may
        /// run first.
        /// </summary>
        public IList<SurfaceNodeResult> GetSurfaceNodeResults(ICollection<ElementId> elementIds, ICollection<ElementId> loadCasesOrCombinations, ICollection<SurfaceResultType> types, UnitsSystem unitsSystem)
        {
            if (state == State.Provided && ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
            {
                if (CanQuery(elementIds, loadCasesOrCombinations, new List<string>(types.Select(r => r.ToString()))))
                {
                    QueryAction(() => ProviderDescriptor.Provider.Query(this, elementIds, ToSimpleCases(loadCasesOrCombinations), types, resultsAccess.Document, ControlType.Sync));
                }
            }

            return GetSurfaceNodeResults_(elementIds, loadCasesOrCombinations, types, unitsSystem, false);
        }

        /// <summary>
        /// Get node results for specified elements, load cases and combinations and result types
        /// </summary>
        /// <param name="elementIds">Element IDs</param>
        /// <param name="loadCasesOrCombinations">Load case or combination IDs</param>
        /// <param name="types">Result types</param>
        /// <param name="unitsSystem">Units System</param>
        /// <returns>Bar node results</returns>
        public IList<BarNodeResult> GetBarNodeResults(ICollection<ElementId> elementIds, ICollection<ElementId> loadCasesOrCombinations, ICollection<LinearResultType> types, UnitsSystem unitsSystem)

        {
            // A package not yet loaded is filled from extensible storage before any query or read.
            if (state == State.NotLoaded)
            {
                LoadFromESStorage();
            }

            // Same query gate as the surface getters: a Provided queryable package runs a
            // synchronous query when CanQuery allows it.
            if (state == State.Provided && ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
            {
                if (CanQuery(elementIds, loadCasesOrCombinations, new List<string>(types.Select(r => r.ToString()))))
                {
                    QueryAction(() => ProviderDescriptor.Provider.Query(this, elementIds, ToSimpleCases(loadCasesOrCombinations), types, resultsAccess.Document, ControlType.Sync));
                }
            }

            // Bar results are read by GetBarNodeResults_ after any query has finished.
            return GetBarNodeResults_(elementIds, loadCasesOrCombinations, types, unitsSystem);
        }

        /// <summary>
        /// Get specified type results for specified elements and load cases and combinations
        /// </summary>
        /// <param name="elementIds">Element ids</param>
        /// <param name="loadCasesOrCombinations">Load case or combination ids</param>
        /// <param name="type">Result type</param>
        /// <param name="unitsSystem">Units System</param>
        /// <returns>Node results</returns>
        public IList<NodeResult> GetNodeResults(ICollection<ElementId> elementIds, ICollection<ElementId> loadCasesOrCombinations, string type, UnitsSystem unitsSystem)
        {
            // Follows the same order as GetBarNodeResults: load if needed, run an optional
            // synchronous query, then read through GetNodeResults_ with the type name as given.
            if (state == State.NotLoaded)
            {
                LoadFromESStorage();
            }

            if (state == State.Provided && ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
            {
                if (CanQuery(elementIds, loadCasesOrCombinations, new List<string>() { type.ToString() }))
                {
                    QueryAction(() => ProviderDescriptor.Provider.Query(this, elementIds, ToSimpleCases(loadCasesOrCombinations), new List<string>() { type }, resultsAccess.Document, ControlType.Sync));
                }
            }

            return GetNodeResults_(elementIds, loadCasesOrCombinations, type.ToString(), unitsSystem);
        }
    }
}
