// Stand-in for the host API: a document is the stand-in's plain JSON model,
// {"Title": ..., "Elements": [{"Id": 1, "Class": "Wall", "Name": ..., "Properties": {...}}]}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        private readonly Dictionary<int, Element> elements = new Dictionary<int, Element>();
        private int nextId = 1;

        public string Title { get; private set; }

        public string PathName { get; private set; } = "";

        /// <summary>The elements of the model, in id order.</summary>
        public IEnumerable<Element> Elements => elements.Values.OrderBy(e => e.Id.IntegerValue);

        public Element GetElement(ElementId id)
        {
            return id != null && elements.TryGetValue(id.IntegerValue, out var e) ? e : null;
        }

        /// <summary>Adds an element to the model under a new id (or the id it carries).</summary>
        public T AddElement<T>(T element) where T : Element
        {
            if (element.Id == null || elements.ContainsKey(element.Id.IntegerValue))
                element.Id = new ElementId(nextId);
            nextId = Math.Max(nextId, element.Id.IntegerValue + 1);
            element.Document = this;
            if (element.ClassName == null) element.ClassName = element.GetType().Name;
            elements[element.Id.IntegerValue] = element;
            return element;
        }

        public void RemoveElement(ElementId id)
        {
            elements.Remove(id.IntegerValue);
        }

        /// <summary>A new, empty document.</summary>
        public static Document New(string title)
        {
            return new Document { Title = title };
        }

        /// <summary>Reads a document from the stand-in's JSON model file.</summary>
        public static Document Open(string path)
        {
            var json = JObject.Parse(File.ReadAllText(path));
            var doc = new Document { Title = (string)json["Title"] ?? Path.GetFileNameWithoutExtension(path), PathName = Path.GetFullPath(path), IsWorkshared = (bool?)json["Workshared"] ?? false };
            ExtensibleStorage.ExtensibleStorageFile.ReadSchemas(json["Schemas"]);
            foreach (JObject item in (JArray)json["Elements"] ?? new JArray())
            {
                string className = (string)item["Class"] ?? "Element";
                Type type = typeof(Element).Assembly.GetTypes().FirstOrDefault(t => t.Name == className && typeof(Element).IsAssignableFrom(t) && !t.IsAbstract);
                var element = (Element)Activator.CreateInstance(type ?? typeof(Element), true);
                element.ClassName = className;
                element.Name = (string)item["Name"];
                if (item["Id"] != null) element.Id = new ElementId((int)item["Id"]);
                if (item["Properties"] is JObject props)
                    foreach (var p in props.Properties())
                        element.Properties[p.Name] = p.Value is JValue v ? v.Value : p.Value;
                ExtensibleStorage.ExtensibleStorageFile.ReadEntities(element, item["Entities"]);
                doc.AddElement(element);
            }
            return doc;
        }

        /// <summary>
        /// This stub writes the file without raising the DocumentSavingAs event, unlike Revit,
        /// which raises it when a document is saved under a new path.
        /// </summary>
        public void SaveAs(string path)
        {
            var items = new JArray(Elements.Select(e => new JObject(
                new JProperty("Id", e.Id.IntegerValue),
                new JProperty("Class", e.ClassName),
                new JProperty("Name", e.Name),
                new JProperty("Properties", JObject.FromObject(e.Properties)),
                ExtensibleStorage.ExtensibleStorageFile.WriteEntities(e))));
            var model = new JObject(new JProperty("Title", Title), new JProperty("Elements", items), ExtensibleStorage.ExtensibleStorageFile.WriteSchemas(Elements));
            if (IsWorkshared) model.Add("Workshared", true);
            File.WriteAllText(path, model.ToString());
            PathName = Path.GetFullPath(path);
            Title = Path.GetFileNameWithoutExtension(path);
        }
    }
}
