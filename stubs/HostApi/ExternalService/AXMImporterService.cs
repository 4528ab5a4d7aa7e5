// Stand-in for the host API: the host's built-in importer service for the modeller's files (the host program
// registers it at start). Its servers implement IAXMImporterServer; the host's import (Import.cs) hands the file
// to the active one, which names the exchange file to import as its output.
using System;
using System.Linq;

namespace Autodesk.Revit.DB.ExternalService
{
    public static class ExternalServices
    {
        public static class BuiltInExternalServices
        {
            public static readonly ExternalServiceId AXMImporterService = new ExternalServiceId(new Guid("3c7e6a1e-8f0d-4f7b-9b53-2a7d5c1e0a11"));
        }
    }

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

    /// <summary>A service with one active server at a time.</summary>
    public class SingleServerService : ExternalService
    {
        private class BuiltInService : IExternalService
        {
            private readonly string name;
            private readonly ExternalServiceId id;
            private readonly Type serverType;

            public BuiltInService(string name, ExternalServiceId id, Type serverType) { this.name = name; this.id = id; this.serverType = serverType; }

            public string GetName() { return name; }
            public ExternalServiceId GetServiceId() { return id; }
            public bool IsValidServer(IExternalServer server) { return serverType.IsInstanceOfType(server); }
        }

        internal SingleServerService(string name, ExternalServiceId id, Type serverType) : base(new BuiltInService(name, id, serverType)) { }

        internal IExternalServer ActiveServer { get; private set; }

        public void SetActiveServer(Guid serverId)
        {
            ActiveServer = servers.FirstOrDefault(s => s.GetServerId() == serverId) ?? throw new ArgumentException("No server of this id is added to the service.");
        }
    }
}
