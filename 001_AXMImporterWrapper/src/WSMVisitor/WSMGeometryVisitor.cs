/*
 * Imports geometry from a history into the Revit document held by RevitHelper, along two paths.
 * VisitingGeometries converts the history to an ATFXML file through VisitingGeometriesImpl,
 * imports that file as DirectShapes inside one transaction, and then removes the temp files.
 * VisitingGeometriesForEA gathers the bodies and group instances that carry level info. For each
 * gathered object it imports the AXM file into a new family document, loads that family into the
 * target document and places mass instances with mass level data. The mass path looks up levels in
 * RevitHelper.LevelGenerator.DictCreatedLevels, so each level id that an object reports must
 * already have an entry there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ATFWrapper;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;


using WSMDotNetWrapper;

namespace AXMImporterWrapper.WSMVisitor
{
    public class WSMGeometryVisitor : WSMVisitorBase
    {
        public WSMGeometryVisitor(RevitHelper revitHelper)
            : base(revitHelper) { }

        /// <summary>
        /// Creates one instance of the symbol, attaches mass level data for every id in
        /// listLevelIds by looking it up in DictCreatedLevels, and then moves the instance by
        /// revitTransform. The instance is created in doc but is fetched and given levels through
        /// RevitHelper.Doc; the only caller passes that same document. A level id missing from the
        /// dictionary throws, and the caller's catch logs the error and rolls back.
        /// </summary>
        private void CreateMassFamilyInstance(Document doc, FamilySymbol familySymbol, Transform revitTransform, ArrayList listLevelIds)
        {
            var newId = RevitAPIUtils.CreateNewFamilyInstance(doc,familySymbol);
            var massInstance = RevitHelper.Doc.GetElement(newId) as FamilyInstance;
            foreach (ulong levelId in listLevelIds)
            {
                ElementId massLevelId = MassInstanceUtils.AddMassLevelDataToMassInstance(RevitHelper.Doc, newId, RevitHelper.LevelGenerator.DictCreatedLevels[levelId]);
            }
            RevitAPIUtils.MoveFamilyInstance(massInstance, revitTransform);
        }
        /// <summary>
        /// Appends every body for which CollectObjectLevelInfo returns true; importObjectIds is not
        /// cleared first. The level ids read here are discarded and read again when the body is
        /// placed.
        /// </summary>
        private void CollectValidEABodyObjects(ulong historyId, ref ArrayList importObjectIds)
        {
            ArrayList nonInstanceObjs = new ArrayList();
            WSMAPI.APIGetAllObjectsByTypeReadOnly(historyId, APIWSMConstants.APIObjectType.kAPIBody, out nonInstanceObjs);
            foreach (ulong bodyId in nonInstanceObjs)
            {
                ArrayList eaObjectsLevelIds = new ArrayList();
                if (WSMUtils.CollectObjectLevelInfo(historyId, bodyId, out eaObjectsLevelIds))
                {
                    importObjectIds.Add(bodyId);
                }
            }
        }

        

        /// <summary>
        /// Gathers the group instances that have level info and groups them by the history they
        /// reference. Only the first instance seen for each referenced history goes into
        /// importObjectIds, so one family is built per group definition. Every qualifying instance,
        /// that first one included, is listed under its history. Example: instances 5 and 9 both
        /// referencing history 3 add 5 to importObjectIds and give dictHistoryInstances[3] = {5,
        /// 9}.
        /// </summary>
        private void CollectValidEAInstanceObjects(ulong historyId, ref ArrayList importObjectIds, ref Dictionary<ulong, ArrayList> dictHistoryInstances)
        {
            ArrayList instanceObjs = new ArrayList();
            WSMAPI.APIGetAllObjectsByTypeReadOnly(historyId, APIWSMConstants.APIObjectType.kAPIInstance, out instanceObjs);
            foreach (ulong instanceId in instanceObjs)
            {
                ArrayList eaObjectsLevelIds = new ArrayList();
                if (WSMUtils.CollectObjectLevelInfo(historyId, instanceId, out eaObjectsLevelIds))
                {
                    ulong groupHistoryId = APIWSMConstants.APIINVALID_ID;
                    WSMAPI.APIGetGroupReferencedHistoryReadOnly(historyId, instanceId, out groupHistoryId);
                    if (!dictHistoryInstances.ContainsKey(groupHistoryId))
                    {
                        dictHistoryInstances[groupHistoryId] = new ArrayList();
                        importObjectIds.Add(instanceId);
                    }
                    dictHistoryInstances[groupHistoryId].Add(instanceId);
                }
            }
        }

        /// <summary>
        /// Makes sure the folder of atfxmlFilePath exists, creating it if needed, and then asks
        /// AXMConverter to write the ATFXML file from the history. Returns false after logging if
        /// the folder cannot be created or the conversion reports failure.
        /// </summary>
        public bool VisitingGeometriesImpl(ulong originalHistory, List<KeyValuePair<ulong, ulong>> excludeIds, string axmFilePath, string atfxmlFilePath)
        {
            string targetFolder = Path.GetDirectoryName(atfxmlFilePath);
            if (!Directory.Exists(targetFolder))
            {
                try
                {
                    Directory.CreateDirectory(targetFolder);
                }
                catch (Exception)
                {
                    ErrorUtils.log("Cannot create output folder for ATFXML: " + targetFolder);
                    return false;
                }
            }

            if (!AXMConverter.ConvertAXM2XML(originalHistory, ref excludeIds, axmFilePath, atfxmlFilePath))
            {
                ErrorUtils.log("Convert AXM to ATFXML failed");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Bodies are placed once at the identity transform. For an instance, the family built from
        /// it is placed once for every instance listed under its referenced history, each at its
        /// own transform.
        /// </summary>
        public bool VisitingGeometriesForEA(ulong originalHistory, List<KeyValuePair<ulong, ulong>> excludeIds, string axmFilePath, string atfxmlFilePath)
        {
            Document targetDoc = RevitHelper.Doc;
            bool importSucceeded = true;
            ArrayList importObjectIds = new ArrayList();
            CollectValidEABodyObjects(originalHistory, ref importObjectIds);
            Dictionary<ulong, ArrayList> dictHistoryInstances = new Dictionary<ulong, ArrayList>();
            CollectValidEAInstanceObjects(originalHistory, ref importObjectIds, ref dictHistoryInstances);
            foreach (ulong objectId in importObjectIds)
            {
                // Each object gets a fresh family document from RevitHelper.FamilyTemplatePath, so
                // each one becomes its own family.
                Document familyDoc = RevitAPIUtils.CreateFamilyDocument(this.RevitHelper.App, targetDoc, this.RevitHelper.FamilyTemplatePath);

                using (Transaction importFileTrans = new Transaction(familyDoc, "Import From FormIt"))
                {
                    try
                    {
                        importFileTrans.Start();
                        // Levels are left out of the family import and mass floors are turned on;
                        // levels in the target document come from DictCreatedLevels instead.
                        AXMImportOptions axmImportOptions = new AXMImportOptions();
                        axmImportOptions.ImportLevels = false;
                        axmImportOptions.CreateMassfloors = true;              
                        familyDoc.Import(axmFilePath, axmImportOptions, familyDoc.ActiveView);
                        importFileTrans.Commit();
                    }
                    catch(Exception ex)
                    {
                        ErrorUtils.logException(ex);
                        // A failed import is logged, and this object is skipped without loading
                        // its family into the target document.
                        importFileTrans.RollBack();
                        importSucceeded = false;
                        continue;
                    }
                }

                var loadedFamily = familyDoc.LoadFamily(targetDoc);

                var familySymbolIds = loadedFamily.GetFamilySymbolIds();
                // Only the first symbol of the loaded family is placed.
                var familySymbol = targetDoc.GetElement(familySymbolIds.ElementAt(0)) as FamilySymbol;
                using (Transaction recreateInstancesTrans = new Transaction(targetDoc, "Create mass family instances"))
                {
                    try
                    {
                        recreateInstancesTrans.Start();
                        // The symbol is activated inside the transaction, before any instance of
                        // it is placed.
                        familySymbol.Activate();
                        APIWSMConstants.APIObjectType objType;
                        WSMAPI.APIGetObjectTypeReadOnly(originalHistory, objectId, out objType);
                        if (APIWSMConstants.APIObjectType.kAPIInstance == objType)
                        {
                            ulong groupHistoryId = APIWSMConstants.APIINVALID_ID;
                            WSMAPI.APIGetGroupReferencedHistoryReadOnly(originalHistory, objectId, out groupHistoryId);
                            // This is the list that CollectValidEAInstanceObjects built for the
                            // same referenced history, so the family built from the first instance
                            // is reused for all of its siblings.
                            ArrayList listInstanceIds = dictHistoryInstances[groupHistoryId];
                            foreach (ulong instanceId in listInstanceIds)
                            {
                                ArrayList listLevelIds;
                                // Level info is read from each instanceId, so every placed copy
                                // gets its own levels.
                                if (WSMUtils.CollectObjectLevelInfo(originalHistory, instanceId, out listLevelIds))
                                {
                                    APITransf3d objTransform;
                                    WSMAPI.APIGetInstanceTransf3dReadOnly(originalHistory, instanceId, out objTransform);
                                    // Each instance's WSM transform is converted to a Revit
                                    // Transform, so the shared family lands at that copy's
                                    // position.
                                    Transform revitTransform = WSMUtils.ConvertWSMTransformToRevitTransform(objTransform);
                                    CreateMassFamilyInstance(targetDoc, familySymbol, revitTransform, listLevelIds);
                                }
                            }
                        }
                        else
                        {
                            // The return value is not checked here, because a body reaches this
                            // point only after CollectObjectLevelInfo returned true for it during
                            // collection.
                            ArrayList listLevelIds;
                            WSMUtils.CollectObjectLevelInfo(originalHistory, objectId, out listLevelIds);
                            // The identity transform leaves the body where the family import put
                            // it.
                            CreateMassFamilyInstance(targetDoc, familySymbol, Transform.Identity, listLevelIds);
                        }
                        recreateInstancesTrans.Commit();
                    }
                    catch (Exception ex)
                    {
                        ErrorUtils.logException(ex);
                        // Rolling back removes every instance placed for this object. The family
                        // loaded earlier stays in the target document, and importSucceeded is
                        // unchanged.
                        recreateInstancesTrans.RollBack();
                    }
                }
            }
            // Returns false when any family import failed; other failures inside the loop are only logged.
            return importSucceeded;
        }

        /// <summary>
        /// Returns true only when the ATFXML import produced at least one element and the
        /// transaction committed. A conversion failure or a missing output file returns false
        /// before any transaction is opened.
        /// </summary>
        public bool VisitingGeometries(ulong originalHistory, List<KeyValuePair<ulong, ulong>> excludeIds, string axmFilePath, string atfxmlFilePath)
        {
            //Convert AXM to ATFXML
            if (!VisitingGeometriesImpl(originalHistory, excludeIds, axmFilePath, atfxmlFilePath))
            {
                return false;
            }

            if (!File.Exists(atfxmlFilePath))
            {
                ErrorUtils.log("Can not find the ATFXML file");
                return false;
            }

            Document targetDoc = RevitHelper.Doc;
            bool sucessfullyImported = false;
            using (Transaction trans = new Transaction(targetDoc, "Import From FormIt"))
            {
                // Slightly more sophisticated error avoidance can be done with the following, if we later want to avoid some failures
                FailureHandlingOptions failOpt = trans.GetFailureHandlingOptions();
                // error-resolution windows in the event of warnings can be disable with this switch
                failOpt.SetForcedModalHandling(false);
                try
                {
                    trans.Start();
                    ATFXMLImportOptions atfxmlOptions = new ATFXMLImportOptions();
                    // Creates one DirectShape per layer. Mesh input prefers solid output, solid
                    // input prefers mesh output, and mesh edges are shown when untransformed.
                    atfxmlOptions.CreationMode = DirectShapeCreationMode.kMultipleDirectShapesByLayer;
                    atfxmlOptions.GeometryConversionOptions.MeshConversionPriorities = new GeometryTypeConversionPriorities(GeometryConversionTarget.kPrefersSolid);
                    atfxmlOptions.GeometryConversionOptions.SolidConversionPriorities = new GeometryTypeConversionPriorities(GeometryConversionTarget.kPrefersMesh);
                    atfxmlOptions.GeometryConversionOptions.MeshEdgeVisibilityOption = MeshEdgeVisibilityOption.kVisibleWhenUntransformed;
                    var ids = targetDoc.Import(atfxmlFilePath, atfxmlOptions);
                    // An import that yields no elements is rolled back and reported to the user in
                    // an error dialog instead of being committed empty.
                    if (ids.Count > 0)
                    {
                        trans.Commit(failOpt);
                        sucessfullyImported = true;
                    }
                    else
                    {
                        // Failure messages are cleared once the rollback is done.
                        failOpt.SetClearAfterRollback(true);
                        trans.RollBack(failOpt);
                        ErrorUtils.showErrorDialog(AXMImporterResources.FailNoGeometry,
                                                   AXMImporterResources.FailNoGeometryContent); 
                    }
                }
                catch
                {
                    // Any exception rolls the import back and leaves sucessfullyImported false, so
                    // the caller learns of it only through the return value.
                    failOpt.SetClearAfterRollback(true);
                    trans.RollBack(failOpt);
                }
                finally
                {
                    // Remove temp folder and files created
                    RevitAPIUtils.cleanTempFolder(atfxmlFilePath);
                }
                
            }
            return sucessfullyImported;
        }
    }
}
