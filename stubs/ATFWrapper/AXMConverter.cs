// Stand-in for the converter from the native modeller's histories to the host's exchange XML (ATF XML). It writes
// the faces of the bodies that a history holds, and of the histories its group instances reference (placed by
// their transforms), leaving out the (history, object) pairs excluded:
//   <ATFXML Source="model.axm"><Body Layer="Walls"><Face><Point X=".." Y=".." Z=".."/>...</Face>...</Body>...</ATFXML>
// A body or instance without a layer gives its own layer to what it holds; a body with no layer has no Layer attribute.
// The other way, an exchange XML file is read into a new history, a body for each Body on its layer, the faces' points
// shared where they meet.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using WSMDotNetWrapper;

namespace ATFWrapper
{
    public static class AXMConverter
    {
        public static bool ConvertAXM2XML(ulong historyId, ref List<KeyValuePair<ulong, ulong>> excludeIds, string axmFilePath, string xmlFilePath)
        {
            if (!WSMAPI.Histories.ContainsKey(historyId)) return false;
            var root = new XElement("ATFXML", new XAttribute("Source", Path.GetFileName(axmFilePath)));
            WriteHistory(root, historyId, new HashSet<KeyValuePair<ulong, ulong>>(excludeIds), p => p, null);
            try
            {
                root.Save(xmlFilePath);
            }
            catch (IOException)
            {
                return false;
            }
            return true;
        }

        /// <summary>Reads an exchange XML file into a new history of the modeller and sets historyId to it; false
        /// when the file is missing or no exchange XML.</summary>
        public static bool ConvertXML2AXM(string xmlFilePath, ref ulong historyId)
        {
            XElement root;
            try
            {
                root = XDocument.Load(xmlFilePath).Root;
            }
            catch (Exception e) when (e is IOException || e is System.Xml.XmlException)
            {
                return false;
            }
            if (root.Name != "ATFXML") return false;
            ulong id = 0;
            WSMAPI.APICreateHistory(ref id);
            WSMHistory history = WSMAPI.Histories[id];
            foreach (XElement body in root.Elements("Body"))
            {
                var vertices = new List<string>();
                var faces = new JArray(body.Elements("Face").Select(face => new JArray(face.Elements("Point").Select(p =>
                {
                    string point = string.Join(",", new[] { "X", "Y", "Z" }.Select(a => (string)p.Attribute(a)));
                    if (!vertices.Contains(point)) vertices.Add(point);
                    return vertices.IndexOf(point);
                }))));
                var item = new JObject(new JProperty("Vertices", new JArray(vertices.Select(v => new JArray(v.Split(',').Select(c => double.Parse(c, System.Globalization.CultureInfo.InvariantCulture)))))),
                    new JProperty("Faces", faces));
                if (body.Attribute("Layer") != null) item["Layer"] = (string)body.Attribute("Layer");
                WSMAPI.LoadBody(history, history, item);
            }
            historyId = id;
            return true;
        }

        private static void WriteHistory(XElement root, ulong historyId, HashSet<KeyValuePair<ulong, ulong>> excluded, Func<APIPoint3d, APIPoint3d> place, WSMObject owner)
        {
            foreach (WSMObject o in WSMAPI.Histories[historyId].Objects.Values)
            {
                if (excluded.Contains(new KeyValuePair<ulong, ulong>(historyId, o.Id))) continue;
                WSMObject layer = o.Layer ?? owner?.Layer;
                if (o.Type == APIWSMConstants.APIObjectType.nBodyType)
                {
                    var body = new XElement("Body", layer == null ? null : new XAttribute("Layer", layer.Name));
                    foreach (WSMObject face in o.Children)
                    {
                        body.Add(new XElement("Face", face.Children.Select(coedge => place(coedge.Start.Point)).Select(p =>
                            new XElement("Point", new XAttribute("X", p.x), new XAttribute("Y", p.y), new XAttribute("Z", p.z)))));
                    }
                    root.Add(body);
                }
                else if (o.Type == APIWSMConstants.APIObjectType.nInstanceType && WSMAPI.Histories.ContainsKey(o.ReferencedHistory))
                {
                    APITransf3d t = o.Transform;
                    Func<APIPoint3d, APIPoint3d> placed = p => place(new APIPoint3d(
                        t.op_FunctionCall(0, 0) * p.x + t.op_FunctionCall(0, 1) * p.y + t.op_FunctionCall(0, 2) * p.z + t.op_FunctionCall(0, 3),
                        t.op_FunctionCall(1, 0) * p.x + t.op_FunctionCall(1, 1) * p.y + t.op_FunctionCall(1, 2) * p.z + t.op_FunctionCall(1, 3),
                        t.op_FunctionCall(2, 0) * p.x + t.op_FunctionCall(2, 1) * p.y + t.op_FunctionCall(2, 2) * p.z + t.op_FunctionCall(2, 3)));
                    WriteHistory(root, o.ReferencedHistory, excluded, placed, o.Layer != null ? o : owner);
                }
            }
        }
    }
}
