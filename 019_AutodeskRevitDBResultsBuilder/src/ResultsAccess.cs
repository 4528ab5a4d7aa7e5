/*
 * Gives one Revit document access to its results packages, which come from two sources: local
 * packages recorded in Extensible Storage, and descriptors published by registered results
 * providers. Local packages are read lazily, since the `state` field stays NotLoaded until the
 * first public accessor calls ReadFromES. Provider descriptors live in the static
 * `documentsInformation` table, keyed by document unique id. AskProviders fills that table,
 * GetDescriptors and FilterDescriptors match descriptors to local packages by GUID, and
 * OnCloseDocument tears the entry down. Package creation, update and deletion change the
 * `packages` list and raise the static Packages* events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.DB.ResultsBuilder.Storage;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB.ResultsBuilder
{
	public class ResultsAccess
	{
		/// <summary>
		/// Schema attached to the ProjectInformation element, holding an array of package GUID
		/// strings; ReadFromES falls back to it only when no DataStorage entity is found.
		/// </summary>
		readonly string ESProjectInformationSchemaGUID = "4FAE6FE4-671F-4819-AC11-330B36D080F2";
		readonly string ESParamListOfGUIDs = "ListOfGUIDs";

		/// <summary>
		/// Field name of the single string GUID stored on each DataStorage entity;
		/// CreateDataStorage writes it and ReadFromES reads it back.
		/// </summary>
		readonly string ESParamMainGUID = "MainGUID";

		enum State
		{
            Unknown,
			NotLoaded,
			Loaded,
			Modified
		}
		/// <summary>
		/// Controls lazy loading: every public accessor calls ReadFromES while this is NotLoaded,
		/// and ReadFromES always leaves it Loaded.
		/// </summary>
		State state;

		/// <summary>
		/// Highest storage version this code writes into a schema's documentation and accepts when
		/// parsing it back; larger stored numbers are ignored by ParseExtensibleStorageVersion.
		/// </summary>
		internal const int ExtensibleStorageVersion = 18;

	    internal enum StorageVersionType
	    {
            /// <summary>
            /// NoVersion is 0, LatestVersion is 1 and Version15 is 2; all of the aliases below
            /// except Version2015_1 equal 1, so comparisons cannot tell them apart from
            /// LatestVersion.
            /// </summary>
            NoVersion,
            LatestVersion,
	        Version15,
	        // Layouts that the latest version holds: the line and reaction lengths of surfaces and the results status.
	        FirstVersion = LatestVersion,
	        SeventhVersion = LatestVersion,
	        Version2015 = LatestVersion,
	        Version2016 = LatestVersion,
	        Version2015_1 = 5
	    }

	    const string ESApplicationGUID = "7EA55299-97FD-4AC4-9631-BEE440AAB8AC";

		/// <summary>
		/// Prefix of the version text in schema documentation, such as "v. 18";
		/// ParseExtensibleStorageVersion strips it again.
		/// </summary>
		const string VersionPrefix = "v. ";
		const string VendorId = "JALRANIX";

        internal Document doc;

	    /// <summary>
	    /// Both overloads delegate to RevitDocumentsManager, whose string id is the key of the
	    /// static descriptor table.
	    /// </summary>
	    public static string GetDocumentUniqueId(Document document)
	    {
            return RevitDocumentsManager.GetDocumentGuidAsString(document);
        }

        public static string GetDocumentUniqueId(int closingId)
        {
            return RevitDocumentsManager.GetDocumentGuidAsString(closingId);
        }

        public static Document GetDocument(string uniqueId)
        {
            return RevitDocumentsManager.GetDocument(uniqueId);
        }

	    internal static ResultsPackageDocumentsInformation ResultsPackageDocumentsInformation
	    {
	        get { return documentsInformation; }
	    }

        /// <summary>
        /// Static, so descriptor state is shared by every ResultsAccess instance and is found per
        /// document through its unique id.
        /// </summary>
        internal static ResultsPackageDocumentsInformation documentsInformation = new ResultsPackageDocumentsInformation();

        /// <summary>
        /// Static lock taken by ResultsDescriptors, so descriptor reads from different instances do
        /// not run at the same time.
        /// </summary>
        internal static object locker = new object();

        /// <summary>
        /// Runs when a document closes: descriptors are grouped by provider, and every registered
        /// provider is sent BreakAsyncAll, with its own descriptors when it has any. Exceptions are
        /// held rather than thrown so that the descriptor, document-information and registration
        /// cleanup after the loop runs in every case; only the last exception caught is rethrown.
        /// Descriptors with a null Provider are skipped and reach no provider.
        /// </summary>
        internal static void OnCloseDocument(string documentUniqueId)
        {
            Exception exc = null;
            Dictionary<IResultsProvider, List<ResultsPackageDescriptor>> descriptorsPerProvider = new Dictionary<IResultsProvider, List<ResultsPackageDescriptor>>();
            var docinfo = ResultsPackageDocumentsInformation.GetDocumentInformation(documentUniqueId);
            if (docinfo != null)
            {
                foreach (var descriptor in docinfo.Descriptors)
                {
                    if (descriptor.Provider == null)
                    {
                        continue;
                    }
                    if (!descriptorsPerProvider.ContainsKey(descriptor.Provider))
                        descriptorsPerProvider.Add(descriptor.Provider, new List<ResultsPackageDescriptor>());
                    descriptorsPerProvider[descriptor.Provider].Add(descriptor);
                }
                // Providers with no descriptors for this document are still told to stop their
                // async work, with a document id but no descriptor list.
                foreach (var provider in ResultsProvidersManager.Providers)
                {
                    try
                    {
                        if (descriptorsPerProvider.ContainsKey(provider))
                            provider.Action(ProviderAction.BreakAsyncAll, new ProviderActionArguments { DocumentUniqueId = documentUniqueId, Descriptors = descriptorsPerProvider[provider] });
                        else
                            provider.Action(ProviderAction.BreakAsyncAll, new ProviderActionArguments { DocumentUniqueId = documentUniqueId });
                    }
                    catch (Exception e)
                    {
                        exc = e;
                    }
                }
                RemoteResultsAccess.RemoveDescriptors(documentUniqueId);
                ResultsPackageDocumentsInformation.RemoveDocumentInformation(documentUniqueId);
                RevitDocumentsManager.UnRegisterDocument(documentUniqueId);

                if (exc != null)
                    throw exc;
            }
        }

        /// <summary>
        /// Refreshes provider descriptors, first clears any unknown results status, and drops
        /// descriptors whose provider is not Accessible. When local packages are passed in,
        /// descriptors matching them are taken out as well. Example: descriptors A and B with
        /// accessible providers and a local package with B's GUID give [A].
        /// </summary>
        internal static ReadOnlyCollection<ResultsPackageDescriptor> GetDescriptors(Document document, ICollection<ResultsPackage> filterLocalPackages = null)
        {
            AskProviders(document);
            
            List<ResultsPackageDescriptor> filteredDescriptors = new List<ResultsPackageDescriptor>();

            var resultsInfo = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
            if (resultsInfo != null)
            {
                // Set by SetDescriptorsUnknownStatus; VerifyDescriptorStatus asks the providers
                // again before the list is returned.
                if (resultsInfo.IsUnknownStatus)
                    VerifyDescriptorStatus(document);

                filteredDescriptors = new List<ResultsPackageDescriptor>(resultsInfo.Descriptors);
                filteredDescriptors.RemoveAll(
                    d => d.Provider.Status != ProviderStatus.Accessible
                    );
            }

            if (filterLocalPackages != null)
                filteredDescriptors = FilterDescriptors(document, filteredDescriptors, filterLocalPackages);

            return new ReadOnlyCollection<ResultsPackageDescriptor>(filteredDescriptors);
        }

        /// <summary>
        /// Returns a copy of `descriptors` without the entries whose PackageGuid matches a local
        /// package. Each match also links the package to the descriptor and records the descriptor
        /// once in the document's FilteredDescriptors, deduplicated by GUID. These side effects run
        /// inside the RemoveAll predicate, so they happen only for descriptors that are removed. A
        /// null descriptor collection returns null; a null filter returns an unchanged copy.
        /// </summary>
        internal static List<ResultsPackageDescriptor> FilterDescriptors(Document document, ICollection<ResultsPackageDescriptor> descriptors, ICollection<ResultsPackage> filterLocalPackages = null)
        {
            if (descriptors == null)
                return null;

            var docInfo = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
            var filteredDescriptors = new List<ResultsPackageDescriptor>(descriptors);
            if (filterLocalPackages != null)
                filteredDescriptors.RemoveAll(desc => filterLocalPackages.FirstOrDefault(package =>
                    {
                        if (package.GUID == desc.PackageGuid)
                        {
                            package.ProviderDescriptorReference = desc;
                            if (docInfo != null)
                            {
                                if (docInfo.FilteredDescriptors.Find(
                                        fdesc => fdesc.PackageGuid == desc.PackageGuid) == null)
                                    docInfo.FilteredDescriptors.Add(desc);
                            }
                            return true;
                        }
                        return false;
                    }) != null);
            
            return filteredDescriptors;
        }

        /// <summary>
        /// Sets every package's descriptor link to the descriptor with the same GUID, or to null
        /// when none matches, so links that no longer match are cleared. A null argument leaves all
        /// links unchanged.
        /// </summary>
        internal static void AssignDescriptors(ICollection<ResultsPackage> localPackages, ICollection<ResultsPackageDescriptor> descriptors)
        {
            if (descriptors == null || localPackages == null)
                return;

            foreach (var package in localPackages)
            {
                package.ProviderDescriptorReference =
                    descriptors.FirstOrDefault(desc => package.GUID == desc.PackageGuid);
            }
        }

        static object VerifyDescriptorStatusLocker = new object();

        /// <summary>
        /// Under its lock, clears the unknown flag first, so a second caller returns at once. Then,
        /// for each provider group holding at least one Unknown descriptor, it asks the provider
        /// once, synchronously, to update the status of the whole group. Example: provider P with
        /// descriptors X (Known) and Y (Unknown) gets one Update call for [X, Y], and the break
        /// then ends the scan of that group.
        /// </summary>
        internal static void VerifyDescriptorStatus(Document document)
        {
            lock (VerifyDescriptorStatusLocker)
            {
                var resultsInfo = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
                if (resultsInfo != null)
                {
                    if (resultsInfo.IsUnknownStatus)
                    {
                        resultsInfo.IsUnknownStatus = false;
                        var groups = resultsInfo.Descriptors.GroupBy(
                            rpd => rpd.Provider);
                        foreach (var group in groups)
                        {
                            foreach (var desc in group)
                            {
                                if (desc.ResultsStatus == ResultsStatus.Unknown)
                                {
                                    List<ResultsPackageDescriptor> modifiedDescriptors =
                                        new List<ResultsPackageDescriptor>(group);
                                    group.Key.Update(UpdateType.ResultsStatus, document, modifiedDescriptors, ControlType.Sync);
                                    RemoteResultsAccess.DescriptorsChanged(document, modifiedDescriptors);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks every descriptor of the document Unknown and sets the flag, so the next
        /// GetDescriptors triggers VerifyDescriptorStatus; it shares that method's lock.
        /// </summary>
        internal static void SetDescriptorsUnknownStatus(Document document)
        {
            lock (VerifyDescriptorStatusLocker)
            {
                var resultsInfo = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
                if (resultsInfo != null)
                {
                    resultsInfo.IsUnknownStatus = true;
                    foreach (var desc in resultsInfo.Descriptors)
                        desc.ResultsStatus = ResultsStatus.Unknown;
                }
            }
        }

        /// <summary>
        /// Creates the document's information entry if needed, then asks each provider once per
        /// document for all its descriptors. A provider's GUID is recorded before it is called, so
        /// a provider that throws is not asked again. Inaccessible providers are skipped without
        /// being recorded and are asked on a later call once accessible. The synchronous result is
        /// added to the descriptor table; the asynchronous call's return value is not used here.
        /// The whole pass is bracketed by BeginSequence and EndSequence events, and the last
        /// exception caught is rethrown after EndSequence.
        /// </summary>
        internal static void AskProviders(Document document)
        {
            var resultsPackageDocumentInformation = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
            if (resultsPackageDocumentInformation == null)
            {
                resultsPackageDocumentInformation = new ResultsPackageDocumentInformation();
                ResultsPackageDocumentsInformation.Add(GetDocumentUniqueId(document), resultsPackageDocumentInformation);
            }

            Exception exc = null;
            ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.BeginSequence, ControlType.Sync, new List<IResultsProvider>(ResultsProvidersManager.Providers)));
			
            foreach (var provider in ResultsProvidersManager.Providers)
            {
                if (resultsPackageDocumentInformation.AskedProviders.Contains(provider.GUID))
                    continue;
                
                if (provider.Status == ProviderStatus.Inaccessible)
                    continue;
                resultsPackageDocumentInformation.AskedProviders.Add(provider.GUID);
                
                ResultsProvidersEventsManager.RaiseResultsProviderEvent(
                    new ResultsProviderEventArgs(
                        ResultsProviderEventType.BeginGet,
                        ControlType.Sync,
                        new List<IResultsProvider> { provider }));
                try
                {
                    RemoteResultsAccess.AddDescriptors(document,
                                                       provider.Get(RemoteResults.GetType.All, document, ControlType.Sync),
                                                       null);
                }
                catch (Exception e)
                {
                    exc = e;
                }
                ResultsProvidersEventsManager.RaiseResultsProviderEvent(
                    new ResultsProviderEventArgs(
                        ResultsProviderEventType.EndGet,
                        ControlType.Sync,
                        new List<IResultsProvider> { provider }));

                ResultsProvidersEventsManager.RaiseResultsProviderEvent(
                    new ResultsProviderEventArgs(
                        ResultsProviderEventType.BeginGet,
                        ControlType.Async,
                        new List<IResultsProvider> { provider }));
                try
                {
                    provider.Get(RemoteResults.GetType.All, document, ControlType.Async);
                }
                catch (Exception e)
                {
                    exc = e;
                }
            }

            ResultsProvidersEventsManager.RaiseResultsProviderEvent(
                new ResultsProviderEventArgs(
                    ResultsProviderEventType.EndSequence,
                    ControlType.Sync,
                    new List<IResultsProvider>(ResultsProvidersManager.Providers)));			

			if (exc != null)
                throw exc;
        }

        /// <summary>
        /// Returns a new list: the document's descriptors, followed by the descriptors already
        /// matched to local packages when `filtered` is true. With no document entry it returns an
        /// empty list.
        /// </summary>
        internal static List<ResultsPackageDescriptor> GetDescriptorsList(Document document, bool askProviders = true,
                                                                          bool filtered = false)
        {
            if (askProviders)
                AskProviders(document);

            var resultsPackageDocumentInformation = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
            if (resultsPackageDocumentInformation != null)
            {
                List<ResultsPackageDescriptor> descriptors = new List<ResultsPackageDescriptor>(resultsPackageDocumentInformation.Descriptors);
                if (filtered)
                    descriptors.AddRange(resultsPackageDocumentInformation.FilteredDescriptors);
                return descriptors;
            }

            return new List<ResultsPackageDescriptor>();
        }

        /// <summary>
        /// Returns null only when CreateResultsPackage does; the builder wraps the package held by
        /// the descriptor, not the returned value.
        /// </summary>
        internal ResultsPackageBuilder CreateResultsPackageBuilder(ResultsPackageDescriptor descriptor, CreationMode creationMode)
        {
            var result = CreateResultsPackage(descriptor);
            if (result == null)
                return null;
            return new ResultsPackageBuilder(descriptor.ResultsPackage, creationMode);
        }

        /// <summary>
        /// Reuses the package cached on the descriptor while the document that owns it is still
        /// valid, and otherwise drops it and builds a new one with an empty password. Local
        /// packages that are not yet Loaded are loaded through their provider at once. On failure
        /// the descriptor is first set Loaded so that EndLoad still pairs with BeginLoad, then
        /// reset to New and the exception rethrown. A null descriptor returns null.
        /// </summary>
        public ResultsPackage CreateResultsPackage(ResultsPackageDescriptor descriptor)
        {
            if (descriptor == null)
                return null;

            if (descriptor.ResultsPackage != null)
            {
                if (descriptor.ResultsPackage.resultsAccess.Document.IsValidObject)
                    return descriptor.ResultsPackage;
                descriptor.ResultsPackage = null;
            }

            ResultsPackage result = new ResultsPackage(
                                            this,
                                            descriptor.PackageName,
                                            descriptor.PackageGuid,
                                            descriptor.UnitsSystem,
                                            descriptor.ResultsPackageTypes,
                                            "");
            result.AttachProvider(descriptor);
            if ((PackageType)descriptor.Type == PackageType.Local && descriptor.State != ResultsPackageState.Loaded)
            {
                Exception exc = null;
                ResultsProvidersEventsManager.RaiseResultsProviderEvent(
                    new ResultsProviderEventArgs(ResultsProviderEventType.BeginLoad, ControlType.Sync, new List<IResultsProvider> { descriptor.Provider }));
                descriptor.State = ResultsPackageState.Loading;
                try
                {
                    result.ProviderDescriptor.Provider.Load(new List<ResultsPackage> { result }, this.Document, ControlType.Sync);
                    // Loading is followed by removing elements that no longer exist and working
                    // out result units, both inside the try so their failures also reset the
                    // descriptor.
                    result.FilterRemovedElements();
                    result.CalculateResultsUnits();
                }
                catch (Exception e)
                {
                    exc = e;
                }
                descriptor.State = ResultsPackageState.Loaded;
                ResultsProvidersEventsManager.RaiseResultsProviderEvent(
                    new ResultsProviderEventArgs(ResultsProviderEventType.EndLoad, ControlType.Sync, new List<IResultsProvider> { descriptor.Provider }));
                
                if (exc != null)
                {
                    descriptor.State = ResultsPackageState.New;
                    throw exc;
                }
            }
            return result;
        }

        /// <summary>
        /// Local packages of this document, in the order they were added; lookups use the last
        /// match.
        /// </summary>
        internal List<ResultsPackage> packages = new List<ResultsPackage>();

		/// <summary>
		/// These events are static, so handlers get events from every document; each event carries
		/// the raising instance and its document.
		/// </summary>
		public static event EventHandler<PackagesDeletedEventArgs> PackagesDeleted;
		public static event EventHandler<PackagesAddedEventArgs> PackagesAdded;
		public static event EventHandler<PackagesModifiedEventArgs> PackagesModified;
		public static event EventHandler<PackagesStatusChangedEventArgs> PackagesStatusChanged;

		/// <summary>
		/// Does not touch storage; packages are read on first access through ReadFromES.
		/// </summary>
		internal ResultsAccess(Document doc)
		{
			state = State.NotLoaded;
		    this.doc = doc;
            ResultsProviderService.ExecuteStartUpdater();
		}

		internal void FirePackagesStatusChanged(IList<Guid> guids)
		{
			// The handler is copied to a local first so that an unsubscribe between the null check
			// and the call cannot cause a null invocation.
			var packagesStatusChanged = PackagesStatusChanged;
			if (packagesStatusChanged != null)
			{
			    packagesStatusChanged(this, new PackagesStatusChangedEventArgs(guids, doc));
			}
		}

		/// <summary>
		/// Registers a package known only by GUID and its storage element, as found in Extensible
		/// Storage.
		/// </summary>
		internal ResultsPackage AddAnalysis(Guid guid, ElementId dataStorageId)
		{
			ResultsPackage analysis = new ResultsPackage(this, guid, dataStorageId);
			packages.Add(analysis);
			return analysis;
		}

        /// <summary>
        /// Looks up the schema by GUID first and builds it only when it is not yet registered,
        /// since the same schema GUID cannot be built twice.
        /// </summary>
        Schema BuildProjectInformationSchema()
        {
            Guid schemaGuid = new Guid(ESProjectInformationSchemaGUID);
            Schema result = Schema.Lookup(schemaGuid);
            if (result == null)
            {
                //needs to be built
                var builder = new SchemaBuilder(schemaGuid);
                CommonSchemaBuilderInitialization(builder, StorageVersionType.NoVersion);
                builder.SetSchemaName("ResultsAccess");
				builder.AddArrayField(ESParamListOfGUIDs, typeof(string));
                result = builder.Finish();
            }
            return result;
        }

        /// <summary>
        /// Same lookup-then-build pattern as the project information schema, for the
        /// one-string-field DataStorage schema.
        /// </summary>
        Schema BuildDataStorageSchema()
        {
            Guid schemaGuid = new Guid(ESDataStorageSchemaGUID);
            Schema result = Schema.Lookup(schemaGuid);
            if (result == null)
            {
                //needs to be built
                var builder = new SchemaBuilder(schemaGuid);
                CommonSchemaBuilderInitialization(builder, StorageVersionType.NoVersion);
                builder.SetSchemaName("ResultsAccessDataStorage");
				builder.AddSimpleField(ESParamMainGUID, typeof(string));
				result = builder.Finish();
            }
            return result;
        }

        /// <summary>
        /// Every schema gets the same vendor and application GUID. Documentation is left unset for
        /// NoVersion, set to "v. 15" for Version15 and otherwise to the current version, such as
        /// "v. 18".
        /// </summary>
        internal static void CommonSchemaBuilderInitialization(SchemaBuilder builder, ResultsAccess.StorageVersionType storageVersionType)
        {
            builder.SetVendorId(VendorId);
            if (StorageVersionType.NoVersion != storageVersionType)
            {
                if (StorageVersionType.Version15 == storageVersionType)
                    builder.SetDocumentation(VersionPrefix + 15.ToString(CultureInfo.InvariantCulture));
                else
                 builder.SetDocumentation(VersionPrefix + ExtensibleStorageVersion.ToString(CultureInfo.InvariantCulture));
            }
			builder.SetApplicationGUID(new Guid(ESApplicationGUID));
        }

        /// <summary>
        /// Reads the version back from schema documentation and defaults to 1. TrimStart takes away
        /// any leading 'v', '.' or space characters, so "v. 18" gives 18. Numbers that do not
        /// parse, are 0 or below, or exceed ExtensibleStorageVersion also yield 1; for example "v.
        /// 25" gives 1.
        /// </summary>
        internal static int ParseExtensibleStorageVersion(Schema schema)
        {
            int storedExtensibleStorageVersion = 1;
                       
            string documentation = schema.Documentation;

            if (documentation.Contains(VersionPrefix))
            {
                documentation = documentation.TrimStart(VersionPrefix.ToArray());
                int versionNumber = 0;
                if (int.TryParse(documentation, NumberStyles.Integer, CultureInfo.InvariantCulture, out versionNumber))
                {
                    //don't read too new versions
                    if (versionNumber > 0 && versionNumber <= ExtensibleStorageVersion)
                    {
                        storedExtensibleStorageVersion = versionNumber;
                    }
                }
            }
            return storedExtensibleStorageVersion;
        }

        /// <summary>
        /// Rebuilds the package list from the document. Each element with a valid DataStorage
        /// entity gives one package for its stored GUID. Only when none is found does it read the
        /// GUID array from ProjectInformation, and every package found there points to that
        /// element's id. State ends Loaded even when nothing is found, so the scan is not repeated.
        /// A malformed stored GUID makes the Guid constructor throw.
        /// </summary>
        internal void ReadFromES()
		{
			packages.RemoveAll(package => !package.IsProviderPackage);
		    packages.Clear();
            Schema schema = BuildDataStorageSchema();
            ExtensibleStorageFilter filter = new ExtensibleStorageFilter(schema.GUID);
            FilteredElementCollector dsCollector = new FilteredElementCollector(doc);
            foreach (var element in dsCollector.WherePasses(filter))
			{
				Entity ent = element.GetEntity(schema);
				if (ent.IsValid())
				{
					string mainGUID = ent.Get<string>(ESParamMainGUID);
					var mainGuid = new Guid(mainGUID);
					AddAnalysis(mainGuid, element.Id);
					state = State.Loaded;
				}
			}
			if (state != State.Loaded)
			{
				// Set before the fallback read so that a failure there still does not cause
				// another scan on the next access.
				state = State.Loaded;
				var pi = doc.ProjectInformation;
				if (pi != null)
				{
					Schema pischema = BuildProjectInformationSchema();
					Entity ent = ((Element)pi).GetEntity(pischema);
					if (ent.IsValid())
					{
						IList<string> resultsGUIDs = ent.Get<IList<string>>(ESParamListOfGUIDs);
						foreach (string resultsGUID in resultsGUIDs)
						{
							AddAnalysis(new Guid(resultsGUID), ((Element)pi).Id);
						}
					}
				}
			}
		}

	    internal static string ESDataStorageSchemaGUID = "240438FA-55B3-42BC-AD03-128AAC6FCE5C";

		/// <summary>
		/// Creates a new DataStorage element tagged with the given schema's GUID; ReadFromES later
		/// finds it by that tag. As with any Revit element creation, an open transaction is needed.
		/// </summary>
		internal DataStorage CreateDataStorage(Schema schema)
		{
			DataStorage DS = DataStorage.Create(doc);
			Schema DSschema = BuildDataStorageSchema();
			Entity ent = new Entity(DSschema);
			ent.Set<string>(ESParamMainGUID, schema.GUID.ToString());
			((Element)DS).SetEntity(ent);
			return DS;
		}

		internal void RaisePackagesAdded(List<Guid> guids)
		{
			var packagesAdded = PackagesAdded;
			if (packagesAdded != null)
			{
			    packagesAdded(this, new PackagesAddedEventArgs(guids, doc));
			}
		}

		internal void RaisePackagesModified(List<Guid> guids)
		{
			var packagesModified = PackagesModified;
			if (packagesModified != null)
			{
			    packagesModified(this, new PackagesModifiedEventArgs(guids, doc));
			}
		}

        [Obsolete("Use CreateResultsPackage with extended parameter list")]
        public ResultsPackageBuilder CreateResultsPackage(Guid value, string name, UnitsSystem unitSystem)
        {
            return CreateResultsPackage(value, name, unitSystem, ResultsPackageTypes.All);
        }

		/// <summary>
		/// Reads storage first so that existing GUIDs are known, then refuses a GUID that is
		/// already present among local packages. Provider descriptors are not checked. The new
		/// package is added to the list at once and returned wrapped in a create-mode builder.
		/// </summary>
		public ResultsPackageBuilder CreateResultsPackage(Guid value, string name, UnitsSystem unitSystem, ResultsPackageTypes types, string password)
		{
			if (state == State.NotLoaded)
			{
				ReadFromES();
			}
			int resLoc = packages.FindLastIndex(a => a.GUID == value);
			if (resLoc >= 0)
			{
				throw new ArgumentException("Package guid already exists.");
			}
			ResultsPackage package = new ResultsPackage(this, name, value, unitSystem, types, password);
			packages.Add(package);
			ResultsPackageBuilder result = new ResultsPackageBuilder(package, CreationMode.modeCreate);
			return result;
		}

        public ResultsPackageBuilder CreateResultsPackage(Guid value, string name, UnitsSystem unitSystem, ResultsPackageTypes types)
        {
            return CreateResultsPackage(value, name, unitSystem, types, "");
        }

        [Obsolete("Use UpdateResultsPackage(Guid value, string password) instead.")]
        public ResultsPackageBuilder UpdateResultsPackage(Guid value)
        {
            return UpdateResultsPackage(value, "");
        }

        /// <summary>
        /// A password is checked only when the package has a non-empty one. For example, a package
        /// with an empty password opens with any password, while one with "abc" throws for "".
        /// </summary>
        public ResultsPackageBuilder UpdateResultsPackage(Guid value, string password)
		{
			if (state == State.NotLoaded)
			{
				ReadFromES();
			}
			var package = packages.Where(a => a.GUID == value).FirstOrDefault();
			if (package == null)
			{
				throw new ArgumentException("Package of specified guid doesn't exist.");
			}
            if (!String.IsNullOrEmpty(package.Password))
            {
                if (package.Password != password)
                {
                    throw new ArgumentException("Invalid password.");
                }
            }
			ResultsPackageBuilder result = new ResultsPackageBuilder(package, CreationMode.modeUpdate);
			return result;
		}

		/// <summary>
		/// Return all available analyses
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public ReadOnlyCollection<ResultsPackage> ResultsPackages
		{
			// Also refreshes every package's descriptor link, asking providers and including the
			// descriptors already matched to packages, so matched packages keep their link.
			get
			{
				if (state == State.NotLoaded) 
					ReadFromES();
                AssignDescriptors(packages, GetDescriptorsList(doc, true, true));

                return new ReadOnlyCollection<ResultsPackage>(packages);
			}
		}

        /// <summary>
        /// Return all available analyses
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ReadOnlyCollection<ResultsPackageDescriptor> ResultsDescriptors
        {
            // Returns provider descriptors without those that match a local package, and in doing
            // so links the matching packages to their descriptors.
            get
            {
                lock (locker)
                {
                    if (state == State.NotLoaded)
                    {
                        ReadFromES();
                    }
                    return GetDescriptors(doc, packages);
                }
            }
        }

		/// <summary>
		/// When names repeat, the package added last is returned; null when none matches.
		/// </summary>
		public ResultsPackage GetResultsPackage(string name)
		{
			if (state == State.NotLoaded)
			{
				ReadFromES();
			}
			return packages.FindLast(a => a.Name == name);
		}

		public ResultsPackage GetResultsPackage(Guid value)
		{
			if (state == State.NotLoaded)
			{
				ReadFromES();
			}
			return packages.FindLast(a => a.GUID == value);
		}

		public static ResultsAccess CreateResultsAccess(Document doc)
		{
			return new ResultsAccess(doc);
		}

        /// <summary>
        /// Marks the state Modified even when no local package has the name. A found package has
        /// its descriptor reset to New and announced, its storage entity removed unless it comes
        /// from a provider, and it is then dropped from the list. PackagesDeleted is raised only in
        /// that case; otherwise a remote descriptor with the name is removed, and if there is none
        /// an exception is thrown.
        /// </summary>
        [Obsolete("Use DeleteResultsPackage(Guid value) instead.")]
        public void DeleteResultsPackage(string name)
		{
			if (state == State.NotLoaded)
			{
				ReadFromES();
			}
			state = State.Modified;
			int analysisLoc = packages.FindLastIndex(a => a.Name == name);
			if (analysisLoc >= 0)
			{
				var packageGuids = new List<Guid>();
				packageGuids.Add(packages[analysisLoc].GUID);
                if (packages[analysisLoc].ProviderDescriptorReference != null)
                {
                    packages[analysisLoc].ProviderDescriptorReference.State = ResultsPackageState.New;
                    packages[analysisLoc].SetDescriptor(packages[analysisLoc].ProviderDescriptorReference);
                    RemoteResultsAccess.DescriptorsChanged(Document, new List<ResultsPackageDescriptor>{packages[analysisLoc].ProviderDescriptorReference});
                }
                if (!packages[analysisLoc].IsProviderPackage)
                    packages[analysisLoc].RemoveFromES();
                packages.RemoveAt(analysisLoc);

				var packagesDeleted = PackagesDeleted;
                if (packagesDeleted != null)
				{
                    packagesDeleted(this, new PackagesDeletedEventArgs(packageGuids, doc));
				}

			} else
			{
                if (!RemoteResultsAccess.RemoveDescriptor(name))
					throw new ArgumentException("Results packege of specified name doesn't exist.");
			}
		}

        /// <summary>
        /// Same flow as the name overload, matched by GUID, except that storage removal happens
        /// before the descriptor reset.
        /// </summary>
        public void DeleteResultsPackage(Guid value)
        {
            if (state == State.NotLoaded)
            {
                ReadFromES();
            }
            state = State.Modified;
            int packageLoc = packages.FindLastIndex(a => a.GUID == value);
            if (packageLoc >= 0)
            {
                var packageGuids = new List<Guid>();
                packageGuids.Add(packages[packageLoc].GUID);
                if (!packages[packageLoc].IsProviderPackage)
                    packages[packageLoc].RemoveFromES();
                if (packages[packageLoc].ProviderDescriptorReference != null)
                {
                    packages[packageLoc].ProviderDescriptorReference.State = ResultsPackageState.New;
                    packages[packageLoc].SetDescriptor(packages[packageLoc].ProviderDescriptorReference);
                    RemoteResultsAccess.DescriptorsChanged(Document, new List<ResultsPackageDescriptor> { packages[packageLoc].ProviderDescriptorReference });
                }

                packages.RemoveAt(packageLoc);

                var packagesDeleted = PackagesDeleted;
                if (packagesDeleted != null)
                {
                    packagesDeleted(this, new PackagesDeletedEventArgs(packageGuids, doc));
                }

            }
            else
            {
                if (!RemoteResultsAccess.RemoveDescriptor(value))
                    throw new ArgumentException("Results packege of specified name doesn't exist.");
            }
        }

        /// <summary>
        /// The document this instance was created for; CreateResultsPackage checks it for validity
        /// before reusing a cached package.
        /// </summary>
        public Document Document
        {
            get
            {
                return doc;
            }
        }
    }
}
