// Stand-in for the native generator of the modeller's model files: it writes a history of the modeller (stubs/WSM)
// as a model file, in the JSON format that stubs/WSM reads: the levels given, and the history's bodies, each with
// its layer, its vertices and its faces (the vertex indices of each face's loop).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using WSMDotNetWrapper;

namespace RFAToAXMDotNetWrapper
{
    public class AXMGenerator
    {
        /// <summary>Writes history historyId to axmPath with the levels (name, elevation); false when there is no such
        /// history or the file can't be written. The two arguments that the callers leave null are not read.</summary>
        public bool Generate(ulong historyId, ref string axmPath, object unusedA, object unusedB, List<KeyValuePair<string, double>> levels)
        {
            if (!WSMAPI.Histories.TryGetValue(historyId, out WSMHistory history)) return false;
            var bodies = new JArray();
            foreach (WSMObject body in history.Objects.Values.Where(o => o.Type == APIWSMConstants.APIObjectType.nBodyType))
            {
                List<WSMObject> vertices = body.Related(APIWSMConstants.APIObjectType.nVertexType, false);
                var item = new JObject(new JProperty("Name", body.Name),
                    new JProperty("Vertices", new JArray(vertices.Select(v => new JArray(v.Point.x, v.Point.y, v.Point.z)))),
                    new JProperty("Faces", new JArray(body.Children.Select(face => new JArray(face.Children.Select(coedge => vertices.IndexOf(coedge.Start)))))));
                if (body.Layer != null) item["Layer"] = body.Layer.Name;
                bodies.Add(item);
            }
            var file = new JObject(new JProperty("Version", APIWSMConstants.APIAXM_MAJOR_FILE_VERSION),
                new JProperty("Levels", new JArray((levels ?? new List<KeyValuePair<string, double>>()).Select(l => new JObject(new JProperty("Name", l.Key), new JProperty("Elevation", l.Value))))),
                new JProperty("Histories", new JArray(new JObject(new JProperty("Bodies", bodies)))));
            try
            {
                File.WriteAllText(axmPath, file.ToString());
            }
            catch (IOException)
            {
                return false;
            }
            return true;
        }
    }
}
