/*
 * Holds a results package's in-memory state: its element, load and measurement lists, the ids of
 * its storage, phase and design option, and its creation time. Alongside are the schema names,
 * entity field names and schema Guid strings under which the package is written to extensible
 * storage. The constructor records only the access object and the package types, so every other
 * field starts at the value declared here. IsDerivativeMeasurement links a measurement by its name
 * to the measurement it is derived from.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// The package's state and lists, the names of the fields and schemas it is stored under in
    /// extensible storage, and the Guids of its schemas.
    /// </summary>
    public partial class ResultsPackage
    {
        State state = State.Unknown;
        List<ElementId> elements = new List<ElementId>();
        List<ElementId> loads = new List<ElementId>();
        internal List<MeasurementDescription> measurements = new List<MeasurementDescription>();
        /// <summary>
        /// Stays InvalidElementId until the package has a data storage element.
        /// </summary>
        internal ElementId dataStorageId = ElementId.InvalidElementId;
        ElementId phaseId = ElementId.InvalidElementId;
        ElementId designOptionId = ElementId.InvalidElementId;
        /// <summary>
        /// Taken when the object is created, not when it is stored.
        /// </summary>
        DateTimeOffset creationTime = DateTimeOffset.Now;
        ResultsPackageTypes resultsPackageTypes = ResultsPackageTypes.None;

        internal string ResultsPackageSchemaGuid;
        string ElementPackageSchemaGuid;
        string LoadsMapSchemaGuid;
        string MeasurementDescriptionSchemaGuid;

        const string ValuesSchemaName = "MeasurementValues";
        const string LoadCasesMapSchemaName = "LoadCasesMap";
        const string AnalysisResultSchemaName = "AnalysisResult";

        // The package entity.
        const string fieldGuid = "Guid";
        /// <summary>
        /// Stored entities are read back by these names, so renaming one leaves values stored under
        /// the old name unread.
        /// </summary>
        const string fieldNameName = "Name";
        const string fieldNameCreationTime = "CreationTime";
        const string fieldNamePhaseId = "PhaseId";
        const string fieldNameDesignOptionId = "DesignOptionId";
        const string fieldElementsId = "ElementsId";
        const string fieldLoadsId = "LoadsId";
        const string fieldMeasurements = "Measurements";
        const string fieldNameResultsGuid = "ResultsGuid";
        const string fieldNameLoadsGuid = "LoadsGuid";
        const string fieldNameMeasurementsGuid = "MeasurementsGuid";
        const string fieldNameResultsStatus = "ResultsStatus";
        const string fieldNameVendorId = "VendorId";
        const string fieldNameVendorDescription = "VendorDescription";
        const string fieldNameModelName = "ModelName";
        const string fieldNameDescription = "Description";
        const string fieldNameModelId = "ModelId";
        const string fieldNamePackageGuid = "PackageGuid";
        const string fieldNameAnalysisName = "AnalysisName";
        const string fieldNameResultsPackageType = "ResultsPackageType";
        const string fieldNamePackageSize = "PackageSize";
        const string fieldNamePass = "Pass";
        const string fieldNameProviderName = "ProviderName";
        const string fieldNameModelInfo = "ModelInfo";
        const string fieldNameAnalysisInfo = "AnalysisInfo";

        // A measurement description.
        const string fieldNameMeasurementName = "MeasurementName";
        /// <summary>
        /// Each measurement description is kept as its own entity with these fields.
        /// </summary>
        const string fieldNameUnitType = "UnitType";
        const string fieldNameUnit = "Unit";
        const string fieldNameResultType = "ResultType";
        const string fieldNameMeasurementGuid = "MeasurementGuid";
        const string fieldNameDependencyType = "DependencyType";
        const string fieldNameHasResults = "HasResults";

        // The values of a measurement, the values of a load case and the results of an element.
        const string fieldNameValuesArray = "ValuesArray";
        /// <summary>
        /// Values, load case maps and element results are written under these field names.
        /// </summary>
        const string fieldNameValuesMode = "ValuesMode";
        const string fieldNameDirectionX = "DirectionX";
        const string fieldNameDirectionZ = "DirectionZ";
        const string fieldNameLinesLengths = "LinesLengths";
        const string fieldNameReacsLengths = "ReacsLengths";
        const string fieldLoadCasesMap = "LoadCasesMap";
        const string fieldLoadCase = "LoadCase";

        /// <summary>
        /// The state, lists, ids and creation time keep the initial values declared above.
        /// </summary>
        ResultsPackage(ResultsAccess resultsAccess, UnitsSystem unitsSystem, ResultsPackageTypes types)
        {
            this.resultsAccess = resultsAccess;
            resultsPackageTypes = types;
        }

        /// <summary>
        /// A measurement named "Owner.Part" is derived from the measurement named "Owner".
        /// </summary>
        bool IsDerivativeMeasurement(int index, out int owner)
        {
            owner = -1;
            string name = measurements[index].Name;
            // LastIndexOf takes the last dot: "Force.X" looks up "Force" and "A.B.C" looks up
            // "A.B".
            int dot = name.LastIndexOf('.');
            // A name with no dot, or whose only dot is its first character as in ".X", has no
            // owner.
            if (dot > 0)
                owner = FindMeasurementIndex(name.Substring(0, dot));
            // Derived only when FindMeasurementIndex gives an index of 0 or more.
            return owner >= 0;
        }
    }
}
