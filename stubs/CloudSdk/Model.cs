// Stand-in for the maker's cloud SDK: the JSON answers. A DynamicDictionary holds a JSON object's values by name and a
// JSON array's values by their index ("0", "1", ...), nested values as DynamicDictionary too; a DynamicJsonResponse
// also converts the whole answer to a typed model such as Versions (an item's versions).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Autodesk.Forge.Model
{
    public class DynamicDictionary
    {
        public Dictionary<string, object> Dictionary { get; } = new Dictionary<string, object>();

        public IEnumerable<KeyValuePair<string, object>> Items() { return Dictionary; }

        internal static object FromJson(JToken token)
        {
            if (token is JObject json)
            {
                var dictionary = new DynamicDictionary();
                foreach (var property in json.Properties()) dictionary.Dictionary[property.Name] = FromJson(property.Value);
                return dictionary;
            }
            if (token is JArray array)
            {
                var dictionary = new DynamicDictionary();
                foreach (var item in array.Select((value, index) => new { value, index })) dictionary.Dictionary[item.index.ToString()] = FromJson(item.value);
                return dictionary;
            }
            return ((JValue)token).Value;
        }
    }

    public class DynamicJsonResponse : DynamicDictionary
    {
        private readonly JObject json;

        public DynamicJsonResponse(JObject json)
        {
            this.json = json;
            foreach (var property in json.Properties()) Dictionary[property.Name] = FromJson(property.Value);
        }

        public T ToObject<T>() { return json.ToObject<T>(); }
    }

    /// <summary>An item's versions, newest first.</summary>
    public class Versions
    {
        public List<VersionsData> Data { get; set; }
    }

    public class VersionsData
    {
        public VersionsAttributes Attributes { get; set; }
        public VersionsRelationships Relationships { get; set; }
    }

    public class VersionsAttributes
    {
        public int? VersionNumber { get; set; }

        /// <summary>The version's extension; its data is free JSON.</summary>
        public VersionsExtension Extension { get; set; }
    }

    public class VersionsExtension
    {
        public object Data { get; set; }
    }

    public class VersionsRelationships
    {
        public Relationship Derivatives { get; set; }
    }

    public class Relationship
    {
        public RelationshipData Data { get; set; }
    }

    public class RelationshipData
    {
        public string Id { get; set; }
    }
}
