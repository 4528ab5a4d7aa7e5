using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.DB.ResultsBuilder.Storage;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Represents the object that maintains consistent set of results that are evaluated in the same conditions for the same analysis settings,
    /// the same analytical model and for different load cases.
    /// </summary>
    /// <remarks>
    /// This kind of object is a central part of ResultsBuilder API concept. External Analysis SDK application creates it, fills in with data and 
    /// set of load cases and results and register within ResultsProvider. From the other side API SDK application uses provided packages for
    /// importing into Revit.
    /// Different implementations of External Analysis SDK applicaion and API SDK application can be used and maintained by different parties.
    /// In our approach one vendor provides External Analysis SDK application in cooperation with other ISVs that deliver API SDK aplications.
    /// Different ISVs share the information about external soft vendor's package and load case identifiers, that are used for ID-map formation during
    /// import/export procedure.
    /// </remarks>
    public partial class ResultsPackage
    {
        Autodesk.Revit.DB.ResultsBuilder.RemoteResults.ResultsPackageDescriptor providerDescriptor = null;
        Autodesk.Revit.DB.ResultsBuilder.RemoteResults.ResultsPackageDescriptor providerDescriptorReference = null;
        Dictionary<int/*element*/, Dictionary<int/*loadCase*/, ESData>> resultsTreeStorage = null;
        Dictionary<int/*element*/, Dictionary<int/*loadCase*/, ESData>> resultsTreeStorageBase = null;

        static readonly object lockerCalculate = new object();
        static readonly object lockerFilter = new object();
        static readonly object lockerConvert = new object();

        int packageSize = 0;
        string name;
        string vendorId;
        string vendorDescription;
        string modelName;
        string modelInfo;
        string providerName;
        string analysisName;
        string analysisInfo;
        string description;
        Guid modelId;
        Guid guid;

        string password;

        internal static int loadCaseIndependentId;
        internal ResultsAccess resultsAccess = null;


#pragma warning disable 0618        
        static string[,] threes =
        {
            // A result with two spellings is kept under its member's name, which the runtime picks (MeasurementDescription).
            {SurfaceResultType.MXX.ToString(), SurfaceResultType.MYY.ToString(), SurfaceResultType.MXY.ToString()},
            {SurfaceResultType.NXX.ToString(), SurfaceResultType.NYY.ToString(), SurfaceResultType.NXY.ToString()},
            {SurfaceResultType.SXX.ToString(), SurfaceResultType.SYY.ToString(), SurfaceResultType.SXY.ToString()},
            {"ForceMxx","ForceMyy","ForceMxy"}, {"ForceNxx","ForceNyy","ForceNxy"}, {"StressSxx","StressSyy","StressSxy"},
            {"MembraneStrainXX","MembraneStrainYY","MembraneStrainXY"}, {"MomentX","MomentY","MomentXY"},
            {"ForceX","ForceY","ForceXY"}, {"XX","YY","XY"}
        };
        static string[,] fours =
        {
            {"Feet","Feet and fractional inches","Fractional inches","Decimal inches"}
        };

#if false // the fuller State stands in ResultsPackages.cs
        /// <summary>
        /// The State enum is meant for bookkeeping state of the ResultPackage instance. 
        /// It is supposed to be used within ResultsPackage instance only.
        /// </summary>
        enum State
        {
            /// <summary>
            /// Means New. In this state this ResultPackage instance contains data and is able to be registered.
            /// </summary>
            New = 1,

            /// <summary>
            /// Means Provided. In this state this ResultPackage instance is attached to a provider descriptor.
            /// </summary>
            Provided = 2
        };
#endif

        internal void AttachProvider(Autodesk.Revit.DB.ResultsBuilder.RemoteResults.ResultsPackageDescriptor descriptor)
        {
            // The descriptor and the package point at each other; DetachProvider and
            // ConvertToLocalPackage clear this back link.
            descriptor.ResultsPackage = this;

            // Null load or element lists from the descriptor leave the current lists in place;
            // non-null lists are shared by reference, not copied.
            if (descriptor.Loads != null)
                loads = descriptor.Loads;
            if (descriptor.Elements != null)
                elements = descriptor.Elements;
            creationTime = descriptor.CreationTime;
            modelId = descriptor.ModelId;
            modelName = descriptor.ModelName;
            modelInfo = descriptor.ModelInfo;
            providerName = descriptor.ProviderName;
            analysisName = descriptor.AnalysisName;
            analysisInfo = descriptor.AnalysisInfo;
            description = descriptor.PackageDescription;
            name = descriptor.PackageName;
            // The descriptor's Provider is dereferenced here, so it must not be null.
            vendorDescription = descriptor.Provider.VendorDescription;
            vendorId = descriptor.Provider.VendorId;

            state = State.Provided;

            providerDescriptor = descriptor;
        }

        internal void DetachProvider()
        {
            if (providerDescriptor != null)
            {
                providerDescriptor.ResultsPackage = null;
                providerDescriptor = null;
            }
        }

        /// <summary>
        /// API internal for finishing package filling stage
        /// </summary>
        /// <param name="resultsTree"></param>
        /// <param name="creationMode"></param>
        internal void Finish(Dictionary<int/*element*/, Dictionary<int/*loadCase*/, ESData>> resultsTree, CreationMode creationMode)
        {
            foreach (KeyValuePair<int, Dictionary<int, ESData>> elemId in resultsTree)
            {
                // An element that appears in the results tree but not yet in the element list is
                // added once, keyed by its integer id; elements already present are not
                // duplicated.
                if (elements.FindIndex(e => e.IntegerValue == elemId.Key) == -1)
                {
                    elements.Add(new ElementId(elemId.Key));
                }

                foreach (KeyValuePair<int, ESData> loadCase in elemId.Value)
                {
                    // The load case list grows the same way, with each load case id added only on
                    // its first sighting across all elements.
                    if (loads.FindIndex(e => e.IntegerValue == loadCase.Key) == -1)
                    {
                        loads.Add(new ElementId(loadCase.Key));
                    }
                    foreach (KeyValuePair<int, List<double>> measurement in loadCase.Value.data)
                    {
                        // Each measurement key is used as a direct index into the measurements
                        // list, so every key in the data must be a valid index there, or this line
                        // throws.
                        measurements[measurement.Key].HasResults = true;
                    }
                }
            }

            // Create mode replaces the stored results with a deep copy of the input. Update mode
            // merges the input into the existing store, creating it first when there is none. Any
            // other mode only updates the element, load and measurement lists.
            if (creationMode == CreationMode.modeCreate)
            {
                resultsTreeStorage = CloneResults(resultsTree);
            }
            else if (creationMode == CreationMode.modeUpdate)
            {
                if (resultsTreeStorage == null)
                    resultsTreeStorage = new Dictionary<int, Dictionary<int, ESData>>();
                UpdateResults(resultsTreeStorage, resultsTree);
            }
        }

        /// <summary>
        /// Deep copy of the results tree: direction values are copied and every length list and
        /// data list is rebuilt, so changing a list in the copy leaves the source lists untouched.
        /// </summary>
        internal static Dictionary<int, Dictionary<int, ESData>> CloneResults(
            Dictionary<int/*element*/, Dictionary<int/*loadCase*/, ESData>> resultsTree)
        {
            Dictionary<int, Dictionary<int, ESData>> newTree = new Dictionary<int, Dictionary<int, ESData>>();
            foreach (KeyValuePair<int, Dictionary<int, ESData>> elemResult in resultsTree)
            {
                Dictionary<int, ESData> loadCasesTree = new Dictionary<int, ESData>();
                newTree.Add(elemResult.Key, loadCasesTree);
                foreach (KeyValuePair<int, ESData> loadCaseResult in elemResult.Value)
                {
                    ESData ExtrStructure = new ESData();
                    ExtrStructure.directionX = loadCaseResult.Value.directionX;
                    ExtrStructure.directionZ = loadCaseResult.Value.directionZ;
                    ExtrStructure.loadsLengths = new List<int>(loadCaseResult.Value.loadsLengths);
                    ExtrStructure.reacsLengths = new List<int>(loadCaseResult.Value.reacsLengths);
                    loadCasesTree.Add(loadCaseResult.Key, ExtrStructure);
                    foreach (KeyValuePair<int, List<double>> measur in loadCaseResult.Value.data)
                        ExtrStructure.data.Add(measur.Key, new List<double>(measur.Value));
                }
            }
            return newTree;
        }

        /// <summary>
        /// Merges new results into an existing tree in place. Missing elements and load cases are
        /// added. Length lists are replaced only when the new list is not empty. A measurement
        /// already stored for the same element and load case is kept, and the new values for it are
        /// ignored.
        /// </summary>
        internal static void UpdateResults(
            Dictionary<int/*element*/, Dictionary<int/*loadCase*/, ESData>> resultsTree,
            Dictionary<int/*element*/, Dictionary<int/*loadCase*/, ESData>> newResultsTree)
        {
            //Cloned results have the structure: newResults[element][loadCase].data[measurIndex][indexIntoMeasur]
            foreach (KeyValuePair<int, Dictionary<int, ESData>> elemResult in newResultsTree)
            {
                if (!resultsTree.ContainsKey(elemResult.Key))
                {
                    resultsTree.Add(elemResult.Key, new Dictionary<int, ESData>());
                }
                Dictionary<int, ESData> loadCaseDictionaryAll = resultsTree[elemResult.Key];
                foreach (KeyValuePair<int, ESData> loadCaseResult in elemResult.Value)
                {
                    ESData EDataStructure;
                    if (!loadCaseDictionaryAll.ContainsKey(loadCaseResult.Key))
                    {
                        ESData eStructureToAdd = new ESData();
                        eStructureToAdd.directionX = loadCaseResult.Value.directionX;
                        eStructureToAdd.directionZ = loadCaseResult.Value.directionZ;
                        // Direction values are taken only when the load case is first created;
                        // later merges never overwrite them.
                        loadCaseDictionaryAll.Add(loadCaseResult.Key, eStructureToAdd);
                    }
                    EDataStructure = loadCaseDictionaryAll[loadCaseResult.Key];
                    if (loadCaseResult.Value.loadsLengths.Count > 0)
                        EDataStructure.loadsLengths = new List<int>(loadCaseResult.Value.loadsLengths);
                    if (loadCaseResult.Value.reacsLengths.Count > 0)
                        EDataStructure.reacsLengths = new List<int>(loadCaseResult.Value.reacsLengths);

                    foreach (KeyValuePair<int, List<double>> measur in loadCaseResult.Value.data)
                    {
                        // The first values stored for a measurement win; repeated keys from later
                        // updates are skipped rather than replaced.
                        if (!EDataStructure.data.ContainsKey(measur.Key))
                            EDataStructure.data.Add(measur.Key, new List<double>(measur.Value));
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether all values in the list are zero within tolerance.
        /// </summary>
        /// <param name="l"></param>
        private static bool AllZeros(IList<double> l)
        {
            foreach (double d in l)
            {
                // Values no larger than 1e-9 in magnitude count as zero, so a list like {0, 5e-10,
                // -1e-10} returns true and an empty list also returns true.
                if (Math.Abs(d) > 1e-9)
                {
                    return false;
                }
            }
            return true;
        }

        internal static void CalculateResultsUnits(
            Dictionary<int/*element*/, Dictionary<int/*loadCase*/, ESData>> resultsTree, 
            List<MeasurementDescription> measurementsIndexes, 
            List<MeasurementDescription> measurementsInput, 
            List<MeasurementDescription> measurementsOutput)
        {
            // One static lock serialises conversions across all packages, because the values are
            // converted in place.
            lock (lockerCalculate)
            {
                foreach (KeyValuePair<int, Dictionary<int, ESData>> elem in resultsTree)
                {
                    foreach (KeyValuePair<int, ESData> loadCase in elem.Value)
                    {
                        foreach (KeyValuePair<int, List<double>> measurementsPair in loadCase.Value.data)
                        {
                            int indexInput = -1;
                            int indexOutput = -1;
                            // A measurement key outside the index list is skipped and its values
                            // stay unconverted.
                            if (measurementsPair.Key < measurementsIndexes.Count)
                            {
                                // Input and output descriptions are matched by measurement name,
                                // not by position, so the three lists may be ordered differently.
                                indexInput = measurementsInput.FindIndex(m => m.Name == measurementsIndexes[measurementsPair.Key].Name);
                                indexOutput = measurementsOutput.FindIndex(m => m.Name == measurementsIndexes[measurementsPair.Key].Name);

                                if (indexInput > -1 && indexOutput > -1)
                                {
                                    // Values are converted only when both sides name a real unit;
                                    // otherwise, for example with a custom type, they are left as
                                    // they are.
                                    if (UnitUtils.IsUnit(measurementsInput[indexInput].DisplayUnitType) &&
                                        UnitUtils.IsUnit(measurementsOutput[indexOutput].DisplayUnitType))
                                    {
                                        // Each value is overwritten in its own list. Calling this
                                        // twice on the same tree converts the values twice.
                                        for (int i = 0; i < measurementsPair.Value.Count; i++)
                                            measurementsPair.Value[i] = UnitUtils.Convert(measurementsPair.Value[i],
                                                measurementsInput[indexInput].DisplayUnitType,
                                                measurementsOutput[indexOutput].DisplayUnitType);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        internal void CalculateResultsUnits()
        {
            // The provider's measurements serve as the source units and the package's own
            // measurements as both the name index and the target units; nothing happens before
            // results are stored or once the provider is detached.
            if (resultsTreeStorage != null && providerDescriptor != null)
                CalculateResultsUnits(resultsTreeStorage, measurements, providerDescriptor.Measurements, measurements);
        }


        /// <summary>
        /// API method that is intended to be used for periodical analytical model update purposes
        /// </summary>
        internal void FilterRemovedElements()
        {
            lock (lockerFilter)
            {
                if (resultsTreeStorage != null && providerDescriptor != null)
                {
                    // The keys are copied first because removing entries from a dictionary while
                    // enumerating its Keys would throw.
                    List<int> rebuildedKeySet = new List<int>(resultsTreeStorage.Keys);
                    foreach (int key in rebuildedKeySet)
                    {
                        // An element id that the document no longer resolves has its whole subtree
                        // of load case results removed.
                        if (null == resultsAccess.Document.GetElement(new ElementId(key)))
                            resultsTreeStorage.Remove(key);
                    }
                }
            }
        }

        #region Callbacks

        internal void ConvertToLocalPackage()
        {
            // Only a package still attached to a provider, or still marked Provided, is converted;
            // a local package returns here, so calling this twice does nothing the second time.
            if (IsProviderPackage == false)
                return;

            // When a provider dispatcher exists and this thread does not own it, the same method
            // is re-run synchronously on the dispatcher thread and this call returns; the
            // conversion below always runs on the dispatcher thread or where no dispatcher is set.
            if (ProviderDispatcher.Current != null)
            {
                if (ProviderDispatcher.Current.CheckAccess() == false)
                {
                    var operation = ProviderDispatcher.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                             new Action(ConvertToLocalPackage));
                    while (operation.Status != System.Windows.Threading.DispatcherOperationStatus.Completed) System.Threading.Thread.Sleep(10);
                    return;
                }
            }
            lock (lockerConvert)
            {
                // A builder in create mode is built from the current provider descriptor, so this
                // must run before the descriptor is cleared below.
                ResultsPackageBuilder builder = resultsAccess.CreateResultsPackageBuilder(providerDescriptor, CreationMode.modeCreate);
                if (builder != null)
                {
                    // The builder takes the same stored tree object, not a copy; a null tree
                    // leaves the package attached and still a provider package.
                    builder.resultsTree = resultsTreeStorage;
                    if (builder.resultsTree != null)
                    {
                        // The order matters: the state becomes New and the descriptor is cleared
                        // before Finish, so IsProviderPackage is already false while the builder
                        // finishes. The descriptor is kept in providerDescriptorReference so its
                        // results status can still be read afterwards.
                        state = State.New;
                        providerDescriptor.ResultsPackage = null;
                        providerDescriptorReference = providerDescriptor;
                        providerDescriptor = null;
                        builder.Finish();
                        SetResultsStatus(providerDescriptorReference.ResultsStatus);
                    }
                }
            }
        }

        #endregion

        internal void SetDescriptor(ResultsPackageDescriptor resultsPackageDescriptor)
        {
            providerDescriptor = resultsPackageDescriptor;
        }

        /// <summary>
        /// The providerDescriptor property returns the loading information about package. 
        /// This information is given by external analysis application. It contains some identificators. 
        /// These identificators are required in decision, if input of this data is possible or not. 
        /// API does not trigger developer to present input wizard with the all retrieved analysis data.
        /// </summary>
        public ResultsPackageDescriptor ProviderDescriptor
        {
            get { return providerDescriptor; }
        }

        /// <summary>
        /// The providerDescriptor property returns the loading information about package. 
        /// This information is given by external analysis application. It contains some identificators. 
        /// These identificators are required in decision, if input of this data is possible or not. 
        /// API does not trigger developer to present input wizard with the all retrieved analysis data.
        /// </summary>
        public ResultsPackageDescriptor ProviderDescriptorReference
        {
            get {
                return providerDescriptorReference; 
            }
            internal set {
                providerDescriptorReference = value;
            }
        }

        /// <summary>
        /// If current object refers to the one that is loaded from the plugin, this property returns true, otherwise it returns false.
        /// If package not has a provider, i.e. was already converted to Local Results, it returns false.
        /// </summary>
        public bool IsProviderPackage
        {
            // A package stays a provider package while it is in the Provided state even after its
            // descriptor reference is cleared. For example, DetachProvider clears the descriptor
            // but does not change the state.
            get { return providerDescriptor != null || state == State.Provided; }
        }

        /// <summary>
        /// Returns name of the package for printing purpose
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }

        internal string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Each call builds a new map, so a caller can change the returned dictionary without
        /// affecting later calls.
        /// </summary>
        private static Dictionary<ForgeTypeId, ForgeTypeId> GetDefaultImperialUnitsMap()
        {
            Dictionary<ForgeTypeId, ForgeTypeId> defaultImperialUnitsMap = new Dictionary<ForgeTypeId, ForgeTypeId>();
            defaultImperialUnitsMap.Add(SpecTypeId.Length, UnitTypeId.FeetFractionalInches);
            defaultImperialUnitsMap.Add(SpecTypeId.Force, UnitTypeId.Kips);
            defaultImperialUnitsMap.Add(SpecTypeId.Moment, UnitTypeId.KipFeet);
            defaultImperialUnitsMap.Add(SpecTypeId.LinearMoment, UnitTypeId.KipFeetPerFoot);
            defaultImperialUnitsMap.Add(SpecTypeId.Angle, UnitTypeId.Radians);
            defaultImperialUnitsMap.Add(SpecTypeId.LinearForce, UnitTypeId.KipsPerFoot);
            defaultImperialUnitsMap.Add(SpecTypeId.Stress, UnitTypeId.KipsPerSquareFoot);
            defaultImperialUnitsMap.Add(SpecTypeId.ReinforcementArea, UnitTypeId.SquareInches);
            defaultImperialUnitsMap.Add(SpecTypeId.ReinforcementAreaPerUnitLength, UnitTypeId.SquareInchesPerFoot);
            defaultImperialUnitsMap.Add(SpecTypeId.Custom, UnitTypeId.Custom);
            return defaultImperialUnitsMap;
        }

        private static Dictionary<ForgeTypeId, ForgeTypeId> GetDefaultMetricUnitsMap()
        {
            Dictionary<ForgeTypeId, ForgeTypeId> defaultMetricUnitsMap = new Dictionary<ForgeTypeId, ForgeTypeId>();
            defaultMetricUnitsMap.Add(SpecTypeId.Length, UnitTypeId.Meters);
            defaultMetricUnitsMap.Add(SpecTypeId.Force, UnitTypeId.Newtons);
            defaultMetricUnitsMap.Add(SpecTypeId.Moment, UnitTypeId.NewtonMeters);
            defaultMetricUnitsMap.Add(SpecTypeId.LinearMoment, UnitTypeId.NewtonMetersPerMeter);
            defaultMetricUnitsMap.Add(SpecTypeId.Angle, UnitTypeId.Radians);
            defaultMetricUnitsMap.Add(SpecTypeId.LinearForce, UnitTypeId.NewtonsPerMeter);
            defaultMetricUnitsMap.Add(SpecTypeId.Stress, UnitTypeId.NewtonsPerSquareMeter);
            defaultMetricUnitsMap.Add(SpecTypeId.ReinforcementArea, UnitTypeId.SquareMeters);
            defaultMetricUnitsMap.Add(SpecTypeId.ReinforcementAreaPerUnitLength, UnitTypeId.SquareMetersPerMeter);
            defaultMetricUnitsMap.Add(SpecTypeId.Custom, UnitTypeId.Custom);
            return defaultMetricUnitsMap;
        }

        private static ForgeTypeId GetNewUnitType(int oldUnitType)
        {
            Dictionary<int, ForgeTypeId> old2NewUnitTypesMap = new Dictionary<int, ForgeTypeId>();
            old2NewUnitTypesMap.Add(0, SpecTypeId.Length);
            old2NewUnitTypesMap.Add(26, SpecTypeId.Force);
            old2NewUnitTypesMap.Add(29, SpecTypeId.Moment);
            old2NewUnitTypesMap.Add(48, SpecTypeId.LinearMoment);
            old2NewUnitTypesMap.Add(3, SpecTypeId.Angle);
            old2NewUnitTypesMap.Add(27, SpecTypeId.LinearForce);
            old2NewUnitTypesMap.Add(45, SpecTypeId.Stress);
            old2NewUnitTypesMap.Add(104, SpecTypeId.ReinforcementArea);
            old2NewUnitTypesMap.Add(105, SpecTypeId.ReinforcementAreaPerUnitLength);
            old2NewUnitTypesMap.Add(1, SpecTypeId.Area);
            old2NewUnitTypesMap.Add(-1, SpecTypeId.Custom);
            // Any code missing from the map yields an empty ForgeTypeId rather than an exception,
            // so callers must check for an empty result.
            if (old2NewUnitTypesMap.Keys.Contains(oldUnitType))
                return old2NewUnitTypesMap[oldUnitType];
            else
                return new ForgeTypeId();
        }

        private static ForgeTypeId GetNewDisplayUniType(int oldDisplayUnitType)
        {
            Dictionary<int, ForgeTypeId> oldDisplayUnitType2UnitTypeMap = new Dictionary<int, ForgeTypeId>();
            oldDisplayUnitType2UnitTypeMap.Add(0, UnitTypeId.Meters);
            oldDisplayUnitType2UnitTypeMap.Add(87, UnitTypeId.Newtons);
            oldDisplayUnitType2UnitTypeMap.Add(111, UnitTypeId.NewtonMeters);
            oldDisplayUnitType2UnitTypeMap.Add(139, UnitTypeId.NewtonMetersPerMeter);
            oldDisplayUnitType2UnitTypeMap.Add(214, UnitTypeId.Radians);
            oldDisplayUnitType2UnitTypeMap.Add(95, UnitTypeId.NewtonsPerMeter);
            oldDisplayUnitType2UnitTypeMap.Add(103, UnitTypeId.NewtonsPerSquareMeter);
            oldDisplayUnitType2UnitTypeMap.Add(12, UnitTypeId.SquareMeters);
            oldDisplayUnitType2UnitTypeMap.Add(211, UnitTypeId.SquareMetersPerMeter);
            oldDisplayUnitType2UnitTypeMap.Add(-1, UnitTypeId.Custom);
            oldDisplayUnitType2UnitTypeMap.Add(4, UnitTypeId.FeetFractionalInches);
            oldDisplayUnitType2UnitTypeMap.Add(91, UnitTypeId.Kips);
            oldDisplayUnitType2UnitTypeMap.Add(115, UnitTypeId.KipFeet);
            oldDisplayUnitType2UnitTypeMap.Add(143, UnitTypeId.KipFeetPerFoot);
            oldDisplayUnitType2UnitTypeMap.Add(99, UnitTypeId.KipsPerFoot);
            oldDisplayUnitType2UnitTypeMap.Add(107, UnitTypeId.KipsPerSquareFoot);
            oldDisplayUnitType2UnitTypeMap.Add(20, UnitTypeId.SquareInches);
            oldDisplayUnitType2UnitTypeMap.Add(208, UnitTypeId.SquareInchesPerFoot);
            oldDisplayUnitType2UnitTypeMap.Add(11, UnitTypeId.SquareFeet);
            oldDisplayUnitType2UnitTypeMap.Add(21, UnitTypeId.SquareCentimeters);
            oldDisplayUnitType2UnitTypeMap.Add(22, UnitTypeId.SquareMillimeters);
            // Any code missing from the map yields an empty ForgeTypeId rather than an exception.
            if (oldDisplayUnitType2UnitTypeMap.Keys.Contains(oldDisplayUnitType))
                return oldDisplayUnitType2UnitTypeMap[oldDisplayUnitType];
            else
                return new ForgeTypeId();
        }
    }
}
