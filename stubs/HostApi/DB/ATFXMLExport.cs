// Stand-in for the host API: export of a view to the host's exchange XML (the format that Import.cs reads). Each element
// that the view shows and that has geometry, its "Vertices" ([[x, y, z], ...]) and "Faces" ([[vertex index, ...], ...])
// properties, is written as one body on the layer of its class name. The stand-in writes no SAT files.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    public class ATFXMLExportOptions
    {
        public ElementId ViewId { get; set; }
    }

    public class SATExportOptions
    {
    }

    public partial class Document
    {
        /// <summary>Writes the exchange XML of the view to folder/name; false when it is no view of this document or
        /// the file can't be written.</summary>
        public bool Export(string folder, string name, ATFXMLExportOptions options)
        {
            if (!(GetElement(options.ViewId) is View)) return false;
            var root = new XElement("ATFXML");
            foreach (Element element in new FilteredElementCollector(this, options.ViewId))
            {
                if (!(element.Properties.TryGetValue("Vertices", out var vertices) && vertices is JArray points)) continue;
                if (!(element.Properties.TryGetValue("Faces", out var faces) && faces is JArray loops)) continue;
                root.Add(new XElement("Body", new XAttribute("Layer", element.ClassName), loops.Select(loop => new XElement("Face", loop.Select(i => points[(int)i]).Select(p =>
                    new XElement("Point", new XAttribute("X", (double)p[0]), new XAttribute("Y", (double)p[1]), new XAttribute("Z", (double)p[2])))))));
            }
            try
            {
                root.Save(Path.Combine(folder, name));
            }
            catch (IOException)
            {
                return false;
            }
            return true;
        }

        /// <summary>The stand-in has no SAT writer: the export fails.</summary>
        public bool Export(string folder, string name, ICollection<ElementId> views, SATExportOptions options)
        {
            return false;
        }
    }
}
