/*
 * Static helpers over the WSM API that read an object history and turn it into Revit data.
 * FillShapeBuilderFromWSMEdges first gathers vertex positions for all the given edges, then builds
 * bound lines with layer names as EdgeInfo items for EdgesGenerator. HasNonManifoldGeometry checks
 * the same kind of edge list for edges with more than two coedges. The remaining methods test ids,
 * convert transforms, detect histories referenced by groups and gather an object's levels, which
 * AXMServer uses to choose which bodies and instances it converts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WSMDotNetWrapper;
using Autodesk.Revit.DB;

namespace AXMImporterWrapper
{
    class WSMUtils
    {
        /// <summary>
        /// An id counts as valid whenever it differs from APIINVALID_ID; no lookup is made.
        /// </summary>
        private static bool isValidWSMId(ulong id)
        {
            return id != APIWSMConstants.APIINVALID_ID;
        }

        public static bool isInvalidWSMId(ulong id)
        {
            return !isValidWSMId(id);
        }

        /// <summary>
        /// Builds one EdgeInfo per non-smooth edge from vertexMap, which must already hold the
        /// points. Returns false as soon as an edge's vertex query fails or gives anything other
        /// than two vertices; edges added before that point stay in listEdges.
        /// </summary>
        private static bool PopulateEdgeMap(ulong historyId,
                                            ArrayList edgeIds,
                                            List<EdgeInfo> listEdges,
                                            Dictionary<ulong, XYZ> vertexMap)
        {
            for (int i = 0; i < edgeIds.Count; ++i)
            {
                ArrayList adjacentVertexIds = null;
                bool suc = WSMAPI.APIGetObjectsByTypeReadOnly(historyId,
                                                          (ulong)edgeIds[i],
                                                          APIWSMConstants.APIObjectType.APIVertex,
                                                          out adjacentVertexIds,
                                                          false);

                if (!suc || adjacentVertexIds.Count != 2)
                {
                    return false;
                }

                // If the smooth query fails, the edge is treated as not smooth and kept.
                bool forSmoothEdge = false;
                suc = WSMAPI.APIGetEdgeOrVertexMarkedSmoothReadOnly(historyId,
                                                                    (ulong)edgeIds[i],
                                                                    ref forSmoothEdge);
                // Skip smooth edges.
                if (suc && forSmoothEdge) { continue; }

                try
                {
                    // A vertex missing from vertexMap makes the dictionary throw, and Revit's
                    // CreateBound throws for lines that are too short; either case is logged below
                    // and only this edge is skipped.
                    Line edge = Line.CreateBound(
                        vertexMap[(ulong)adjacentVertexIds[0]],
                        vertexMap[(ulong)adjacentVertexIds[1]]);
                    // The default layer name is passed by ref and stays as it is unless
                    // APIGetObjectLayerInfo replaces it.
                    string layerName = AXMImporterResources.DefaultLayerName;
                    bool hasLayer = true;
                    WSMAPI.APIGetObjectLayerInfo(
                        historyId,
                        (ulong)edgeIds[i],
                        ref layerName,
                        ref hasLayer
                    );
                    listEdges.Add(new EdgeInfo(layerName, edge));
                }
                catch (Exception e)
                {
                    // The reason of creating edges is to workaround a bug of revit that blend
                    // edges are missing after AXM importer.
                    // Just print information for now.
                    ErrorUtils.logError("importAXM: " + e.Message, AXMImporterResources.Fail2CreateEdge);
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the points of the vertices under veticesOwnerId to vertexMap. The indexer
        /// overwrites, so a vertex shared by two edges is stored once without a duplicate-key
        /// error; a vertex whose point cannot be read is left out.
        /// </summary>
        private static bool GetVerticesData(ulong historyId,
                                            ulong veticesOwnerId,
                                            ref Dictionary<ulong, XYZ> vertexMap)
        {
            ArrayList adjacentVertexIds = null;
            bool suc = WSMAPI.APIGetObjectsByTypeReadOnly(historyId,
                                                          veticesOwnerId,
                                                          APIWSMConstants.APIObjectType.APIVertex,
                                                          out adjacentVertexIds,
                                                          false);
            // A failed query returns false with vertexMap unchanged; FillShapeBuilderFromWSMEdges
            // does not check this result.
            if (!suc)
            {
                return false;
            }

            if (adjacentVertexIds == null || adjacentVertexIds.Count == 0)
            {
                // Its data doesn't belong to this history.
                return true;
            }


            for (int i = 0; i < adjacentVertexIds.Count; ++i)
            {
                APIPoint3d point = null;
                suc = WSMAPI.APIGetVertexPoint3dReadOnly(
                    historyId,
                    (ulong)adjacentVertexIds[i],
                    out point
                );
                if (!suc)
                {
                    continue;
                }
                vertexMap[(ulong)adjacentVertexIds[i]] = new XYZ(point.x, point.y, point.z);
            }
            return true;
        }

        public static bool FillShapeBuilderFromWSMEdges(ulong historyId,
                                                        ArrayList edgeIds,
                                                        ref List<EdgeInfo> listEdgeInfo)
        {
            Dictionary<ulong, XYZ> vertexMap = new Dictionary<ulong, XYZ>();
            // Filter non-existing vertex.
            for (int i = 0; i < edgeIds.Count; ++i)
            {
                // The vertices of every edge go in first, so PopulateEdgeMap can look up both ends
                // of any edge.
                GetVerticesData(historyId, (ulong)edgeIds[i], ref vertexMap);
            }

            if (!PopulateEdgeMap(historyId, edgeIds, listEdgeInfo, vertexMap))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stops at the first edge with more than two coedges, logs it and returns true. For
        /// example, an edge with 3 coedges counts, while one with 2 does not.
        /// </summary>
        public static bool HasNonManifoldGeometry(ulong historyId, ArrayList edgeIds)
        {
            foreach (object edgeId in edgeIds)
            {
                ArrayList coedgeIds = null;
                getCoedgeIdsFromEdge(historyId, (ulong)edgeId, out coedgeIds);

                // If the coedge query fails, coedgeIds stays null and the edge is skipped.
                if (coedgeIds != null && coedgeIds.Count > 2)
                {
                    ErrorUtils.logError(string.Format("Edge {0} is refered by {1} coedges.", edgeId, coedgeIds.Count),
                                        AXMImporterResources.FailNonManifold);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the coedge count, or -1 with coedgeIds left null when the query fails;
        /// HasNonManifoldGeometry uses only the list.
        /// </summary>
        private static int getCoedgeIdsFromEdge(ulong nHistoryId, ulong edgeId, out ArrayList coedgeIds)
        {
            coedgeIds = null;
            ArrayList coedgeIdsTemp = null;
            bool suc = WSMAPI.APIGetObjectsByTypeReadOnly(nHistoryId,
                                            edgeId,
                                            APIWSMConstants.APIObjectType.APICoedge,
                                            out coedgeIdsTemp,
                                            true);
            if (suc)
            {
                coedgeIds = coedgeIdsTemp;
                return coedgeIds.Count;
            }

            return -1;
        }

        public static Autodesk.Revit.DB.Transform ConvertWSMTransformToRevitTransform(APITransf3d wsmTransform)
        {
            APIVector3d xVec = wsmTransform.xDir();
            APIVector3d yVec = wsmTransform.yDir();
            APIVector3d zVec = wsmTransform.zDir();
            APIPoint3d orig = wsmTransform.origin();
            // Starts from an identity transform with zero translation, then overwrites all three
            // basis vectors and the origin; components are copied as given, with no normalization.
            Autodesk.Revit.DB.Transform revitTrf = Autodesk.Revit.DB.Transform.CreateTranslation(Autodesk.Revit.DB.XYZ.Zero);
            revitTrf.BasisX = new XYZ(xVec[0], xVec[1], xVec[2]);
            revitTrf.BasisY = new XYZ(yVec[0], yVec[1], yVec[2]);
            revitTrf.BasisZ = new XYZ(zVec[0], zVec[1], zVec[2]);
            revitTrf.Origin = new XYZ(orig[0], orig[1], orig[2]);

            return revitTrf;
        }

        /// <summary>
        /// True only when the query succeeds and returns at least one referencing group entry; a
        /// failed query counts as not referenced.
        /// </summary>
        public static bool IsWSMHistoryAGroupReferencedHistory(ulong historyID)
        {
            List<Tuple<ulong, ulong>> histObjectIDs = null;
            if (!WSMAPI.APIGetHistoryReferencingGroupsReadOnly(historyID, out histObjectIDs))
            {
                return false;
            }
            return (null != histObjectIDs && 0 < histObjectIDs.Count);
        }

        /// <summary>
        /// listLevelIds is always a new non-null list. The result is false when the property query
        /// fails, the object is neither a model nor an instance, or the level query fails or finds
        /// no levels.
        /// </summary>
        public static bool CollectObjectLevelInfo(
            ulong historyId,
            ulong objectId,
            out ArrayList listLevelIds)
        {
            listLevelIds = new ArrayList();

            // Currently we only collect model or group instance since these are only objects that can be sent to level

            string type = null;
            bool isModelOrInstance = false;
            if (!WSMAPI.APIGetObjectPropertiesReadOnly(historyId, objectId, out type, out isModelOrInstance))
            {
                return false;
            }
            if (!isModelOrInstance)
            {
                return false;
            }


            if (!WSMAPI.APIGetObjectLevelsReadOnly(historyId, objectId, listLevelIds) || listLevelIds.Count == 0)
            {
                return false;
            }

            return true;
        }
    }
}
