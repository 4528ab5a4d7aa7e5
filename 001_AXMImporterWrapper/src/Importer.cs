using System.Collections;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using AXMImporterWrapper.WSMVisitor;
using WSMDotNetWrapper;

namespace AXMImporterWrapper
{
    /// <summary>
    /// Prepares the import of one model file into a document for the server.
    /// </summary>
    public class Importer
    {
        private readonly string AXMFilePath;
        private readonly AXMServer Server;

        public Importer(string axmFilePath, AXMServer server)
        {
            AXMFilePath = axmFilePath;
            Server = server;
        }

        /// <summary>
        /// Loads the file into the modeller. With importLevels, its levels are created in the document and
        /// the bodies and group instances that stand on levels become mass family instances there. Objects
        /// without a layer go onto the default layer, the edges of the rest are gathered for the edge rebuild
        /// after the import, and the rest, less the non-manifold bodies, is converted to the exchange file that
        /// the host imports (xmlFilePath).
        /// </summary>
        public AXMImportResult prepareImportAXM(Document doc, bool importLevels, out string xmlFilePath)
        {
            xmlFilePath = null;
            ErrorUtils.clearCustomerMsgs();
            RevitHelper revitHelper = new RevitHelper(doc);

            ulong history;
            if (!loadAXMFile(out history))
            {
                return AXMImportResult.Failure;
            }

            List<KeyValuePair<ulong, ulong>> excludeIds = new List<KeyValuePair<ulong, ulong>>();
            if (importLevels)
            {
                ArrayList levelIds;
                WSMAPI.APIGetAllObjectsByTypeReadOnly(history, APIWSMConstants.APIObjectType.nLevelType, out levelIds);
                if (levelIds.Count > 0 && new WSMLevelsVisitor(revitHelper).VisitingLevels(history, levelIds))
                {
                    foreach (ulong objectId in getBodiesAndInstances(history))
                    {
                        ArrayList objectLevelIds;
                        if (WSMUtils.CollectObjectLevelInfo(history, objectId, out objectLevelIds))
                        {
                            excludeIds.Add(new KeyValuePair<ulong, ulong>(history, objectId));
                        }
                    }
                    if (excludeIds.Count > 0)
                    {
                        new WSMGeometryVisitor(revitHelper).VisitingGeometriesForEA(history, excludeIds, AXMFilePath, getATFXMLFilePath());
                        // The mass path converts through the server, which loads the file afresh: load it again.
                        if (!loadAXMFile(out history))
                        {
                            return AXMImportResult.Failure;
                        }
                    }
                }
            }

            ArrayList noLayerObjectIds = new ArrayList();
            foreach (ulong objectId in getBodiesAndInstances(history))
            {
                string layerName = null;
                bool hasLayer = true;
                if (WSMAPI.APIGetObjectLayerInfo(history, objectId, ref layerName, ref hasLayer) && !hasLayer)
                {
                    noLayerObjectIds.Add(objectId);
                }
            }
            new WSMLayerVisitor(revitHelper).VisitingLayers(history, noLayerObjectIds,
                new KeyValuePair<string, bool>(AXMImporterResources.DefaultLayerName, true));

            collectEdges(history, excludeIds);

            string atfxmlFilePath = getATFXMLFilePath();
            if (!new WSMGeometryVisitor(revitHelper).VisitingGeometriesImpl(history, excludeIds, AXMFilePath, atfxmlFilePath))
            {
                return AXMImportResult.Failure;
            }
            xmlFilePath = atfxmlFilePath;
            return AXMImportResult.Success;
        }

        private bool loadAXMFile(out ulong history)
        {
            WSMAPI.APIDeleteAllHistories();
            history = APIWSMConstants.APIINVALID_ID;
            if (!WSMAPI.APICreateHistory(ref history) || !WSMAPI.APILoadAXMFile(history, AXMFilePath))
            {
                ErrorUtils.logError("Failed to load axm file : " + AXMFilePath, AXMImporterResources.FailedToOpenDocument);
                return false;
            }
            return true;
        }

        private string getATFXMLFilePath()
        {
            string folder = ExternalFileUtils.GetFileBasedTempFolder(Path.GetFileNameWithoutExtension(AXMFilePath));
            return Path.Combine(folder, Path.ChangeExtension(Path.GetFileName(AXMFilePath), ".atfx"));
        }

        private static ArrayList getBodiesAndInstances(ulong history)
        {
            ArrayList bodyIds;
            ArrayList instanceIds;
            WSMAPI.APIGetAllObjectsByTypeReadOnly(history, APIWSMConstants.APIObjectType.APIBody, out bodyIds);
            WSMAPI.APIGetAllObjectsByTypeReadOnly(history, APIWSMConstants.APIObjectType.APIGroupReferenceInstance, out instanceIds);
            bodyIds.AddRange(instanceIds);
            return bodyIds;
        }

        /// <summary>
        /// Gathers the edges of the main history's bodies and, once a history, of the histories its group
        /// instances reference, with each instance's placement; excluded objects are skipped and non-manifold
        /// bodies are excluded.
        /// </summary>
        private void collectEdges(ulong history, List<KeyValuePair<ulong, ulong>> excludeIds)
        {
            EdgesGenerator edgesGenerator = Server.EdgeGenerator;
            edgesGenerator.Reset();
            collectHistoryEdges(history, excludeIds);

            ArrayList instanceIds;
            WSMAPI.APIGetAllObjectsByTypeReadOnly(history, APIWSMConstants.APIObjectType.APIGroupReferenceInstance, out instanceIds);
            foreach (ulong instanceId in instanceIds)
            {
                if (excludeIds.Contains(new KeyValuePair<ulong, ulong>(history, instanceId)))
                {
                    continue;
                }
                ulong groupHistory;
                APITransf3d transform;
                WSMAPI.APIGetGroupReferencedHistoryReadOnly(history, instanceId, out groupHistory);
                WSMAPI.APIGetInstanceTransf3dReadOnly(history, instanceId, out transform);
                string layerName = AXMImporterResources.DefaultLayerName;
                bool hasLayer = true;
                WSMAPI.APIGetObjectLayerInfo(history, instanceId, ref layerName, ref hasLayer);
                if (edgesGenerator.GetEdgeGroup(groupHistory.ToString()) == null)
                {
                    collectHistoryEdges(groupHistory, excludeIds);
                }
                edgesGenerator.CollectInstanceTrfs(groupHistory.ToString(),
                    new List<InstanceDataForCreateInstance> { new InstanceDataForCreateInstance(transform, layerName) });
            }
        }

        private void collectHistoryEdges(ulong history, List<KeyValuePair<ulong, ulong>> excludeIds)
        {
            List<EdgeInfo> edgeInfos = new List<EdgeInfo>();
            ArrayList bodyIds;
            WSMAPI.APIGetAllObjectsByTypeReadOnly(history, APIWSMConstants.APIObjectType.APIBody, out bodyIds);
            foreach (ulong bodyId in bodyIds)
            {
                KeyValuePair<ulong, ulong> body = new KeyValuePair<ulong, ulong>(history, bodyId);
                if (excludeIds.Contains(body))
                {
                    continue;
                }
                ArrayList edgeIds;
                WSMAPI.APIGetObjectsByTypeReadOnly(history, bodyId, APIWSMConstants.APIObjectType.nEdgeType, out edgeIds, false);
                if (WSMUtils.HasNonManifoldGeometry(history, edgeIds))
                {
                    excludeIds.Add(body);
                    continue;
                }
                WSMUtils.FillShapeBuilderFromWSMEdges(history, edgeIds, ref edgeInfos);
            }
            Server.EdgeGenerator.AddEdgeInfosToGroup(history.ToString(), edgeInfos);
            Server.EdgeGenerator.GetEdgeGroup(history.ToString()).IsMainHistory = !WSMUtils.IsWSMHistoryAGroupReferencedHistory(history);
        }
    }
}
