// Stand-in for the host API: the host's built-in importer service for the modeller's files (the host program
// registers it at start). Its servers implement IAXMImporterServer; the host's import (Import.cs) hands the file
// to the active one, which names the exchange file to import as its output.

namespace Autodesk.Revit.DB.ExternalService
{
    public interface IAXMImporterServer : IExternalServer
    {
        bool ImportAXM(AXMImporterServiceData data);
    }

    /// <summary>What the host hands the importer server: the document, the file and the import's options.</summary>
    public class AXMImporterServiceData : IExternalData
    {
        public AXMImporterServiceData(Document document, string filePath, AXMImportOptions options)
        {
            Document = document; FilePath = filePath; ImportLevels = options.ImportLevels; CreateMassFloors = options.CreateMassfloors;
        }

        public Document Document { get; }
        public string FilePath { get; }
        public bool ImportLevels { get; }
        public bool CreateMassFloors { get; }

        internal string OutputPath { get; private set; }

        public void SetOutputPath(string path) { OutputPath = path; }
    }

    /// <summary>The host's importer service for the modeller's files; its servers import such a file.</summary>
    internal class AXMImporterService : IExternalService
    {
        public string GetName() { return "AXMImporterService"; }

        public ExternalServiceId GetServiceId() { return ExternalServices.BuiltInExternalServices.AXMImporterService; }

        public bool IsValidServer(IExternalServer server) { return server is IAXMImporterServer; }
    }
}
