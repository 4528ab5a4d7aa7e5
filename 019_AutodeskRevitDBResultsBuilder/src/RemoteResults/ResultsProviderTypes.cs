using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Whether a provider call returns when it is done, or at once with its work on another thread.
    /// </summary>
    public enum ControlType
    {
        Sync, Async
    }

    /// <summary>
    /// What a provider reports through ResultsPackageChanged.
    /// </summary>
    public enum ChangedAction
    {
        Added, Removed, Changed, ProviderStatus, AsyncGetDone, AsyncLoadDone, AsyncQueryDone, AsyncUpdateDone
    }

    public enum ProviderAction
    {
        BreakAsyncAll, CancelDownload, ProviderResultsInvalidation
    }

    public enum ProviderStatus
    {
        Accessible, Inaccessible
    }

    /// <summary>
    /// Which descriptors a provider is asked for.
    /// </summary>
    public enum GetType
    {
        All
    }

    /// <summary>
    /// What a provider is asked to refresh in its descriptors.
    /// </summary>
    public enum UpdateType
    {
        ResultsStatus
    }

    /// <summary>
    /// Static packages are loaded whole; queryable ones are filled by queries as their results are read.
    /// </summary>
    public enum ResultsPackageProviderType
    {
        Static, Queryable
    }

    /// <summary>
    /// Where a package's results are kept: loaded whole into the package (a static provider package).
    /// </summary>
    public enum PackageType
    {
        Local = ResultsPackageProviderType.Static
    }

    public enum ResultsPackageState
    {
        New, Loading, Loaded, Downloading = Loading, Success = Loaded
    }

    public enum ResultsDescriptorsChangedAction
    {
        Added, Removed, Changed, DescriptorsAdded = Added, DescriptorsRemoved = Removed, DescriptorsChanged = Changed
    }

    public enum ResultsProviderEventType
    {
        BeginSequence, EndSequence, BeginGet, EndGet, BeginLoad, EndLoad, BeginQuery, EndQuery, BeginUpdate, EndUpdate,
        BeginAction, EndAction, EndRefresh, Message, Progress, ProgressChanged, ProviderOperationEnded
    }

    public enum ResultsProviderOperationType
    {
        Sequence, Get, Load, Query, Update, Action, DiscoverResults
    }

    public enum ResultsProviderMessageType
    {
    }

    public enum ResultsProviderMessageOption
    {
    }

    public enum ResultsProviderMessageCode
    {
    }

    public delegate void ResultsChanged(object sender, ResultsChangedEventArgs e);

    public delegate void ResultsDescriptorsChanged(object sender, ResultsDescriptorsChangedEventArgs e);

    public delegate void ResultsProvidersEvent(object sender, ResultsProviderEventArgs e);

    public delegate void ProviderRegistered(object sender, ProvidersManagerEventArgs e);

    public delegate void ProviderUnRegistered(object sender, ProvidersManagerEventArgs e);

    /// <summary>
    /// A source of results packages outside the document, registered with ResultsProvidersManager by another add-in.
    /// </summary>
    public interface IResultsProvider
    {
        Guid GUID { get; }
        string Name { get; }
        string VendorId { get; }
        string VendorDescription { get; }
        ProviderStatus Status { get; }

        event ResultsChanged ResultsPackageChanged;

        void Query(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads,
            ICollection<LinearResultType> resultsTypes, Document document, ControlType controlType = ControlType.Sync);
        void Query(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads,
            ICollection<string> resultsNames, Document document, ControlType controlType = ControlType.Sync);
        void Query(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads,
            ICollection<SurfaceResultType> resultsTypes, Document document, ControlType controlType = ControlType.Sync);
        void Query(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads,
            ICollection<NodeResultType> resultsTypes, Document document, ControlType controlType = ControlType.Sync);
        List<ResultsPackageDescriptor> Get(GetType type, Document document, ControlType controlType = ControlType.Sync);
        void Load(ICollection<ResultsPackage> packages, Document document, ControlType controlType = ControlType.Sync);
        void Update(UpdateType updateType, Document document, ICollection<ResultsPackageDescriptor> descriptors, ControlType controlType = ControlType.Sync);
        object Action(ProviderAction action, object actionObject = null);
    }

    /// <summary>
    /// A server of the results service: it is handed the data the service is executed with.
    /// </summary>
    public interface IResultsProviderServer : IExternalServer
    {
        bool Execute(Document document, IExternalData data);
    }
}
