/*
 * Turns a Revit structural connection handler and the Advance Steel objects behind its members
 * into a user-defined connection template, and turns a saved template back into a connection
 * instance. Revit references and GUIDs are resolved to Advance Steel ids, FilterDrivers sorts the
 * drivers into beams and the beam end nearest the handler origin, and CreateUserDefinedTemplate
 * clones them into a new database. The template is then saved as a DWG in the temp folder, keyed
 * by a GUID, and its bytes and hash are kept so the file can be checked and rebuilt later. Several
 * steps briefly switch the current Advance Steel database, so each of them restores the saved one
 * before returning.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Steel;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.SteelConnectionsDB.Utils;
using Autodesk.AdvanceSteel.Runtime;
using Document = Autodesk.Revit.DB.Document;
using DocumentManagement = Autodesk.AdvanceSteel.DocumentManagement;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Stateless helpers. Every member is static and works only on the documents, databases and
    /// temp files it is given or can find.
    /// </summary>
    class CustomConnectionUtils
    {
        /// <summary>
        /// Builds a template named after the handler type's family from the handler's input
        /// members, the created objects and the removed objects. Success needs binary data in
        /// templInfo, and, when createInstance is set, a new instance whose unique id has been
        /// attached to the handler.
        /// </summary>
        public static bool CreateASUserConnTemplateFromRvtSCH(Document doc, StructuralConnectionHandler rvtSCH,
                                                           List<Reference> createdObjects, List<Reference> removedObjects,
                                                           SteelAttDocument att, bool createInstance,
                                                           out CustomTemplateInfo templInfo,
                                                           out IList<int> rejectedDrivenMembersPos)
        {
            bool bSuccess = false;
            templInfo = null;
            
            // Allocated before the null checks so callers always get a list back, even on an early
            // false return.
            rejectedDrivenMembersPos = new List<int>();
            if (null == doc || null == rvtSCH || null == att)
                return false;

            ElementId elemId = rvtSCH.GetTypeId();
            StructuralConnectionHandlerType rvtSCHType = doc.GetElement(elemId) as StructuralConnectionHandlerType;
            if (null == rvtSCHType)
                return false;
            string custConnTemplName = rvtSCHType.FamilyName;

            IList<Reference> membersInfo = SteelConnectionUtil.GetInputMemberInfos(rvtSCH);
            // Drivers are the handler's input members. Any reference whose Advance Steel handle
            // can't be found is dropped, so these lists can be shorter than their sources.
            List<ObjectId> driversIds = GetASObjectIdsFromMemberInfos(membersInfo, att)?.ToList();
            List<ObjectId> createdIds = GetASObjectIdsFromMemberInfos(createdObjects, att)?.ToList();
            List<ObjectId> removedIds = GetASObjectIdsFromMemberInfos(removedObjects, att)?.ToList();

            CustomConnectionInput connInput;
            // Sets filtSuccess to false if any driver is not a beam. Beam ends are chosen relative
            // to the handler origin after it is converted to an Advance Steel point.
            bool filtSuccess = FilterDrivers(driversIds, GeometryConversion.ToPoint(rvtSCH.GetOrigin()), out connInput);
            // The created objects become the template's driven objects, and the removed objects
            // are later deleted from the cloned copy.
            connInput._drivens = createdIds;
            connInput._removedObjs = removedIds;


            OpenDatabase templOpenDb = null;
            // A template needs at least one beam and one driven object. This check does not reject
            // more than three beams; AnalyzeCustomConnectionInputObjects handles that case.
            if (filtSuccess && connInput._drivens.Count > 0 && connInput._beams.Count > 0)
            {
                List<ObjectId> createdObjsRejected; // created objects (drivens) rejected by the custom connection create API
                // This call rewrites connInput._beams and connInput._drivens in place to ids in
                // the new template database, so the IndexOf below compares template ids with
                // template ids.
                templOpenDb = CreateUserDefinedTemplate(custConnTemplName, connInput, att, out createdObjsRejected);
                if (null != templOpenDb)
                {
                    GetTemplateConnectionBinaryData(templOpenDb, att, rvtSCHType, out templInfo);
                    if (null != templInfo && null != templInfo._binaryData)
                        bSuccess = true;

                    // Each rejected object is turned into its position in the resolved driven
                    // list. For example, if the second of three drivens was rejected, 1 is added.
                    foreach (var objId in createdObjsRejected)
                    {
                        int idx = connInput._drivens.IndexOf(objId);
                        if (idx > -1)
                            rejectedDrivenMembersPos.Add(idx);
                    }
                }
            }

            if (bSuccess)
            {
                if (createInstance && null != templOpenDb)
                {
                    UserDefinedConnectionInstance inst = null;
                    // The instance is built from the original model driver ids, not the rewritten
                    // template ids. The beam ends follow the same driver order that FilterDrivers
                    // saw.
                    inst = UserDefinedConnectionInstance.CreateFrom(templOpenDb, custConnTemplName, driversIds, connInput._beamEnds);

                    if (null != inst)
                        bSuccess = SteelElementProperties.AddToElement(rvtSCH, inst.GetUniqueId(), false);
                    else
                        bSuccess = false;
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Places an instance of an existing template file on the drivers listed in
        /// jointInputInformation. Only each tuple's GUID is used; its point is ignored. Any failure
        /// leaves a ConnectionFailedWarning on the handler.
        /// </summary>
        public static bool CreateASUserConnTemplateInstanceFromRvtSCH(Document doc, ElementId rvtSCHId, SteelAttDocument att,
                                                                      Guid asUid,
                                                                      List<System.Tuple<Guid, Autodesk.AdvanceSteel.Geometry.Point3d>> jointInputInformation, // drivers here
                                                                      Autodesk.AdvanceSteel.Geometry.Point3d rvtSCHOrigin,
                                                                      string templateName, string templateDWGFullFilePath)
        {
            bool bSuccess = false;
            if (null == att)
                return bSuccess;

            try
            {
                // Old warnings for this handler are cleared and flushed first, so only the outcome
                // of this attempt is reported.
                RvtExtWarnings.ClearWarnings(doc, rvtSCHId);
                RvtExtWarnings.FlushWarnings(doc, rvtSCHId);

                List<Guid> jointInputObjectsIds0 = new List<Guid>();
                foreach (var drv in jointInputInformation)
                {
                    jointInputObjectsIds0.Add(drv.Item1);
                }
                // GUIDs with no Advance Steel handle are skipped. If none resolve, the method
                // warns and stops before opening the template file.
                List<ObjectId> driversIds = GetASObjectIdsFromRevitIds(jointInputObjectsIds0, att)?.ToList();
                if (driversIds.Count < 1)
                {
                    RvtExtWarnings.PostWarning(doc, rvtSCHId, RvtExtWarnings.ConnectionFailedWarning);
                    return bSuccess;
                }

                DocumentManagement.Document templDoc = null;
                // Returns null when the DWG file is missing or cannot be opened, which reaches the
                // assert branch below.
                OpenDatabase templOpenDb = CreateUserConnectionTemplateDbFromFile(templateDWGFullFilePath, out templDoc);
                if (null != templOpenDb)
                {
                    CustomConnectionInput connInput;
                    // Non-beam drivers make this false, and then no instance is created.
                    bool filtSuccess = FilterDrivers(driversIds, rvtSCHOrigin, out connInput);
                    if (filtSuccess)
                    {
                        UserDefinedConnectionInstance inst = null;
                        inst = UserDefinedConnectionInstance.CreateFrom(templOpenDb, templateName, driversIds, connInput._beamEnds);

                        if (null != inst)
                        {
                            // An empty GUID keeps whatever id CreateFrom assigned. Any other value
                            // makes the instance take the given id.
                            if (asUid != Guid.Empty)
                                inst.SetUniqueId(asUid);

                            bSuccess = true;
                        }
                    }

                    // The template database is closed, destroyed and released after every attempt,
                    // whether or not an instance was made. It is only needed while CreateFrom
                    // reads it.
                    templOpenDb.CADDatabase.CloseInput(true);
                    DocumentManager.DestroyDatabase(templOpenDb.CADDatabase);
                    templOpenDb.CADDatabase.ReleaseDatabase();
                    templOpenDb = null;
                }
                else
                {
                    SCAssert.Assert(false, "Can't create user defined connection template instance!", null, "Steel Connections");
                }
            }
            catch (System.Exception ex)
            {
                SCAssert.Assert(false, ex, "Steel Connections");
                bSuccess = false;
            }

            if (!bSuccess)
                RvtExtWarnings.PostWarning(doc, rvtSCHId, RvtExtWarnings.ConnectionFailedWarning);

            return bSuccess;
        }

        /// <summary>
        /// Returns the family name of the handler's type, which is also the template name. It
        /// returns an empty string when the element is not a handler or its type is not a handler
        /// type.
        /// </summary>
        public static string GetSCHTypeFamilyName(Document doc, ElementId rvtSCHId)
        {
            string custConnTemplName = "";
            StructuralConnectionHandler rvtSCH = doc.GetElement(rvtSCHId) as StructuralConnectionHandler;
            if (null != rvtSCH)
            {
                ElementId elemId = rvtSCH.GetTypeId();
                StructuralConnectionHandlerType rvtSCHType = doc.GetElement(elemId) as StructuralConnectionHandlerType;
                if (null != rvtSCHType)
                {
                    custConnTemplName = rvtSCHType.FamilyName;
                }
            }

            return custConnTemplName;
        }

        /// <summary>
        /// Check if everything  is ok for the fabrication data for the joint components (members in the selected set)
        /// </summary>
        public static bool CheckFabricationData(Document doc, IList<Reference> members)
        {
            // Returns false if a member lacking steel properties is itself a connection handler.
            // It also returns false if fabrication data had to be added to any members. So true
            // means every valid member already had steel properties, or there were none to check.
            bool bRes = true;
            List<Element> partsWithoutFab = new List<Element>();
            foreach (Reference mem in members)
            {
                // Null references and invalid element ids are skipped, not treated as failures.
                if (null != mem && mem.ElementId != ElementId.InvalidElementId)
                {
                    if (SteelElementProperties.GetSteelElementProperties(doc.GetElement(mem.ElementId)) == null)
                    {
                        Element mEl = doc.GetElement(mem.ElementId);
                        if (mEl is StructuralConnectionHandler)
                        {
                            bRes = false;
                            // The loop stops at the first handler, so members after it are neither
                            // collected nor given fabrication data.
                            break;
                        }
                        partsWithoutFab.Add(mEl);
                    }
                }
            }

            if (bRes && partsWithoutFab.Count() > 0)
            {
                // Data is only added when no handler was met. The returned ids decide the result.
                IList<ElementId> addedIds = FabricationDataHelper.AddFabricationData(doc, partsWithoutFab, false, false);
                if (null != addedIds && addedIds.Count > 0)
                {
                    bRes = false;
                }
            }

            return bRes;
        }

        /// <summary>
        /// Clones the beams, driven objects and removed objects into a new database and creates the
        /// template there. It returns that database, or null on failure. The ids in ci are
        /// rewritten to template ids during the clone.
        /// </summary>
        private static OpenDatabase CreateUserDefinedTemplate(string name, CustomConnectionInput ci, SteelAttDocument eat,
                                                             out List<ObjectId> createdObjsRejected)
        {
            List<ObjectId> all = new List<ObjectId>();

            // Objects the create API leaves out of the template's drivens. They stay in the
            // template database.
            createdObjsRejected = new List<ObjectId>(); // the created objects (drivens) that will not end up (for some reason) in the template 

            int situation = -1;
            List<ObjectId> input = null;
            // The situation code is 0, 2 or 3 for one, two or three beams. It is -1 for any other
            // count, and then input is empty.
            AnalyzeCustomConnectionInputObjects(ci, out input, out situation);
            all.AddRange(input);
            
            // The drivens and removed objects are cloned only for a handled beam count. The
            // removed objects are cloned so they can be deleted from the copy afterwards.
            if (situation > -1)
            {
                all.AddRange(ci._drivens);
                all.AddRange(ci._removedObjs);
            }

            OpenDatabase templOpenDb = null;
            // The current document and database are saved because cloning makes the new template
            // database current. The finally block switches back.
            using (DocumentManagement.Document savedCurrDoc = DocumentManager.GetCurrentDocument())
            {
                OpenDatabase savedCurrDb = savedCurrDoc.CurrentDatabase;
                DocumentManagement.Document templDoc = null;

                try
                {
                    bool bSuccess = false;

                    UserDefinedConnection udc = null;

                    // create an empty db, which will become a new template
                    // clone filer objects by id into the new empty db (the new template)

                    templOpenDb = CloneCustomConnectionObjectsToNewDb(all, ci, out templDoc);

                    using (DocumentAccess documentAccess = new DocumentAccess(templDoc, false)) // open for write/erase
                    {
                        // Situation -1 has no case, so udc stays null and the database is
                        // discarded below.
                        switch (situation)
                        {
                            // One beam also passes its connection end from FilterDrivers. The two-
                            // and three-beam overloads take no ends.
                            case 0: // joint input is 1 beam and several objects
                                {
                                    Beam bm1 = null;
                                    FilerObject obj = DatabaseManager.Open(ci._beams[0]);
                                    if (null != obj && obj is Beam)
                                        bm1 = obj as Beam;
                                    if (null != bm1)
                                    {
                                        udc = UserDefinedConnection.CreateTemplate(templOpenDb, name, bm1, ci._beamEnds[0], ci._drivens);
                                    }
                                    else
                                    {
                                        SCAssert.Assert(false, "Invalid input beam", null, "Steel Connections");
                                    }

                                    break;
                                }
                            case 2: // joint input is 2 beams and several objects
                                {
                                    Beam bm1 = null;
                                    FilerObject obj1 = DatabaseManager.Open(ci._beams[0]);
                                    if (null != obj1 && obj1 is Beam)
                                        bm1 = obj1 as Beam;

                                    Beam bm2 = null;
                                    FilerObject obj2 = DatabaseManager.Open(ci._beams[1]);
                                    if (null != obj2 && obj2 is Beam)
                                        bm2 = obj2 as Beam;

                                    if (null != bm1 && null != bm2)
                                        udc = UserDefinedConnection.CreateTemplate(templOpenDb, name, bm1, bm2, ci._drivens);
                                    else
                                    {
                                        SCAssert.Assert(false, "Invalid input beam(s)", null, "Steel Connections");
                                    }

                                    break;
                                }
                            case 3: // joint input is 3 beams and several objects
                                {
                                    Beam bm1 = null;
                                    FilerObject obj1 = DatabaseManager.Open(ci._beams[0]);
                                    if (null != obj1 && obj1 is Beam)
                                        bm1 = obj1 as Beam;

                                    Beam bm2 = null;
                                    FilerObject obj2 = DatabaseManager.Open(ci._beams[1]);
                                    if (null != obj2 && obj2 is Beam)
                                        bm2 = obj2 as Beam;

                                    Beam bm3 = null;
                                    FilerObject obj3 = DatabaseManager.Open(ci._beams[2]);
                                    if (null != obj3 && obj3 is Beam)
                                        bm3 = obj3 as Beam;

                                    if (null != bm1 && null != bm2 && null != bm3)
                                        udc = UserDefinedConnection.CreateTemplate(templOpenDb, name, bm1, bm2, bm3, ci._drivens);
                                    else
                                    {
                                        SCAssert.Assert(false, "Invalid input beam(s)", null, "Steel Connections");
                                    }

                                    break;
                                }
                        }

                        if (null != udc)
                        {
                            bSuccess = true;
                            // Rejection is looked for only when the driven counts differ. Any ci
                            // driven missing from udc.Drivens is then reported.
                            if (udc.Drivens.Count() != ci._drivens.Count()) // different created objects, they may have been rejected by the create API
                            {
                                var rejectedObjs = ci._drivens.Where(x => !udc.Drivens.Contains(x));
                                createdObjsRejected = rejectedObjs.ToList();

                                // rejected objects are not deleted from the template, the user deletes them manually
                            }
                        }

                        // Commits even when no template was created. The database is disposed of
                        // in the next step in that case.
                        documentAccess.Commit();
                    }

                    // On failure the template database is closed, destroyed and released, so only
                    // a usable database is ever returned.
                    if (!bSuccess)
                    {
                        templOpenDb.CADDatabase.CloseInput(true);
                        DocumentManager.DestroyDatabase(templOpenDb.CADDatabase);
                        templOpenDb.CADDatabase.ReleaseDatabase();
                        templOpenDb = null;
                    }
                }
                catch (System.Exception ex)
                {
                    SCAssert.Assert(false, "Cannot create template", ex, "Steel Connections");
                    if (null != templOpenDb)
                    {
                        templOpenDb.CADDatabase.CloseInput(true);
                        DocumentManager.DestroyDatabase(templOpenDb.CADDatabase);
                        templOpenDb.CADDatabase.ReleaseDatabase();
                        templOpenDb = null;
                    }
                }
                finally
                {
                    // Restores the saved database only if something changed the current one,
                    // whether the template succeeded, failed or threw.
                    if (savedCurrDoc.CurrentDatabase != savedCurrDb)
                        SteelDwgServices.Instance.Enabler.SetCurrentDatabase(savedCurrDb.CADDatabase);
                }
            }

            return templOpenDb;
        }

        /// <summary>
        /// Makes sure the handler type's template exists as a temp-folder DWG whose content hash
        /// matches the hash stored on the type, and returns that path. It returns an empty string
        /// when the handler, type, attachments, template id or hash is missing.
        /// </summary>
        public static string SaveUserConnectionTemplateDb(Document doc, ElementId rvtSCHId)
        {
            string userConnTemplFileName = "";
            StructuralConnectionHandler rvtSCH = doc.GetElement(rvtSCHId) as StructuralConnectionHandler;
            if (null != rvtSCH)
            {
                ElementId elemId = rvtSCH.GetTypeId();
                StructuralConnectionHandlerType rvtSCHType = doc.GetElement(elemId) as StructuralConnectionHandlerType;
                if (null != rvtSCHType)
                {
                    SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
                    if (null != att)
                    {
                        OpenDatabase templOpenDb = null;
                        DocumentManagement.Document templDoc = null;

                        System.Guid templUniqueId = System.Guid.Empty;
                        
                        // Both a non-empty template unique id and a non-empty data hash are
                        // needed. Otherwise the method returns an empty path.
                        if (rvtSCHType.GetCustomConnectionTemplateUniqueId(ref templUniqueId) && templUniqueId != System.Guid.Empty)
                        {
                            System.Guid templDataHash = System.Guid.Empty;

                            if (rvtSCHType.GetCustomConnectionTemplateDataHash(ref templDataHash) && templDataHash != Guid.Empty)
                            {
                                // The file name comes from the template unique id, for example
                                // "<temp>\<id>.dwg", so every handler of this type shares one
                                // file.
                                userConnTemplFileName = GetUserConnectionTemplateFileName(templUniqueId.ToString());

                                // Reuses a database already open with exactly this file name.
                                templOpenDb = FindTemplateOpenDb(userConnTemplFileName, out templDoc);
                                if (null != templOpenDb)
                                {
                                    // If a template is open but its file is missing, the file is
                                    // written from the open database first so a hash can be taken
                                    // from it below.
                                    if (!System.IO.File.Exists(userConnTemplFileName))
                                    {
                                        // we do this to "normalize" the file; otherwise the file will be "touched" (modified) 
                                        // at next save to user connection template file (for existing files saved from the Revit database)
                                        bool fileSaveSuccess = templOpenDb.CADDatabase.SaveAs(userConnTemplFileName);
                                        if (!fileSaveSuccess)
                                        {
                                            string str = string.Format("Cannot save template file {0} !", userConnTemplFileName);
                                            SCAssert.Assert(false, str, null, "Steel Connections");
                                        }
                                    }

                                    System.Guid localFileHash = SteelModelUtilities.GetLocalFileHash(userConnTemplFileName);
                                    // to use the user connection template already opened in the doc we need for sure the same data
                                    // otherwise we will reload from file
                                    // templDataHah is obtained from the binary data, the localFileHash is the data itself at that time (time of restore from binary data)
                                    // I.e. If the user connection template was loaded from file we need check
                                    // that the actual file content is the same as the one expected; 
                                    // If not we must reload the  tempate from binary data.
                                    if (localFileHash != templDataHash)
                                    {
                                        // Removes the template id from the attachments, closes the
                                        // open database and deletes the file. Setting templOpenDb
                                        // to null then sends control to the restore branch.
                                        cleanupDbAndFile(att, templUniqueId);
                                        templOpenDb = null;
                                    }
                                }

                                if (null == templOpenDb)
                                {
                                    bool reloadFromModelData = false;
                                    
                                    // With no open template, an existing file is kept only if its
                                    // hash matches the stored one. A file whose hash differs is
                                    // deleted so the restore can write it again.
                                    if (System.IO.File.Exists(userConnTemplFileName))
                                    {
                                        System.Guid localFileHash = SteelModelUtilities.GetLocalFileHash(userConnTemplFileName);
                                        if (templDataHash != localFileHash)
                                        {
                                            // we must get the correct file from Revit's db and overwrite the old file
                                            try
                                            {
                                                System.IO.File.Delete(userConnTemplFileName);
                                            }
                                            catch (System.Exception ex)
                                            {
                                                SCAssert.Assert(false, "Cannot delete old template file", ex, "Steel Connections");
                                            }
                                        }
                                        else
                                        {
                                            // A matching file on disk means the restore step is
                                            // skipped.
                                            reloadFromModelData = true; // we don't need to  reload it from the model data
                                        }
                                    }

                                    // restore from binary data to a file in the temp folder
                                    bool restoreSuccess = true;
                                    if (!reloadFromModelData)
                                    {
                                        // A data size of zero or less leaves restoreSuccess true
                                        // and writes no file.
                                        int binaryDataSize = rvtSCHType.GetCustomConnectionTemplateDataSize();
                                        if (binaryDataSize > 0)
                                        {
                                            // The buffer is sized from the stored data size,
                                            // filled from the type's template data, and its bytes
                                            // are written to the temp file together with the
                                            // expected hash.
                                            using (MarshalBufferManager bfMgr = new MarshalBufferManager(binaryDataSize))
                                            {
                                                rvtSCHType.GetCustomConnectionTemplateData(bfMgr.Buffer, bfMgr.BufferSize);

                                                restoreSuccess = SteelModelUtilities.RestoreModelFromData(bfMgr.GetBytes(), templDataHash, userConnTemplFileName);
                                            }
                                        }
                                    }

                                    if (!restoreSuccess)
                                    {
                                        SCAssert.Assert(false, "Error saving template to file", null, "Steel Connections");
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The path is returned even if the restore failed. That failure only triggers an
            // assert.
            return userConnTemplFileName;
        }

        // this method should not be used to create new templates, only to find objects in open documents
        private static OpenDatabase FindTemplateOpenDb(string filename, out DocumentManagement.Document templDoc)
        {
            // Searches every open document's databases for one whose file name equals filename,
            // using case-sensitive ordinal string equality. Databases with an empty file name
            // never match. It returns the first hit with its document, or null with a null
            // document.
            OpenDatabase resDb = null;
            templDoc = null;

            List<DocumentManagement.Document> allDocs = DocumentManager.GetAllDocuments();
            foreach (DocumentManagement.Document doc in allDocs)
            {
                if (null != doc)
                {
                    List<OpenDatabase> allOpenDbs = doc.Databases.ToList();
                    foreach (OpenDatabase db in allOpenDbs)
                    {
                        string dbFileName = db.CADDatabase.FileName;
                        if (dbFileName == filename && !string.IsNullOrEmpty(dbFileName))
                        {
                            resDb = db;
                            templDoc = doc;
                            break;
                        }
                    }
                }

                // Stops the outer loop too once the inner loop has found a match.
                if (null != resDb)
                    break;
            }

            return resDb;
        }

        /// <summary>
        /// Creates an empty database and makes it current so the current document wraps it. It
        /// leaves that database current; CreateUserDefinedTemplate restores the previous one in its
        /// finally block.
        /// </summary>
        private static bool CreateNewUserConnectionTemplateDb(out OpenDatabase templDB,
                                            out DocumentManagement.Document templDoc)
        {
            bool resSuccess = false;
            templDB = null;
            // The true flags are the CreateDatabase arguments that the new template needs.
            // CreateUserConnectionTemplateDbFromFile passes false first because it opens an
            // existing file.
            AdvanceSteel.CADLink.Database.Database acadTemplDB = AdvanceSteel.CADLink.Database.Database.CreateDatabase(true, true);
            SteelDwgServices.Instance.Enabler.SetCurrentDatabase(acadTemplDB);
            templDoc = DocumentManager.GetCurrentDocument();
            if (null != acadTemplDB && null != templDoc)
            {
                templDoc.CurrentCADDatabase = acadTemplDB;
                templDB = templDoc.CurrentDatabase;
                if (null != templDB)
                    resSuccess = true;
            }

            return resSuccess;
        }

        /// <summary>
        /// Opens an existing template DWG as a separate database and returns its OpenDatabase
        /// wrapper. It returns null if the file is missing or cannot be opened.
        /// </summary>
        private static OpenDatabase CreateUserConnectionTemplateDbFromFile(string filename,
                                                                           out DocumentManagement.Document templDoc)
        {
            OpenDatabase templDB = null;
            templDoc = null;
            if (System.IO.File.Exists(filename))
            {
                using (DocumentManagement.Document savedCurrDoc = DocumentManager.GetCurrentDocument())
                {
                    OpenDatabase savedCurrDb = savedCurrDoc.CurrentDatabase;
                    AdvanceSteel.CADLink.Database.Database acadTemplDB = AdvanceSteel.CADLink.Database.Database.CreateDatabase(false, true);
                    if (null != acadTemplDB && acadTemplDB.Open(filename))
                    {
                        // The opened database is made current only long enough to get the document
                        // that wraps it. The saved database is made current again straight after.
                        SteelDwgServices.Instance.Enabler.SetCurrentDatabase(acadTemplDB);
                        templDoc = DocumentManager.GetCurrentDocument();
                        if (null != templDoc)
                        {
                            templDoc.CurrentCADDatabase = acadTemplDB;
                            templDB = templDoc.CurrentDatabase;
                        }

                        SteelDwgServices.Instance.Enabler.SetCurrentDatabase(savedCurrDb.CADDatabase);
                    }
                }
            }

            return templDB;
        }
        
        /// <summary>
        /// Maps a template id to "&lt;temp folder&gt;\&lt;id&gt;.dwg". For an id string abc, the
        /// result is Path.Combine(GetTempPath(), "abc.dwg").
        /// </summary>
        private static string GetUserConnectionTemplateFileName(string name)
        {
            string userConnectionTemplateFileName = string.Empty;
            name = name + ".dwg";
            userConnectionTemplateFileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), name);

            return userConnectionTemplateFileName;
        }

        /// <summary>
        /// Records every leading beam driver together with the end of that beam nearest the handler
        /// origin. It stops and returns false at the first driver that is not a beam, leaving the
        /// beams found so far in connInput.
        /// </summary>
        private static bool FilterDrivers(List<ObjectId> driversIds, Point3d rvtSCHOrigin, out CustomConnectionInput connInput)
        {
            bool bOnlyBeams = true;
            connInput = new CustomConnectionInput();
            for (int i = 0; i < driversIds.Count; i++)
            {
                Beam beam = DatabaseManager.Open(driversIds[i]) as Beam;

                if (null != beam)
                {
                    connInput._beams.Add(driversIds[i]);
                    // Defaults to the start end when there is no origin.
                    Beam.eEnd connBmEnd = Beam.eEnd._kStart;
                    if (rvtSCHOrigin != null) // from connect all there is no SCH origin (yet)
                    {
                        // The origin is scaled to millimetres before it is compared with beam
                        // geometry.
                        Point3d rvtSCHOriginMm = GeometryConversion.ScaleToMM(rvtSCHOrigin);
                        Point3d bmStart = beam.GetPointAtStart();
                        Point3d bmEnd = beam.GetPointAtEnd();
                        Point3d bmPtOnSysline = beam.GetClosestPointToSystemline(rvtSCHOriginMm);
                        double distToStart = bmStart.DistanceTo(bmPtOnSysline);
                        double distToEnd = bmEnd.DistanceTo(bmPtOnSysline);
                        // The end nearest the closest point on the system line is picked. For
                        // example, 120 mm from the start and 3880 mm from the end gives the start.
                        // Distances equal within 1e-4 give both ends, as for a point at mid-span.
                        if (HelperMethods.ISEQUAL(distToStart, distToEnd, 1e-4))
                            connBmEnd = Beam.eEnd.kBoth;
                        else if (distToStart < distToEnd)
                            connBmEnd = Beam.eEnd._kStart;
                        else
                            connBmEnd = Beam.eEnd._kEnd;
                    }

                    // _beamEnds is filled in step with _beams, so index i of one always describes
                    // index i of the other.
                    connInput._beamEnds.Add(connBmEnd);
                }
                else
                {
                    bOnlyBeams = false;
                    break;
                }
            }

            return bOnlyBeams;
        }

        /// <summary>
        /// Turns Revit-side GUIDs into Advance Steel ids through the link's external handles. GUIDs
        /// without a handle are skipped, so positions in the output need not match the input.
        /// </summary>
        private static List<ObjectId> GetASObjectIdsFromRevitIds(ICollection<Guid> jointInputObjectsIds, SteelAttDocument att)
        {
            List<ObjectId> asObjectIds = new List<ObjectId>();
            RvtExtLink rvtExtLink = att.RevitLink;

            foreach (Guid inputId in jointInputObjectsIds)
            {
                string handle = rvtExtLink.GetExtHandle(inputId);
                if (!string.IsNullOrWhiteSpace(handle))
                {
                    ObjectId objId = att.Db.getObjectIdFromHandle(handle);

                    asObjectIds.Add(objId);
                }
            }

            return asObjectIds;
        }

        /// <summary>
        /// Resolves each Revit reference to an Advance Steel id. It uses the fabrication unique id
        /// when the element has one and the element id otherwise. Null references and missing
        /// handles are skipped. A null attachment or link gives an empty list.
        /// </summary>
        public static ICollection<ObjectId> GetASObjectIdsFromMemberInfos(IList<Reference> members, SteelAttDocument att)
        {
            List<ObjectId> asObjectIds = new List<ObjectId>();
            if (null == att || null == att.RevitLink)
                return asObjectIds;

            RvtExtLink rvtExtLink = att.RevitLink;
            foreach (Reference mem in members)
            {
                if (null != mem)
                {
                    string handle = "";
                    Guid fabUid = SteelElementProperties.GetFabricationUniqueID(att.RvtDoc, mem);
                    if (fabUid == Guid.Empty)
                    {
                        handle = rvtExtLink.GetExtHandle(mem.ElementId);
                    }
                    else
                    {
                        handle = rvtExtLink.GetExtHandle(fabUid);
                    }

                    if (!string.IsNullOrWhiteSpace(handle))
                    {
                        ObjectId objId = att.Db.getObjectIdFromHandle(handle);

                        asObjectIds.Add(objId);
                    }
                }
            }

            return asObjectIds;
        }

        /// <summary>
        /// Translates an id in the source database to its clone through the WblockClone mapping.
        /// Ids that were not cloned give ObjectId.kNull.
        /// </summary>
        private static ObjectId GetMappedId(ObjectId filerId, AutoCAD.DatabaseServices.IdMapping mapping)
        {
            ObjectId mappedObjId = ObjectId.kNull;

            AutoCAD.DatabaseServices.ObjectId acadId = new AutoCAD.DatabaseServices.ObjectId(filerId.AsOldId());
            if (mapping.Contains(acadId))
            {
                // The mapped entry's Value is the id in the destination database, wrapped back
                // into an Advance Steel ObjectId.
                mappedObjId = new ObjectId(mapping[acadId].Value.OldIdPtr);
            }

            return mappedObjId;
        }

        /// <summary>
        /// Collects the AutoCAD representation id of each filer object, which is what
        /// WblockCloneObjects works on. Objects that cannot be opened, or that have no
        /// representation, are left out.
        /// </summary>
        private static AutoCAD.DatabaseServices.ObjectIdCollection GetAcadReprIds(ICollection<ObjectId> filerIds)
        {
            AutoCAD.DatabaseServices.ObjectIdCollection acadReprIds = new AutoCAD.DatabaseServices.ObjectIdCollection();
            foreach (ObjectId id in filerIds)
            {
                FilerObject obj = FilerObject.GetFilerObject(id);
                SCAssert.Assert(null != obj, "Cannot open the AS filer object !", null, "Steel Connections");
                if (null != obj)
                {
                    var acadReprId = DatabaseManager.GetReprId(obj);
                    if (!acadReprId.IsNull())
                    {
                        var acadId = new AutoCAD.DatabaseServices.ObjectId(acadReprId.AsOldId());
                        acadReprIds.Add(acadId);
                    }
                }
            }

            return acadReprIds;
        }

        /// <summary>
        /// Saves the template under a fresh GUID in the temp folder and reads the file back as
        /// bytes plus a hash. templInfo is always set. Its _binaryData stays null if any input is
        /// null or the read fails.
        /// </summary>
        private static void GetTemplateConnectionBinaryData(OpenDatabase templOpenDb, SteelAttDocument eat, StructuralConnectionHandlerType rvtSCHType,
                                                            out CustomTemplateInfo templInfo)
        {
            templInfo = new CustomTemplateInfo();
            if (null == templOpenDb || null == eat || null == rvtSCHType)
                return;

            // A new GUID on every call, so each created template gets its own file name.
            templInfo._uid = System.Guid.NewGuid();

            string fileName = GetUserConnectionTemplateFileName(templInfo._uid.ToString());
            if (!string.IsNullOrEmpty(fileName))
            {
                bool fileSaveSuccess = templOpenDb.CADDatabase.SaveAs(fileName);
                if (!fileSaveSuccess)
                {
                    string str = string.Format("Cannot save template file {0} !", fileName);
                    SCAssert.Assert(false, str, null, "Steel Connections");
                }

                // get binary data
                System.Guid dataHash = System.Guid.Empty;
                byte[] binaryData = null;
                if (SteelModelUtilities.GetModelDataFromFile(fileName, out binaryData, out dataHash))
                {
                    templInfo._binaryData = binaryData;
                    templInfo._hash = dataHash;
                }
            }
        }

        /// <summary>
        /// Picks the objects that make up a template's joint input, which are just the beams, and a
        /// situation code for CreateUserDefinedTemplate's switch. One beam maps to 0, not 1. A
        /// count of zero or four or more gives -1 and an empty input list.
        /// </summary>
        private static void AnalyzeCustomConnectionInputObjects(CustomConnectionInput ci, out List<ObjectId> input, out int situation)
        {
            situation = -1; // bad, not handled case
            input = new List<ObjectId>();
            if (ci._beams.Count == 3)
            {
                input.Add(ci._beams[0]);
                input.Add(ci._beams[1]);
                input.Add(ci._beams[2]);
                situation = 3; // 3 beams and some more objects
            }
            else if (ci._beams.Count == 2)
            {
                input.Add(ci._beams[0]);
                input.Add(ci._beams[1]);
                situation = 2; // 2 beams and some more objects
            }
            else if (ci._beams.Count == 1)
            {
                input.Add(ci._beams[0]);
                situation = 0; // 1 beam and some more objects
            }

            SCAssert.Assert(situation > -1 && situation < 4, "Invalid custom connection input object situation!", null, "Steel Connections");
        }

        /// <summary>
        /// Wblock-clones the given objects into a new template database. It then rewrites ci._beams
        /// and ci._drivens to the cloned ids, deletes stray connection instances and deletes the
        /// removed objects from the copy. It returns the new database, or null if there were no
        /// ids.
        /// </summary>
        private static OpenDatabase CloneCustomConnectionObjectsToNewDb(List<ObjectId> filerIds, 
                                                                        CustomConnectionInput ci, out DocumentManagement.Document templDoc)
        {
            OpenDatabase resultDB = null;
            templDoc = null;

            if (filerIds.Count() < 1)
                return null;

            AutoCAD.DatabaseServices.ObjectIdCollection acadReprIds = GetAcadReprIds(filerIds);
            var enumIds = acadReprIds.GetEnumerator();
            enumIds.MoveNext();
            // The source database is taken from the first representation id, so every object is
            // expected to live in that one database.
            AutoCAD.DatabaseServices.ObjectId firsObjId = (AutoCAD.DatabaseServices.ObjectId)enumIds.Current;
            AutoCAD.DatabaseServices.Database sourceAcadDb = firsObjId.Database;
            if (acadReprIds.Count > 0)
            {
                CreateNewUserConnectionTemplateDb(out resultDB, out templDoc);
                if (null != resultDB && null != templDoc)
                {
                    AutoCAD.DatabaseServices.IdMapping mapping = null;
                    try
                    {
                        // CreateNewUserConnectionTemplateDb has just made the new database
                        // current. The target model space is read from the working database inside
                        // this transaction.
                        using (AutoCAD.DatabaseServices.Transaction trans = AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                        {
                            AutoCAD.DatabaseServices.BlockTable bt = trans.GetObject(AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase.BlockTableId, AutoCAD.DatabaseServices.OpenMode.ForRead) as AutoCAD.DatabaseServices.BlockTable;
                            AutoCAD.DatabaseServices.BlockTableRecord btr = trans.GetObject(bt[AutoCAD.DatabaseServices.BlockTableRecord.ModelSpace], AutoCAD.DatabaseServices.OpenMode.ForRead) as AutoCAD.DatabaseServices.BlockTableRecord;
                            mapping = new AutoCAD.DatabaseServices.IdMapping();
                            // DuplicateRecordCloning.Replace lets cloned symbol table records
                            // overwrite records of the same name in the destination.
                            sourceAcadDb.WblockCloneObjects(acadReprIds, btr.ObjectId, mapping, AutoCAD.DatabaseServices.DuplicateRecordCloning.Replace, false);
                            trans.Commit();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        SCAssert.Assert(false, ex, "Steel Connections");
                    }

                    SCAssert.Assert(null != mapping, "Failed to create mapping when copying objects between databases.", null, "Steel Connections");
                    try
                    {
                        using (DocumentAccess documentAccess = new DocumentAccess(templDoc, false)) // open for write/erase
                        {
                            // change input
                            for (int i = 0; i < ci._beams.Count; i++)
                            {
                                // From here on the caller's input refers to template ids. A beam
                                // that was not cloned becomes kNull.
                                ci._beams[i] = GetMappedId(ci._beams[i], mapping);
                            }

                            ci._drivens = ci._drivens.Select(x => GetMappedId(x, mapping)).ToList();

                            // delete the user defined connection instances that are not among the driven objects
                            ClassTypeFilter f = new ClassTypeFilter();
                            // Only user-defined connection instances are listed, so other model
                            // objects in the copy are left alone.
                            f.AppendAcceptedClass(FilerObject.eObjectType.kUserDefinedConnectionInstanceObject);
                            ObjectId[] savedModelObjectIds;
                            DatabaseManager.GetModelObjectIds(out savedModelObjectIds, f); // all saved model objects

                            foreach (ObjectId udcId in savedModelObjectIds)
                            {
                                // Instances that are themselves driven objects are kept. All
                                // others came along through the clone and are deleted.
                                if (!ci._drivens.Contains(udcId))
                                {
                                    FilerObject obj = DatabaseManager.Open(udcId);
                                    if (null != obj)
                                    {
                                        if (obj is UserDefinedConnectionInstance)
                                        {
                                            UserDefinedConnectionInstance udcInst = obj as UserDefinedConnectionInstance;
                                            // Driven deletion is switched off around DelFromDb so
                                            // removing the instance leaves its driven objects in
                                            // the template. It is switched back on right after.
                                            udcInst.ShouldDeleteDrivenWhenDeleteJoint = false;
                                            udcInst.DelFromDb();
                                            udcInst.ShouldDeleteDrivenWhenDeleteJoint = true;
                                        }
                                    }
                                    else
                                    {
                                        SCAssert.Assert(null != obj, "Cannot open filer object !", null, "Steel Connections");
                                    }
                                }
                            }

                            // delete removed objects
                            List<ObjectId> forDeletion = ci._removedObjs.Select(x => GetMappedId(x, mapping)).ToList();
                                                            
                            foreach (ObjectId del in forDeletion)
                            {
                                FilerObject obj = DatabaseManager.Open(del);
                                if (null != obj)
                                    obj.DelFromDb();
                            }

                            documentAccess.Commit();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        SCAssert.Assert(false, ex, "Steel Connections");
                    }
                }
            }

            return (resultDB);
        }

        /// <summary>
        /// Forgets a template id: it removes the id from the attachments and, if a database is open
        /// on the template file, closes it and deletes the file. If no database is open, the file
        /// on disk is left in place.
        /// </summary>
        internal static void cleanupDbAndFile(SteelAttDocument att, System.Guid templUniqueId)
        {
            att.CustomConnectionTemplateUids.Remove(templUniqueId);

            string userConnTemplFileName = GetUserConnectionTemplateFileName(templUniqueId.ToString());

            DocumentManagement.Document tempDoc = null;
            OpenDatabase templOpenDb = FindTemplateOpenDb(userConnTemplFileName, out tempDoc);
            if (null != templOpenDb)
            {
                // The database is closed and released before the delete, so the file is no longer
                // held by the open database.
                templOpenDb.CADDatabase.CloseInput(true);
                DocumentManager.DestroyDatabase(templOpenDb.CADDatabase);
                templOpenDb.CADDatabase.ReleaseDatabase();
                templOpenDb = null;

                if (System.IO.File.Exists(userConnTemplFileName))
                {
                    try
                    {
                        System.IO.File.Delete(userConnTemplFileName);
                    }
                    catch (System.Exception ex)
                    {
                        SCAssert.Assert(false, "Cannot delete old template file!", ex, "Steel Connections");
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether the component objects of a connection depend only on objects the
        /// template will contain. It returns true when doc, att or rvtConn is null. The check runs
        /// inside a fabrication-only transaction.
        /// </summary>
        internal static bool CheckComponentsForExternalDependencies(Document doc, SteelAttDocument att, 
                                                                    StructuralConnectionHandler rvtConn,
                                                                    IList<Reference> inputObjs, IList<Reference> components,
                                                                    IList<Reference> removedIds)
        {
            bool res = true;
            if (null != doc && null != att && null != rvtConn)
            {
                using (var trans = new FabricationOnlyTransaction(doc, true, true, true))
                {
                    var extId = rvtConn.GetExtObjectId(doc);
                    ObjectId joint = ObjectId.kNull;
                    // A handler without an external id keeps joint as kNull and is still checked.
                    // A handler whose external id names no Advance Steel object fails at once.
                    if (null != extId)
                    {
                        FilerObject connFilerObj = SteelModelManager.Instance.GetASObject(doc, extId);
                        if (null != connFilerObj)
                        {
                            joint = connFilerObj.GetObjectId();
                        }
                        else
                        {
                            res = false;
                        }
                    }

                    if (res)
                    {
                        // Components, inputs and removed members are resolved the same way as in
                        // template creation, so the visitor sees the same ids.
                        List<ObjectId> drives = GetASObjectIdsFromMemberInfos(components, att)?.ToList();
                        List<ObjectId> inputs = GetASObjectIdsFromMemberInfos(inputObjs, att)?.ToList();
                        List<ObjectId> removed = GetASObjectIdsFromMemberInfos(removedIds, att)?.ToList();

                        CustomTemplateCreationVisitor templateVisitor = new CustomTemplateCreationVisitor(joint, inputs, drives, removed);

                        // Only the driven components are visited. The visitor records whether each
                        // dependency falls among the joint, inputs, drivens or removed objects it
                        // was given.
                        foreach (ObjectId id in drives)
                        {
                            FilerObject obj = DatabaseManager.Open(id);
                            if (null != obj)
                            {
                                obj.Accept(templateVisitor);
                            }
                        }

                        res = templateVisitor.HasValidDependecies;

                        // The transaction is committed only after the check ran. When the joint
                        // lookup failed, the using block ends without a commit.
                        trans.Commit();
                    }
                }
            }

            return res;
        }
    }
}
