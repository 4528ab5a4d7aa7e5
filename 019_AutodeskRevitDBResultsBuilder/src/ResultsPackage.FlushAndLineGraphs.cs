/*
 * Writes a results package into Revit extensible storage and reads line graph and bar node
 * envelopes and extremes back from it. FlushToESStorage takes a tree of element id, then load id,
 * then per-measurement value lists. It stores one entity per element holding load-case entities,
 * then writes the package entity on a DataStorage element. The code shares the measurements list,
 * state, dataStorageId, the elements and loads lists and packageSize. Lookups reload measurements
 * when state is NotLoaded, and a flush empties the list and sets that state. Envelope queries
 * first turn load combinations into per-case factor ranges, then scale each stored result by them.
 */
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System;
using System.IO.Compression;
using System.Xml.Serialization;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.Exceptions;
using ArgumentException = System.ArgumentException;
using System.Windows;
using System.Globalization;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    #region Helpers

    public partial class ResultsPackage
    {
        /// <summary>
        /// Erases the entities of every per-measurement values schema, then those of the element,
        /// load case and measurement sub-schemas. The values loop runs over the current
        /// measurements list, so an empty list erases no values schema. The DataStorage element
        /// itself is deleted last.
        /// </summary>
        internal void RemoveFromES()
        {
            for (int i = 0; i < measurements.Count; i++)
            {
                Schema schemaValues = BuildSchemaForValues(i);
                EraseAllEntities(schemaValues);
            }
            Schema schemaForElement = BuildSchemaForElement();
            EraseAllEntities(schemaForElement);
            Schema schemaForLoadCase = BuildSchemaForLoadCase();
            EraseAllEntities(schemaForLoadCase);
            Schema schemaForMesurement = BuildMesurementsSubSchema();
            EraseAllEntities(schemaForMesurement);

            // The storage element is deleted only when resultsAccess is set and the element at
            // dataStorageId is a DataStorage. A package kept on the ProjectInfo element (see the
            // check in FlushToESStorage) is left in place.
            if (resultsAccess != null)
            {
                Element ds = resultsAccess.doc.GetElement(dataStorageId);
                if (ds is DataStorage)
                {
                    resultsAccess.doc.Delete(dataStorageId);
                }
            }
        }

        /// <summary>
        /// Copies each field of oldEntity into newEntity by field name and clears it on oldEntity
        /// after copying. Supported fields are int arrays, simple XYZ and Entity fields, and
        /// ElementId-to-Entity maps. Any other container or value type throws
        /// NotImplementedException. Sub-entities in maps are rebuilt recursively when their schema
        /// differs.
        /// </summary>
        internal void MoveFields(Entity oldEntity, Entity newEntity)
        {
            IList<Field> fields = oldEntity.Schema.ListFields();
            int count = fields.Count;
            for (int i = 0; i < count; i++)
            {
                Field f = fields[i];
                // The default branch is listed first but is reached only for container types not
                // named below.
                switch (f.ContainerType)
                {
                    default:
                        throw new NotImplementedException("Unsupported container type while modifying package.");
                    case ContainerType.Array:
                        if (f.ValueType == typeof(int))
                        {
                            newEntity.Set<IList<int>>(f.FieldName, (oldEntity.Get<IList<int>>(f)));
                        }
                        else
                        {
                            throw new NotImplementedException("Unsupported field type while modifying package.");
                        }
                        break;
                    case ContainerType.Simple:
                        if (f.ValueType == typeof(XYZ))
                        {
                            // Both the read and the write use UnitTypeId.Custom, so the stored XYZ
                            // is copied without unit conversion.
                            newEntity.Set<XYZ>(f.FieldName, oldEntity.Get<XYZ>(f, UnitTypeId.Custom), UnitTypeId.Custom);
                        }
                        else if (f.ValueType == typeof(Entity))
                        {
                            newEntity.Set<Entity>(f.FieldName, oldEntity.Get<Entity>(f));
                        }
                        else
                        {
                            throw new NotImplementedException("Unsupported field type while modifying package.");
                        }
                        break;
                    case ContainerType.Map:
                        {
                            IDictionary<ElementId, Entity> oldMap = oldEntity.Get<IDictionary<ElementId, Entity>>(f);
                            IDictionary<ElementId, Entity> newMap = new Dictionary<ElementId, Entity>();
                            foreach (KeyValuePair<ElementId, Entity> p in oldMap)
                            {
                                Entity oldInternalEntity = p.Value;
                                Entity internalEntityToSet = oldInternalEntity;
                                // The map field of the new schema is taken at the same position i
                                // as the old field, so both schemas must list their fields in the
                                // same order. A sub-entity already on the new sub-schema GUID is
                                // reused as is. Otherwise it is copied into a fresh entity of that
                                // sub-schema.
                                if (oldInternalEntity.SchemaGUID != newEntity.Schema.ListFields()[i].SubSchemaGUID)
                                {
                                    internalEntityToSet = new Entity(newEntity.Schema.ListFields()[i].SubSchemaGUID);
                                    MoveFields(oldInternalEntity, internalEntityToSet);
                                }
                                newMap.Add(p.Key, internalEntityToSet);
                            }
                            newEntity.Set<IDictionary<ElementId, Entity>>(f.FieldName, newMap);
                        }
                        break;
                }
                oldEntity.Clear(f);
            }
        }

        /// <summary>
        /// Moves each listed element's entity from the current element schema to a freshly built
        /// one. Only the keys of allElements are used. Elements that no longer exist, or that carry
        /// no valid entity of the former schema, are skipped.
        /// </summary>
        internal void RecreateSchemas(Dictionary<int, int> allElements)
        {
            // The former schemas are built while ElementPackageSchemaGuid and LoadsMapSchemaGuid
            // still hold their current values. Only after that are those fields nulled, so the
            // next BuildSchemaForElement call starts from null GUIDs.
            Schema formerSchemaForElements = BuildSchemaForElement();
            Schema formerSchemaForLoadCase = BuildSchemaForLoadCase();
            ElementPackageSchemaGuid = null;
            LoadsMapSchemaGuid = null;
            Schema newSchemaForElements = BuildSchemaForElement();
            foreach (KeyValuePair<int, int> p in allElements)
            {
                Element element = resultsAccess.doc.GetElement(new ElementId(p.Key));
                if (element != null)
                {
                    Entity entity = element.GetEntity(formerSchemaForElements);
                    if (entity != null && entity.IsValid())
                    {
                        Entity newEntity = new Entity(newSchemaForElements);
                        MoveFields(entity, newEntity);
                        element.SetEntity(newEntity);
                    }
                }
            }
        }

        /// <summary>
        /// Persists resultsTree (element id, then load id, then ESData) for the current
        /// measurements. creationMode decides whether the package entity and per-element entities
        /// are created fresh or updated in place. A non-null resultsStatus is written in every
        /// mode. A null one writes Evaluated only when creating.
        /// </summary>
        internal void FlushToESStorage(Dictionary<int, Dictionary<int, ESData>> resultsTree, CreationMode creationMode, ResultsStatus? resultsStatus)
        {
            // Every element id in the tree is checked before anything is written. A single missing
            // element throws ArgumentException with nothing stored yet.
            foreach (KeyValuePair<int, Dictionary<int, ESData>> kvp1 in resultsTree)
            {
                Element element = resultsAccess.doc.GetElement(new ElementId(kvp1.Key));
                if (element == null)
                {
                    throw new ArgumentException("Element of Id=" + kvp1.Key.ToString(CultureInfo.InvariantCulture) + " does not longer exist in the structure." +
                        "Probably it has been removed after the analysis was performed.");
                }
            }

            RevitDocumentsManager.EnableSave(resultsAccess.doc, true); // yes, we need to enable saving here.

            Schema schema = BuildAnalysisSchema();
            Element storage = resultsAccess.doc.GetElement(dataStorageId);
            Entity packageEntity = null;
            // Both dictionaries are used only as sets of integer ids. Their values are always 0.
            Dictionary<int, int> loadsMap = new Dictionary<int, int>();
            Dictionary<int, int> elementsMap = new Dictionary<int, int>();

            // modeUnknown and modeCreate start a new package entity. modeUpdate reads the stored
            // one and throws if it is missing or invalid. It then seeds elementsMap and loadsMap
            // with the stored ids, skipping InvalidElementId and duplicates, so ids from earlier
            // flushes stay in the rewritten lists.
            switch (creationMode)
            {
                case CreationMode.modeUnknown:
                case CreationMode.modeCreate:
                    packageEntity = new Entity(schema);
                    break;
                case CreationMode.modeUpdate:
                    packageEntity = storage.GetEntity(schema);

                    if (packageEntity == null || !packageEntity.IsValid())
                    {
                        throw new ArgumentException("Package with GUID=" + guid.ToString() + " is not valid and cannot be updated.");
                    }

                    IList<ElementId> elementIdList = packageEntity.Get<IList<ElementId>>(fieldElementsId);
                    foreach (ElementId id in elementIdList)
                    {
                        if (id != ElementId.InvalidElementId)
                        {
                            if (!elementsMap.ContainsKey(id.IntegerValue))
                            {
                                elementsMap.Add(id.IntegerValue, 0);
                            }
                        }
                    }

                    IList<ElementId> loadIdList = packageEntity.Get<IList<ElementId>>(fieldLoadsId);
                    foreach (ElementId id in loadIdList)
                    {
                        if (id != ElementId.InvalidElementId)
                        {
                            if (!loadsMap.ContainsKey(id.IntegerValue))
                            {
                                loadsMap.Add(id.IntegerValue, 0);
                            }
                        }
                    }
                    break;
            }

            // A new DataStorage is created when no storage id is recorded or when the id points at
            // ProjectInfo. dataStorageId then follows the new element, so later reads and
            // RemoveFromES find it.
            if (dataStorageId == ElementId.InvalidElementId || storage is ProjectInfo)
            {
                storage = resultsAccess.CreateDataStorage(schema);
                dataStorageId = storage.Id; // get the actual element id
            }

            // Every element in this tree joins the element list, next to any ids carried over from
            // an update.
            foreach (KeyValuePair<int, Dictionary<int, ESData>> kvp1 in resultsTree)
            {
                if (!elementsMap.ContainsKey(kvp1.Key))
                {
                    elementsMap.Add(kvp1.Key, 0);
                }
            }


            // now we need to adjust the structure of the former sub ES schemas if
            // measurement schemas has changed in the update - modification of measurements

            if (creationMode == CreationMode.modeUpdate)
            {
                // Per-element entities are migrated only when the stored measurement count differs
                // from the current one. For example, 3 stored and 4 current triggers
                // RecreateSchemas. A changed list with the same count does not.
                if (packageEntity != null && packageEntity.IsValid())
                {
                    IList<Entity> listMeasurements = packageEntity.Get<IList<Entity>>(fieldMeasurements);
                    int formerListCount = listMeasurements.Count;

                    if (formerListCount != measurements.Count)
                    {
                        RecreateSchemas(elementsMap);
                    }
                }
            }

            // first we will create schema for measurement list and fill in the content

            Schema mesurementsSchema = BuildMesurementsSubSchema();
            List<Entity> measurementsList = new List<Entity>(measurements.Count);

            // now the scheme for element map, load map and load case description

            Schema elementEntryMapSchema = BuildSchemaForElement();
            Schema loadCaseSchema = BuildSchemaForLoadCase();
            // The estimate adds 4 per element, 4 per load case and 4 per measurement entry, plus 8
            // per stored double. It is divided by 1024 after the loop.
            long estimatedStorageSize = 0L; // in KB

            foreach (KeyValuePair<int, Dictionary<int, ESData>> kvp1 in resultsTree)
            {
                estimatedStorageSize += 4; // ~4KB for structure/keys
                Element element = resultsAccess.doc.GetElement(new ElementId(kvp1.Key));

                Entity elementResultEntity = null;
                // In update mode the element's existing entity and a copy of its load-case map are
                // reused, so load cases absent from this tree survive. In create mode both start
                // empty.
                if (creationMode == CreationMode.modeUpdate)
                {
                    elementResultEntity = element.GetEntity(elementEntryMapSchema);
                }

                Dictionary<ElementId, Entity> loadCaseMapDictionary = new Dictionary<ElementId, Entity>(); // we need to reset the map, as the entry will be reset
                if (elementResultEntity == null || !elementResultEntity.IsValid())
                {
                    elementResultEntity = new Entity(elementEntryMapSchema);
                }
                else
                {
                    if (creationMode == CreationMode.modeUpdate)
                    {
                        IDictionary<ElementId, Entity> loads = elementResultEntity.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
                        if (loads != null)
                        {
                            // The map is copied into a new Dictionary so entries can be removed
                            // and added before it is set back on the entity.
                            loadCaseMapDictionary = new Dictionary<ElementId, Entity>(loads);
                        }
                    }
                }

                foreach (KeyValuePair<int, ESData> kvp2 in kvp1.Value)
                {
                    estimatedStorageSize += 4; // ~4KB for structure/keys

                    int loadId = kvp2.Key;

                    Entity loadCaseEntity = null;
                    // An existing load-case entity is reused only in update mode and only when the
                    // map already holds this load id. Otherwise a new one is created below.
                    if (creationMode == CreationMode.modeUpdate)
                    {
                        if (loadCaseMapDictionary.ContainsKey(new ElementId(kvp2.Key)))
                        {
                            loadCaseEntity = loadCaseMapDictionary[new ElementId(kvp2.Key)];
                        }
                    }
                    if (loadCaseEntity == null || !loadCaseEntity.IsValid())
                    {
                        loadCaseEntity = new Entity(loadCaseSchema);
                    }


                    // for each measurement in order, we create an entry in the internal loadCaseSchema with the
                    // same name as the name of the measurement and as a value- a field of the Schema derived
                    // from the measurement - fieldNameValuesMode, fieldNameValuesArray for the point and bar respectively
                    // or more than one field for bar


                    foreach (KeyValuePair<int, List<double>> kvp3 in kvp2.Value.data)
                    {
                        // HasResults is set here and written into each measurement's description
                        // entity after the element loop.
                        measurements[kvp3.Key].HasResults = true;

                        Schema internalMesurementSchema = BuildSchemaForValues(kvp3.Key);
                        Field fValuesMode = internalMesurementSchema.GetField(fieldNameValuesMode);
                        Field fValuesArray = internalMesurementSchema.GetField(fieldNameValuesArray);
                        Entity mesurementValues = new Entity(internalMesurementSchema);

                        estimatedStorageSize += 4;

                        // the measurement is compressed when all its values are equal to 0.0 - this leads to a drastic reduction
                        // of the size of the ES containers for structures with a limited set of load cases, but with a larger
                        // degree of discretization
                        
                        //we do not perform this operation if the type of measurement is Domain

                        if (AllZeros(kvp3.Value) && !(measurements[kvp3.Key].ResultType == MeasurementResultType.Domain))
                        {
                            mesurementValues.Set(fValuesMode, 2);
                        }
                        else
                        {
                            estimatedStorageSize += kvp3.Value.Count * 8;
                            mesurementValues.Set<IList<double>>(fValuesArray, kvp3.Value, measurements[kvp3.Key].DisplayUnitType);
                            mesurementValues.Set(fValuesMode, 1);
                        }

                        // The values entity is attached to the load-case entity under a field name
                        // derived from the measurement index. That index ties it to
                        // BuildSchemaForValues(kvp3.Key).
                        string measurementDescriptionFieldName = MeasurementDescriptionFieldName(kvp3.Key);
                        loadCaseEntity.Set(measurementDescriptionFieldName, mesurementValues);
                    }

                    loadCaseEntity.Set(fieldNameDirectionX, kvp2.Value.directionX, UnitTypeId.Custom);
                    loadCaseEntity.Set(fieldNameDirectionZ, kvp2.Value.directionZ, UnitTypeId.Custom);

                    // which is greater - value of package type or file version
                    ResultsAccess.StorageVersionType packageLengthsCountVersion = 
                        resultsPackageTypes == ResultsPackageTypes.Static ? 
                        ResultsAccess.StorageVersionType.Version2016 : ResultsAccess.StorageVersionType.Version2015;

                    if (packageLengthsCountVersion == ResultsAccess.StorageVersionType.LatestVersion)
                    {
                        loadCaseEntity.Set<IList<int>>(fieldNameLinesLengths, kvp2.Value.loadsLengths);
                        loadCaseEntity.Set<IList<int>>(fieldNameReacsLengths, kvp2.Value.reacsLengths);
                    }

                    // The load-independent id is never added to loadsMap or the load-case map. Its
                    // entity goes into the element's single fieldLoadCase field instead. Any other
                    // id replaces an earlier map entry by remove-then-add, since Dictionary.Add
                    // throws on an existing key.
                    if (loadId != loadCaseIndependentId)
                    {
                        if (!loadsMap.ContainsKey(kvp2.Key))
                        {
                            loadsMap.Add(kvp2.Key, 0);
                        }
                    }
                    if (loadCaseMapDictionary.ContainsKey(new ElementId(kvp2.Key)))
                    {
                        loadCaseMapDictionary.Remove(new ElementId(kvp2.Key));
                    }
                    if (loadId != loadCaseIndependentId)
                    {
                        loadCaseMapDictionary.Add(new ElementId(kvp2.Key), loadCaseEntity);
                    }
                    else
                    {
                        // loadId equals to loadCaseIndependentId
                        elementResultEntity.Set(fieldLoadCase, loadCaseEntity);
                    }
                }

                // The element entity is written once per element, after all its load cases are in
                // the map.
                elementResultEntity.Set<IDictionary<ElementId, Entity>>(fieldLoadCasesMap, loadCaseMapDictionary);
                element.SetEntity(elementResultEntity);
            }

            // Example: one element, one load case and one measurement of 100 non-zero values gives
            // 4+4+4+800 = 812. Integer division by 1024 gives 0, and the +1 adds 1 to packageSize.
            estimatedStorageSize = estimatedStorageSize / 1024;
            packageSize += (int)estimatedStorageSize + 1;


            // Description entities are added in measurements order, so position in the stored list
            // matches the index used for field names and values schemas above.
            foreach (MeasurementDescription ms in measurements)
            {
                Entity mesurementValues = new Entity(mesurementsSchema);

                mesurementValues.Set(fieldNameMeasurementName, ms.Name);
                mesurementValues.Set(fieldNameUnitType, ms.DisplayUnitType.TypeId);
                mesurementValues.Set(fieldNameUnit, ms.UnitType.TypeId);
                mesurementValues.Set(fieldNameMeasurementGuid, new System.Guid(ms.GetSchemaGuid()));
                mesurementValues.Set(fieldNameResultType, (int)ms.ResultType);
                mesurementValues.Set(fieldNameDependencyType, (int)ms.DependencyType);
                mesurementValues.Set(fieldNameHasResults, ms.HasResults);
                measurementsList.Add(mesurementValues);
            }

            // elements and loads are rebuilt from the maps, so they hold the union of stored and
            // newly flushed ids.
            elements.Clear();
            foreach (KeyValuePair<int, int> p in elementsMap)
            {
                elements.Add(new ElementId(p.Key));
            }
            loads.Clear();
            foreach (KeyValuePair<int, int> p in loadsMap)
            {
                loads.Add(new ElementId(p.Key));
            }

            // Identity fields are written only for modeUnknown and modeCreate: GUIDs, name,
            // creation time, phase, design option, password and package type. An update keeps them
            // as stored. Evaluated is the default status only in these modes.
            switch (creationMode)
            {
                case CreationMode.modeUnknown:
                case CreationMode.modeCreate:
                    packageEntity.Set<string>(fieldGuid, ResultsPackageSchemaGuid);
                    packageEntity.Set<string>(fieldNameName, name == null ? "" : name);
                    packageEntity.Set<string>(fieldNameCreationTime, creationTime.ToString(CultureInfo.InvariantCulture));
                    packageEntity.Set<ElementId>(fieldNamePhaseId, phaseId);
                    packageEntity.Set<ElementId>(fieldNameDesignOptionId, designOptionId);
                    packageEntity.Set<System.Guid>(fieldNameMeasurementsGuid, new System.Guid(MeasurementDescriptionSchemaGuid));
                    packageEntity.Set<System.Guid>(fieldNamePackageGuid, guid);
                    packageEntity.Set<string>(fieldNamePass, (password == null) ? "" : password);
                    packageEntity.Set<int>(fieldNameResultsPackageType, (int)resultsPackageTypes);
                    if (!resultsStatus.HasValue)
                    {
                        packageEntity.Set<int>(fieldNameResultsStatus, (int)ResultsStatus.Evaluated);
                    }
                    break;
            }

            // These descriptive fields are written in every mode, with a null string stored as "".
            packageEntity.Set<System.Guid>(fieldNameModelId, modelId);
            packageEntity.Set<string>(fieldNameVendorId, vendorId == null ? "" : vendorId);
            packageEntity.Set<string>(fieldNameVendorDescription, vendorDescription == null ? "" : vendorDescription);
            packageEntity.Set<string>(fieldNameModelName, modelName == null ? "" : modelName);
            packageEntity.Set<string>(fieldNameModelInfo, modelInfo == null ? "" : modelInfo);
            packageEntity.Set<string>(fieldNameAnalysisInfo, analysisInfo == null ? "" : analysisInfo);
            packageEntity.Set<string>(fieldNameProviderName, providerName == null ? "" : providerName);
            packageEntity.Set<string>(fieldNameAnalysisName, analysisName == null ? "" : analysisName);
            packageEntity.Set<string>(fieldNameDescription, description == null ? "" : description);
            // A given status overrides any default. When the application instance exists,
            // dataStorageId is also recorded once in skipModificationOfStatus.
            if (resultsStatus != null)
            {
                packageEntity.Set<int>(fieldNameResultsStatus, (int)resultsStatus);
                if (ResultsBuilderApplication.theResultsBuilderApplication != null)
                {
                    if (!ResultsBuilderApplication.skipModificationOfStatus.ContainsKey(dataStorageId))
                    {
                        ResultsBuilderApplication.skipModificationOfStatus.Add(dataStorageId, true);
                    }
                }
            }
            packageEntity.Set<System.Guid>(fieldNameResultsGuid, new System.Guid(ElementPackageSchemaGuid));
            packageEntity.Set<System.Guid>(fieldNameLoadsGuid, new System.Guid(LoadsMapSchemaGuid));
            packageEntity.Set<IList<ElementId>>(fieldElementsId, elements);
            packageEntity.Set<IList<ElementId>>(fieldLoadsId, loads);
            packageEntity.Set<IList<Entity>>(fieldMeasurements, measurementsList);
            packageEntity.Set<int>(fieldNamePackageSize, packageSize);

            // The package entity is set on storage only after all element entities are written.
            storage.SetEntity(packageEntity);

            // The measurements list is emptied and state becomes NotLoaded, so the next lookup
            // reloads from storage. Only modeCreate raises PackagesAdded and only modeUpdate
            // raises PackagesModified. modeUnknown raises neither.
            measurements = new List<MeasurementDescription>();
            if (creationMode == CreationMode.modeCreate)
            {
                List<System.Guid> guids = new List<System.Guid>();
                guids.Add(guid);
                resultsAccess.RaisePackagesAdded(guids);
            }
            if (creationMode == CreationMode.modeUpdate)
            {
                List<System.Guid> guids = new List<System.Guid>();
                guids.Add(guid);
                resultsAccess.RaisePackagesModified(guids);
            }

            state = State.NotLoaded; // we have written down the measurements; discard the list after the update
        }

        /// <summary>
        /// Returns the index of the first measurement matching both name (by either spelling of a joined result)
        /// and result type, or -1. Loads the measurements from storage first if they are not loaded.
        /// </summary>
        internal int FindMeasurementIndex(string name, MeasurementResultType measurementResultType)
        {
            if (state == State.NotLoaded)
            {
                LoadFromESStorage();
            }
            name = MeasurementDescription.JoinedName(name, measurementResultType);

            // The first match in list order wins.
            for (int i = 0; i < measurements.Count; i++)
            {
                MeasurementDescription measurement = measurements[i];
                if (measurement.Name == name && measurement.ResultType == measurementResultType)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Wraps FindMeasurementIndex and throws ArgumentException instead of returning -1. The
        /// message quotes the name as passed, before joining.
        /// </summary>
        internal int GetMeasurementIndex(string name, MeasurementResultType measurementResultType)
        {
            int res = FindMeasurementIndex(name, measurementResultType);
            if(res < 0)
                throw new ArgumentException("Mesurement of name '" + name + "' and type '" + measurementResultType.ToString() + "' is not defined.");
            return res;
        }

        /// <summary>
        /// Matches the exact name only: no JoinedName step and no result type check. The first
        /// measurement of that name is returned whatever its type, or -1 if none matches.
        /// </summary>
        internal int FindMeasurementIndex(string name)
        {
            if (state == State.NotLoaded)
            {
                LoadFromESStorage();
            }

            for (int i = 0; i < measurements.Count; i++)
            {
                MeasurementDescription measurement = measurements[i];
                if (measurement.Name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Rewrites only the status field of the stored package entity. Nothing happens without a
        /// recorded storage id, with a missing storage element, with a schema version below
        /// Version2015_1 or with an invalid entity.
        /// </summary>
        internal void SetResultsStatus(ResultsStatus value)
        {
            if (state == State.NotLoaded)
            {
                LoadFromESStorage();
            }
            // save as long as there are elements
            if (dataStorageId != ElementId.InvalidElementId)
            {
                Element storage = resultsAccess.doc.GetElement(dataStorageId);
                if (storage != null)
                {
                    Schema schema = BuildAnalysisSchema();
                    int
                        version = ResultsAccess.ParseExtensibleStorageVersion(schema);
                    if (version >= (int)ResultsAccess.StorageVersionType.Version2015_1)
                    {
                        Entity entity = storage.GetEntity(schema);
                        if (entity.IsValid())
                        {
                            entity.Set<int>(fieldNameResultsStatus, (int)value);
                            storage.SetEntity(entity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses a default LineGraphParameters.
        /// </summary>
        public IList<LineGraph> GetLineGraphs(ICollection<ElementId> elementIds, ICollection<ElementId> loadCases, ICollection<LinearResultType> resultsTypes)
        {
            return GetLineGraphs(elementIds, loadCases, resultsTypes, new LineGraphParameters());
        }

        /// <summary>
        /// Sorts the requested types by the ResultType of the measurement found by name. Bar types
        /// go to line graph envelopes and VectorBar types to bar node envelopes. Names with no
        /// measurement, or other result types, are ignored. Envelopes are taken over the package's
        /// own elements list. Returns false, with min and max both 0, when neither query gives an
        /// envelope.
        /// </summary>
        public bool GetLineGraphsExtremes(ICollection<ElementId> loadCases, ICollection<LinearResultType> resultsTypes_, out double min, out double max)
        {
            List<LinearResultType> barResultsTypes = new List<LinearResultType>();
            List<LinearResultType> barNodeResultsTypes = new List<LinearResultType>();
            foreach (LinearResultType resultType in resultsTypes_)
            {
                int index = FindMeasurementIndex(resultType.ToString());
                if (index >= 0 && index < measurements.Count)
                {
                    if (measurements[index].ResultType == MeasurementResultType.Bar)
                    {
                        barResultsTypes.Add(resultType);
                    }
                    else if (measurements[index].ResultType == MeasurementResultType.VectorBar)
                    {
                        barNodeResultsTypes.Add(resultType);
                    }
                }
            }
            min = 0;
            max = 0;
            bool updated = false;
            IList<LineGraphEnvelope> envelopes = GetLineGraphsEnvelopes(elements, loadCases, barResultsTypes);
            int elementCount = envelopes.Count;
            if (elementCount > 0)
            {
                max = envelopes[0].GetTopMaxValue();
                min = envelopes[0].GetBottomMinValue();
                for (int i = 1; i < elementCount; i++)
                {
                    max = Math.Max(max, envelopes[i].GetTopMaxValue());
                    min = Math.Min(min, envelopes[i].GetBottomMinValue());
                }
                updated = true;
            }
            // When no line graph envelope was found the bar node range is taken as is; otherwise
            // both ranges are combined.
            IList<BarNodeResultEnvelope> envelopesBarNode = GetBarNodeResultsEnvelopes(elements, loadCases, barNodeResultsTypes);
            elementCount = envelopesBarNode.Count;
            if (elementCount > 0)
            {
                max = updated ? Math.Max(max, envelopesBarNode[0].MaxValue) : envelopesBarNode[0].MaxValue;
                min = updated ? Math.Min(min, envelopesBarNode[0].MinValue) : envelopesBarNode[0].MinValue;
                updated = true;
                for (int i = 1; i < elementCount; i++)
                {
                    max = Math.Max(max, envelopesBarNode[i].MaxValue);
                    min = Math.Min(min, envelopesBarNode[i].MinValue);
                }
            }
            return updated;
        }

        /// <summary>
        /// Takes min and max over the bar node envelopes of the package's elements. Returns false
        /// with both at 0 when there is no envelope.
        /// </summary>
        public bool GetBarNodeResultsExtremes(ICollection<ElementId> loadCases, ICollection<LinearResultType> resultsTypes, out double min, out double max)
        {
            IList<BarNodeResultEnvelope> envelopes = GetBarNodeResultsEnvelopes(elements, loadCases, resultsTypes);
            min = 0;
            max = 0;
            int elementCount = envelopes.Count;
            if (elementCount > 0)
            {
                max = envelopes[0].MaxValue;
                min = envelopes[0].MinValue;
                for (int i = 1; i < elementCount; i++)
                {
                    max = Math.Max(max, envelopes[i].MaxValue);
                    min = Math.Min(min, envelopes[i].MinValue);
                }
                return true;
            }
            return false;
        }

        public IList<BarNodeResultEnvelope> GetBarNodeResultsEnvelopes(ICollection<ElementId> loadCases, ICollection<ElementId> resultsReactionTypes, ICollection<LinearResultType> resultsTypes)
        {
            Dictionary<ElementId, EnvelopeCoefficients> cases;  
            // The load ids decomposed into factor ranges are taken from resultsReactionTypes.
            // Results are then fetched for exactly the resolved case ids.
            DecompositeListOfLoadCasesForEnvelopes(resultsReactionTypes, out cases);
            // Envelopes are grouped by element and then by exact X position along the bar.
            Dictionary<ElementId, Dictionary<double, BarNodeResultEnvelope>> envelopes = new Dictionary<ElementId, Dictionary<double, BarNodeResultEnvelope>>();
            IList<BarNodeResult> results = GetBarNodeResults(elements, cases.Keys, resultsTypes);
            foreach (BarNodeResult result in results)
            {
                EnvelopeCoefficients coefficients = cases[result.LoadId];
                if (!envelopes.ContainsKey(result.ElementId))
                {
                    // Each result is scaled by the case's smaller factor, and also by the larger
                    // one when the two differ. For example, a value of 10 with factors 0.9 and
                    // 1.35 contributes 9 and 13.5.
                    double value = result.Value * coefficients.min;
                    envelopes.Add(result.ElementId, new Dictionary<double, BarNodeResultEnvelope>());
                    BarNodeResultEnvelope e = new BarNodeResultEnvelope(result.ElementId, result.LoadId, result.X, value, value, result.ResultType);
                    if (coefficients.max != coefficients.min)
                    {
                        double value_ = result.Value * coefficients.max;
                        e.AddComponenet(value_);
                    }
                    envelopes[result.ElementId].Add(result.X, e);
                }
                else
                {
                    double value = result.Value * coefficients.min;
                    double key = result.X;
                    BarNodeResultEnvelope e;
                    // A later result at an already seen position extends that envelope. A new
                    // position gets its own envelope in the element's map.
                    bool alreadyContainsKey = envelopes[result.ElementId].ContainsKey(key);
                    if (alreadyContainsKey) // increase existing element
                        e = envelopes[result.ElementId][key];
                    else // create a new one
                        e = new BarNodeResultEnvelope(result.ElementId, result.LoadId, result.X, value, value, result.ResultType);
                    e.AddComponenet(value);
                    if (coefficients.max != coefficients.min)
                    {
                        double value_ = result.Value * coefficients.max;
                        e.AddComponenet(value_);
                    }
                    if (!alreadyContainsKey)
                        envelopes[result.ElementId].Add(key, e);
                }
            }
            List<BarNodeResultEnvelope> returnValue = new List<BarNodeResultEnvelope>();
            foreach (Dictionary<double, BarNodeResultEnvelope> m in envelopes.Values)
            {
                returnValue.AddRange(m.Values);
            }
            return returnValue;
        }

        /// <summary>
        /// Resolves a name to a LoadCase id first, then to a LoadCombination id, taking the first
        /// exact match. Hits are cached in mapCaseName2ElementId. A miss returns InvalidElementId
        /// and is not cached, so it is searched again next time.
        /// </summary>
        ElementId FindCaseByName(string name, Dictionary<string, ElementId> mapCaseName2ElementId)
        {
            if (mapCaseName2ElementId.ContainsKey(name))
            {
                return mapCaseName2ElementId[name];
            }

            FilteredElementCollector collectorCases = new FilteredElementCollector(resultsAccess.doc);
            collectorCases = collectorCases.OfClass(typeof(LoadCase));
            foreach (Element e in collectorCases)
            {
                if ((e as LoadCase).Name == name)
                {
                    mapCaseName2ElementId[name] = e.Id;
                    return e.Id;
                }
            }
            FilteredElementCollector collectorCombinations = new FilteredElementCollector(resultsAccess.doc);
            collectorCombinations = collectorCombinations.OfClass(typeof(LoadCombination));
            foreach (Element e in collectorCombinations)
            {
                if ((e as LoadCombination).Name == name)
                {
                    mapCaseName2ElementId[name] = e.Id;
                    return e.Id;
                }
            }
            return ElementId.InvalidElementId;
        }

        /// <summary>
        /// Builds a factor range per load id. An Envelope combination adds each component, resolved
        /// by name, with its own factor. A plain combination or a load case adds itself with factor
        /// 1.0. Ranges merge when an id repeats. Null ids and other element kinds are skipped.
        /// </summary>
        internal void DecompositeListOfLoadCasesForEnvelopes(ICollection<ElementId> loadCases, out Dictionary<ElementId, EnvelopeCoefficients> components)
        {
            Dictionary<string, ElementId> mapCaseName2ElementId = new Dictionary<string, ElementId>();
            components = new Dictionary<ElementId, EnvelopeCoefficients>();
            foreach (ElementId loadId in loadCases)
            {
                if (loadId != null)
                {
                    Element loadCase = resultsAccess.doc.GetElement(loadId);
                    if (loadCase is LoadCombination) // combination
                    {
                        LoadCombination loadCombination = loadCase as LoadCombination;
                        if (loadCombination.Type == LoadCombinationType.Envelope)
                        {
                            IList<LoadComponent> combinationComponents = loadCombination.GetComponents();
                            int combinationCount = combinationComponents.Count;
                            for (int j = 0; j < combinationCount; j++)
                            {
                                LoadComponent component = combinationComponents[j];
                                double factor = component.Factor;
                                // Components are matched by name through FindCaseByName. If a
                                // LoadCase and a LoadCombination share a name, the LoadCase id is
                                // used.
                                string caseName = loadCombination.Document.GetElement(component.LoadCaseOrCombinationId).Name;
                                ElementId refId = FindCaseByName(caseName, mapCaseName2ElementId);
                                if (refId != null && refId != ElementId.InvalidElementId)
                                {
                                    if (components.ContainsKey(refId))
                                    {
                                        EnvelopeCoefficients p = components[refId];
                                        if (p.min > factor)
                                            p.min = factor;
                                        if (p.max < factor)
                                            p.max = factor;
                                        // Example: components A×1.35 and A×1.0 give a range of 1.0
                                        // to 1.35 for A. Listing A directly as well keeps it at
                                        // 1.0 to 1.35, since 1.0 is already inside. The widened
                                        // range is stored back under the same key.
                                        components[refId] = p;
                                    }
                                    else
                                    {
                                        components.Add(refId, new EnvelopeCoefficients(factor, factor));
                                    }
                                }
                            }
                        }
                        else if (loadCombination.Type == LoadCombinationType.Combination)
                        {
                            //component of id = loadCombination is to be added
                            if (components.ContainsKey(loadId))
                            {
                                EnvelopeCoefficients p = components[loadId];
                                if (p.min > 1.0)
                                    p.min = 1.0;
                                if (p.max < 1.0)
                                    p.max = 1.0;
                                components[loadId] = p;
                            }
                            else
                            {
                                components.Add(loadId, new EnvelopeCoefficients(1.0, 1.0));
                            }
                        }
                    }
                    else if (loadCase is LoadCase)
                    {
                        //simple load case - component of id = loadId is to be added
                        if (components.ContainsKey(loadId))
                        {
                            EnvelopeCoefficients p = components[loadId];
                            if (p.min > 1.0)
                                p.min = 1.0;
                            if (p.max < 1.0)
                                p.max = 1.0;
                            components[loadId] = p;
                        }
                        else
                        {
                            components.Add(loadId, new EnvelopeCoefficients(1.0, 1.0));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only types that have a Bar measurement of that name and passes their stored names,
        /// with default LineGraphParameters, to the name-based overload. Types without a Bar
        /// measurement are dropped.
        /// </summary>
        public IList<LineGraphEnvelope> GetLineGraphsEnvelopes(ICollection<ElementId> elementIds, ICollection<ElementId> loadCases, ICollection<LinearResultType> resultsTypes)
        {
            List<string> measurements_ = new List<string>(resultsTypes.Count);
            foreach (LinearResultType resultType in resultsTypes)
            {
                int index = FindMeasurementIndex(resultType.ToString(), MeasurementResultType.Bar);
                if (index != -1)
                {
                    measurements_.Add(measurements[index].Name);
                }
            }
            return GetLineGraphsEnvelopes(elementIds, loadCases, measurements_, new LineGraphParameters());
        }
    }
    #endregion

}
