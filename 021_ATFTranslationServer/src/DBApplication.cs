/*
 * Plugs a translation server into Revit's built-in ATF translation service. At startup the
 * registering application only subscribes to ApplicationInitialized. When that event fires, the
 * handler looks up the service, adds a new server instance and makes it the active server by its
 * fixed id. Translate packs the request's document, output path and export options into
 * producer-translator arguments and returns that translator's result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;
using System;


namespace ATFTranslationServer
{
    class ATFTranslationServer : IATFTranslationServer
    {
   
        public new bool Translate(ATFTranslationServiceData externalData)
        {
            try
            {
                ATFRevitProducerTranslator.ATFPTranslationArguments Arguments = new ATFRevitProducerTranslator.ATFPTranslationArguments(externalData.DocumentToTranslate,externalData.FullOutputPath,externalData.ExportOptions);
                
                var translator = new ATFRevitProducerTranslator.ATFPTranslator(externalData.DocumentToTranslate.Application);

                return translator.Translate(Arguments);
            }
            catch (Exception e)
            {
                // Any exception from building the arguments or from translating is turned into a
                // false result, so the caller gets no exception details.
                return false;
            }
   
        }

        public Guid GetServerId()
        {
            // The same literal gives an equal Guid on every call, so the id passed to
            // SetActiveServer matches the server that was added.
            return new Guid("252F643E-9927-4C06-A704-4A8B3587B979");
        }

        public ExternalServiceId GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.ATFTranslationService;
        }

        public String GetName()
        {
            return "ATFTranslationServer"; 
        }

        public String GetVendorId()
        { 
            return "ADSK"; 
        }

        public new string GetDescription()
        {
            return "ATFTranslationServer allows translation of Revit documents using the ATF framework.";
        }
    }
   
    public class ATFTranslationServerRegister : IExternalDBApplication
    {
        public ExternalDBApplicationResult OnStartup(Autodesk.Revit.ApplicationServices.ControlledApplication application)
        {
            // Server registration is deferred to the ApplicationInitialized handler.
            application.ApplicationInitialized += AppInitializedHandler;
            return ExternalDBApplicationResult.Succeeded;
        }

        public ExternalDBApplicationResult OnShutdown(Autodesk.Revit.ApplicationServices.ControlledApplication application)
        {
            return ExternalDBApplicationResult.Succeeded;
        }

        public void AppInitializedHandler(object sender, ApplicationInitializedEventArgs args)
        {
            SingleServerService service = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ATFTranslationService) as SingleServerService;
            // A missing service, or one that is not a SingleServerService, leaves service null, so
            // no server is registered.
            if (service != null)
            {
                ATFTranslationServer server = new ATFTranslationServer();
                service.AddServer(server);
                service.SetActiveServer(server.GetServerId());

            }
        }
    }

}
