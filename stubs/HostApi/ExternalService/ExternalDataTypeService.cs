// Stand-in for the host API: the host's built-in external data type service. Its servers link external data
// (ExternalDataInstance) into a document, give its outline, draw it and look for newer versions of it.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExternalService
{
    public interface IExternalDataTypeServer : IExternalServer
    {
        string GetName();
        ExternalDataInstance AddData(Document doc);
        void Draw(Document doc, View view, DisplayStyle displayStyle, ExternalDataInstance data);
        Outline GetOutline(Document doc, View view, ExternalDataInstance data);
        IList<ExternalDataPropertyInfo> GetTypePropertiesNames();
        ExternalDataInstance GetLatestVersion(ExternalDataInstance currData);
    }

    /// <summary>The host's external data type service; its servers are external data type servers.</summary>
    internal class ExternalDataTypeService : IExternalService
    {
        public string GetName() { return "ExternalDataTypeService"; }

        public ExternalServiceId GetServiceId() { return ExternalServices.BuiltInExternalServices.ExternalDataTypeService; }

        public bool IsValidServer(IExternalServer server) { return server is IExternalDataTypeServer; }
    }
}
