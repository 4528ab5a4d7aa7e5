/*
 * Collects the 2D edges of an import, grouped by name, together with the placements of the
 * instances that reuse each group. EdgesGenerator keeps its groups in a list that is searched by
 * name. Edges must be added to a group before any instance transforms, because CollectInstanceTrfs
 * ignores a name that has no group yet. AXMServer holds one generator and replaces it when a new
 * AXM path starts, and AXMImporterApp passes it to RevitAPIUtils.Create2DEdges after a FormIt
 * import.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace AXMImporterWrapper
{
    /// <summary>
    /// Pairs one edge geometry with the layer name read for it; the constructor sets both, and they
    /// cannot be changed afterwards.
    /// </summary>
    public sealed class EdgeInfo
    {
        public string LayerName { get; private set; }
        public GeometryObject EdgeGeometry { get; private set; }

        public EdgeInfo(string layerName, GeometryObject edge)
        {
            LayerName = layerName;
            EdgeGeometry = edge;
        }
    }

    public sealed class EdgeGroup
    {
        public string GroupName { get; private set; }
        /// <summary>
        /// InstanceTransformList and InstanceLayerList are parallel lists: AddInstanceInfo appends
        /// to both, so index i in each describes the same instance.
        /// </summary>
        public List<Transform> InstanceTransformList { get; private set; }
        public List<string> InstanceLayerList { get; private set; }
        /// <summary>
        /// Starts false in the constructor and is not set anywhere else in this class.
        /// </summary>
        public bool IsMainHistory;
        public List<EdgeInfo> EdgeInfoList;

        public EdgeGroup(string groupName)
        {
            GroupName = groupName;
            IsMainHistory = false;
            InstanceTransformList = new List<Transform>();
            InstanceLayerList = new List<string>();
            EdgeInfoList = new List<EdgeInfo>();
        }

        public void AddInstanceInfo(Transform trf, string layerName)
        {
            InstanceTransformList.Add(trf);
            InstanceLayerList.Add(layerName);
        }

        /// <summary>
        /// GetEdgeGeometryList and GetEdgeLayerList both walk EdgeInfoList in the same order, so
        /// entry i of one matches entry i of the other.
        /// </summary>
        public List<GeometryObject> GetEdgeGeometryList()
        {
            List<GeometryObject> edgeGeoms = new List<GeometryObject>();
            foreach (EdgeInfo edgeInfo in EdgeInfoList)
            {
                edgeGeoms.Add(edgeInfo.EdgeGeometry);
            }
            return edgeGeoms;
        }

        public List<string> GetEdgeLayerList()
        {
            List<string> edgeLayers = new List<string>();
            foreach (EdgeInfo edgeInfo in EdgeInfoList)
            {
                edgeLayers.Add(edgeInfo.LayerName);
            }
            return edgeLayers;
        }

        public void AddEdgeInfos(List<EdgeInfo> listNewEdgeInfo)
        {
            EdgeInfoList.AddRange(listNewEdgeInfo);
        }
    }

    public sealed class EdgesGenerator
    {
        private List<EdgeGroup> EdgeGroups;

        public EdgesGenerator()
        {
            EdgeGroups = new List<EdgeGroup>();
        }

        /// <summary>
        /// Lists already handed out by GetEdgeGroups keep the old groups; only later calls see the
        /// new empty list.
        /// </summary>
        public void Reset()
        {
            EdgeGroups = new List<EdgeGroup>();
        }

        /// <summary>
        /// Returns the live list rather than a copy, so any change a caller makes affects this
        /// generator.
        /// </summary>
        public List<EdgeGroup> GetEdgeGroups()
        {
            return EdgeGroups;
        }

        /// <summary>
        /// Linear search by exact name that returns the first match, or null when no group has that
        /// name.
        /// </summary>
        public EdgeGroup GetEdgeGroup(string groupName)
        {
            foreach (EdgeGroup edgeGroup in EdgeGroups)
            {
                if (edgeGroup.GroupName == groupName)
                {
                    return edgeGroup;
                }
            }
            return null;
        }

        public void CollectInstanceTrfs(string groupName, List<InstanceDataForCreateInstance> instancesData)
        {
            EdgeGroup edgeGroup = GetEdgeGroup(groupName);
            if (edgeGroup != null)
            {
                foreach (InstanceDataForCreateInstance instanceData in instancesData)
                {
                    Transform trf = WSMUtils.ConvertWSMTransformToRevitTransform(instanceData.RelativeTransform);
                    edgeGroup.AddInstanceInfo(trf, instanceData.InstanceLayerName);
                }
            }
        }

        /// <summary>
        /// Unlike GetEdgeGroup, a missing name yields a fresh empty list, and adding to that list
        /// does not create a group.
        /// </summary>
        public List<EdgeInfo> GetEdgeInfoList(string groupName)
        {
            foreach (EdgeGroup edgeGroup in EdgeGroups)
            {
                if (edgeGroup.GroupName == groupName)
                {
                    return edgeGroup.EdgeInfoList;
                }
            }
            return new List<EdgeInfo>();
        }

        public void AddEdgeInfosToGroup(string groupName, List<EdgeInfo> listNewEdgeInfo)
        {
            foreach (EdgeGroup group in EdgeGroups)
            {
                if (group.GroupName == groupName)
                {
                    group.AddEdgeInfos(listNewEdgeInfo);
                    return;
                }
            }
            // The new group keeps the caller's list object itself, so later changes to that list
            // show in the group, and a later call with this name appends to it.
            EdgeGroup newGroup = new EdgeGroup(groupName);
            newGroup.EdgeInfoList = listNewEdgeInfo;
            EdgeGroups.Add(newGroup);
        }
    }
}
