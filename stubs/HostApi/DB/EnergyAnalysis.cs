// Stand-in for the host API: the energy-analysis settings and detail model of a document, and the gbXML
// export. The settings are an element of class EnergyDataSettings whose "AnalysisType" property names the mode
// (default BuildingElements); the export writes each element of class Space as a gbXML space.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public enum ExportEnergyModelType { SpatialElement, BuildingElement }

    public class GBXMLExportOptions
    {
        public ExportEnergyModelType ExportEnergyModelType { get; set; }
    }

    public partial class Document
    {
        /// <summary>Writes the document's spaces as gbXML to FOLDER/NAME.xml.</summary>
        public bool Export(string folder, string name, GBXMLExportOptions options)
        {
            XNamespace gb = "http://www.gbxml.org/schema";
            var spaces = Elements.Where(e => e.ClassName == "Space").Select(e => new XElement(gb + "Space",
                new XAttribute("id", "sp-" + e.Id.IntegerValue), new XElement(gb + "Name", e.Name),
                e.Properties.TryGetValue("Area", out var area) ? new XElement(gb + "Area", area) : null));
            var xml = new XDocument(new XElement(gb + "gbXML", new XElement(gb + "Campus", new XAttribute("id", "campus"),
                new XElement(gb + "Building", new XAttribute("id", "building"), new XElement(gb + "Name", Title), spaces))));
            xml.Save(Path.Combine(folder, name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? name : name + ".xml"));
            return true;
        }
    }
}

namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisMode { ConceptualMasses, BuildingElements }

    public enum EnergyModelType { SpatialElement, BuildingElement }

    public class EnergyDataSettings : Element
    {
        public AnalysisMode AnalysisType
        {
            get { return Properties.TryGetValue("AnalysisType", out var v) && v != null ? (AnalysisMode)Enum.Parse(typeof(AnalysisMode), v.ToString()) : AnalysisMode.BuildingElements; }
        }

        /// <summary>The document's settings element, or the default settings where it holds none.</summary>
        public static EnergyDataSettings GetFromDocument(Document document)
        {
            return document.Elements.OfType<EnergyDataSettings>().FirstOrDefault() ?? new EnergyDataSettings();
        }
    }

    public class EnergyAnalysisDetailModelOptions
    {
        public EnergyModelType EnergyModelType { get; set; }
    }

    public class EnergyAnalysisDetailModel : Element
    {
        public static EnergyAnalysisDetailModel GetMainEnergyAnalysisDetailModel(Document document)
        {
            return document.Elements.OfType<EnergyAnalysisDetailModel>().FirstOrDefault();
        }

        /// <summary>Replaces the document's detail model by a new one of the options' type.</summary>
        public static EnergyAnalysisDetailModel Create(Document document, EnergyAnalysisDetailModelOptions options)
        {
            foreach (var old in document.Elements.OfType<EnergyAnalysisDetailModel>().ToList()) document.RemoveElement(old.Id);
            var model = new EnergyAnalysisDetailModel { Name = "Energy Analysis Model" };
            model.Properties["EnergyModelType"] = options.EnergyModelType.ToString();
            return document.AddElement(model);
        }
    }
}
