using System;
using System.ServiceModel;

namespace ATFRevitWCFInterface
{
    /// <summary>
    /// The engine's service: the broker calls it, and the engine answers through IRceHostToBroker.
    /// </summary>
    [ServiceContract( CallbackContract = typeof( IRceHostToBroker ) )]
    public interface IRceConnector
    {
        [OperationContract]
        void SetBrokerProcessId( int pid );

        [OperationContract]
        TimeSpan GetHostTimeout();

        [OperationContract]
        string GetHostVersion();

        [OperationContract]
        TranslationInfo GetRevitVersions();

        [OperationContract]
        ProgressStyle SetProgress( ProgressStyle progressStyle );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        void OpenRevitFile( string fileName );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        void SaveRevitFile( string fileName, string savedFileName );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        void Create3DView( string revitFileName, string viewName );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        IdWithName[] Available3DViews( string revitFileName );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        void SetExcludedCategories( string revitFileName, int[] excludedCategories, string viewId );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        void CreateImage( string revitFileName, string jpgName, string viewId );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        bool Translate( string revitFileName, string outputFileName, string viewId );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        bool IncrementalTranslate( string revitFileName, string outputFileName, string viewId, string snapshotStreamFileName,
            string serializedServiceSettingsFileName );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        void CloseRevitFile( string fileName );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        void CreateRvtFile( string revitFileName, string atfzFileName, string templateFileName, bool useMetricUnits,
            DirectShapeCreationMode directShapeCreationMode, Guid markerGuid );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        void UpdateRvtFile( string revitFileName, string atfzFileName, DirectShapeCreationMode directShapeCreationMode, Guid markerGuid );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        TranslationInfo ExtractTranslationInfo( string revitFileName );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        RevitDocumentStatistics CaptureInfo( string fileName );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        Revit3DViewStatistics CaptureViewInfo( string fileName, string viewId );

        [OperationContract, FaultContract( typeof( RceProcessingFault ) )]
        RevitFileStatistics CaptureProjectFileInfo( string revitFileName );

        [OperationContract]
        void Shutdown();
    }

    /// <summary>
    /// The broker's callback: progress and errors that the engine reports while it works.
    /// </summary>
    public interface IRceHostToBroker
    {
        [OperationContract( IsOneWay = true )]
        void ReportProgress( string message, ProgressStyle progressStyle );

        [OperationContract( IsOneWay = true )]
        void ReportError( string message, ProgressStyle progressStyle );
    }
}
