using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Fills a results package: its measurements and, per element and load case, the values of each
    /// measurement. Finish writes them: into the document's extensible storage for a local package, or
    /// into the package itself for a package that a provider fills.
    /// </summary>
    public class ResultsPackageBuilder
    {
        ResultsPackage package;
        CreationMode creationMode;

        /// <summary>
        /// The values gathered so far: element id, load case id, measurement index, values.
        /// </summary>
        internal Dictionary<int/*element*/, Dictionary<int/*loadCase*/, ESData>> resultsTree = new Dictionary<int, Dictionary<int, ESData>>();

        internal ResultsPackageBuilder(ResultsPackage package, CreationMode creationMode)
        {
            this.package = package;
            this.creationMode = creationMode;
        }

        /// <summary>
        /// Adds a measurement to the package; one already there under this name and kind is kept.
        /// </summary>
        public void AddMeasurement(string name, MeasurementResultType resultType, ForgeTypeId unitType, ForgeTypeId displayUnitType, MeasurementDependencyType dependencyType)
        {
            if (package.FindMeasurementIndex(name, resultType) < 0)
                package.measurements.Add(new MeasurementDescription(name, displayUnitType, unitType, resultType, dependencyType, "", false));
        }

        /// <summary>
        /// Sets the values of a measurement for an element and a load case (null for values that do not
        /// depend on the load case).
        /// </summary>
        public void SetValues(ElementId elementId, ElementId loadCaseId, string measurementName, MeasurementResultType resultType, IList<double> values)
        {
            int index = package.GetMeasurementIndex(measurementName, resultType);
            GetData(elementId, loadCaseId).data[index] = new List<double>(values);
        }

        ESData GetData(ElementId elementId, ElementId loadCaseId)
        {
            int loadId = loadCaseId == null ? ResultsPackage.loadCaseIndependentId : loadCaseId.IntegerValue;
            if (!resultsTree.ContainsKey(elementId.IntegerValue))
                resultsTree.Add(elementId.IntegerValue, new Dictionary<int, ESData>());
            if (!resultsTree[elementId.IntegerValue].ContainsKey(loadId))
                resultsTree[elementId.IntegerValue].Add(loadId, new ESData());
            return resultsTree[elementId.IntegerValue][loadId];
        }

        /// <summary>
        /// Writes the gathered values. The document must be in a transaction for a local package.
        /// </summary>
        public void Finish()
        {
            if (package.IsProviderPackage)
                package.Finish(resultsTree, creationMode);
            else
                package.FlushToESStorage(resultsTree, creationMode, null);
        }

    }
}
