/*
 * Converts any Geometry to indented JSON and back. Writing stamps every object with $type and
 * drops default values; reading uses the root's $type to pick the target type, rejects
 * non-Geometry types and refills dropped defaults, so both settings must stay in step.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PrimitiveGeometry
{
    public static class JsonCore
    {
        public static string SerializeToJson(PrimitiveGeometry.Geo.Geometry primObj)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.Objects,
            };

            return JsonConvert.SerializeObject(primObj, Newtonsoft.Json.Formatting.Indented, settings);
        }

        public static object DeserializeFromJson(string json)
        {
            try
            {
                // Keeps only the name before the first comma, so Type.GetType searches just the
                // calling assembly and core library; a missing $type or bad JSON throws and ends
                // in null.
                string typename = JObject.Parse(json)["$type"].ToString().Split(',')[0];
                Type t = Type.GetType(typename);
                // Any type outside the Geometry hierarchy yields null before deserializing.
                if (t == null || !typeof(PrimitiveGeometry.Geo.Geometry).IsAssignableFrom(t))
                {
                    return null;
                }

                JsonSerializerSettings settings = new JsonSerializerSettings
                {
                    DefaultValueHandling = DefaultValueHandling.Populate,
                    NullValueHandling = NullValueHandling.Ignore,
                    TypeNameHandling = TypeNameHandling.Auto,
                };

                return JsonConvert.DeserializeObject(json, t, settings);
            } 
            catch (Exception)
            {
                return null;
            }
        }
    }
}
