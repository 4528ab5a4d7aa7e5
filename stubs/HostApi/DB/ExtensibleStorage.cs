// Stand-in for the host API: extensible storage. Schemas are registered for the session by their
// Guid; an entity holds field values of one schema and is attached to an element; values of fields
// with a measurable spec are kept in internal units.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum ContainerType { Simple, Array, Map }

    /// <summary>Who may read or write a schema's entities: anyone, or only the schema's vendor.</summary>
    public enum AccessLevel { Public, Vendor }

    /// <summary>For its lifetime, code acts as the given vendor's (the host's internal access override).</summary>
    internal class SchemaAccessOverride : IDisposable
    {
        [ThreadStatic] internal static string VendorId;
        private readonly string previous;

        internal SchemaAccessOverride(Guid applicationId, string vendorId) { previous = VendorId; VendorId = vendorId; }

        public void Dispose() { VendorId = previous; }

        internal static void Check(Schema schema, AccessLevel level)
        {
            // Vendor access here turns only on the vendor id that a SchemaAccessOverride sets for
            // the current thread, unlike Revit, which compares the schema's vendor with that of
            // the calling add-in; with no override active, the thread's vendor id is null, so
            // every Vendor-level read or write throws.
            if (level == AccessLevel.Vendor && VendorId != schema.VendorId)
                throw new Exceptions.InvalidOperationException("Only vendor " + schema.VendorId + " may use schema " + schema.SchemaName + ".");
        }
    }

    public class SchemaBuilder
    {
        private readonly Schema schema;

        public SchemaBuilder(Guid guid) { schema = new Schema(guid); }

        public void SetSchemaName(string name) { schema.SchemaName = name; }
        public void SetVendorId(string vendorId) { schema.VendorId = vendorId; }
        public void SetDocumentation(string documentation) { schema.Documentation = documentation; }
        public void SetApplicationGUID(Guid guid) { schema.ApplicationGUID = guid; }
        public void SetReadAccessLevel(AccessLevel level) { schema.ReadAccessLevel = level; }
        public void SetWriteAccessLevel(AccessLevel level) { schema.WriteAccessLevel = level; }

        /// <summary>
        /// This stub accepts any field name and any value type, unlike Revit, which takes only its
        /// supported value types and valid field names and throws for the others.
        /// </summary>
        public FieldBuilder AddSimpleField(string name, Type type) { return Add(name, ContainerType.Simple, null, type); }
        public FieldBuilder AddArrayField(string name, Type type) { return Add(name, ContainerType.Array, null, type); }
        public FieldBuilder AddMapField(string name, Type keyType, Type valueType) { return Add(name, ContainerType.Map, keyType, valueType); }

        private FieldBuilder Add(string name, ContainerType container, Type keyType, Type valueType)
        {
            if (schema.GetField(name) != null) throw new ArgumentException("The field " + name + " is already defined.");
            var field = new Field(schema, name, container, keyType, valueType);
            schema.fields.Add(field);
            return new FieldBuilder(field);
        }

        /// <summary>Registers the schema for the session; a Guid can be registered once.</summary>
        public Schema Finish()
        {
            lock (Schema.registry)
            {
                if (Schema.registry.ContainsKey(schema.GUID)) throw new InvalidOperationException("A schema with Guid " + schema.GUID + " already exists.");
                Schema.registry[schema.GUID] = schema;
            }
            return schema;
        }
    }

    public class FieldBuilder
    {
        private readonly Field field;

        internal FieldBuilder(Field field) { this.field = field; }

        public FieldBuilder SetSubSchemaGUID(Guid guid) { field.SubSchemaGUID = guid; return this; }
        public FieldBuilder SetSpec(ForgeTypeId spec) { field.Spec = spec; return this; }
    }

    public class Schema
    {
        internal static readonly Dictionary<Guid, Schema> registry = new Dictionary<Guid, Schema>();
        internal readonly List<Field> fields = new List<Field>();

        internal Schema(Guid guid) { GUID = guid; }

        public Guid GUID { get; }
        public string SchemaName { get; internal set; } = "";
        public string VendorId { get; internal set; } = "";
        public string Documentation { get; internal set; } = "";
        public Guid ApplicationGUID { get; internal set; }
        public AccessLevel ReadAccessLevel { get; internal set; }
        public AccessLevel WriteAccessLevel { get; internal set; }

        public static Schema Lookup(Guid guid) { lock (registry) return registry.TryGetValue(guid, out var s) ? s : null; }

        public Field GetField(string name) { return fields.FirstOrDefault(f => f.FieldName == name); }

        public IList<Field> ListFields() { return new List<Field>(fields); }
    }

    public class Field
    {
        internal Field(Schema schema, string name, ContainerType container, Type keyType, Type valueType)
        {
            Schema = schema; FieldName = name; ContainerType = container; KeyType = keyType; ValueType = valueType;
        }

        public Schema Schema { get; }
        public string FieldName { get; }
        public ContainerType ContainerType { get; }
        public Type KeyType { get; }
        public Type ValueType { get; }
        public Guid SubSchemaGUID { get; internal set; }
        public ForgeTypeId Spec { get; internal set; } = new ForgeTypeId();

        /// <summary>Whether values of the field can be given in the unit (it shows values of the field's spec).</summary>
        public bool CompatibleUnit(ForgeTypeId unitTypeId) { return UnitUtils.Measures(unitTypeId, Spec); }

        /// <summary>Whether values are measured (kept in internal units and converted on the way in and out).</summary>
        internal bool IsMeasurable => (ValueType == typeof(double) || ValueType == typeof(float) || ValueType == typeof(XYZ) || ValueType == typeof(UV))
                                      && !Spec.Empty() && Spec != SpecTypeId.Custom;
    }

    /// <summary>The field values of one schema. An entity built without a schema is not valid.</summary>
    public class Entity
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Entity() { }

        public Entity(Schema schema) { Schema = schema ?? throw new ArgumentNullException(nameof(schema)); }

        public Entity(Guid schemaGuid) : this(Schema.Lookup(schemaGuid)) { }

        public Schema Schema { get; }

        public Guid SchemaGUID => Schema?.GUID ?? Guid.Empty;

        public bool IsValid() { return Schema != null; }

        public T Get<T>(string fieldName) { return Get<T>(FieldOf(fieldName), null); }
        public T Get<T>(Field field) { return Get<T>(field, null); }
        public T Get<T>(string fieldName, ForgeTypeId unit) { return Get<T>(FieldOf(fieldName), unit); }

        public T Get<T>(Field field, ForgeTypeId unit)
        {
            Check(field, unit);
            SchemaAccessOverride.Check(Schema, Schema.ReadAccessLevel);
            values.TryGetValue(field.FieldName, out object stored);
            object result;
            switch (field.ContainerType)
            {
                case ContainerType.Array:
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(field.ValueType));
                    foreach (object v in (IEnumerable)stored ?? new object[0]) list.Add(Convert(field, v, unit, false));
                    result = list;
                    break;
                case ContainerType.Map:
                    var map = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType));
                    foreach (DictionaryEntry p in (IDictionary)stored ?? new Hashtable()) map.Add(p.Key, Convert(field, p.Value, unit, false));
                    result = map;
                    break;
                default:
                    result = stored == null ? DefaultOf(field.ValueType) : Convert(field, stored, unit, false);
                    break;
            }
            if (!(result is T)) throw new InvalidCastException("The field " + field.FieldName + " does not hold " + typeof(T).Name + ".");
            return (T)result;
        }

        public void Set<T>(string fieldName, T value) { Set(FieldOf(fieldName), value, null); }
        public void Set<T>(Field field, T value) { Set(field, value, null); }
        public void Set<T>(string fieldName, T value, ForgeTypeId unit) { Set(FieldOf(fieldName), value, unit); }

        public void Set<T>(Field field, T value, ForgeTypeId unit)
        {
            Check(field, unit);
            SchemaAccessOverride.Check(Schema, Schema.WriteAccessLevel);
            if (value == null) throw new ArgumentNullException(nameof(value));
            switch (field.ContainerType)
            {
                case ContainerType.Array:
                    var list = new List<object>();
                    foreach (object v in (IEnumerable)value) list.Add(Convert(field, CheckValue(field, v), unit, true));
                    values[field.FieldName] = list;
                    break;
                case ContainerType.Map:
                    var map = new Dictionary<object, object>();
                    foreach (DictionaryEntry p in (IDictionary)value) map[p.Key] = Convert(field, CheckValue(field, p.Value), unit, true);
                    values[field.FieldName] = map;
                    break;
                default:
                    values[field.FieldName] = Convert(field, CheckValue(field, value), unit, true);
                    break;
            }
        }

        public void Clear(Field field) { values.Remove(field.FieldName); }

        /// <summary>A copy of this entity (entities are values: an element hands out copies).</summary>
        internal Entity Copy()
        {
            var copy = Schema == null ? new Entity() : new Entity(Schema);
            foreach (var p in values) copy.values[p.Key] = CopyValue(p.Value);
            return copy;
        }

        private static object CopyValue(object v)
        {
            if (v is Entity e) return e.Copy();
            if (v is List<object> l) return l.Select(CopyValue).ToList();
            if (v is Dictionary<object, object> m) return m.ToDictionary(p => p.Key, p => CopyValue(p.Value));
            return v;
        }

        private Field FieldOf(string name)
        {
            if (Schema == null) throw new InvalidOperationException("The entity is not valid.");
            return Schema.GetField(name) ?? throw new ArgumentException("The field " + name + " does not exist in schema " + Schema.SchemaName + ".");
        }

        private void Check(Field field, ForgeTypeId unit)
        {
            if (Schema == null) throw new InvalidOperationException("The entity is not valid.");
            if (field == null || field.Schema != Schema) throw new ArgumentException("The field does not belong to schema " + Schema.SchemaName + ".");
            if (field.IsMeasurable && (unit == null || !UnitUtils.IsUnit(unit)))
                throw new ArgumentException("The field " + field.FieldName + " needs a unit.");
        }

        private static object CheckValue(Field field, object value)
        {
            if (value is Entity e && field.SubSchemaGUID != Guid.Empty && e.IsValid() && e.SchemaGUID != field.SubSchemaGUID)
                throw new ArgumentException("The entity does not match the sub-schema of field " + field.FieldName + ".");
            return value is Entity entity ? entity.Copy() : value;
        }

        private static object Convert(Field field, object value, ForgeTypeId unit, bool toInternal)
        {
            if (!field.IsMeasurable) return value is Entity e ? e.Copy() : value;
            Func<double, double> f = d => toInternal ? UnitUtils.ConvertToInternalUnits(d, unit) : UnitUtils.ConvertFromInternalUnits(d, unit);
            if (value is XYZ p) return new XYZ(f(p.X), f(p.Y), f(p.Z));
            if (value is UV uv) return new UV(f(uv.U), f(uv.V));
            if (value is float fl) return (float)f(fl);
            return f((double)value);
        }

        private static object DefaultOf(Type type)
        {
            if (type == typeof(string)) return "";
            if (type == typeof(ElementId)) return ElementId.InvalidElementId;
            if (type == typeof(Entity)) return new Entity();
            if (type == typeof(XYZ)) return XYZ.Zero;
            if (type == typeof(UV)) return new UV(0, 0);
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>An element that only holds extensible storage.</summary>
    public class DataStorage : Element
    {
        /// <summary>
        /// Unlike Revit, this stub adds the element without needing an open transaction.
        /// </summary>
        public static DataStorage Create(Document document) { return document.AddElement(new DataStorage()); }
    }

    /// <summary>Passes the elements that carry an entity of the given schema.</summary>
    public class ExtensibleStorageFilter : ElementFilter
    {
        private readonly Guid schemaGuid;

        public ExtensibleStorageFilter(Guid schemaGuid) { this.schemaGuid = schemaGuid; }

        public override bool PassesFilter(Element element) { return element.HasEntity(schemaGuid); }
    }
}

namespace Autodesk.Revit.DB
{
    using Autodesk.Revit.DB.ExtensibleStorage;

    public partial class Element
    {
        private readonly Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();

        /// <summary>A copy of the element's entity of this schema, or an invalid entity.</summary>
        public Entity GetEntity(Schema schema) { return entities.TryGetValue(schema.GUID, out var e) ? e.Copy() : new Entity(); }

        /// <summary>
        /// Unlike Revit, this stub stores the entity without needing an open transaction on the
        /// element's document.
        /// </summary>
        public void SetEntity(Entity entity)
        {
            if (entity == null || !entity.IsValid()) throw new ArgumentException("The entity is not valid.");
            entities[entity.SchemaGUID] = entity.Copy();
        }

        public bool DeleteEntity(Schema schema) { return entities.Remove(schema.GUID); }

        internal bool HasEntity(Guid schemaGuid) { return entities.ContainsKey(schemaGuid); }

        internal IEnumerable<Entity> Entities => entities.Values;
    }
}

namespace Autodesk.Revit.DB
{
    using Autodesk.Revit.DB.ExtensibleStorage;

    public partial class Document
    {
        /// <summary>Removes the schema's entities from the document's elements and the schema from the session.</summary>
        public void EraseSchemaAndAllEntities(Schema schema)
        {
            foreach (Element element in Elements) element.DeleteEntity(schema);
            lock (Schema.registry) Schema.registry.Remove(schema.GUID);
        }
    }
}
