// Stand-in for the native solid modeller's API (WSMAPI) behind the wrapper of part 008, compiled into
// WSMDotNetWrapper.dll: histories of objects held in memory. A model file is read into a history; here a model
// file is JSON:
//   {"Version": 30, "Levels": [{"Name": "Level 1", "Elevation": 0.0}],
//    "Histories": [{"Bodies": [...], "Instances": [...]}, ...]}
// The first history is loaded into the given one, the others (the histories that group instances reference,
// by index) into new histories. A body: {"Name", "Layer", "Levels": [level names], "Vertices": [[x, y, z], ...],
// "Faces": [[vertex index, ...], ...], "SmoothEdges": [[i, j], ...]}; its topology is built from its faces:
// body -> faces -> coedges (one a face side, in loop order) -> edges (shared by the faces that meet there) ->
// vertices. An instance: {"Name", "History": index, "Layer", "Levels", "Transform": {"X", "Y", "Z", "Origin"}}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

[assembly: InternalsVisibleTo("ATFWrapper")]
[assembly: InternalsVisibleTo("RFAToAXMDotNetWrapper")]

namespace WSMDotNetWrapper
{
    /// <summary>One object of a history: a body, face, coedge, edge, vertex, instance, level or layer.</summary>
    internal class WSMObject
    {
        public ulong Id;
        public APIWSMConstants.APIObjectType Type;
        public string Name;
        public readonly List<WSMObject> Children = new List<WSMObject>();
        public readonly List<WSMObject> Parents = new List<WSMObject>();
        public readonly List<WSMObject> Levels = new List<WSMObject>();
        public WSMObject Layer;
        public bool Smooth;
        public APIPoint3d Point;
        public WSMObject Start;
        public ulong ReferencedHistory = APIWSMConstants.APIINVALID_ID;
        public APITransf3d Transform;
        public double Elevation;

        /// <summary>The objects of this type below (or above) this one, each once, in the order met.</summary>
        public List<WSMObject> Related(APIWSMConstants.APIObjectType type, bool upward)
        {
            var found = new List<WSMObject>();
            var seen = new HashSet<WSMObject>();
            var stack = new Stack<WSMObject>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                WSMObject o = stack.Pop();
                List<WSMObject> next = upward ? o.Parents : o.Children;
                for (int i = next.Count - 1; i >= 0; i--)
                {
                    if (!seen.Add(next[i])) continue;
                    stack.Push(next[i]);
                }
                if (o != this && o.Type == type) found.Add(o);
            }
            return found;
        }

        public void Add(WSMObject child)
        {
            Children.Add(child);
            child.Parents.Add(this);
        }
    }

    internal class WSMHistory
    {
        public ulong Id;
        public readonly SortedDictionary<ulong, WSMObject> Objects = new SortedDictionary<ulong, WSMObject>();

        public WSMObject Create(APIWSMConstants.APIObjectType type, string name)
        {
            var o = new WSMObject { Id = (ulong)Objects.Count + 1, Type = type, Name = name };
            Objects[o.Id] = o;
            return o;
        }

        public WSMObject Get(ulong id)
        {
            return Objects.TryGetValue(id, out var o) ? o : null;
        }

        public WSMObject Named(APIWSMConstants.APIObjectType type, string name)
        {
            return Objects.Values.FirstOrDefault(o => o.Type == type && o.Name == name);
        }
    }

    public static class WSMAPI
    {
        internal static readonly Dictionary<ulong, WSMHistory> Histories = new Dictionary<ulong, WSMHistory>();
        private static ulong nextHistoryId = 1;

        internal static WSMObject Find(ulong historyId, ulong objectId)
        {
            return Histories.TryGetValue(historyId, out var h) ? h.Get(objectId) : null;
        }

        /// <summary>Empties the modeller; history ids start again from 1.</summary>
        public static bool APIDeleteAllHistories()
        {
            Histories.Clear();
            nextHistoryId = 1;
            return true;
        }

        public static bool APICreateHistory(ref ulong historyId)
        {
            historyId = nextHistoryId++;
            Histories[historyId] = new WSMHistory { Id = historyId };
            return true;
        }

        /// <summary>Reads a model file into an empty history; false when it is missing, unreadable or of a newer version.</summary>
        public static bool APILoadAXMFile(ulong historyId, string path)
        {
            if (!Histories.TryGetValue(historyId, out var main) || main.Objects.Count > 0 || !File.Exists(path)) return false;
            JObject file;
            try { file = JObject.Parse(File.ReadAllText(path)); }
            catch (Exception) { return false; }
            if ((ulong?)file["Version"] > APIWSMConstants.APIAXM_MAJOR_FILE_VERSION) return false;
            var histories = new List<WSMHistory> { main };
            var items = (JArray)file["Histories"] ?? new JArray();
            for (int i = 1; i < items.Count; i++)
            {
                ulong id = 0;
                APICreateHistory(ref id);
                histories.Add(Histories[id]);
            }
            foreach (JObject level in (JArray)file["Levels"] ?? new JArray())
            {
                main.Create(APIWSMConstants.APIObjectType.nLevelType, (string)level["Name"]).Elevation = (double?)level["Elevation"] ?? 0.0;
            }
            for (int i = 0; i < items.Count; i++)
            {
                WSMHistory h = histories[i];
                foreach (JObject body in (JArray)items[i]["Bodies"] ?? new JArray()) LoadBody(main, h, body);
                foreach (JObject instance in (JArray)items[i]["Instances"] ?? new JArray())
                {
                    WSMObject o = h.Create(APIWSMConstants.APIObjectType.nInstanceType, (string)instance["Name"]);
                    SetLayerAndLevels(main, h, o, instance);
                    o.ReferencedHistory = histories[(int)instance["History"]].Id;
                    JObject t = (JObject)instance["Transform"] ?? new JObject();
                    Func<string, double[], APIVector3d> v = (key, d) => { var a = t[key]?.ToObject<double[]>() ?? d; return new APIVector3d(a[0], a[1], a[2]); };
                    APIVector3d origin = v("Origin", new[] { 0.0, 0, 0 });
                    o.Transform = new APITransf3d(v("X", new[] { 1.0, 0, 0 }), v("Y", new[] { 0.0, 1, 0 }), v("Z", new[] { 0.0, 0, 1 }), new APIPoint3d(origin.x, origin.y, origin.z));
                }
            }
            return true;
        }

        private static void SetLayerAndLevels(WSMHistory main, WSMHistory h, WSMObject o, JObject item)
        {
            string layer = (string)item["Layer"];
            if (layer != null)
            {
                o.Layer = h.Named(APIWSMConstants.APIObjectType.nLayerType, layer) ?? h.Create(APIWSMConstants.APIObjectType.nLayerType, layer);
            }
            foreach (string level in (item["Levels"] ?? new JArray()).Select(l => (string)l))
            {
                o.Levels.Add(main.Named(APIWSMConstants.APIObjectType.nLevelType, level) ?? throw new InvalidDataException("No level named " + level));
            }
        }

        internal static void LoadBody(WSMHistory main, WSMHistory h, JObject item)
        {
            WSMObject body = h.Create(APIWSMConstants.APIObjectType.nBodyType, (string)item["Name"]);
            SetLayerAndLevels(main, h, body, item);
            var vertices = new List<WSMObject>();
            foreach (var p in (item["Vertices"] ?? new JArray()).Select(p => p.ToObject<double[]>()))
            {
                WSMObject vertex = h.Create(APIWSMConstants.APIObjectType.nVertexType, null);
                vertex.Point = new APIPoint3d(p[0], p[1], p[2]);
                vertices.Add(vertex);
            }
            var smooth = new HashSet<string>((item["SmoothEdges"] ?? new JArray()).Select(e => EdgeKey((int)e[0], (int)e[1])));
            var edges = new Dictionary<string, WSMObject>();
            foreach (var loop in (item["Faces"] ?? new JArray()).Select(f => f.ToObject<int[]>()))
            {
                WSMObject face = h.Create(APIWSMConstants.APIObjectType.nFaceType, null);
                body.Add(face);
                for (int i = 0; i < loop.Length; i++)
                {
                    int a = loop[i], b = loop[(i + 1) % loop.Length];
                    WSMObject coedge = h.Create(APIWSMConstants.APIObjectType.nCoedgeType, null);
                    coedge.Start = vertices[a];
                    face.Add(coedge);
                    if (!edges.TryGetValue(EdgeKey(a, b), out var edge))
                    {
                        edge = edges[EdgeKey(a, b)] = h.Create(APIWSMConstants.APIObjectType.nEdgeType, null);
                        edge.Smooth = smooth.Contains(EdgeKey(a, b));
                        edge.Add(vertices[a]);
                        if (b != a) edge.Add(vertices[b]);
                    }
                    coedge.Add(edge);
                }
            }
        }

        private static string EdgeKey(int a, int b)
        {
            return Math.Min(a, b) + "-" + Math.Max(a, b);
        }

        public static bool APIGetAllObjectsByTypeReadOnly(ulong historyId, APIWSMConstants.APIObjectType type, out ArrayList objectIds)
        {
            objectIds = new ArrayList();
            if (!Histories.TryGetValue(historyId, out var h)) return false;
            foreach (WSMObject o in h.Objects.Values.Where(o => o.Type == type)) objectIds.Add(o.Id);
            return true;
        }

        /// <summary>The objects of a type below an object (above it when upward is true).</summary>
        public static bool APIGetObjectsByTypeReadOnly(ulong historyId, ulong objectId, APIWSMConstants.APIObjectType type, out ArrayList objectIds, bool upward)
        {
            objectIds = new ArrayList();
            WSMObject o = Find(historyId, objectId);
            if (o == null) return false;
            foreach (WSMObject related in o.Related(type, upward)) objectIds.Add(related.Id);
            return true;
        }

        public static bool APIGetObjectTypeReadOnly(ulong historyId, ulong objectId, out APIWSMConstants.APIObjectType type)
        {
            WSMObject o = Find(historyId, objectId);
            type = o == null ? APIWSMConstants.APIObjectType.nUnSpecifiedType : o.Type;
            return o != null;
        }

        /// <summary>The object's name, and whether it is a body or a group instance.</summary>
        public static bool APIGetObjectPropertiesReadOnly(ulong historyId, ulong objectId, out string name, out bool isModelOrInstance)
        {
            WSMObject o = Find(historyId, objectId);
            name = o?.Name;
            isModelOrInstance = o != null && (o.Type == APIWSMConstants.APIObjectType.nBodyType || o.Type == APIWSMConstants.APIObjectType.nInstanceType);
            return o != null;
        }

        /// <summary>Adds the ids of the levels the object is on to levelIds.</summary>
        public static bool APIGetObjectLevelsReadOnly(ulong historyId, ulong objectId, ArrayList levelIds)
        {
            WSMObject o = Find(historyId, objectId);
            if (o == null) return false;
            foreach (WSMObject level in o.Levels) levelIds.Add(level.Id);
            return true;
        }

        public static bool APIGetLevelDataReadOnly(ulong historyId, ulong levelId, out string name, out double elevation)
        {
            WSMObject o = Find(historyId, levelId);
            bool isLevel = o != null && o.Type == APIWSMConstants.APIObjectType.nLevelType;
            name = isLevel ? o.Name : null;
            elevation = isLevel ? o.Elevation : 0.0;
            return isLevel;
        }

        /// <summary>The layer of the object, or of the nearest object that owns it; hasLayer is false when none has one.</summary>
        public static bool APIGetObjectLayerInfo(ulong historyId, ulong objectId, ref string layerName, ref bool hasLayer)
        {
            WSMObject o = Find(historyId, objectId);
            if (o == null) return false;
            WSMObject layer = o.Layer ?? new[] { APIWSMConstants.APIObjectType.nBodyType, APIWSMConstants.APIObjectType.nInstanceType }
                .SelectMany(t => o.Related(t, true)).Select(owner => owner.Layer).FirstOrDefault(l => l != null);
            hasLayer = layer != null;
            if (hasLayer) layerName = layer.Name;
            return true;
        }

        public static bool APICreateLayer(ulong historyId, string name, bool displayed, out ulong layerId)
        {
            layerId = APIWSMConstants.APIINVALID_ID;
            if (!Histories.TryGetValue(historyId, out var h) || h.Named(APIWSMConstants.APIObjectType.nLayerType, name) != null) return false;
            layerId = h.Create(APIWSMConstants.APIObjectType.nLayerType, name).Id;
            return true;
        }

        /// <summary>Puts each object on the (last) given layer.</summary>
        public static bool APIAddObjectsLayers(ulong historyId, ArrayList layerIds, ArrayList objectIds)
        {
            var layers = layerIds.Cast<ulong>().Select(id => Find(historyId, id)).ToList();
            var objects = objectIds.Cast<ulong>().Select(id => Find(historyId, id)).ToList();
            if (layers.Count == 0 || layers.Concat(objects).Contains(null) || layers.Any(l => l.Type != APIWSMConstants.APIObjectType.nLayerType)) return false;
            foreach (WSMObject o in objects) o.Layer = layers.Last();
            return true;
        }

        public static bool APIGetEdgeOrVertexMarkedSmoothReadOnly(ulong historyId, ulong objectId, ref bool smooth)
        {
            WSMObject o = Find(historyId, objectId);
            if (o == null || (o.Type != APIWSMConstants.APIObjectType.nEdgeType && o.Type != APIWSMConstants.APIObjectType.nVertexType)) return false;
            smooth = o.Smooth;
            return true;
        }

        public static bool APIGetVertexPoint3dReadOnly(ulong historyId, ulong vertexId, out APIPoint3d point)
        {
            WSMObject o = Find(historyId, vertexId);
            point = o?.Point;
            return point != null;
        }

        public static bool APIGetGroupReferencedHistoryReadOnly(ulong historyId, ulong instanceId, out ulong referencedHistoryId)
        {
            WSMObject o = Find(historyId, instanceId);
            referencedHistoryId = o == null ? APIWSMConstants.APIINVALID_ID : o.ReferencedHistory;
            return o != null && o.Type == APIWSMConstants.APIObjectType.nInstanceType;
        }

        public static bool APIGetInstanceTransf3dReadOnly(ulong historyId, ulong instanceId, out APITransf3d transform)
        {
            WSMObject o = Find(historyId, instanceId);
            transform = o?.Transform;
            return transform != null;
        }

        /// <summary>The (history, instance) pairs of the group instances that reference this history.</summary>
        public static bool APIGetHistoryReferencingGroupsReadOnly(ulong historyId, out List<Tuple<ulong, ulong>> instanceIds)
        {
            instanceIds = new List<Tuple<ulong, ulong>>();
            if (!Histories.ContainsKey(historyId)) return false;
            foreach (WSMHistory h in Histories.Values)
                foreach (WSMObject o in h.Objects.Values.Where(o => o.Type == APIWSMConstants.APIObjectType.nInstanceType && o.ReferencedHistory == historyId))
                    instanceIds.Add(Tuple.Create(h.Id, o.Id));
            return true;
        }
    }
}
