// Stand-in for the host API: external services. An add-in registers a service and adds servers to it;
// executing the service (by the key that registration returned) hands the data to a server.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExternalService
{
    public static class ExternalServices
    {
        public static class BuiltInExternalServices
        {
            public static readonly ExternalServiceId AXMImporterService = new ExternalServiceId(new Guid("3c7e6a1e-8f0d-4f7b-9b53-2a7d5c1e0a11"));

            public static readonly ExternalServiceId ATFTranslationService = new ExternalServiceId(new Guid("bbdce684-ec1e-4fac-b96a-737a6ff956bf"));

            public static readonly ExternalServiceId ExternalDataTypeService = new ExternalServiceId(new Guid("8d1a2c4e-5b7f-4e0a-9c3d-2f6e8a1b7c90"));
        }
    }

    public enum ExecutionPolicy { Parallel }

    public enum ServerChangeCause { }

    public enum DisparityResponse { RunServerUpdater }

    public class ExternalServiceId
    {
        public ExternalServiceId(Guid guid) { Guid = guid; }

        public Guid Guid { get; }

        public override bool Equals(object obj) { return obj is ExternalServiceId other && other.Guid == Guid; }

        public override int GetHashCode() { return Guid.GetHashCode(); }
    }

    public interface IExternalData
    {
    }

    public interface IExternalServer
    {
        Guid GetServerId();
    }

    public interface IExternalService
    {
        string GetName();
        ExternalServiceId GetServiceId();
        bool IsValidServer(IExternalServer server);
    }

    public interface IMultiServerService : IExternalService
    {
        bool CanExecute(IExternalServer server, Document document, IExternalData data);
        bool Execute(IExternalServer server, Document document, IExternalData data);
    }

    public class ExternalServiceOptions
    {
        public bool IsRecordable { get; set; } = true;
    }

    /// <summary>A registered service and its servers.</summary>
    public abstract class ExternalService
    {
        internal ExternalService(IExternalService service) { Service = service; }

        internal IExternalService Service { get; }

        internal readonly List<IExternalServer> servers = new List<IExternalServer>();

        public ExternalServiceId ServiceId => Service.GetServiceId();

        public void AddServer(IExternalServer server)
        {
            if (!Service.IsValidServer(server)) throw new ArgumentException("The server is not valid for service " + Service.GetName() + ".");
            if (servers.Any(s => s.GetServerId() == server.GetServerId())) throw new ArgumentException("The server is already added.");
            servers.Add(server);
        }

        public IList<Guid> GetRegisteredServerIds() { return servers.Select(s => s.GetServerId()).ToList(); }

        public IExternalServer GetServer(Guid serverId) { return servers.FirstOrDefault(s => s.GetServerId() == serverId); }
    }

    public class MultiServerService : ExternalService
    {
        internal MultiServerService(IMultiServerService service) : base(service) { }
    }

    public static partial class ExternalServiceRegistry
    {
        private static readonly Dictionary<Guid, ExternalService> services = new Dictionary<Guid, ExternalService>();

        /// <summary>Registers a multi-server service; returns the key that executes it.</summary>
        public static Guid RegisterService(IMultiServerService service, ExternalServiceOptions options, ExecutionPolicy policy)
        {
            if (services.Values.Any(s => s.ServiceId.Equals(service.GetServiceId()))) throw new ArgumentException("The service " + service.GetName() + " is already registered.");
            Guid key = Guid.NewGuid();
            services[key] = new MultiServerService(service);
            // Each registration prints the service's name to the console in this stub; Revit's own
            // registry writes nothing there.
            Console.WriteLine("service registered: " + service.GetName());
            return key;
        }

        /// <summary>Called by the host program at start: registers the host's own services.</summary>
        public static void RegisterBuiltInServices()
        {
            services[Guid.NewGuid()] = new SingleServerService(new AXMImporterService());
        }

        public static ExternalService GetService(ExternalServiceId id) { return services.Values.FirstOrDefault(s => s.ServiceId.Equals(id)); }

        /// <summary>Executes the service registered under this key on its server of this id.</summary>
        public static void ExecuteService(Guid executionKey, Guid serverId, IExternalData data)
        {
            if (!services.TryGetValue(executionKey, out var service)) throw new ArgumentException("No service is registered under this execution key.");
            var multi = (IMultiServerService)service.Service;
            var server = service.servers.FirstOrDefault(s => s.GetServerId() == serverId);
            if (server != null && multi.CanExecute(server, null, data)) multi.Execute(server, null, data);
        }
    }
}
