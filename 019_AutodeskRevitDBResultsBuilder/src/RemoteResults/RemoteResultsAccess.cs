/*
 * Keeps a catalog of results package descriptors for each document and reports every change
 * through the static ResultsDescriptorsChanged event, always with a null sender. OnProviderEvent
 * receives provider notifications and routes each ChangedAction to the add, remove, change or
 * provider-status methods, then raises the matching end-of-operation provider event. Instance
 * methods turn a descriptor into a package held in the document inside a Revit transaction, and
 * bracket provider actions with begin and end events. The catalog, the locks and the external
 * events are static, so they are shared by all instances. A small resolver also loads this
 * assembly from its own folder when the runtime asks for it by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder.Storage;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary> 
    /// ResultsAccess class is a proxy used to access analytical results. 
    /// It is used to access the catalog of results, load and unload the 
    /// actual analytical results and retrieve analytical result measurements. 
    /// This class contains the properties and methods used by the application. 
    /// Results can only be accessed through instances of this class. 
    /// </summary> 
    public class RemoteResultsAccess : ResultsAccess
    {
        /// <summary>
        /// Private, so code outside this class gets an instance only through
        /// CreateRemoteResultsAccess.
        /// </summary>
        private RemoteResultsAccess(Document doc) : 
            base(doc)
        {
        }

        #region Internal Methods
        /// <summary>
        /// Notifies the server that the descriptors has changed.
        /// </summary>
        internal static void DescriptorsChanged(Document document, ICollection<ResultsPackageDescriptor> resultsDescriptors)
        {
            // The event argument gets its own copy of the incoming descriptors, so later edits to
            // the caller's collection do not reach handlers. No Document is set on it.
            ResultsDescriptorsChangedEventArgs argument = new ResultsDescriptorsChangedEventArgs(ResultsDescriptorsChangedAction.Changed);
            argument.Descriptors = new List<ResultsPackageDescriptor>(resultsDescriptors);
            string documentId = GetDocumentUniqueId(document);
            // On the first call for a document, only an empty record is registered and none of the
            // incoming descriptors are stored in it; the merge below runs only when a record
            // already exists.
            if (!ResultsPackageDocumentsInformation.ContainsDocumentInformation(documentId))
                ResultsPackageDocumentsInformation.Add(documentId, new ResultsPackageDocumentInformation());
            else
            {
                ResultsPackageDocumentInformation documentInformation = ResultsPackageDocumentsInformation.GetDocumentInformation(documentId);
                foreach (ResultsPackageDescriptor descriptor in resultsDescriptors)
                {
                    // ResultsPackageDescriptor does not override Equals, so this is a reference
                    // check. A new descriptor object with the PackageGuid of a stored one replaces
                    // it. For example, stored [A(g1), B(g2)] and incoming A'(g1) gives [B(g2),
                    // A'(g1)], while passing the same A again changes nothing.
                    if (!documentInformation.Descriptors.Contains(descriptor))
                    {
                        documentInformation.Descriptors.RemoveAll(
                            idesc => idesc.PackageGuid == descriptor.PackageGuid);
                        documentInformation.Descriptors.Add(descriptor);
                    }
                }
            }
            if (ResultsDescriptorsChanged != null)
                ResultsDescriptorsChanged(null, argument);
        }

        /// <summary>
        /// Handles a change in provider status. The event lists the provider's descriptors from
        /// both the visible and the filtered lists, collected before any purge so handlers still
        /// see what is being dropped.
        /// </summary>
        internal static void ProviderStatusChanged(Document document, IResultsProvider provider, ProviderStatus providerStatus)
        {
            ResultsPackageDocumentInformation documentInformation =
                ResultsPackageDocumentsInformation.GetDocumentInformation(document);
            if (documentInformation != null)
            {
                // Every status other than Accessible is reported as Removed, but only Inaccessible
                // actually purges the stored descriptors below.
                ResultsDescriptorsChangedEventArgs argument =
                    new ResultsDescriptorsChangedEventArgs(providerStatus == ProviderStatus.Accessible ? ResultsDescriptorsChangedAction.Added : ResultsDescriptorsChangedAction.Removed);
                argument.Document = document;
                argument.Descriptors = new List<ResultsPackageDescriptor>(
                    documentInformation.Descriptors);
                argument.Descriptors.AddRange(documentInformation.FilteredDescriptors);
                // The copy now holds only this provider's descriptors. For example, if the visible
                // list has p1:a, p2:b and the filtered list has p1:c, then for provider p1 the
                // event carries [a, c].
                argument.Descriptors.RemoveAll(d => d.Provider.GUID != provider.GUID);
                if (providerStatus == ProviderStatus.Inaccessible)
                {
                    // get rid of the descriptors
                    documentInformation.FilteredDescriptors.RemoveAll(d => d.Provider.GUID == provider.GUID);
                    documentInformation.Descriptors.RemoveAll(d => d.Provider.GUID == provider.GUID);
                }
                if (ResultsDescriptorsChanged != null)
                    ResultsDescriptorsChanged(null, argument);
                if (providerStatus == ProviderStatus.Accessible)
                {
                    // allow to query the provider in the future,
                    // if this was the provider that initiate the whole thing, it is it again ok to ask it
                    documentInformation.AskedProviders.Remove(provider.GUID);
                    AskProviders(document);
                }
            }
        }

        /// <summary>
        /// Removes the given descriptors by PackageGuid from both the visible and the filtered
        /// lists. Nothing happens and no event is raised when the document has no record.
        /// </summary>
        internal static void RemoveDescriptors(Document document, ICollection<ResultsPackageDescriptor> resultsDescriptors)
        {
            ResultsPackageDocumentInformation documentInformation = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
            if (documentInformation != null)
            {
                ResultsDescriptorsChangedEventArgs argument = new ResultsDescriptorsChangedEventArgs(ResultsDescriptorsChangedAction.Removed);
                argument.Document = document;
                // The event reports the caller's collection as given, including descriptors that
                // matched nothing in the catalog.
                argument.Descriptors = new List<ResultsPackageDescriptor>(resultsDescriptors);
                foreach (ResultsPackageDescriptor descriptor in resultsDescriptors)
                {
                    documentInformation.Descriptors.RemoveAll(
                        idesc => idesc.PackageGuid == descriptor.PackageGuid);
                    documentInformation.FilteredDescriptors.RemoveAll(
                        idesc => idesc.PackageGuid == descriptor.PackageGuid);
                }
                if (ResultsDescriptorsChanged != null)
                    ResultsDescriptorsChanged(null, argument);
            }
        }

        /// <summary>
        /// Clears a whole document's catalog, keyed by its unique id.
        /// </summary>
        internal static void RemoveDescriptors(Document document)
        {
            RemoveDescriptors(GetDocumentUniqueId(document));
        }

        internal static void RemoveDescriptors(string documentUniqueId)
        {
            ResultsPackageDocumentInformation documentInformation = ResultsPackageDocumentsInformation.GetDocumentInformation(documentUniqueId);
            if (documentInformation != null)
            {
                ResultsDescriptorsChangedEventArgs argument = new ResultsDescriptorsChangedEventArgs(ResultsDescriptorsChangedAction.Removed);
                argument.Descriptors = new List<ResultsPackageDescriptor>(documentInformation.Descriptors);
                // Only the visible list is cleared. FilteredDescriptors and the document record
                // itself stay registered, and the event carries the snapshot taken just before
                // clearing.
                documentInformation.Descriptors.Clear();
                try
                {
                    if (ResultsDescriptorsChanged != null)
                        ResultsDescriptorsChanged(null, argument);
                }
                catch
                {
                    // removal may be called within OnRibbonEvent context.  
                }
            }
        }

        /// <summary>
        /// Adds newly reported descriptors and raises Added. When the full reported set is also
        /// given, a second Changed event is raised for the part of that set that was not added.
        /// </summary>
        internal static void AddDescriptors(Document document, ICollection<ResultsPackageDescriptor> resultsDescriptors, ICollection<ResultsPackageDescriptor> resultsDescriptorsAll)
        {
            // A null set returns at once, and neither event is raised.
            if (resultsDescriptors == null)
                return;
            ResultsDescriptorsChangedEventArgs argument = new ResultsDescriptorsChangedEventArgs(ResultsDescriptorsChangedAction.Added);
            argument.Document = document;
            argument.Descriptors = new List<ResultsPackageDescriptor>(resultsDescriptors);
            // The lock makes the lookup-or-create of the record and the merge one step, so two
            // calls for a new document cannot register two records. Events are raised after the
            // lock is released.
            lock (locker)
            {
                string documentId = GetDocumentUniqueId(document);
                ResultsPackageDocumentInformation documentInformation = ResultsPackageDocumentsInformation.GetDocumentInformation(documentId);
                if (documentInformation == null)
                {
                    documentInformation = new ResultsPackageDocumentInformation();
                    ResultsPackageDocumentsInformation.Add(documentId, documentInformation);
                }
                foreach (ResultsPackageDescriptor descriptor in resultsDescriptors)
                {
                    // Unlike DescriptorsChanged, an existing entry with the same PackageGuid wins
                    // and the incoming one is dropped. The Added event still lists the dropped
                    // descriptor, because its argument was built from the full input.
                    if (documentInformation.Descriptors.Find(rd => rd.PackageGuid == descriptor.PackageGuid) == null)
                        documentInformation.Descriptors.Add(descriptor);
                }
            }
            if (ResultsDescriptorsChanged != null)
                ResultsDescriptorsChanged(null, argument);
            if (resultsDescriptorsAll != null)
            {
                ResultsDescriptorsChangedEventArgs argument2 = new ResultsDescriptorsChangedEventArgs(ResultsDescriptorsChangedAction.Changed);
                argument2.Document = document;
                argument2.Descriptors = new List<ResultsPackageDescriptor>(resultsDescriptorsAll);
                // Contains on the input collection checks by reference. For example, all = {a, b,
                // c} with added {a} gives Added [a] and then Changed [b, c].
                argument2.Descriptors.RemoveAll(desc => resultsDescriptors.Contains(desc));
                if (ResultsDescriptorsChanged != null)
                    ResultsDescriptorsChanged(null, argument2);
            }
        }

        public static RemoteResultsAccess CreateRemoteResultsAccess(Document doc)
        {
            return new RemoteResultsAccess(doc);
        }

        /// <summary>
        /// Searches documents in key order and removes only the first descriptor with this name, in
        /// the first document where one is found. No event is raised and filtered descriptors are
        /// not searched.
        /// </summary>
        public static bool RemoveDescriptor(string packageName)
        {
            foreach (string doc in documentsInformation.Keys)
            {
                int index = documentsInformation[doc].Descriptors.FindIndex(d => d.PackageName == packageName);
                if (index > -1)
                {
                    documentsInformation[doc].Descriptors.RemoveAt(index);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same as the name overload, but matches on PackageGuid.
        /// </summary>
        public static bool RemoveDescriptor(Guid packageGuid)
        {
            foreach (string doc in documentsInformation.Keys)
            {
                int index = documentsInformation[doc].Descriptors.FindIndex(d => d.PackageGuid == packageGuid);
                if (index > -1)
                {
                    documentsInformation[doc].Descriptors.RemoveAt(index);
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region "Events"

        /// <summary>
        /// Raised when the descriptors in the active document changed.
        /// </summary>
        public static event ResultsDescriptorsChanged ResultsDescriptorsChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Converts the specified descriptor to a ResultsPackage.
        /// The provider of the descriptor is used to load the package.
        /// Callers of this method should provide cancellation support by
        /// catching the cancellation exception from the IResultsProvider.Load.
        /// </summary>
        /// <param name="descriptor">Descriptor to convert</param>
        public void ConvertToLocalPackage(ResultsPackageDescriptor descriptor)
        {
            // A descriptor already being loaded is skipped, not waited for, so a re-entrant call
            // for the same descriptor returns without doing anything.
            if (descriptor.State == ResultsPackageState.Loading)
                return;
            // cnvLocker is static, so conversions from every instance and every document run one
            // at a time.
            lock (cnvLocker)
            {
                // Nothing is done when no package can be created or when this access already holds
                // the package.
                ResultsPackage package = CreateResultsPackage(descriptor);
                if (package != null)
                {
                    if (!packages.Contains(package))
                    {
                        Exception load = null;
                        bool loadStarted = false;
                        // Only queryable descriptors that are not yet loaded go through the
                        // provider's synchronous Load. Static descriptors go straight to the
                        // transaction step with loadStarted false.
                        if (descriptor.Type == ResultsPackageProviderType.Queryable
                            && (descriptor.State != ResultsPackageState.Loaded))
                        {
                            // loadStarted records that BeginLoad was raised, so every later path,
                            // whether success, transaction failure or load failure, raises the
                            // matching EndLoad exactly once.
                            loadStarted = true;
                            ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.BeginLoad, ControlType.Sync, new List<IResultsProvider>() { descriptor.Provider }));
                            descriptor.State = ResultsPackageState.Loading;
                            try
                            {
                                // the package needs to be loaded.
                                package.ProviderDescriptor.Provider.Load(new List<ResultsPackage>() { package }, this.Document, ControlType.Sync);
                                package.FilterRemovedElements();
                                package.CalculateResultsUnits();
                                descriptor.State = ResultsPackageState.Loaded;

                            }
                            catch (Exception e)
                            {
                                load = e;
                            }
                        }
                        // This branch runs either when no load was needed or when the load
                        // succeeded.
                        if (load == null)
                        {
                            ResultsProviderService.RunInternalAction(() =>
                                {
                                    Transaction transaction = null;
                                    bool committed = false;
                                    try
                                    {
                                        transaction = new Transaction(this.Document);
                                        transaction.SetName("ResultsAccessRevitConvertToLocalPackage");
                                        transaction.Start();
                                        // The package is added to the access's list inside the
                                        // transaction, and the conversion follows. If either step
                                        // throws, the catch below rolls back, takes the package out
                                        // again and still raises the end-load event for that load.
                                        packages.Add(package);
                                        // so an element branch package is converted to full package.
                                        package.ConvertToLocalPackage();
                                        transaction.Commit();
                                        committed = true;
                                        // this will remove the old package
                                        DescriptorsChanged(this.Document, new List<ResultsPackageDescriptor>() { descriptor });
                                        if (loadStarted)
                                            ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.EndLoad, ControlType.Sync, new List<IResultsProvider>() { descriptor.Provider }));
                                    }
                                    catch (Exception)
                                    {
                                        // After a commit nothing is undone: an exception from
                                        // DescriptorsChanged or from the EndLoad event is
                                        // swallowed and the package stays added.
                                        if (!committed)
                                        {
                                            if (transaction != null && transaction.HasStarted())
                                                transaction.RollBack();
                                            packages.Remove(package);
                                            // Resetting to New lets a later call try the load
                                            // again. A static descriptor's state is left as it
                                            // was.
                                            if (loadStarted)
                                            {
                                                descriptor.State = ResultsPackageState.New;
                                                ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.EndLoad, ControlType.Sync, new List<IResultsProvider>() { descriptor.Provider }));
                                            }
                                        }
                                        if (transaction != null)
                                            transaction.Dispose();
                                    	// ignore
                                    }                                    
                                });                            
                        }
                        else
                        {
                            // Load failure path: the package was never added to the list, so only
                            // the state and the events need restoring.
                            if (loadStarted)
                                // tell everybody the load ended, as a failure this time
                                ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.EndLoad, ControlType.Sync, new List<IResultsProvider>() { descriptor.Provider }));
                            // so the package load failed, mark descriptor as available for further loads (or delete).
                            descriptor.State = ResultsPackageState.New;
                            // The captured exception leaves the method from inside the lock, which
                            // is released as it unwinds.
                            throw load;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The mode is chosen from whether the descriptor already points to a package: modeCreate
        /// when ResultsPackage is null, otherwise modeUpdate.
        /// </summary>
        public ResultsPackageBuilder CreateResultsPackageBuilder(ResultsPackageDescriptor descriptor)
        {
            return this.CreateResultsPackageBuilder(descriptor, 
                descriptor.ResultsPackage == null ? CreationMode.modeCreate : CreationMode.modeUpdate);
        }

        public ResultsPackageBuilder CreateResultsPackageBuilder(ResultsPackage package)
        {

            // A package that came from a provider goes through the descriptor overload, which
            // picks update mode only when that descriptor's ResultsPackage is set. A package with
            // no provider descriptor is always updated directly.
            if (package.ProviderDescriptor != null)
                return this.CreateResultsPackageBuilder(package.ProviderDescriptor);
            else
                return new ResultsPackageBuilder(package, CreationMode.modeUpdate);
        }

        /// <summary> 
        /// Get a specific ResultsPackageDescriptor. 
        /// </summary> 
        /// <param name="name">Name of the package descriptor.</param> 
        /// <returns>ResultsPackageDescriptor object.</returns> 
        public ResultsPackageDescriptor GetResultsPackageDescriptor(string name)
        {
            // FindLast means that when several descriptors share a name, the one latest in the
            // list is returned. The result is null when none match.
            return GetDescriptorsList(doc, true, false).FindLast(a => a.PackageName == name);
        }

        /// <summary> 
        /// Get a specific ResultsPackageDescriptor. 
        /// </summary> 
        /// <param name="value">Package guid of the package descriptor.</param> 
        /// <returns>ResultsPackageDescriptor object.</returns> 
        public ResultsPackageDescriptor GetResultsPackageDescriptor(Guid value)
        {
            // Same as the name lookup: the last descriptor with a matching PackageGuid is
            // returned, or null.
            return GetDescriptorsList(doc, true, false).FindLast(a => a.PackageGuid == value);
        }

        /// <summary>
        /// Calls the action on every registered provider in order and collects one result per
        /// provider, null results included, in the same order.
        /// </summary>
        public List<object> InvokeProviderAction(ProviderAction action, object actionObject = null)
        {
            List<object> results = new List<object>();
            foreach (IResultsProvider provider in ResultsProvidersManager.Providers)
            {
                Exception error = null;
                ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.BeginAction, action, new List<IResultsProvider>() { provider }));
                try
                {
                    results.Add(provider.Action(action, actionObject));
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // EndAction is raised even when the action threw, so begin and end events always
                // pair. The first failure is then rethrown, which stops the loop and discards the
                // results already collected.
                ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.EndAction, action, new List<IResultsProvider>() { provider }));
                if (error != null)
                    throw error;
            }
            return results;
        }

        /// <summary>
        /// Single-provider form of the same sequence. A failure is rethrown only after EndAction
        /// has been raised.
        /// </summary>
        public object InvokeProviderAction(IResultsProvider provider, ProviderAction action, object actionObject = null)
        {
            object result = null;
            Exception error = null;
            ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.BeginAction, action, new List<IResultsProvider>() { provider }));
            try
            {
                result = provider.Action(action, actionObject);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.EndAction, action, new List<IResultsProvider>() { provider }));
            if (error != null)
                throw error;
            return result;
        }

        #endregion

        #region External Command Helpers

        public static bool ExternalCommandMode { get; set; }

        public static void DoExternalCommandEvents()
        {
            ResultsProviderService.ExectuteAllEvents();
        }


        /// <summary>
        /// Both event properties return null until InitializeExternalEvent has run.
        /// </summary>
        internal static ExternalEvent ExternalEvent
        {
            get { return externalEvent; }
        }

        internal static ExternalEvent InternalExternalEvent
        {
            get { return internalExternalEvent; }
        }

        /// <summary>
        /// Initializes the external event mechanism for the Revit thread.
        /// </summary>
        internal static void InitializeExternalEvent()
        {
            // Each handler gets its own ExternalEvent. Calling this again replaces both pairs, and
            // the earlier events are no longer reachable through these properties.
            externalEventHandler = new ProviderExternalEventHandler();
            externalEvent = ExternalEvent.Create(externalEventHandler);
            internalExternalEventHandler = new InternalExternalEventHandler();
            internalExternalEvent = ExternalEvent.Create(internalExternalEventHandler);
        }

        /// <summary>
        /// The external event handler used on the sync thread.
        /// </summary>
        private static ProviderExternalEventHandler externalEventHandler;
        /// <summary>
        /// The external event (sync thread)
        /// </summary>
        private static ExternalEvent externalEvent;

        #endregion

        #region Private Internal Event

        /// <summary>
        /// Internal External Event Handler.
        /// </summary>
        private static InternalExternalEventHandler internalExternalEventHandler;

        /// <summary>
        /// The Internal external event (sync thread)
        /// </summary>
        private static ExternalEvent internalExternalEvent;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Used only by the Revit results provider in the sync thread.
        /// </summary>
        internal static bool OnProviderEvent(ResultsChangedEventArgs arguments)
        {
            // Every failure is swallowed and the method always returns true, so a provider calling
            // it never sees an exception from catalog updates or event handlers.
            try
            {
                // A closed or deleted Revit document reports IsValidObject false. Notifications
                // for such a document are dropped, but true is still returned.
                if (!RemoteResultsAccess.IsDocumentOpened(arguments.Document))
                {
                    return true;
                }
                // ChangedAction holds one value, so at most one of the following branches runs for
                // a given notification.
                if (arguments.Action == ChangedAction.ProviderStatus)
                {
                    // update descriptors.
                    ProviderStatusChanged(arguments.Document, arguments.Provider, arguments.Provider.Status);
                }
                // AssignDescriptors runs on the document's packages before FilterDescriptors picks
                // which incoming descriptors are announced as Added. The full incoming set is
                // passed too, so the rest is announced as Changed.
                if (arguments.Action == ChangedAction.Added)
                {
                    // this actually corresponding to added results packages.
                    try
                    {
                        ResultsAccess access = ResultsAccess.CreateResultsAccess(arguments.Document);
                        if (access.ResultsPackages != null)
                        {
                            AssignDescriptors(access.ResultsPackages, arguments.Descriptors);
                            AddDescriptors(arguments.Document, FilterDescriptors(arguments.Document, arguments.Descriptors, access.ResultsPackages), arguments.Descriptors);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Links from packages to a removed descriptor are cut before the descriptors leave
                // the catalog. A package is unlinked when its GUID equals a removed descriptor's
                // PackageGuid.
                if (arguments.Action == ChangedAction.Removed)
                {
                    try
                    {
                        ResultsAccess access = ResultsAccess.CreateResultsAccess(arguments.Document);
                        if (access.ResultsPackages != null)
                        {
                            foreach (ResultsPackage package in access.ResultsPackages)
                            {
                                if (package.ProviderDescriptorReference != null)
                                {
                                    ResultsPackageDescriptor packageDescriptor =
                                        arguments.Descriptors.FirstOrDefault(desc =>
                                            package.GUID == desc.PackageGuid);
                                    if (packageDescriptor != null)
                                        package.ProviderDescriptorReference = null;
                                }
                            }
                            // This runs only when the document has a package list. When
                            // ResultsPackages is null, the descriptors stay in the catalog.
                            RemoveDescriptors(arguments.Document, arguments.Descriptors);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                if (arguments.Action == ChangedAction.Changed)
                    DescriptorsChanged(arguments.Document, arguments.Descriptors);
                // The catalog is updated before EndRefresh is raised, so handlers of the end event
                // see the refreshed descriptors. With no provider given, the event carries a null
                // provider list.
                if (arguments.Action == ChangedAction.AsyncUpdateDone)
                {
                    DescriptorsChanged(arguments.Document, arguments.Descriptors);
                    ResultsProvidersEventsManager.RaiseResultsProviderEvent(
                        new ResultsProviderEventArgs(ResultsProviderEventType.EndRefresh, ControlType.Async,
                            (arguments.Provider != null ? new List<IResultsProvider>() { arguments.Provider } : null)));
                }
                // Same handling as Added, but EndGet is raised afterwards even when adding failed,
                // because the inner catch lets the code continue.
                if (arguments.Action == ChangedAction.AsyncGetDone)
                {
                    try
                    {
                        ResultsAccess access = ResultsAccess.CreateResultsAccess(arguments.Document);
                        if (access.ResultsPackages != null)
                        {
                            AssignDescriptors(access.ResultsPackages, arguments.Descriptors);
                            AddDescriptors(arguments.Document, FilterDescriptors(arguments.Document, arguments.Descriptors, access.ResultsPackages), arguments.Descriptors);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    ResultsProvidersEventsManager.RaiseResultsProviderEvent(
                        new ResultsProviderEventArgs(ResultsProviderEventType.EndGet, ControlType.Async,
                            (arguments.Provider != null ? new List<IResultsProvider>() { arguments.Provider } : null)));
                }
                // Async load and query completion only relay their end event and leave the catalog
                // unchanged.
                if (arguments.Action == ChangedAction.AsyncLoadDone)
                    ResultsProvidersEventsManager.RaiseResultsProviderEvent(
                        new ResultsProviderEventArgs(ResultsProviderEventType.EndLoad, ControlType.Async,
                            (arguments.Provider != null ? new List<IResultsProvider>() { arguments.Provider } : null)));
                if (arguments.Action == ChangedAction.AsyncQueryDone)
                    ResultsProvidersEventsManager.RaiseResultsProviderEvent(
                        new ResultsProviderEventArgs(ResultsProviderEventType.EndQuery, ControlType.Async,
                            (arguments.Provider != null ? new List<IResultsProvider>() { arguments.Provider } : null)));
            }
            catch (Exception)
            {
            }
            return true;
        }

        private static bool IsDocumentOpened(Document document)
        {
            return document.IsValidObject;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Static lock for ConvertToLocalPackage; AddDescriptors uses a separate lock, locker.
        /// </summary>
        static object cnvLocker = new object();

        #endregion

    }

    /// <summary>
    /// When the runtime cannot find this assembly, Initialize lets the AppDomain load it from the
    /// folder of the running copy. Each call to Initialize adds one more handler.
    /// </summary>
    static class ResultsBuilderResolver
    {
        public static void Initialize()
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        private static string GetFileNameFromAssemblyName(string fullName)
        {
            string file = fullName;
            if (file.IndexOf(",") > -1)
                return file.Substring(0, file.IndexOf(",")) + ".dll";
            else
                return file + ".dll";
        }

        /// <summary>
        /// Computed once when the type is initialized, from the full name of the executing
        /// assembly.
        /// </summary>
        private static string thisFile = GetFileNameFromAssemblyName(
                Assembly.GetExecutingAssembly().FullName);

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string file = GetFileNameFromAssemblyName(args.Name);
            // The file names are compared ignoring case. Any other requested assembly returns
            // null, so the runtime goes on to other handlers.
            if (string.Compare(file, thisFile, true) != 0)
                return null;
            Assembly curAsm = Assembly.GetExecutingAssembly();
            string curPath = Path.GetDirectoryName(curAsm.Location);
            string assembly = Path.Combine(curPath, file);
            // LoadFrom is used only when a file with this name exists next to the running
            // assembly; otherwise the request is declined.
            if (File.Exists(assembly))
                return Assembly.LoadFrom(assembly);
            return null;
        }
    }
}
