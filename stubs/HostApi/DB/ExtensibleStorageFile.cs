// Stand-in for the host API: extensible storage in the stand-in's JSON model file. The file lists the
// schemas its entities use ("Schemas") and each element its entities ("Entities"); opening a file
// registers the schemas the session does not know yet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    internal static class ExtensibleStorageFile
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>
        {
            { "string", typeof(string) }, { "int", typeof(int) }, { "short", typeof(short) }, { "byte", typeof(byte) },
            { "double", typeof(double) }, { "float", typeof(float) }, { "bool", typeof(bool) }, { "Guid", typeof(Guid) },
            { "ElementId", typeof(ElementId) }, { "XYZ", typeof(XYZ) }, { "UV", typeof(UV) }, { "Entity", typeof(Entity) },
        };

        private static string NameOf(Type type) { return type == null ? null : types.First(p => p.Value == type).Key; }

        private static Type TypeOf(JToken name) { return name == null || name.Type == JTokenType.Null ? null : types[(string)name]; }

        /// <summary>The schemas of the elements' entities, with the sub-schemas their fields name (none when no element has an entity).</summary>
        public static JProperty[] WriteSchemas(IEnumerable<Element> elements)
        {
            var found = new Dictionary<Guid, Schema>();
            var pending = new Stack<Schema>(elements.SelectMany(e => e.Entities).Select(e => e.Schema));
            while (pending.Count > 0)
            {
                Schema schema = pending.Pop();
                if (schema == null || found.ContainsKey(schema.GUID)) continue;
                found.Add(schema.GUID, schema);
                foreach (Field f in schema.fields.Where(f => f.SubSchemaGUID != Guid.Empty)) pending.Push(Schema.Lookup(f.SubSchemaGUID));
            }
            if (found.Count == 0) return new JProperty[0];
            return new[] { new JProperty("Schemas", new JArray(found.Values.Select(s => new JObject(
                new JProperty("Guid", s.GUID.ToString()), new JProperty("Name", s.SchemaName), new JProperty("VendorId", s.VendorId),
                new JProperty("Documentation", s.Documentation), new JProperty("ApplicationGuid", s.ApplicationGUID.ToString()),
                new JProperty("Fields", new JArray(s.fields.Select(f => new JObject(
                    new JProperty("Name", f.FieldName), new JProperty("Container", f.ContainerType.ToString()),
                    new JProperty("KeyType", NameOf(f.KeyType)), new JProperty("ValueType", NameOf(f.ValueType)),
                    new JProperty("SubSchema", f.SubSchemaGUID.ToString()), new JProperty("Spec", f.Spec.TypeId))))))))) };
        }

        public static void ReadSchemas(JToken schemas)
        {
            foreach (JObject s in (JArray)schemas ?? new JArray())
            {
                var guid = new Guid((string)s["Guid"]);
                if (Schema.Lookup(guid) != null) continue;
                var builder = new SchemaBuilder(guid);
                builder.SetSchemaName((string)s["Name"]);
                builder.SetVendorId((string)s["VendorId"]);
                builder.SetDocumentation((string)s["Documentation"]);
                builder.SetApplicationGUID(new Guid((string)s["ApplicationGuid"]));
                foreach (JObject f in (JArray)s["Fields"])
                {
                    string name = (string)f["Name"];
                    var container = (ContainerType)Enum.Parse(typeof(ContainerType), (string)f["Container"]);
                    FieldBuilder field = container == ContainerType.Map ? builder.AddMapField(name, TypeOf(f["KeyType"]), TypeOf(f["ValueType"]))
                        : container == ContainerType.Array ? builder.AddArrayField(name, TypeOf(f["ValueType"])) : builder.AddSimpleField(name, TypeOf(f["ValueType"]));
                    field.SetSubSchemaGUID(new Guid((string)f["SubSchema"]));
                    field.SetSpec(new ForgeTypeId((string)f["Spec"]));
                }
                builder.Finish();
            }
        }

        public static JProperty[] WriteEntities(Element element)
        {
            var entities = element.Entities.ToList();
            return entities.Count == 0 ? new JProperty[0] : new[] { new JProperty("Entities", new JArray(entities.Select(WriteEntity))) };
        }

        public static void ReadEntities(Element element, JToken entities)
        {
            foreach (JObject e in (JArray)entities ?? new JArray()) element.SetEntity(ReadEntity(e));
        }

        private static JToken WriteEntity(Entity entity)
        {
            if (!entity.IsValid()) return JValue.CreateNull();
            return new JObject(new JProperty("Schema", entity.SchemaGUID.ToString()),
                new JProperty("Values", new JObject(entity.values.Select(p => new JProperty(p.Key, WriteValue(entity.Schema.GetField(p.Key), p.Value))))));
        }

        private static Entity ReadEntity(JToken token)
        {
            if (token.Type == JTokenType.Null) return new Entity();
            var entity = new Entity(new Guid((string)token["Schema"]));
            foreach (JProperty p in ((JObject)token["Values"]).Properties())
                entity.values[p.Name] = ReadValue(entity.Schema.GetField(p.Name), p.Value);
            return entity;
        }

        private static JToken WriteValue(Field field, object value)
        {
            switch (field.ContainerType)
            {
                case ContainerType.Array: return new JArray(((IEnumerable)value).Cast<object>().Select(WriteSimple));
                case ContainerType.Map: return new JArray(((Dictionary<object, object>)value).Select(p => new JArray(WriteSimple(p.Key), WriteSimple(p.Value))));
                default: return WriteSimple(value);
            }
        }

        private static object ReadValue(Field field, JToken token)
        {
            switch (field.ContainerType)
            {
                case ContainerType.Array: return token.Select(t => ReadSimple(field.ValueType, t)).ToList();
                case ContainerType.Map: return token.ToDictionary(t => ReadSimple(field.KeyType, t[0]), t => ReadSimple(field.ValueType, t[1]));
                default: return ReadSimple(field.ValueType, token);
            }
        }

        private static JToken WriteSimple(object value)
        {
            switch (value)
            {
                case Entity e: return WriteEntity(e);
                case ElementId id: return id.IntegerValue;
                case Guid g: return g.ToString();
                case XYZ p: return new JArray(p.X, p.Y, p.Z);
                case UV uv: return new JArray(uv.U, uv.V);
                default: return new JValue(value);
            }
        }

        private static object ReadSimple(Type type, JToken token)
        {
            if (type == typeof(Entity)) return ReadEntity(token);
            if (type == typeof(ElementId)) return new ElementId((int)token);
            if (type == typeof(Guid)) return new Guid((string)token);
            if (type == typeof(XYZ)) return new XYZ((double)token[0], (double)token[1], (double)token[2]);
            if (type == typeof(UV)) return new UV((double)token[0], (double)token[1]);
            return token.ToObject(type);
        }
    }
}
