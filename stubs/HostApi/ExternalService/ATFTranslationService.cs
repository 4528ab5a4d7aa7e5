// Stand-in for the host API: the host's built-in translation service. It is a single-server service that the host
// registers itself; executing it hands a document, an output path and export options to its active server.
using System;
using System.Linq;

namespace Autodesk.Revit.DB.ExternalService
{
    public interface IATFTranslationServer : IExternalServer
    {
        bool Translate(ATFTranslationServiceData data);
    }

    public class ATFTranslationServiceData : IExternalData
    {
        public ATFTranslationServiceData(Document documentToTranslate, string fullOutputPath, ATFBaseExportOptions exportOptions)
        {
            DocumentToTranslate = documentToTranslate;
            FullOutputPath = fullOutputPath;
            ExportOptions = exportOptions;
        }

        public Document DocumentToTranslate { get; }

        public string FullOutputPath { get; }

        public ATFBaseExportOptions ExportOptions { get; }
    }

    /// <summary>A service that executes on one server, the active one.</summary>
    public class SingleServerService : ExternalService
    {
        private Guid activeServerId;

        internal SingleServerService(IExternalService service) : base(service) { }

        internal IExternalServer ActiveServer => servers.FirstOrDefault(s => s.GetServerId() == activeServerId);

        public void SetActiveServer(Guid serverId)
        {
            if (!servers.Any(s => s.GetServerId() == serverId)) throw new ArgumentException("No server of this id is added.");
            activeServerId = serverId;
            Console.WriteLine("active server of " + Service.GetName() + ": " + serverId);
        }
    }

    /// <summary>The host's translation service; its servers translate a document.</summary>
    internal class ATFTranslationService : IExternalService
    {
        public string GetName() { return "ATFTranslationService"; }

        public ExternalServiceId GetServiceId() { return ExternalServices.BuiltInExternalServices.ATFTranslationService; }

        public bool IsValidServer(IExternalServer server) { return server is IATFTranslationServer; }
    }

    public static partial class ExternalServiceRegistry
    {
        /// <summary>The host's built-in services are registered before any add-in starts.</summary>
        static ExternalServiceRegistry()
        {
            services[Guid.NewGuid()] = new SingleServerService(new ATFTranslationService());
            services[Guid.NewGuid()] = new SingleServerService(new ExternalDataTypeService());
        }

        /// <summary>Executes the translation service on its active server; false without one.</summary>
        public static bool ExecuteService(ExternalServiceId serviceId, ATFTranslationServiceData data)
        {
            var server = (GetService(serviceId) as SingleServerService)?.ActiveServer as IATFTranslationServer;
            return server != null && server.Translate(data);
        }
    }
}
