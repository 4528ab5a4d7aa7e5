using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ResultsBuilder.Storage;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary> 
    /// ResultsPackageDescriptor class is an API object that contains the 
    /// name and identifier for a package, information about what the package 
    /// contains, and a flag that indicates if the data is present in memory. 
    /// ResultsPackageDescriptor objects can be read from the catalog of results 
    /// that is contained in the document. If the package data is not yet in memory 
    /// in the document, the developer can use the information in the descriptor to 
    /// get additional information about the package through the API. 
    /// This may be useful when an add-in application provides the capability 
    /// of browsing through available results without pulling in the package data 
    /// itself and loading it into a document, which can be a time consuming and 
    /// memory intensive action.
    /// </summary> 
    public class ResultsPackageDescriptor
    {
        #region Constructors

        public ResultsPackageDescriptor(
                IResultsProvider provider,
                string packageName,
                Guid packageGuid,
                Uri uri,
                UnitsSystem unitsSystem,
                ResultsPackageProviderType type = ResultsPackageProviderType.Static)
        {
            // The URI constructors leave ID null, and the ID constructors leave URI null. Only one
            // of the two locates the package.
            this.Provider = provider;
            this.URI = uri;
            this.Type = type;
            this.PackageName = packageName;
            this.PackageGuid = packageGuid;
            this.UnitsSystem = unitsSystem;
            // The descriptive strings start empty rather than null, so ToString and name
            // comparisons do not need null checks for them. PackageName, however, may still be
            // null.
            this.ModelName = "";
            this.ModelInfo = "";
            this.AnalysisInfo = "";
            this.AnalysisName = "";
            this.ProviderName = "";
            this.PackageDescription = "";
            // New descriptors claim all result kinds and start as New. Providers narrow the kinds
            // afterwards if needed.
            this.ResultsPackageTypes = ResultsPackageTypes.All;
            this.State = ResultsPackageState.New;
        }

        public ResultsPackageDescriptor(
                IResultsProvider provider,
                string packageName,
                Guid packageGuid,
                string id,
                UnitsSystem unitsSystem,
                ResultsPackageProviderType type = ResultsPackageProviderType.Static)
        {
            this.Provider = provider;
            this.ID = id;
            this.Type = type;
            this.PackageName = packageName;
            this.PackageGuid = packageGuid;
            this.UnitsSystem = unitsSystem;
            this.ModelName = "";
            this.ModelInfo = "";
            this.AnalysisInfo = "";
            this.AnalysisName = "";
            this.ProviderName = "";
            this.PackageDescription = "";
            this.ResultsPackageTypes = ResultsPackageTypes.All;
            this.State = ResultsPackageState.New;
        }

        public ResultsPackageDescriptor(
                IResultsProvider provider,
                string packageName,
                Guid packageGuid,
                string id,
                List<ElementId> elements,
                List<ElementId> loads,
                UnitsSystem unitsSystem,
                ResultsPackageProviderType type = ResultsPackageProviderType.Static)
        {
            this.Provider = provider;
            this.ID = id;
            this.Type = type;
            // The element and load lists are stored by reference, so later changes made through
            // Elements or Loads also change the caller's lists.
            this.elements = elements;
            this.loads = loads;
            this.PackageName = packageName;
            this.PackageGuid = packageGuid;
            this.UnitsSystem = unitsSystem;
            this.ModelName = "";
            this.ModelInfo = "";
            this.AnalysisInfo = "";
            this.AnalysisName = "";
            this.ProviderName = "";
            this.PackageDescription = "";
            this.ResultsPackageTypes = ResultsPackageTypes.All;
            this.State = ResultsPackageState.New;
        }

        public ResultsPackageDescriptor(
                IResultsProvider provider,
                string packageName,
                Guid packageGuid,
                Uri uri,
                List<ElementId> elements,
                List<ElementId> loads,
                UnitsSystem unitsSystem,
                ResultsPackageProviderType type = ResultsPackageProviderType.Static)
        {
            this.Provider = provider;
            this.URI = uri;
            this.Type = type;
            this.elements = elements;
            this.loads = loads;
            this.PackageName = packageName;
            this.PackageGuid = packageGuid;
            this.UnitsSystem = unitsSystem;
            this.ModelName = "";
            this.ModelInfo = "";
            this.AnalysisInfo = "";
            this.AnalysisName = "";
            this.ProviderName = "";
            this.PackageDescription = "";
            this.ResultsPackageTypes = ResultsPackageTypes.All;
            this.State = ResultsPackageState.New;
        }

        public ResultsPackageDescriptor(
                string providerGuid,
                string id,
                string packageName,
                Guid packageGuid,
                List<ElementId> elements,
                List<ElementId> loads,
                UnitsSystem unitsSystem,
                ResultsPackageProviderType type = ResultsPackageProviderType.Static)
        {
            // The lookup uses the current provider registry, so the provider must be registered
            // before any descriptor is built from its guid.
            this.Provider = ResultsProvidersManager.Providers.Find(p => p.GUID.ToString() == providerGuid);
            this.ID = id;
            this.PackageName = packageName;
            this.PackageGuid = packageGuid;
            this.Type = type;
            this.elements = elements;
            this.loads = loads;
            this.UnitsSystem = unitsSystem;
            this.ModelName = "";
            this.ModelInfo = "";
            this.AnalysisInfo = "";
            this.AnalysisName = "";
            this.ProviderName = "";

            this.PackageDescription = "";
            this.ResultsPackageTypes = ResultsPackageTypes.All;
            this.State = ResultsPackageState.New;
            // A provider guid that matches no registered provider makes the constructor fail after
            // all fields are set. The guid is compared as a string, so it must use the same format
            // as Guid.ToString().
            if (this.Provider == null)
                throw new ArgumentNullException("Provider is not registered.");
        }

        public ResultsPackageDescriptor(
                string providerGuid,
                Uri uri,
                string packageName,
                Guid packageGuid,
                List<ElementId> elements,
                List<ElementId> loads,
                UnitsSystem unitsSystem,
                ResultsPackageProviderType type = ResultsPackageProviderType.Static)
        {
            // SetProvider leaves Provider null when no registered provider matches, and the check
            // at the end of this constructor then throws.
            SetProvider(providerGuid);
            this.URI = uri;
            this.PackageName = packageName;
            this.PackageGuid = packageGuid;
            this.Type = type;
            this.elements = elements;
            this.loads = loads;
            this.UnitsSystem = unitsSystem;
            this.ModelName = "";
            this.ModelInfo = "";
            this.AnalysisInfo = "";
            this.AnalysisName = "";
            this.ProviderName = "";

            this.PackageDescription = "";
            this.ResultsPackageTypes = ResultsPackageTypes.All;
            this.State = ResultsPackageState.New;
            if (this.Provider == null)
                throw new ArgumentNullException("Provider is not registered.");
        }

        #endregion

        #region Public Methods

        public void AddMeasurement(
            string name, 
            MeasurementResultType measurementResultType,
            ForgeTypeId unitType,
            ForgeTypeId displayUnitType,
            MeasurementDependencyType dependencyType)
        {
            // A measurement is identified by its name together with its result type. The same name
            // may appear once for each result type.
            int index = FindMeasurementIndex(name, measurementResultType);
            if (index >= 0)
            {
                throw new ArgumentException("Measurement of specified name and result type already exists.");
            }
            // The storage unit and the display unit are passed in swapped order compared with this
            // method's parameters, because the constructor expects the display unit first.
            Measurements.Add(new MeasurementDescription(name, displayUnitType, unitType, measurementResultType, dependencyType, "", true));
        }

        /// <summary>
        /// This is used by provider constructors to set the provider.
        /// </summary>
        public void SetProvider(string providerGuid)
        {
            // When the guid is not found, Provider becomes null and the existing provider is lost.
            // There is no exception here, unlike in the guid constructors.
            this.Provider = ResultsProvidersManager.Providers.Find(p => p.GUID.ToString() == providerGuid);
        }

        internal int FindMeasurementIndex(string name, MeasurementResultType measurementResultType)
        {
            for (int i = 0; i < this.Measurements.Count; i++)
            { 
                MeasurementDescription description = this.Measurements[i];
                // Names are compared by ordinal equality, so case matters.
                if (description.Name == name &&
                    description.ResultType == measurementResultType)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region Public Properties

        /// <summary> 
        /// The creation timestamp 
        /// </summary> 
        public DateTimeOffset CreationTime
        {
            get
            {
                return creationTime;
            }
            set
            {
                creationTime = value;
            }
        }

        /// <summary> 
        /// The package name 
        /// </summary> 
        public string PackageName { get; set; }

        public string PackageDescription { get; set; }

        
        /// <summary> 
        /// Package global unique id. 
        /// </summary> 
        public Guid PackageGuid { get; set; }

        /// <summary> 
        /// The kind of information contained in the package. 
        /// </summary> 
        public ResultsPackageTypes ResultsPackageTypes { get; set; }

        /// <summary> 
        /// The model name of the linked file. 
        /// </summary> 
        public string ModelName { get; set; }

        /// <summary> 
        /// Other information related to the results model. 
        /// </summary> 
        public string ModelInfo { get; set; }

        /// <summary> 
        /// Other information related to the results analysis. 
        /// </summary> 
        public string AnalysisInfo { get; set; }

        /// <summary> 
        /// Package GUID meant as a general link to objects in other systems or model guid.
        /// </summary> 
        public Guid ModelId { get; set; }

        /// <summary> 
        /// The analysis name (used to group). 
        /// </summary> 
        public string AnalysisName { get; set; }

        /// <summary> 
        /// The associated provider name. 
        /// </summary>
        public string ProviderName { get; set; }

        /// <summary>
        /// The URI is set only by the URI constructors. For descriptors built from an ID, it stays
        /// null.
        /// </summary>
        public Uri URI { get; private set; }

        /// <summary> 
        /// The ID of the result contained in the package. This should be the link to the 
        /// original file containing the analytical results, however it may be any object 
        /// that the calling application can use as reference to the files. This is an 
        /// out of data model string that can be replaced at any point once a results 
        /// descriptor has been obtained. 
        /// </summary> 
        public string ID { get; private set; }

        /// <summary> 
        /// The associated provider. 
        /// </summary> 
        public IResultsProvider Provider { get; private set; }

        /// <summary> 
        /// Load type of the results package. 
        /// It means to have the package loaded in memory (static). 
        /// It shows the results package but it is not in memory (queryable). 
        /// </summary> 
        public ResultsPackageProviderType Type { get; private set; }

        /// <summary>
        /// State of the results package.
        /// New -> Loading -> IsBranch -> Loaded -> Unloaded -> Deleted
        /// </summary>
        public ResultsPackageState State { get; set; }

        /// <summary> 
        /// Stores the size of the package.   
        /// This can be in Bytes, Kilobytes, Megabytes, etc, as specified  
        /// in PackageSizeType. 
        /// </summary> 
        public long PackageSize { get; set; }

        /// <summary> 
        /// Used to define size type of PackageSize member. 
        /// </summary> 
        public PackageSizeType PackageSizeType { get; set; }

        /// <summary> 
        /// The status (pass/fail/warning) of the analysis. 
        /// </summary>
        public ResultsStatus ResultsStatus { get; set; }

        public int CustomState { get; set; }

        /// <summary>
        /// Returns the original package, if any.
        /// </summary>
        public ResultsPackage ResultsPackage { get; set; }

        /// <summary>
        /// Get the Measurement units system.
        /// </summary>
        public UnitsSystem UnitsSystem { get; private set; }

        #endregion

        #region Public Collections

        /// <summary> 
        /// The elements where the package applies. 
        /// Read-Only collection of referenced elements 
        /// </summary> 
        public List<ElementId> Elements
        {
            get
            {
                // The list is created the first time it is read, so callers never receive null,
                // even when the constructor was given null.
                if (elements == null)
                    elements = new List<ElementId>();                
                return elements;
            }
        }

        /// <summary> 
        /// The loads that apply to the package. 
        /// Read-Only collection of referenced loads 
        /// </summary> 
        public List<ElementId> Loads
        {
            get
            {
                // Same lazy creation as Elements. The returned list can be changed directly,
                // despite the read-only wording above.
                if (loads == null)
                    loads = new List<ElementId>();
                return loads;
            }
        }

        /// <summary> 
        /// The package measurements. 
        /// Read-Only collection of referenced measurements 
        /// </summary> 
        public List<MeasurementDescription> Measurements
        {
            get
            {
                // Created on first use, so FindMeasurementIndex on a new descriptor returns -1
                // instead of failing.
                if (measurements == null)
                    measurements = new List<MeasurementDescription>();
                return measurements;
            }
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            // This returns null when the descriptor was built with a null package name.
            return this.PackageName;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// The timestamp is taken when the object is built, in local time with its offset, unless a
        /// provider sets it afterwards.
        /// </summary>
        private DateTimeOffset creationTime = DateTimeOffset.Now;
        private List<MeasurementDescription> measurements;

        private List<ElementId> elements;
        private List<ElementId> loads;

        #endregion
    }
}
