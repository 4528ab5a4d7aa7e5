// Stand-in for the host API: importing files into a document.
// - A model file of the modeller (Import(file, AXMImportOptions, view)): the host raises FileImporting, hands the
//   file to the active server of the built-in importer service (AXMImporterService.cs), imports the exchange XML
//   that the server names as its output as one ImportInstance, raises FileImported with that instance's id (the
//   invalid id when the server gave no output) and returns it.
// - An exchange XML file (Import(file, ATFXMLImportOptions)): one DirectShape a layer.
// The exchange XML: <ATFXML><Body Layer=".."><Face><Point X=".." Y=".." Z=".."/>...</Face>...</Body>...</ATFXML>.
// A face of fewer than three points is unsupported geometric data, a body with no face left is a lost object:
// each posts its import warning.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.DB
{
    public enum ImportExportFileFormat { FormIt }

    public class AXMImportOptions
    {
        public bool ImportLevels { get; set; } = true;
        public bool CreateMassfloors { get; set; }
        public XYZ ReferencePoint { get; set; }
    }

    public enum DirectShapeCreationMode { kMultipleDirectShapesByLayer }

    public enum GeometryConversionTarget { kPrefersSolid, kPrefersMesh }

    public enum MeshEdgeVisibilityOption { kVisibleWhenUntransformed }

    public class GeometryTypeConversionPriorities
    {
        public GeometryTypeConversionPriorities(GeometryConversionTarget target) { }
    }

    public class GeometryConversionOptions
    {
        public GeometryTypeConversionPriorities MeshConversionPriorities { get; set; }
        public GeometryTypeConversionPriorities SolidConversionPriorities { get; set; }
        public MeshEdgeVisibilityOption MeshEdgeVisibilityOption { get; set; }
    }

    public class ATFXMLImportOptions
    {
        public DirectShapeCreationMode CreationMode { get; set; }
        public GeometryConversionOptions GeometryConversionOptions { get; } = new GeometryConversionOptions();
    }

    /// <summary>The imported content of a file; "Layers" lists its layers, "Faces" counts its faces.</summary>
    public class ImportInstance : Element
    {
    }

    public static class ExternalFileUtils
    {
        /// <summary>The host's temporary folder for the files made from one file name (created when missing).</summary>
        public static string GetFileBasedTempFolder(string fileName)
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "HostImport", fileName)).FullName;
        }
    }

    public partial class Document
    {
        internal View activeView;

        /// <summary>The view that the host program shows the document in.</summary>
        public View ActiveView { get => activeView ?? new View(this); set => activeView = value; }

        public ElementId Import(string file, AXMImportOptions options, View view)
        {
            ControlledApplication.Session?.RaiseFileImporting(new FileImportingEventArgs(this, file));
            var service = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.AXMImporterService) as SingleServerService;
            var data = new AXMImporterServiceData(this, file, options);
            ElementId id = ElementId.InvalidElementId;
            if (service?.ActiveServer is IAXMImporterServer server && server.ImportAXM(data) && File.Exists(data.OutputPath))
            {
                var bodies = ReadExchangeFile(data.OutputPath);
                if (bodies.Count > 0)
                {
                    var instance = AddElement(new ImportInstance { Name = Path.GetFileName(file) });
                    instance.Properties["Layers"] = string.Join(",", bodies.Select(b => b.Key).Distinct());
                    instance.Properties["Faces"] = bodies.Sum(b => b.Value);
                    id = instance.Id;
                }
            }
            ControlledApplication.Session?.RaiseFileImported(new FileImportedEventArgs(this, file, id));
            return id;
        }

        public IList<ElementId> Import(string file, ATFXMLImportOptions options)
        {
            var ids = new List<ElementId>();
            foreach (var layer in ReadExchangeFile(file).GroupBy(b => b.Key))
            {
                var shape = AddElement(new DirectShape { Name = layer.Key });
                shape.Properties["Faces"] = layer.Sum(b => b.Value);
                ids.Add(shape.Id);
            }
            return ids;
        }

        /// <summary>The layer and face count of each body kept; posts the import warnings.</summary>
        private List<KeyValuePair<string, int>> ReadExchangeFile(string file)
        {
            var bodies = new List<KeyValuePair<string, int>>();
            foreach (XElement body in XDocument.Load(file).Root.Elements("Body"))
            {
                int faces = 0;
                foreach (XElement face in body.Elements("Face"))
                {
                    if (face.Elements("Point").Count() >= 3) faces++;
                    else PostFailure(new FailureMessage(BuiltInFailures.ImportFailures.ATFContainedUnsupportedGeometricData));
                }
                if (faces > 0) bodies.Add(new KeyValuePair<string, int>((string)body.Attribute("Layer") ?? "", faces));
                else PostFailure(new FailureMessage(BuiltInFailures.ImportFailures.LostAcisObjectsOnImport));
            }
            return bodies;
        }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public partial class ControlledApplication
    {
        public event EventHandler<FileImportingEventArgs> FileImporting;
        public event EventHandler<FileImportedEventArgs> FileImported;

        internal void RaiseFileImporting(FileImportingEventArgs e) { FileImporting?.Invoke(this, e); }

        internal void RaiseFileImported(FileImportedEventArgs e) { FileImported?.Invoke(this, e); }
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class FileImportingEventArgs : EventArgs
    {
        internal FileImportingEventArgs(Document document, string path) { Document = document; Path = path; }

        public Document Document { get; }
        public string Path { get; }
        public ImportExportFileFormat Format => ImportExportFileFormat.FormIt;
    }

    public class FileImportedEventArgs : EventArgs
    {
        internal FileImportedEventArgs(Document document, string path, ElementId importedInstanceId)
        {
            Document = document; Path = path; ImportedInstanceId = importedInstanceId;
        }

        public Document Document { get; }
        public string Path { get; }
        public ElementId ImportedInstanceId { get; }
        public ImportExportFileFormat Format => ImportExportFileFormat.FormIt;
    }
}
