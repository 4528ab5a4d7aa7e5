/*
 * Loads a results package from Revit extensible storage, rebuilds line graphs from it, and defines
 * the storage schemas it uses. LoadFromESStorage fills the package's fields from one DataStorage
 * entity and reads each field only if the stored schema version includes it. GetLineGraphs uses
 * that lazy load, then reads one values entity per element and load case through
 * ReadLineGraphFromEntity. When state is Provided it reads the in-memory resultsTreeStorage
 * instead. It then builds load-combination graphs by scaling and summing the per-case graphs. The
 * Build*Schema methods reuse a registered schema or create it from GUIDs that are generated on
 * first request, and the element schema nests the load-case schema, which nests one values schema
 * per measurement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    public partial class ResultsPackage
    {
        /// <summary>
        /// Fills the package from its DataStorage entity. It acts only while state is NotLoaded and
        /// sets Loaded at the end, so later calls do nothing and an object made by the other
        /// constructors is never overwritten. The stored schema version decides which fields are
        /// read; fields newer than that version keep defaults or earlier values.
        /// </summary>
        private void LoadFromESStorage()
        {
            if (state == State.NotLoaded)
            {
                Schema analysisSchema = BuildAnalysisSchema();
                Element dataStorage = resultsAccess.doc.GetElement(dataStorageId);
                // dataStorageId comes from the loading constructor; the analysis schema is looked
                // up by the package schema GUID passed to that constructor.
                Entity entity = dataStorage.GetEntity(analysisSchema);

                phaseId = entity.Get<ElementId>(fieldNamePhaseId);
                designOptionId = entity.Get<ElementId>(fieldNameDesignOptionId);

                name = entity.Get<string>(fieldNameName);

                phaseId = entity.Get<ElementId>(fieldNamePhaseId);

                // Both id lists are copied into new lists and stripped of InvalidElementId
                // entries. Later code, such as the element intersection in GetLineGraphs, then
                // sees only real ids.
                elements = new List<ElementId>(entity.Get<IList<ElementId>>(fieldElementsId));
                elements.RemoveAll(e => e == ElementId.InvalidElementId);

                loads = new List<ElementId>(entity.Get<IList<ElementId>>(fieldLoadsId));
                loads.RemoveAll(l => l == ElementId.InvalidElementId);

                IList<Entity> measEnts = entity.Get<IList<Entity>>(fieldMeasurements);

                // The sub-schema GUIDs are taken from storage so that the later
                // BuildSchemaForElement and BuildSchemaForLoadCase calls look up the schemas that
                // wrote the data. Without them, the Get*SchemaGuid methods would generate fresh
                // GUIDs that match nothing stored.
                ElementPackageSchemaGuid = entity.Get<System.Guid>(fieldNameResultsGuid).ToString();
                LoadsMapSchemaGuid = entity.Get<System.Guid>(fieldNameLoadsGuid).ToString();

                // Every version check below compares against this number; a field is read only if
                // the version that wrote the entity had it.
                int esVersion = ResultsAccess.ParseExtensibleStorageVersion(analysisSchema);

                if (esVersion >= 4)
                {
                    // From version 4 the measurement sub-schema GUID is stored; older versions use
                    // a fixed GUID instead.
                    MeasurementDescriptionSchemaGuid = entity.Get<System.Guid>(fieldNameMeasurementsGuid).ToString();
                }
                else
                {
                    MeasurementDescriptionSchemaGuid = "C74B5C3E-D180-404E-A92B-ABFBA5FA9BE4";
                }

                // Clearing first keeps a load from appending to descriptions already held.
                measurements.Clear();
                foreach (Entity measEnt in measEnts)
                {
                    String name = measEnt.Get<String>(fieldNameMeasurementName);
                    ForgeTypeId inDisplayUnitType = new ForgeTypeId();
                    ForgeTypeId inUnitType = new ForgeTypeId();
                    // Below version 18 both unit fields hold integer codes, which are converted
                    // through GetNewDisplayUniType and GetNewUnitType. From 18 on they hold
                    // ForgeTypeId strings. The value from fieldNameUnitType becomes the display
                    // unit, and the value from fieldNameUnit becomes the unit type.
                    if (esVersion < 18)
                    {
                        int inDisplayUnitTypeCode = measEnt.Get<int>(fieldNameUnitType);
                        inDisplayUnitType = GetNewDisplayUniType(inDisplayUnitTypeCode);

                        inDisplayUnitTypeCode = measEnt.Get<int>(fieldNameUnit);
                        inUnitType = GetNewUnitType(inDisplayUnitTypeCode);
                    }
                    else
                    {
                        string inDisplayUnitTypeCodeStr = measEnt.Get<string>(fieldNameUnitType);
                        inDisplayUnitType = new ForgeTypeId(inDisplayUnitTypeCodeStr);

                        inDisplayUnitTypeCodeStr = measEnt.Get<string>(fieldNameUnit);
                        inUnitType = new ForgeTypeId(inDisplayUnitTypeCodeStr);
                    }

                    // The result type is stored as the enum's integer value and cast back without
                    // a range check.
                    MeasurementResultType resultType = (MeasurementResultType)measEnt.Get<int>(fieldNameResultType);
                    System.Guid schemaGuid = measEnt.Get<System.Guid>(fieldNameMeasurementGuid);

                    // Entities older than version 8 have no dependency field, so every measurement
                    // is treated as load-case dependent.
                    MeasurementDependencyType dependencyType = MeasurementDependencyType.LoadCaseDependent;
                    if (esVersion >= 8)
                    {
                        dependencyType = (MeasurementDependencyType)measEnt.Get<int>(fieldNameDependencyType);
                    }

                    // Entities older than version 9 have no has-results flag, so every measurement
                    // is assumed to carry results.
                    bool hasResults = true;
                    if (esVersion >= 9)
                    {
                        hasResults = measEnt.Get<bool>(fieldNameHasResults);
                    }

                    measurements.Add(new MeasurementDescription(name, inDisplayUnitType, inUnitType, resultType, dependencyType, schemaGuid.ToString(), hasResults));
                }

                // If we're reading an ES version prior to 3 then reset the creation time to some clearly irrelevant value,
                // so that the package can be recognized as an import.
                creationTime = new System.DateTimeOffset(2011, 8, 30, 0, 0, 0, TimeSpan.Zero);
                // The placeholder creation time is replaced only when the version stores the field
                // and the string parses. With InvariantCulture and RoundtripKind a round-trip
                // string keeps its offset. An unparsable string leaves the placeholder.
                if (esVersion >= 3)
                {
                    string creationTimeString = entity.Get<string>(fieldNameCreationTime);

                    System.DateTimeOffset offsetValue;

                    if (System.DateTimeOffset.TryParse(creationTimeString, System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.RoundtripKind, out offsetValue))
                    {
                        creationTime = offsetValue;
                    }
                }

                // Below version 6 these vendor and model fields are not touched and keep whatever
                // the constructor left in them.
                if (esVersion >= 6)
                {
                    vendorId = entity.Get<string>(fieldNameVendorId);
                    vendorDescription = entity.Get<string>(fieldNameVendorDescription);
                    modelName = entity.Get<string>(fieldNameModelName);
                    description = entity.Get<string>(fieldNameDescription);
                    modelId = entity.Get<System.Guid>(fieldNameModelId);
                }

                // The package guid is stored from version 7; older entities keep the value the
                // constructor gave.
                if (esVersion >= 7)
                {
                    guid = entity.Get<System.Guid>(fieldNamePackageGuid);
                }

                if (esVersion >= 9)
                {
                    analysisName = entity.Get<string>(fieldNameAnalysisName);
                }

                if (esVersion >= 10)
                {
                    // The package type is stored as an integer and cast straight to
                    // ResultsPackageTypes.
                    resultsPackageTypes = (ResultsPackageTypes)entity.Get<int>(fieldNameResultsPackageType);
                }

                // The fields from version 11 on are reset to 0 or an empty string when absent. The
                // earlier optional fields are instead left as they were.
                if (esVersion >= 11)
                {
                    packageSize = entity.Get<int>(fieldNamePackageSize);
                }
                else
                {
                    packageSize = 0;
                }

                if (esVersion >= 12)
                {
                    password = entity.Get<string>(fieldNamePass);
                }
                else
                {
                    password = "";
                }

                if (esVersion >= 13)
                {
                    providerName = entity.Get<string>(fieldNameProviderName);
                }
                else
                {
                    providerName = "";
                }

                if (esVersion >= 14)
                {
                    modelInfo = entity.Get<string>(fieldNameModelInfo);
                    analysisInfo = entity.Get<string>(fieldNameAnalysisInfo);
                }
                else
                {
                    modelInfo = "";
                    analysisInfo = "";
                }

                // Marking Loaded here, after every read, means a Get that throws partway leaves
                // state at NotLoaded.
                state = State.Loaded;
            }
        }

        /// <summary>
        /// Scans every LoadCase element in the document and returns the first whose name equals the
        /// argument exactly (ordinal, case-sensitive). It returns null when none match.
        /// </summary>
        private LoadCase FindLoadCaseByName(string loadCaseName)
        {
            FilteredElementCollector lcCollector = new FilteredElementCollector(resultsAccess.doc);
            FilteredElementCollector classCollector = lcCollector.OfClass(typeof(LoadCase));
            ICollection<Element> loadCases = classCollector.ToElements();
            foreach (var loadCaseElem in loadCases)
            {
                if (loadCaseElem.Name == loadCaseName)
                {
                    LoadCase lc = loadCaseElem as LoadCase;
                    if (lc != null)
                    {
                        return lc;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds one LineGraph per measurement index in baseResults for one element and one load
        /// case. ix is the domain (X) measurement. Each graph pairs domain[i] with result[i] as a
        /// UV point. Graphs for a null load case or one listed in simpleLoadCases go to
        /// retLineGraphs; the rest go to auxLineGraphs. In Provided state values come from
        /// resultsTreeStorage keyed by element and load-case integer ids; otherwise they come from
        /// the "MeasurementN" fields of values_.
        /// </summary>
        private void ReadLineGraphFromEntity(Entity values_, int ix, Dictionary<ForgeTypeId, ForgeTypeId> unitsMap, List<int> baseResults, List<ElementId> simpleLoadCases, ElementId loadCase,
            List<LineGraph> retLineGraphs, List<LineGraph> auxLineGraphs, LineGraphParameters lineGraphMode, ElementId elemId)
        {
            Entity valuesEntity = null;
            if (state ==  State.Provided)
            {
                // In Provided state a missing domain array means nothing can be plotted for this
                // element and case, so the whole call returns.
                if (!resultsTreeStorage[elemId.IntegerValue][loadCase.IntegerValue].data.ContainsKey(ix))
                {
                    return;
                }
            }
            else
            {
                valuesEntity = values_.Get<Entity>(MeasurementDescriptionFieldName(ix));
                // If for some reason the measurement description is not here then do not bother to continue.
                if (!valuesEntity.IsValid()) 
                {
                    return;
                }
            }
        
            // The domain unit comes from the measurement's own display unit unless unitsMap has an
            // entry for its unit type. For example, the Metric map chosen in GetLineGraphs
            // replaces it by unit type.
            ForgeTypeId displayUnitType = measurements[ix].DisplayUnitType;
            if (unitsMap != null)
            {
                if (unitsMap.ContainsKey(measurements[ix].UnitType))
                {
                    displayUnitType = unitsMap[measurements[ix].UnitType];
                }
            }

            IList<double> domain;
            if (state == State.Provided)
            {
                domain = resultsTreeStorage[elemId.IntegerValue][loadCase.IntegerValue].data[ix];
            }
            else
            {
                // Passing a display unit to Get makes extensible storage convert the stored
                // internal values into that unit.
                domain = valuesEntity.Get<IList<double>>(fieldNameValuesArray, displayUnitType);
            }

            foreach (int measIx in baseResults)
            {
                // A null loadCase marks the case-independent pass from GetLineGraphs, so only
                // case-independent measurements are read in it. A non-null case reads only the
                // case-dependent ones.
                if (loadCase == null &&
                    measurements[measIx].DependencyType == MeasurementDependencyType.LoadCaseDependent)
                {
                    continue;
                }
                if (loadCase != null &&
                    measurements[measIx].DependencyType == MeasurementDependencyType.LoadCaseIndependent)
                {
                    continue;
                }

                // The result unit is chosen like the domain unit, from the measurement at measIx
                // instead of ix.
                ForgeTypeId resDisplayUnitType = measurements[measIx].DisplayUnitType;
                if (unitsMap != null && unitsMap.ContainsKey(measurements[measIx].UnitType))
                {
                    resDisplayUnitType = unitsMap[measurements[measIx].UnitType];
                }

                IList<double> results = null;
                if (state == State.Provided)
                {
                    // Here a missing measurement skips only this measurement.
                    if (!resultsTreeStorage[elemId.IntegerValue][loadCase.IntegerValue].data.ContainsKey(measIx))
                    {
                        continue;
                    }
                    results = resultsTreeStorage[elemId.IntegerValue][loadCase.IntegerValue].data[measIx];
                }
                else
                {
                    // The values schema is built or looked up per measurement, and its fields are
                    // used to read the mode and the array.
                    Schema resultSchema = BuildSchemaForValues(measIx);

                    Field valsMode = resultSchema.GetField(fieldNameValuesMode);
                    Field valsArr = resultSchema.GetField(fieldNameValuesArray);

                    Entity resEnt = values_.Get<Entity>(MeasurementDescriptionFieldName(measIx));
                    // If for some reason the measurement description is not here then do not bother to continue.
                    if (!resEnt.IsValid())
                    {
                        continue;
                    }

                    // In Zero mode no array is read; a zero is written for each domain point. For
                    // example, 5 domain points give 5 zeros, so the pairing loop below has
                    // matching lengths.
                    results = new List<double>(domain.Count);
                    ValuesMode valsModeValue = (ValuesMode)resEnt.Get<int>(valsMode);
                    if (valsModeValue == ValuesMode.Zero)
                    {
                        for (int i = 0; i < domain.Count; i++)
                        {
                            results.Add(0.0);
                        }
                    }
                    else
                    {
                        results = resEnt.Get<IList<double>>(valsArr, resDisplayUnitType);
                    }
                }

                List<UV> uvs = new List<UV>(domain.Count);
                // The loop runs over domain.Count and takes results at the same index.
                for (int i = 0; i < domain.Count; i++)
                {
                    uvs.Add(new UV(domain[i], results[i]));
                }

                LinearResultType lrt = LinearResultType.Unknown;
                LinearResultType parsedLrt;
                // The measurement name is matched against LinearResultType member names; a name
                // that is not a member leaves the type Unknown.
                if (Enum.TryParse(measurements[measIx].Name, out parsedLrt))
                {
                    lrt = parsedLrt;
                }

                var lineGraph = new LineGraph(uvs, elemId, loadCase, lrt, displayUnitType, resDisplayUnitType);
                // LastIndexOf finds the case by ElementId equality. Graphs in the aux list are
                // used only to build combinations in GetLineGraphs and are not returned.
                if (loadCase == null || simpleLoadCases.LastIndexOf(loadCase) >= 0)
                {
                    retLineGraphs.Add(lineGraph.Convert(lineGraphMode));
                }
                else
                {
                    auxLineGraphs.Add(lineGraph.Convert(lineGraphMode));
                }
            }
        }

        /// <summary>
        /// Returns line graphs for the requested elements, load cases or combinations, and result
        /// indexes, converted with lineGraphMode. Plain cases are read from storage or from
        /// resultsTreeStorage. Combinations are then built per element from the graphs of their
        /// component cases.
        /// </summary>
        private IList<LineGraph> GetLineGraphs(ICollection<ElementId> elementIds, ICollection<ElementId> loadCasesOrCombinations,
            ICollection<int> resultsIndexes, LineGraphParameters lineGraphMode)
        {
            // Loads lazily so that a package made by the loading constructor has its measurements
            // and elements before any index is used.
            if (state == State.NotLoaded)
            {
                LoadFromESStorage();
            }

            int schemaVersion;
            if (state == State.Provided)
            {
                // Provided data has no stored schema, so -1 keeps the version-8 case-independent
                // read below from running.
                schemaVersion = -1;
            }
            else
            {
                Schema baseSchema = BuildAnalysisSchema();
                schemaVersion = ResultsAccess.ParseExtensibleStorageVersion(baseSchema);
            }

            Dictionary<ForgeTypeId, ForgeTypeId> displayUnitsMap = null;
            // Unknown leaves the map null, so each measurement keeps its stored display unit.
            switch (lineGraphMode.UnitsSystem)
            {
                case UnitsSystem.Unknown:
                    break;
                case UnitsSystem.Imperial:
                    displayUnitsMap = GetDefaultImperialUnitsMap();
                    break;
                case UnitsSystem.Metric:
                    displayUnitsMap = GetDefaultMetricUnitsMap();
                    break;
            }

            Schema elementSchema;
            if (state == State.Provided)
            {
                elementSchema = null;
            }
            else
            {
                elementSchema = BuildSchemaForElement();
            }

            // The capacity is only an estimate; combinations and results missing from storage
            // change the real count.
            List<LineGraph> lineGraphs = new List<LineGraph>(elementIds.Count * loadCasesOrCombinations.Count * resultsIndexes.Count);

            List<ElementId> simpleLoadCasesIds = new List<ElementId>();
            Dictionary<string, ElementId> allCaseIds = new Dictionary<string, ElementId>();
            // Splits the request. Every non-combination id, including ids that are not LoadCase
            // elements, goes to simpleLoadCasesIds, and LoadCase names are keyed in allCaseIds.
            // Dictionary.Add throws if two requested load cases share a name or the same case id
            // is passed twice.
            foreach (var caseId in loadCasesOrCombinations)
            {
                if (caseId != null)
                {
                    Element loadCaseElem = resultsAccess.doc.GetElement(caseId);
                    if (!(loadCaseElem is LoadCombination))
                    {
                        simpleLoadCasesIds.Add(caseId);
                        if (loadCaseElem is LoadCase)
                        {
                            allCaseIds.Add(loadCaseElem.Name, caseId);
                        }
                    }
                }
            }
            List<ElementId> simpleCaseIds;
            Dictionary<string, ElementId> idsToNames;
            // FillLoadCombinations supplies simpleCaseIds, the cases read per element below, and
            // idsToNames, which resolves combination components by name in the combination loop.
            FillLoadCombinations(simpleLoadCasesIds, loadCasesOrCombinations, ref allCaseIds, out simpleCaseIds, out idsToNames);

            List<int> simpleMeasIxs = new List<int>();
            List<int> dependentMeasIndexes = new List<int>() ;
            List<int> compoundMeasIxs = new List<int>();
            // Only non-derivative measurement indexes are read into graphs; they become the
            // baseResults of ReadLineGraphFromEntity.
            foreach (int simpleIx in resultsIndexes)
            {
                int dummy;
                if (!IsDerivativeMeasurement(simpleIx, out dummy))
                {
                    simpleMeasIxs.Add(simpleIx);
                }
            }
            foreach (int measIx in resultsIndexes)
            {
                int resultOwner;
                if (IsDerivativeMeasurement(measIx, out resultOwner))
                {
                    compoundMeasIxs.Add(measIx);
                    if (simpleMeasIxs.FindLastIndex(b => b == resultOwner) < 0)
                    {
                        dependentMeasIndexes.Add(measIx);
                    }
                }
            }

            IEnumerable<ElementId> requestedElementIds;
            if (state == State.Provided)
            {
                // Intersect keeps only requested ids that have data, either keys of
                // resultsTreeStorage or ids loaded from storage, and it also drops duplicate
                // requests.
                requestedElementIds = elementIds.Intersect(resultsTreeStorage.Keys.Select(k => new ElementId(k)));
            }
            else
            {
                requestedElementIds = elementIds.Intersect(elements);
            }
            // Finds the index of the X domain measurement used as the abscissa for every graph.
            int domainIx = FindMeasurementIndex(DomainResultType.X.ToString(), MeasurementResultType.Domain);
            foreach (ElementId currElemId in requestedElementIds)
            {
                List<LineGraph> auxLineGraphForCurrentElement = new List<LineGraph>(simpleCaseIds.Count * resultsIndexes.Count);
                List<LineGraph> lineGraphForCurrentElement = new List<LineGraph>(simpleCaseIds.Count * resultsIndexes.Count);
                Element elem = resultsAccess.doc.GetElement(currElemId);
                // Ids with data whose element no longer exists in the document are skipped.
                if (elem == null)
                {
                    continue;
                }

                if (state == State.Provided)
                {
                    if (resultsTreeStorage.ContainsKey(currElemId.IntegerValue))
                    {
                        IDictionary<int, ESData> valuesForElement = resultsTreeStorage[currElemId.IntegerValue];
                        // In Provided state every load case stored for the element is read, not
                        // just the requested ones. Cases not in simpleLoadCasesIds still end up in
                        // the aux list.
                        foreach (int key in valuesForElement.Keys)
                        {
                            var caseId = new ElementId(key);
                            ReadLineGraphFromEntity(null, domainIx, displayUnitsMap, simpleMeasIxs, simpleLoadCasesIds, caseId,
                                lineGraphForCurrentElement, auxLineGraphForCurrentElement, lineGraphMode, currElemId);
                        }
                    }
                }
                else
                {
                    Entity baseEnt = elem.GetEntity(elementSchema);

                    // The element entity maps load-case ids to values entities; cases with no map
                    // entry or an invalid entity add nothing.
                    IDictionary<ElementId, Entity> caseToMeasEntityMap = baseEnt.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
                    foreach (ElementId caseId in simpleCaseIds)
                    {
                        if (!caseToMeasEntityMap.ContainsKey(caseId))
                        {
                            continue;
                        }
                        var valuesForLoadCase = caseToMeasEntityMap[caseId];
                        if (valuesForLoadCase.IsValid())
                        {
                            ReadLineGraphFromEntity(valuesForLoadCase, domainIx, displayUnitsMap, simpleMeasIxs, simpleLoadCasesIds, caseId,
                                lineGraphForCurrentElement, auxLineGraphForCurrentElement, lineGraphMode, currElemId);
                        }
                    }

                    // Schema version 8 and later also store one case-independent values entity per
                    // element, which is read with a null load case.
                    if (schemaVersion >= 8)
                    {
                        Entity valuesEntity = baseEnt.Get<Entity>(fieldLoadCase);
                        if (valuesEntity.IsValid())
                        {
                            ReadLineGraphFromEntity(valuesEntity, domainIx, displayUnitsMap, simpleMeasIxs, simpleLoadCasesIds, null,
                                lineGraphForCurrentElement, auxLineGraphForCurrentElement, lineGraphMode, currElemId);
                        }
                    }
                }

                // Builds one graph per combination and measurement by summing factored component
                // graphs. The combination graph is added to the returned list for this element.
                foreach (var caseOrCombinationId in loadCasesOrCombinations)
                {
                    if (caseOrCombinationId == null)
                    {
                        continue;
                    }
                    LoadCombination currLoadComb = resultsAccess.doc.GetElement(caseOrCombinationId) as LoadCombination;
                    if (currLoadComb == null)
                    {
                        continue;
                    }
                    foreach (var measIx in simpleMeasIxs)
                    {

                        LinearResultType lrt = LinearResultType.Unknown;
                        LinearResultType parsedLrt;
                        if (Enum.TryParse(measurements[measIx].Name, out parsedLrt))
                        {
                            lrt = parsedLrt;
                        }

                        LineGraph compoundLoadGraph = null;
                        // Only combinations of type Combination are composed; any other type
                        // yields no graph.
                        if (currLoadComb.Type == LoadCombinationType.Combination)
                        {
                            IList<LoadComponent> components = currLoadComb.GetComponents();
                            int count = components.Count;
                            for (int i = 0; i < count; ++i)
                            {
                                // Components are matched to read cases by element name through
                                // idsToNames, not by id, so a component whose name is absent there
                                // is ignored.
                                string loadCaseName = currLoadComb.Document.GetElement(components[i].LoadCaseOrCombinationId).Name;
                                double factor = components[i].Factor;

                                if (idsToNames.ContainsKey(loadCaseName))
                                {
                                    var resLoadCaseId = idsToNames[loadCaseName];
                                    // The returned list is searched first and then the aux list,
                                    // so a component need not have been requested itself to
                                    // contribute.
                                    LineGraph basedOnGraph = FindLineGraphByTypeAndCase(lineGraphForCurrentElement, lrt, resLoadCaseId);
                                    if (basedOnGraph == null)
                                    {
                                        basedOnGraph = FindLineGraphByTypeAndCase(auxLineGraphForCurrentElement, lrt, resLoadCaseId);
                                    }
                                    if (basedOnGraph != null)
                                    {
                                        if (compoundLoadGraph == null)
                                        {
                                            // The first found component seeds the sum, and
                                            // Multiply is given the combination's id. Each later
                                            // component is added scaled. For example, components
                                            // D×1.2 and L×1.6 give 1.2·D + 1.6·L.
                                            compoundLoadGraph = basedOnGraph.Multiply(factor, currLoadComb.Id);
                                        }
                                        else
                                        {
                                            compoundLoadGraph = compoundLoadGraph.AddMultiplied(factor, basedOnGraph);
                                        }
                                    }
                                }
                            }
                        }
                        // If no component had a graph for this result type, the combination adds
                        // nothing.
                        if (compoundLoadGraph != null)
                        {
                            lineGraphForCurrentElement.Add(compoundLoadGraph);
                        }
                    }
                }
                // Only the returned list is kept; the aux graphs are dropped with the per-element
                // lists.
                lineGraphs.AddRange(lineGraphForCurrentElement);
            }


            return lineGraphs;
        }

        /// <summary>
        /// Linear search returning the first graph whose result type and load id both match, or
        /// null when none does.
        /// </summary>
        private static LineGraph FindLineGraphByTypeAndCase(ICollection<LineGraph> lineGraphs, LinearResultType lrt, ElementId loadCaseId)
        {
            foreach (var lineGraph in lineGraphs)
            {
                if (lineGraph.ResultType == lrt && lineGraph.LoadId == loadCaseId)
                {
                    return lineGraph;
                }
            }

            return null;
        }

        /// <summary>
        /// Same first-match search as FindLineGraphByTypeAndCase, applied to surface graphs.
        /// </summary>
        private static SurfaceGraph FindSurfaceGraphByTypeAndCase(ICollection<SurfaceGraph> surfaceGraphs, SurfaceResultType srt, ElementId loadCaseId)
        {
            foreach (var lineGraph in surfaceGraphs)
            {
                if (lineGraph.ResultType == srt && lineGraph.LoadId == loadCaseId)
                {
                    return lineGraph;
                }
            }

            return null;
        }

        /// <summary>
        /// Gives the field name for a measurement index, for example 3 gives "Measurement3".
        /// InvariantCulture keeps the digits the same on every locale, which the stored field names
        /// depend on.
        /// </summary>
        internal static string MeasurementDescriptionFieldName(int i)
        {
            return "Measurement" + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Creates a new GUID only when none is set; after that the same GUID is returned for the
        /// life of the object. The loading constructor sets it from storage, so only new packages
        /// generate one.
        /// </summary>
        internal string GetResultsPackageSchemaGuid()
        {
            if (String.IsNullOrEmpty(ResultsPackageSchemaGuid))
            {
                ResultsPackageSchemaGuid = System.Guid.NewGuid().ToString();
            }


            return ResultsPackageSchemaGuid;
        }

        /// <summary>
        /// Applies the same case and combination split as GetLineGraphs and returns only the simple
        /// case ids from FillLoadCombinations. Duplicate load-case names throw in the same way.
        /// </summary>
        internal IList<ElementId> ToSimpleCases(ICollection<ElementId> loadCasesOrCombinations)
        {
            Dictionary<string, ElementId> allCaseIds = new Dictionary<string, ElementId>();

            List<ElementId> simpleLoadCasesIds = new List<ElementId>();
            foreach (var caseId in loadCasesOrCombinations)
            {
                if (caseId != null)
                {
                    Element loadCaseElem = resultsAccess.doc.GetElement(caseId);
                    if (!(loadCaseElem is LoadCombination))
                    {
                        simpleLoadCasesIds.Add(caseId);
                        if (loadCaseElem is LoadCase)
                        {
                            allCaseIds.Add(loadCaseElem.Name, caseId);
                        }
                    }
                }
            }
            List<ElementId> simpleCaseIds;
            Dictionary<string, ElementId> idsToNames;
            FillLoadCombinations(simpleLoadCasesIds, loadCasesOrCombinations, ref allCaseIds, out simpleCaseIds, out idsToNames);

            return simpleCaseIds;
        }


        /// <summary>
        /// Same lazy-GUID rule as GetResultsPackageSchemaGuid; for loaded packages this value comes
        /// from storage in LoadFromESStorage.
        /// </summary>
        internal string GetElementPackageSchemaGuid()
        {
            if (String.IsNullOrEmpty(ElementPackageSchemaGuid))
            {
                ElementPackageSchemaGuid = System.Guid.NewGuid().ToString();
            }


            return ElementPackageSchemaGuid;
        }

        /// <summary>
        /// Lazy GUID for the measurement sub-schema; for old stored versions LoadFromESStorage
        /// supplies a fixed value instead.
        /// </summary>
        internal string GetMeasurementDescriptionSchemaGuid()
        {
            if (String.IsNullOrEmpty(MeasurementDescriptionSchemaGuid))
            {
                MeasurementDescriptionSchemaGuid = System.Guid.NewGuid().ToString();
            }


            return MeasurementDescriptionSchemaGuid;
        }

        /// <summary>
        /// Lazy GUID for the load-case values schema, also restored by LoadFromESStorage for loaded
        /// packages.
        /// </summary>
        internal string GetLoadsMapSchemaGuid()
        {
            if (String.IsNullOrEmpty(LoadsMapSchemaGuid))
            {
                LoadsMapSchemaGuid = System.Guid.NewGuid().ToString();
            }


            return LoadsMapSchemaGuid;

        }

        /// <summary>
        /// Creates a package that is not yet stored. State New means LoadFromESStorage will not
        /// overwrite these values.
        /// </summary>
        internal ResultsPackage(ResultsAccess resultsAccess, String name, Guid guid, UnitsSystem unitSystem, ResultsPackageTypes types, string password)
            : this(resultsAccess,unitSystem, types)
        {
            resultsPackageTypes = types;
            state = State.New;
            this.name = name;
            this.guid = guid;
            this.password = password;
        }

        /// <summary>
        /// Creates a handle to a stored package. NotLoaded makes the first GetLineGraphs call read
        /// it from dataStorageId using the given schema GUID.
        /// </summary>
        internal ResultsPackage(ResultsAccess resultsAccess, System.Guid schemaGuid, ElementId dataStorageId)
            : this(resultsAccess,UnitsSystem.Unknown, ResultsPackageTypes.None)
        {
            
            state = State.NotLoaded;
            this.ResultsPackageSchemaGuid = schemaGuid.ToString();
            this.dataStorageId = dataStorageId;

        }


        /// <summary>
        /// The following setters only assign fields; none of them changes state or touches storage.
        /// </summary>
        internal void SetPhaseId(ElementId phaseId)
        {
            this.phaseId = phaseId;
        }

        internal void SetDesignOptionId(ElementId designOptionId)
        {
            this.designOptionId = designOptionId;
        }

        internal void SetCreationTime(DateTimeOffset creationTime)
        {
            this.creationTime = creationTime;
        }

        internal void SetVendorId(string vendorId)
        {
            this.vendorId = vendorId;
        }

        internal void SetModelName(string modelName)
        {
            this.modelName = modelName;
        }

        internal void SetModelInfo(string modelInfo)
        {
            this.modelInfo = modelInfo;
        }

        internal void SetAnalysisName(string analysisName)
        {
            this.analysisName = analysisName;
        }

        internal void SetProviderName(string providerName)
        {
            this.providerName = providerName;
        }

        internal void SetAnalysisInfo(string analysisInfo)
        {
            this.analysisInfo = analysisInfo;
        }

        internal void SetDescription(string description)
        {
            this.description = description;
        }

        internal void SetModelId(Guid id)
        {
            this.modelId = id;
        }

        internal void SetVendorDescription(string vendorDescription)
        {
            this.vendorDescription = vendorDescription;
        }

        /// <summary>
        /// Looks up the package schema by GUID and builds it only if no schema with that GUID is
        /// registered. It always builds the latest field set. The measurement array is tied to the
        /// measurement sub-schema GUID, which this call may generate.
        /// </summary>
        internal Schema BuildAnalysisSchema()
        {
            Guid g = new Guid(GetResultsPackageSchemaGuid());
            Schema schema = Schema.Lookup(g);
            if (schema == null)
            {
                SchemaBuilder builder = new SchemaBuilder(g);
                ResultsAccess.CommonSchemaBuilderInitialization(builder, ResultsAccess.StorageVersionType.LatestVersion);
                builder.SetSchemaName("ResultsPackage");

                builder.AddSimpleField(fieldGuid, typeof(string));

                builder.AddSimpleField(fieldNameName, typeof(string));
                builder.AddSimpleField(fieldNameCreationTime, typeof(string));
                builder.AddSimpleField(fieldNamePhaseId, typeof(ElementId));
                builder.AddSimpleField(fieldNameDesignOptionId, typeof(ElementId));

                builder.AddArrayField(fieldElementsId, typeof(ElementId));
                builder.AddArrayField(fieldLoadsId, typeof(ElementId));
                var measFieldBuilder = builder.AddArrayField(fieldMeasurements, typeof(Entity));
                measFieldBuilder.SetSubSchemaGUID(new Guid(GetMeasurementDescriptionSchemaGuid()));
                builder.AddSimpleField(fieldNameResultsGuid, typeof(Guid));
                builder.AddSimpleField(fieldNameLoadsGuid, typeof(Guid));
                builder.AddSimpleField(fieldNameMeasurementsGuid, typeof(Guid));
                builder.AddSimpleField(fieldNameResultsStatus, typeof(int));

                builder.AddSimpleField(fieldNameVendorId, typeof(string));
                builder.AddSimpleField(fieldNameVendorDescription, typeof(string));
                builder.AddSimpleField(fieldNameModelName, typeof(string));
                builder.AddSimpleField(fieldNameDescription, typeof(string));
                builder.AddSimpleField(fieldNameModelId, typeof(Guid));

                builder.AddSimpleField(fieldNamePackageGuid, typeof(Guid));

                builder.AddSimpleField(fieldNameAnalysisName, typeof(string));
                builder.AddSimpleField(fieldNameResultsPackageType, typeof(int));
                builder.AddSimpleField(fieldNamePackageSize, typeof(int));
                builder.AddSimpleField(fieldNamePass, typeof(string));
                builder.AddSimpleField(fieldNameProviderName, typeof(string));
                builder.AddSimpleField(fieldNameModelInfo, typeof(string));
                builder.AddSimpleField(fieldNameAnalysisInfo, typeof(string));

                schema = builder.Finish();
            }


            return schema;
        }

        /// <summary>
        /// Measurement description schema; its unit fields are strings, matching the
        /// version-18-and-later read path in LoadFromESStorage.
        /// </summary>
        internal Schema BuildMesurementsSubSchema()
        {
            Guid g = new Guid(GetMeasurementDescriptionSchemaGuid());
            Schema schema = Schema.Lookup(g);
            if (schema == null)
            {
                SchemaBuilder builder = new SchemaBuilder(g);
                ResultsAccess.CommonSchemaBuilderInitialization(builder, ResultsAccess.StorageVersionType.LatestVersion);
                builder.SetSchemaName("MeasurementDescription");
                builder.AddSimpleField(fieldNameMeasurementName, typeof(string));
                builder.AddSimpleField(fieldNameUnitType, typeof(string));
                builder.AddSimpleField(fieldNameUnit, typeof(string));
                builder.AddSimpleField(fieldNameResultType, typeof(int));
                builder.AddSimpleField(fieldNameMeasurementGuid, typeof(Guid));
                builder.AddSimpleField(fieldNameDependencyType, typeof(int));
                builder.AddSimpleField(fieldNameHasResults, typeof(bool));

                schema = builder.Finish();
            }


            return schema;
        }

        /// <summary>
        /// Values schema for one measurement, keyed by that measurement's own GUID. The array's
        /// spec is the measurement's unit type, which lets reads convert into a display unit.
        /// </summary>
        internal Schema BuildSchemaForValues(int measurementIndex)
        {
            Guid g = new Guid(measurements[measurementIndex].GetSchemaGuid());
            Schema schema = Schema.Lookup(g);
            if (schema == null)
            {
                SchemaBuilder builder = new SchemaBuilder(g);
                ResultsAccess.CommonSchemaBuilderInitialization(builder, ResultsAccess.StorageVersionType.LatestVersion);
                builder.SetSchemaName(ValuesSchemaName);

                builder.AddArrayField(fieldNameValuesArray, typeof(double)).SetSpec(measurements[measurementIndex].UnitType);
                builder.AddSimpleField(fieldNameValuesMode, typeof(int));
                schema = builder.Finish();
            }


            return schema;
        }

        /// <summary>
        /// Load-case values schema with one Entity field per current measurement, "Measurement0" to
        /// "MeasurementN-1", each tied to that measurement's values schema. The measurement list
        /// therefore must be complete before this schema is first built under its GUID.
        /// </summary>
        internal Schema BuildSchemaForLoadCase()
        {
            Guid g = new Guid(GetLoadsMapSchemaGuid());
            Schema schema = Schema.Lookup(g);
            if (schema == null)
            {
                SchemaBuilder builder = new SchemaBuilder(g);
                ResultsAccess.StorageVersionType storageVersion = (resultsPackageTypes == ResultsPackageTypes.Static
                   ? ResultsAccess.StorageVersionType.FirstVersion
                   : ResultsAccess.StorageVersionType.SeventhVersion);
                ResultsAccess.CommonSchemaBuilderInitialization(builder, ResultsAccess.StorageVersionType.LatestVersion);
                builder.SetSchemaName(LoadCasesMapSchemaName);

                for (int i = 0; i < measurements.Count; ++i)
                {
                    var mapField = builder.AddSimpleField(MeasurementDescriptionFieldName(i), typeof(Entity));
                    mapField.SetSubSchemaGUID(BuildSchemaForValues(i).GUID);
                }

                // Direction vectors use the Custom spec, so no unit conversion applies to them.
                builder.AddSimpleField(fieldNameDirectionX, typeof(XYZ)).SetSpec(SpecTypeId.Custom);
                builder.AddSimpleField(fieldNameDirectionZ, typeof(XYZ)).SetSpec(SpecTypeId.Custom);
                if (storageVersion == ResultsAccess.StorageVersionType.LatestVersion)
                {
                    builder.AddArrayField(fieldNameLinesLengths, typeof(int));
                    builder.AddArrayField(fieldNameReacsLengths, typeof(int));
                }


                schema = builder.Finish();
            }


            return schema;
        }

        /// <summary>
        /// Element schema with a map from load-case id to values entity plus one extra values
        /// entity for case-independent results. Both share the load-case schema, so building this
        /// schema builds the nested ones first.
        /// </summary>
        internal Schema BuildSchemaForElement()
        {
            Guid g = new Guid(GetElementPackageSchemaGuid());
            Schema schema = Schema.Lookup(g);
            if (schema == null)
            {
                SchemaBuilder builder = new SchemaBuilder(g);
                ResultsAccess.CommonSchemaBuilderInitialization(builder, ResultsAccess.StorageVersionType.LatestVersion);
                builder.SetSchemaName(AnalysisResultSchemaName);

                Schema loadCaseSchema = BuildSchemaForLoadCase();
                builder.AddMapField(fieldLoadCasesMap, typeof(ElementId), typeof(Entity)).SetSubSchemaGUID(loadCaseSchema.GUID);
                builder.AddSimpleField(fieldLoadCase, typeof(Entity)).SetSubSchemaGUID(loadCaseSchema.GUID);

                schema = builder.Finish();
            }


            return schema;

        }

        /// <summary>
        /// Finds every element carrying an entity of the given schema and deletes that entity from
        /// each one. As a document change it must run inside an open Revit transaction.
        /// </summary>
        internal void EraseAllEntities(Schema schema)
        {
            ExtensibleStorageFilter extensibleStorageFilter = new ExtensibleStorageFilter(schema.GUID);
            FilteredElementCollector elementCollector = new FilteredElementCollector(resultsAccess.doc);
            IList<Element> elemStorages = elementCollector.WherePasses(extensibleStorageFilter).ToElements();

            foreach (Element elemStorage in elemStorages)
            {
                elemStorage.DeleteEntity(schema);
            }
        }
    }
}
