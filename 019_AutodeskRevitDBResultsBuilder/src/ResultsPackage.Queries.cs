/*
 * Answers result queries on a results package and folds the answers into envelopes and extremes.
 * Each query first maps result names or enum types to measurement indexes. When the package is in
 * the Provided state with a queryable provider, CanQuery checks whether the cached results tree
 * lacks any requested element, load case or result. If something is missing, QueryAction asks the
 * provider to fill the tree synchronously and then snapshots the tree. The data is then read
 * through overloads that take measurement indexes. Envelope methods expand load cases into min/max
 * coefficients and scale each result by both, and the extremes methods reduce those envelopes,
 * over the package's elements field, to overall bounds.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Results Package represents Model's results.
    /// </summary>
    /// <remarks>
    /// The ResultsPackage class represents Results for a particular Revit Model.
    /// The ResultsPackage class provides you a way to get the results with a specific type for a reference element(s).
    /// You can find results for an element-reference as a nodal results via GetNodeResults method and as a surface results via GetSurfaceGraphs method.
    /// You should also provide some additional arguments for this methods, like LoadCase and ResultType. 
    /// Also you can use a GetNodeResultsExtremes method to get all node results for a specified element and load case.
    /// Notation: EIOM - External Instation of Model. 
    /// The External Instation of Model is a plugin which has some user-specified functions related with calculations.
    /// </remarks>
    public partial class ResultsPackage
    {
        /// <summary>
        /// Returns line graph envelopes in same order as element ids.
        /// </summary>
        public IList<LineGraphEnvelope> GetLineGraphsEnvelopes(
            ICollection<ElementId> elementIds,
            ICollection<ElementId> loadCases,
            ICollection<string> resultsNames,
            LineGraphParameters lineGraphMode)
        {
            // Produces a map keyed by load id, each entry holding a min and a max coefficient. Its
            // keys are the load ids actually queried below, and each graph's LoadId is looked up
            // in it by the indexer, so every returned graph is expected to carry one of those
            // keys.
            DecompositeListOfLoadCasesForEnvelopes(loadCases, out var loadCaseCoeffs);

            // Keyed by element, so graphs of one element from different load cases and result
            // names fold into a single envelope.
            var envelopes = new Dictionary<ElementId, LineGraphEnvelope>();
            var graphs = GetLineGraphs(elementIds, loadCaseCoeffs.Keys, resultsNames, lineGraphMode);
            foreach (var lineGraph in graphs)
            {
                // With coefficients min 0.9 and max 1.35, a graph is scaled by 0.9 and by 1.35 and
                // both point sets are added. When min equals max, the second copy would equal the
                // first, so only one is added.
                var coeff = loadCaseCoeffs[lineGraph.LoadId];

                // The first graph seen for an element seeds its envelope with the min-scaled copy.
                // Every later graph for that element takes the else branch and only adds
                // components.
                if (!envelopes.ContainsKey(lineGraph.ElementId))
                {
                    var lineGraphMin = lineGraph.Multiply(coeff.min, lineGraph.LoadId);
                    envelopes.Add(lineGraph.ElementId, new LineGraphEnvelope(lineGraphMin));
                    if (coeff.max != coeff.min)
                    {
                        var lineGraphMax = lineGraph.Multiply(coeff.max, lineGraph.LoadId);
                        envelopes[lineGraph.ElementId].AddComponent(lineGraphMax.Points);
                    }
                }
                else
                {
                    var lineGraphMin = lineGraph.Multiply(coeff.min, lineGraph.LoadId);
                    envelopes[lineGraph.ElementId].AddComponent(lineGraphMin.Points);

                    if (coeff.max != coeff.min)
                    {
                        var lineGraphMax = lineGraph.Multiply(coeff.max, lineGraph.LoadId);
                        envelopes[lineGraph.ElementId].AddComponent(lineGraphMax.Points);
                    }
                }
            }
            // Holds one envelope per element that produced at least one graph. Elements with no
            // graphs are absent, so the list can be shorter than elementIds.
            return envelopes.Values.ToList();
        }

        /// <summary>
        /// This method is a shortcut for all query methods, like GetNodeResults, GetLineGraphs and etc. 
        /// </summary>
        /// <remarks>
        /// It starts a query and handles the process correctly. 
        /// It raises a BeginQuery event and then calls a given action and finally raises an EndQuery event.
        /// </remarks>
        private void QueryAction(Action action)
        {
            // Holds a failure from the action so that EndQuery is still raised before the
            // exception is rethrown.
            System.Exception exception = null;

            // Restores the working tree from the snapshot taken at the end of the previous
            // QueryAction, so the provider adds to data already gathered.
            if (resultsTreeStorageBase != null)
                resultsTreeStorage = resultsTreeStorageBase;

            // BeginQuery and EndQuery are both raised with Sync control and a one-item list
            // holding this package's provider.
            ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.BeginQuery, ControlType.Sync, new List<IResultsProvider>() { ProviderDescriptor.Provider }));
            try
            {
                action();
            }
            catch (System.Exception e)
            {
                exception = e;
            }
            ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.EndQuery, ControlType.Sync, new List<IResultsProvider>() { ProviderDescriptor.Provider }));
            

            // The rethrow comes only after EndQuery, so listeners always see a matching pair of
            // events.
            if (exception != null)
                throw exception;
            // In the Provided state a still-null tree means the provider returned without filling
            // anything, and that is reported as a provider failure.
            if (resultsTreeStorage == null && state == State.Provided) // if DB is empty
                throw new ResultsProviderException(providerDescriptor.Provider, "The results package wasn't correctly finished. Query action was failed.\n\"" + providerDescriptor.Provider.Name + "\" didn't respond correctly.");


            // The snapshot taken after a successful query is what the next QueryAction restores at
            // its start.
            resultsTreeStorageBase = CloneResults(resultsTreeStorage);


            // Runs only when the query and the checks above succeed, so each completed query
            // leaves the units recalculated for the current tree.
            this.CalculateResultsUnits();
        }

        /// <summary>
        /// Returns true when the provider must be asked and false when the cached tree already
        /// covers every requested element, load case and result. The tree is nested: element
        /// integer id, then load case integer id, then a data map keyed by measurement index. The
        /// scan stops at the first gap. With an empty elementIds it returns false unless the tree
        /// is null in the Provided state.
        /// </summary>
        private bool CanQuery(ICollection<ElementId> elementIds, ICollection<ElementId> loadCases, ICollection<string> resultsNames)
        {
            // Nothing cached yet in the Provided state means every request needs the provider.
            if (resultsTreeStorage == null && state == State.Provided)
                return true;// if the filling process wasn't called

            //Recive only lost query data

            foreach (var elementId in elementIds)
            {               
                if (!resultsTreeStorage.ContainsKey(elementId.IntegerValue)) // don't have such element id
                    return true;

                foreach (var loadCaseId in loadCases)
                {
                    if (!resultsTreeStorage[elementId.IntegerValue].ContainsKey(loadCaseId.IntegerValue))
                        return true;

                    foreach (var resultName in resultsNames)
                    {
                        // Names that FindMeasurementIndex cannot resolve return -1 and are
                        // skipped, so they never force a query.
                        var resultIndex = FindMeasurementIndex(resultName);

                        if(resultIndex > -1) // may be bar only measure types
                        {                     
                            // A known measurement not flagged HasResults forces a query even if
                            // the tree already holds entries for the element and load case.
                            if (!measurements[resultIndex].HasResults)
                                return true;

                            if (!resultsTreeStorage[elementId.IntegerValue][loadCaseId.IntegerValue].data.ContainsKey(resultIndex)) // don't have such result
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns Line result from given elements, loads and bar results.
        /// </summary>
        public IList<LineGraph> GetLineGraphs(ICollection<ElementId> elementIds, ICollection<ElementId> loadCases, ICollection<string> resultsNames, LineGraphParameters lineGraphMode)
        {               
            // Builds two lists: the measurement indexes used to read from the tree, and the enum
            // values the provider is asked for.
            var resultsTypes = new List<LinearResultType>();
            var measureIndexes = new List<int>(resultsNames.Count); // since resultsNames.Count = resultsTypes.Count, but some types may not be parsed properly
            
            foreach (var resultName in resultsNames)
            {
                // Only bar measurements are looked up. A name with no bar measurement is dropped
                // from both lists.
                var measurementIndex = FindMeasurementIndex(resultName, MeasurementResultType.Bar);
                if (measurementIndex != -1)
                {
                    measureIndexes.Add(measurementIndex);
                    
                    // A bar measurement whose name is not a LinearResultType member still has its
                    // index read from the tree, but it is not requested from the provider.
                    if (Enum.TryParse(measurements[measurementIndex].Name, out LinearResultType result))//LinearResultType is enum type so parsing is possible
                    {                      
                        resultsTypes.Add(result);
                    }
                }
            }
            // The provider is consulted only in the Provided state with a queryable provider.
            // Otherwise graphs are read from whatever the tree already holds.
            if (state == State.Provided && ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
            {
                // CanQuery gets the original names, including unresolved ones, which it ignores.
                if (CanQuery(elementIds, loadCases, resultsNames))
                {
                    QueryAction(() =>
                    {
                        // The whole set of elements and load cases is requested, even if CanQuery
                        // found only one missing combination. Load ids pass through ToSimpleCases
                        // first.
                        ProviderDescriptor.Provider.Query(this,
                            elementIds,
                            ToSimpleCases(loadCases),
                            resultsTypes,
                            this.resultsAccess.Document,
                            ControlType.Sync);
                    }); // Query results
                }                              
            }

            // Resolves to the overload that takes the list of measurement indexes.
            var graphs = GetLineGraphs(elementIds, loadCases, measureIndexes, lineGraphMode);
            return graphs;
        }

        /// <summary>
        /// Returns Line result from given elements, loads and bar results.
        /// </summary>
        public IList<LineGraph> GetLineGraphs(ICollection<ElementId> elementIds, ICollection<ElementId> loadCases, ICollection<LinearResultType> resultsTypes, LineGraphParameters lineGraphMode)
        {
            // Uses the same gate as the name-based overload. Enum values are turned into their
            // names so CanQuery can use its measurement lookup.
            if (state == State.Provided && ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
            {
                if (CanQuery(elementIds, loadCases, resultsTypes.Select(r => r.ToString()).ToList()))
                {
                    QueryAction(() => {
                        ProviderDescriptor.Provider.Query(this,
                            elementIds,
                            ToSimpleCases(loadCases),
                            resultsTypes,
                            resultsAccess.Document,
                            ControlType.Sync);
                    }); // Query results
                }
            }

            // Indexes are resolved after any query has run. Types with no bar measurement are
            // dropped.
            var measureIndexes = new List<int>(resultsTypes.Count);
            foreach (var resultType in resultsTypes)
            {
                var measurementIndex = FindMeasurementIndex(resultType.ToString(), MeasurementResultType.Bar);
                if (measurementIndex != -1)
                {
                    measureIndexes.Add(measurementIndex);
                }
            }

            var graphs = GetLineGraphs(elementIds, loadCases, measureIndexes, lineGraphMode);
            return graphs;
        }

        /// <summary>
        /// Resolves names to surface measurement indexes and hands them to the index-based
        /// overload. It does not itself run a provider query.
        /// </summary>
        public IList<SurfaceGraph> GetSurfaceGraphs(
            ICollection<ElementId> elementIds,
            ICollection<ElementId> loadIds,
            ICollection<string> resultsNames,
            SurfaceGraphParameters surfaceGraphMode)
        {
            var measureIndexes = new List<int>(resultsNames.Count);
            foreach (var resultName in resultsNames)
            {
                var measurementIndex = FindMeasurementIndex(resultName, MeasurementResultType.Surface);
                if (measurementIndex != -1)
                {
                    measureIndexes.Add(measurementIndex);
                }
            }
            var graphs = GetSurfaceGraphs(elementIds, loadIds, measureIndexes, surfaceGraphMode);
            return graphs;
        }

        /// <summary>
        /// Finds one overall min and max over the package's elements for the given load cases. Each
        /// type is sorted by its measurement's ResultType into scalar surface or vector surface;
        /// types of any other kind, or with no measurement, are ignored. It returns false, with min
        /// and max left at 0, when neither kind yields an envelope.
        /// </summary>
        public bool GetSurfaceGraphsExtremes(ICollection<ElementId> loadCases, ICollection<SurfaceResultType> resultsTypes_, out double min, out double max)
        {
            var results = new List<Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType>();
            var resultVectors = new List<Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType>();
            foreach (var type in resultsTypes_)
            {
                var resultIndex = FindMeasurementIndex(type.ToString());
                // Guards the indexer, since FindMeasurementIndex returns -1 for names it cannot
                // find.
                if (resultIndex >= 0 && resultIndex < measurements.Count)
                {
                    if (measurements[resultIndex].ResultType == MeasurementResultType.Surface)
                    {
                        results.Add(type);
                    }
                    else if (measurements[resultIndex].ResultType == MeasurementResultType.VectorSurface)
                    {
                        resultVectors.Add(type);
                    }
                }
            }

            min = 0;
            max = 0;

            bool foundExtrems = false;

            // For scalars, each envelope gives the max of its MaxValues and the min of its
            // MinValues. For example, MaxValues {2, 5} and {7} with MinValues {-1, 0} and {-3}
            // give max 7 and min -3.
            var scalarValues = GetSurfaceGraphsEnvelopes(elements, loadCases, results);

            var resultValuesCount = scalarValues.Count;
            if (resultValuesCount > 0)
            {
                max = scalarValues[0].MaxValues.Max();
                min = scalarValues[0].MinValues.Min();
                for (int index = 1; index < resultValuesCount; index++)
                {
                    max = Math.Max(max, scalarValues[index].MaxValues.Max());
                    min = Math.Min(min, scalarValues[index].MinValues.Min());
                }
                foundExtrems = true;
            }

            // Vector envelopes carry one MaxValue and one MinValue per node point, so they are
            // reduced directly.
            var vectorValues = GetSurfaceNodeResultsEnvelope(elements, loadCases, resultVectors);
            resultValuesCount = vectorValues.Count;
            if (resultValuesCount > 0)
            {
                // If no scalar envelope was found, the vector range is taken as is; otherwise
                // both ranges are combined.
                max = foundExtrems ? Math.Max(max, vectorValues[0].MaxValue) : vectorValues[0].MaxValue;
                min = foundExtrems ? Math.Min(min, vectorValues[0].MinValue) : vectorValues[0].MinValue;
                foundExtrems = true; //as we checked that resultValuesCount > 0 already
                for (int index = 1; index < resultValuesCount; index++)
                {
                    max = Math.Max(max, vectorValues[index].MaxValue);
                    min = Math.Min(min, vectorValues[index].MinValue);
                }
            }

            // True when at least one scalar or vector envelope was found.
            return foundExtrems;
        }

        /// <summary>
        /// Envelopes are kept per element and per point, so node results at the same coordinates of
        /// one element fold together across load cases. The returned list is flattened and grouped
        /// by element.
        /// </summary>
        public IList<SurfaceNodeResultEnvelope> GetSurfaceNodeResultsEnvelope(
            ICollection<ElementId> elements,
            ICollection<ElementId> loadCases,
            ICollection<SurfaceResultType> resultsMapTypes)
        {
            DecompositeListOfLoadCasesForEnvelopes(loadCases, out var loadCaseCoeffs);

            var envelope = new Dictionary<ElementId, Dictionary<XYZ, SurfaceNodeResultEnvelope>>();
            var results = GetSurfaceNodeResults(elements, loadCaseCoeffs.Keys, resultsMapTypes);
            foreach (var elementResult in results)
            {
                var coeff = loadCaseCoeffs[elementResult.LoadId];

                if (!envelope.ContainsKey(elementResult.ElementId))
                {
                    // Each value is scaled by both coefficients. A value of 10 with min 0.9 and
                    // max 1.35 contributes 9 and 13.5.
                    var resultMin = elementResult.Value * coeff.min;
                    envelope.Add(elementResult.ElementId, new Dictionary<XYZ, SurfaceNodeResultEnvelope>());
                    // A new envelope starts with both bounds at the min-scaled value. The load id
                    // and result type it keeps are those of the first result seen at that point.
                    var minMax = new SurfaceNodeResultEnvelope(elementResult.ElementId, elementResult.LoadId, elementResult.X, elementResult.Y, elementResult.Z, resultMin, resultMin, elementResult.ResultType);
                    if (coeff.max != coeff.min)
                    {
                        var resultMax = elementResult.Value * coeff.max;
                        minMax.AddComponenet(resultMax);
                    }
                    envelope[elementResult.ElementId].Add(new XYZ(elementResult.X, elementResult.Y, elementResult.Z), minMax);
                }
                else
                {
                    var resultMin = elementResult.Value * coeff.min;

                    var point = new XYZ(elementResult.X, elementResult.Y, elementResult.Z);

                    SurfaceNodeResultEnvelope minMax;
                    // Looks the point up in the XYZ-keyed map of this element. A point not yet
                    // seen gets a fresh envelope, which is added to the map only after its
                    // components are added.
                    var contains = envelope[elementResult.ElementId].ContainsKey(point);
                    if(contains)
                        minMax = envelope[elementResult.ElementId][point];
                    else
                        minMax = new SurfaceNodeResultEnvelope(elementResult.ElementId, elementResult.LoadId, elementResult.X, elementResult.Y, elementResult.Z, resultMin, resultMin, elementResult.ResultType);

                    minMax.AddComponenet(resultMin);

                    if (coeff.max != coeff.min)
                    {
                        var resultMax = elementResult.Value * coeff.max;
                        minMax.AddComponenet(resultMax);
                    }

                    if (!contains)
                        envelope[elementResult.ElementId].Add(point, minMax);
                }
            }

            // Concatenates the per-point envelopes of all elements into one list.
            var graphsList = new List<SurfaceNodeResultEnvelope>();
            foreach (var item in envelope.Values)
            {
                graphsList.AddRange(item.Values);
            }
            return graphsList;
        }

        /// <summary>
        /// Uses the same coefficient scheme as the line graph envelopes, applied to each graph's
        /// Values. There is one envelope per element that produced a graph.
        /// </summary>
        public IList<SurfaceGraphEnvelope> GetSurfaceGraphsEnvelopes(
            ICollection<ElementId> elementIds,
            ICollection<ElementId> loadIds,
            ICollection<string> resultsNames,
            SurfaceGraphParameters surfaceGraphMode)
        {
            // Every surface graph's LoadId must be one of the keys produced here, because the
            // lookup below uses the indexer.
            DecompositeListOfLoadCasesForEnvelopes(loadIds, out var loadCaseCoeffs);

            var envelope = new Dictionary<ElementId, SurfaceGraphEnvelope>();
            var graphs = GetSurfaceGraphs(elementIds, loadCaseCoeffs.Keys, resultsNames, surfaceGraphMode);
            foreach (var surfaceGraph in graphs)
            {
                var coeff = loadCaseCoeffs[surfaceGraph.LoadId];

                if (!envelope.ContainsKey(surfaceGraph.ElementId))
                {
                    var graphMin = surfaceGraph.Multiply(coeff.min, surfaceGraph.LoadId);
                    envelope.Add(surfaceGraph.ElementId, new SurfaceGraphEnvelope(graphMin));
                    if (coeff.max != coeff.min)
                    {
                        var graphMax = surfaceGraph.Multiply(coeff.max, surfaceGraph.LoadId);
                        envelope[surfaceGraph.ElementId].AddComponent(graphMax.Values);
                    }
                }
                else
                {
                    var graphMin = surfaceGraph.Multiply(coeff.min, surfaceGraph.LoadId);
                    envelope[surfaceGraph.ElementId].AddComponent(graphMin.Values);

                    if (coeff.max != coeff.min)
                    {
                        var graphMax = surfaceGraph.Multiply(coeff.max, surfaceGraph.LoadId);
                        envelope[surfaceGraph.ElementId].AddComponent(graphMax.Values);
                    }
                }
            }

            return envelope.Values.ToList();
        }

        /// <summary>
        /// Turns surface types into the names of their surface measurements and uses default
        /// SurfaceGraphParameters. Types with no surface measurement are dropped.
        /// </summary>
        public IList<SurfaceGraphEnvelope> GetSurfaceGraphsEnvelopes(
            ICollection<ElementId> elementIds,
            ICollection<ElementId> loadIds,
            ICollection<SurfaceResultType> resultsTypes)
        {
            var resultsNames = new List<string>(resultsTypes.Count);

            foreach (var resultType in resultsTypes)
            {
                var measurementIndex = FindMeasurementIndex(resultType.ToString(), MeasurementResultType.Surface);
                if (measurementIndex != -1)
                {
                    // Passes the stored measurement name rather than the enum text, so the
                    // name-based overload resolves the same measurement.
                    resultsNames.Add(measurements[measurementIndex].Name);
                }
            }

            var graphs = GetSurfaceGraphsEnvelopes(elementIds, loadIds, resultsNames, new SurfaceGraphParameters());
            return graphs;
        }

        /// <summary>
        /// Same as the overload that takes graph parameters, but reads with a default
        /// SurfaceGraphParameters.
        /// </summary>
        public IList<SurfaceGraph> GetSurfaceGraphs(ICollection<ElementId> elementIds, ICollection<ElementId> loadIds, ICollection<SurfaceResultType> resultsTypes)
        {
            // Queries the provider only when CanQuery finds data missing for these elements, loads
            // and type names.
            if (state == State.Provided && ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
            {
                if (CanQuery(elementIds, loadIds, resultsTypes.Select(r => r.ToString()).ToList()))
                {
                    QueryAction(() =>
                        {
                            ProviderDescriptor.Provider.Query(this,
                                elementIds,
                                ToSimpleCases(loadIds),
                                resultsTypes,
                                resultsAccess.Document,
                                ControlType.Sync);
                        });
                }
            }
            // Indexes are resolved after the query. Types with no surface measurement are dropped.
            var measureIndexes = new List<int>(resultsTypes.Count);
            foreach (var resultType in resultsTypes)
            {
                var measurementIndex = FindMeasurementIndex(resultType.ToString(), MeasurementResultType.Surface);
                if (measurementIndex != -1)
                {
                    measureIndexes.Add(measurementIndex);
                }
            }

            var graphs = GetSurfaceGraphs(elementIds, loadIds, measureIndexes, new SurfaceGraphParameters());
            return graphs;
        }

        /// <summary>
        /// Queries the provider when needed, then reads through the index-based overload with the
        /// given parameters.
        /// </summary>
        public IList<SurfaceGraph> GetSurfaceGraphs(ICollection<ElementId> elementIds, ICollection<ElementId> loadIds, ICollection<SurfaceResultType> resultsTypes, SurfaceGraphParameters surfaceGraphMode)
        {
            if (state == State.Provided && ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
            {
                if (CanQuery(elementIds, loadIds, resultsTypes.Select(r => r.ToString()).ToList()))
                {
                    QueryAction(() =>
                        {
                            ProviderDescriptor.Provider.Query(this,
                                elementIds,
                                ToSimpleCases(loadIds),
                                resultsTypes,
                                resultsAccess.Document,
                                ControlType.Sync);
                        });
                }
            }
            // Types with no surface measurement are dropped, so the index list can be shorter than
            // resultsTypes.
            var measureIndexes = new List<int>(resultsTypes.Count);
            foreach (var resultType in resultsTypes)
            {
                var measurementIndex = FindMeasurementIndex(resultType.ToString(), MeasurementResultType.Surface);
                if (measurementIndex != -1)
                {
                    measureIndexes.Add(measurementIndex);
                }
            }

            var graphs = GetSurfaceGraphs(elementIds, loadIds, measureIndexes, surfaceGraphMode);
            return graphs;
        }

        /// <summary>
        /// Reduces each of X, Y and Z on its own, so the resulting min and max vectors can mix
        /// components from different envelopes. For example, TopValues (1, 5, 0) and (3, 2, 0) give
        /// max (3, 5, 0). The result is false, with both vectors at zero, when there are no
        /// envelopes.
        /// </summary>
        public bool GetNodeResultsExtremes(ICollection<ElementId> loadCases, NodeResultType type, out XYZ min, out XYZ max)
        {
            double minX = 0, minY = 0, minZ = 0;
            double maxX = 0, maxY = 0, maxZ = 0;

            var envelope = GetNodeResultsEnvelope(elements, loadCases, type);
            var resultsCount = envelope.Count;
            if (resultsCount > 0)
            {
                maxX = envelope[0].TopValue.X;
                maxY = envelope[0].TopValue.Y;
                maxZ = envelope[0].TopValue.Z;
                minX = envelope[0].BottomValue.X;
                minY = envelope[0].BottomValue.Y;
                minZ = envelope[0].BottomValue.Z;
                for (int index = 1; index < resultsCount; index++)
                {
                    maxX = Math.Max(maxX, envelope[index].TopValue.X);
                    maxY = Math.Max(maxY, envelope[index].TopValue.Y);
                    maxZ = Math.Max(maxZ, envelope[index].TopValue.Z);

                    minX = Math.Min(minX, envelope[index].BottomValue.X);
                    minY = Math.Min(minY, envelope[index].BottomValue.Y);
                    minZ = Math.Min(minZ, envelope[index].BottomValue.Z);
                }

                min = new XYZ(minX, minY, minZ);
                max = new XYZ(maxX, maxY, maxZ);

                return true;
            }
            else
            {
                min = new XYZ(minX, minY, minZ);
                max = new XYZ(maxX, maxY, maxZ);
                return false;
            }
        }

        public IList<NodeResultEnvelope> GetNodeResultsEnvelope(
            ICollection<ElementId> elementIds,
            ICollection<ElementId> loadIds,
            NodeResultType type)
        {
            // Expands loadIds into per-load min/max coefficients. Only the expanded ids are used
            // to fetch node results.
            DecompositeListOfLoadCasesForEnvelopes(loadIds, out var loadCaseCoeffs);
            var results = GetNodeResults(elementIds, loadCaseCoeffs.Keys, type);

            // One envelope per element. The load id and result type it keeps come from the first
            // result seen for that element.
            var envelope = new Dictionary<ElementId, NodeResultEnvelope>();
            foreach (var elementResult in results)
            {
                var coeff = loadCaseCoeffs[elementResult.LoadId];

                if (!envelope.ContainsKey(elementResult.ElementId))
                {
                    var resultMin = elementResult.Value * coeff.min;
                    envelope.Add(elementResult.ElementId, new NodeResultEnvelope(elementResult.ElementId, elementResult.LoadId, resultMin, resultMin, elementResult.ResultType));
                    // Adds the max-scaled value only when it differs from the min-scaled one. With
                    // coefficients 1.0 and 1.0 a single value is enough.
                    if (coeff.max != coeff.min)
                    {
                        var resultMax = elementResult.Value * coeff.max;
                        envelope[elementResult.ElementId].AddComponenet(resultMax);
                    }
                }
                else
                {
                    var resultMin = elementResult.Value * coeff.min;
                    envelope[elementResult.ElementId].AddComponenet(resultMin);

                    if (coeff.max != coeff.min)
                    {
                        var resultMax = elementResult.Value * coeff.max;
                        envelope[elementResult.ElementId].AddComponenet(resultMax);
                    }
                }
            }
            // Elements with no node results are absent from the list.
            return envelope.Values.ToList();
        }

        /// <summary>
        /// Reads with UnitsSystem.Unknown.
        /// </summary>
        public IList<NodeResult> GetNodeResults(
            ICollection<ElementId> elementIds,
            ICollection<ElementId> loadCasesOrCombinations,
            NodeResultType type)
        {
            return GetNodeResults(elementIds, loadCasesOrCombinations, type, UnitsSystem.Unknown);
        }

        /// <summary>
        /// Reads bar node results with UnitsSystem.Unknown.
        /// </summary>
        public IList<BarNodeResult> GetBarNodeResults(
            ICollection<ElementId> elementIds,
            ICollection<ElementId> loadCasesOrCombinations,
            ICollection<LinearResultType> types)
        {
            return GetBarNodeResults(elementIds, loadCasesOrCombinations, types, UnitsSystem.Unknown);
        }

        public IList<NodeResult> GetNodeResults(
            ICollection<ElementId> elementIds,
            ICollection<ElementId> loadCasesOrCombinations,
            NodeResultType type,
            UnitsSystem unitsSystem)
        {
            // A package still in NotLoaded builds its tree from storage first. That may move it to
            // a state in which the provider query below applies.
            if (state == State.NotLoaded)
            { // Tree building

                LoadFromESStorage();
            }

            if (state == State.Provided && ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
            {
                // Asks CanQuery about the single requested type.
                if (CanQuery(elementIds, loadCasesOrCombinations, new List<string>() { type.ToString() }))
                {
                    QueryAction(() =>
                        {
                            ProviderDescriptor.Provider.Query(this,
                                elementIds,
                                ToSimpleCases(loadCasesOrCombinations),
                                new List<NodeResultType>() { type },
                                resultsAccess.Document,
                                ControlType.Sync);
                        });
                }
            }

            // Reads by the type's name in the requested units system, whether or not a query ran.
            return GetNodeResults_(elementIds, loadCasesOrCombinations, type.ToString(), unitsSystem);
        }

        /// <summary>
        /// Uses the package's elements field rather than a caller list. The max and min are taken
        /// over every graph's Values, and the result is false, with both at 0, when no graphs come
        /// back.
        /// </summary>
        public bool GetSurfaceLineGraphsExtremes(ICollection<ElementId> loadCases, ICollection<SurfaceResultType> resultsTypes, out double min, out double max)
        {
            var values = GetSurfaceLineGraphs(elements, loadCases, resultsTypes);
            min = 0;
            max = 0;
            var resultsCount = values.Count;
            if (resultsCount > 0)
            {
                max = values[0].Values.Max();
                min = values[0].Values.Min();
                for (int index = 1; index < resultsCount; index++)
                {
                    max = Math.Max(max, values[index].Values.Max());
                    min = Math.Min(min, values[index].Values.Min());
                }
                return true;
            }
            else
                return false;
        }
    }
}
