/*
 * A WCF client that sends each broker request to the RCE host and returns the host's reply. It
 * opens a duplex channel at WcfCommon.Url using ATFRevitRCEHost.ServiceBinding. The host gets an
 * RceHostMessaging instance it can call back with progress and error messages during a request.
 * Most methods forward straight to Channel; the open and translate calls first fetch the host's
 * timeout and apply it.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using ATFRevitWCFInterface;

namespace ATFRevitBroker
{
    /// <summary>
    /// WCF proxy for the broker (this) to host communications.
    /// </summary>
    internal sealed class RceConnectorProxy
        : ClientBase<IRceConnector>,
            IRceConnector
    {
        /// <summary>
        /// The InstanceContext holds the callback object that lets the host report back during a
        /// call. The contract is built from IRceConnector's description.
        /// </summary>
        internal RceConnectorProxy()
            : base( new InstanceContext( new RceHostMessaging() ),
                new ServiceEndpoint( ContractDescription.GetContract( typeof( IRceConnector ) ), new ATFRevitRCEHost.ServiceBinding(),
                    new EndpointAddress( WcfCommon.Url ) ) )
        {
        }

        /// <summary>
        /// Let RCEHost know the process ID of the broker
        /// </summary>
        public void SetBrokerProcessId( int pid )
        {
            Channel.SetBrokerProcessId( pid );
        }

        /// <summary>
        /// Get the timeout value
        /// </summary>
        public TimeSpan GetHostTimeout()
        {
            // This is a separate round trip to the host; OpenRevitFile, Translate and
            // IncrementalTranslate call it before their own request.
            return Channel.GetHostTimeout();
        }

        /// <summary>
        /// Get the RCE Host version
        /// </summary>
        public string GetHostVersion()
        {
            return Channel.GetHostVersion();
        }

        public TranslationInfo GetRevitVersions()
        {
            return Channel.GetRevitVersions();
        }

        public ProgressStyle SetProgress( ProgressStyle progressStyle )
        {
            return Channel.SetProgress( progressStyle );
        }

        public void OpenRevitFile( string fileName )
        {
            // OperationTimeout is set on the inner channel before the request, so opening may run
            // as long as the host's timeout allows. The value stays in force for later calls
            // through this proxy.
            InnerChannel.OperationTimeout = GetHostTimeout();
            Channel.OpenRevitFile( fileName );
        }

        public void SaveRevitFile( string fileName, string savedFileName )
        {
            Channel.SaveRevitFile( fileName, savedFileName );
        }

        public void Create3DView( string revitFileName, string viewName )
        {
            Channel.Create3DView( revitFileName, viewName );
        }

        public IdWithName[] Available3DViews( string revitFileName )
        {
            // Used by the views command, which writes the returned array to XML.
            return Channel.Available3DViews( revitFileName );
        }

        public void SetExcludedCategories( string revitFileName, int[] excludedCategories, string viewId )
        {
            Channel.SetExcludedCategories( revitFileName, excludedCategories, viewId );
        }

        public void CreateImage( string revitFileName, string jpgName, string viewId )
        {
            Channel.CreateImage( revitFileName, jpgName, viewId );
        }

        public bool Translate( string revitFileName, string outputFileName, string viewId )
        {
            // Same timeout step as OpenRevitFile; the bool reply tells whether the translation
            // succeeded.
            InnerChannel.OperationTimeout = GetHostTimeout();
            return Channel.Translate( revitFileName, outputFileName, viewId );
        }

        public bool IncrementalTranslate( string revitFileName, string outputFileName, string viewId, string snapshotStreamFileName,
            string serializedServiceSettingsFileName )
        {
            // Same timeout step as OpenRevitFile; IncrementalTranslateHostCommand throws when this
            // returns false.
            InnerChannel.OperationTimeout = GetHostTimeout();
            return Channel.IncrementalTranslate( revitFileName, outputFileName, viewId, snapshotStreamFileName, serializedServiceSettingsFileName );
        }

        public void CloseRevitFile( string fileName )
        {
            Channel.CloseRevitFile( fileName );
        }

        public void CreateRvtFile( string revitFileName, string atfzFileName, string templateFileName, bool useMetricUnits,
            DirectShapeCreationMode directShapeCreationMode, Guid markerGuid )
        {
            // templateFileName is null when no template was given, and markerGuid is the default
            // Guid value when none was parsed.
            Channel.CreateRvtFile( revitFileName, atfzFileName, templateFileName, useMetricUnits, directShapeCreationMode, markerGuid );
        }

        public void UpdateRvtFile( string revitFileName, string atfzFileName, DirectShapeCreationMode directShapeCreationMode, Guid markerGuid )
        {
            Channel.UpdateRvtFile( revitFileName, atfzFileName, directShapeCreationMode, markerGuid );
        }

        public TranslationInfo ExtractTranslationInfo( string revitFileName )
        {
            // GetTranslationInfoCommand may Base64-decode two fields of the returned info before
            // writing it.
            return Channel.ExtractTranslationInfo( revitFileName );
        }

        public RevitDocumentStatistics CaptureInfo( string fileName )
        {
            return Channel.CaptureInfo( fileName );
        }

        public Revit3DViewStatistics CaptureViewInfo( string fileName, string viewId )
        {
            return Channel.CaptureViewInfo( fileName, viewId );
        }

        public RevitFileStatistics CaptureProjectFileInfo( string revitFileName )
        {
            // Serves the references command, whose result is written to XML.
            return Channel.CaptureProjectFileInfo( revitFileName );
        }

        public void Shutdown()
        {
            Channel.Shutdown();
        }
    }
}
