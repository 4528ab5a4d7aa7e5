/*
 * Marks a Revit document's result packages and package descriptors out of date when its model
 * changes, running as a Revit updater. Execute first builds a ResultsAccess for the changed
 * document. It then sets packages to OutOfDate and reports them through FirePackagesStatusChanged.
 * Next it sets descriptors to OutOfDate and reports them through
 * RemoteResultsAccess.DescriptorsChanged. A change made only of added DataStorage elements has no
 * effect on either. Each provider's answer on whether it handles invalidation itself is cached in
 * a static dictionary shared by every instance.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Class for updating.
    /// </summary>
    /// <seealso cref="Autodesk.Revit.DB.IUpdater" />
    class ResultsBuilderDynamicUpdater : IUpdater
    {
        /// <summary>
        /// These ids are static, so each new instance overwrites them for all instances, and
        /// GetUpdaterId returns whatever the last constructor set.
        /// </summary>
        private static AddInId appId;
        private static UpdaterId updaterId;

        // constructor takes the AddInId for the add-in associated with this updater
        internal ResultsBuilderDynamicUpdater(AddInId id)
        {
            appId = id;
            updaterId = new UpdaterId(appId, new Guid("CEBA05A7-9806-4B08-B646-F91ABECE48D3"));
        }

        /// <summary>
        /// This cache is keyed by provider GUID. True means this updater marks that provider's
        /// descriptors out of date; false means the provider said it handles invalidation itself.
        /// Entries are never removed, so each provider is asked at most once while this static
        /// dictionary lives.
        /// </summary>
        private static Dictionary<Guid, bool> providersResultsInvalidation = new Dictionary<Guid, bool>();
        public void Execute(UpdaterData data)
        {
            Autodesk.Revit.DB.Document document = data.GetDocument();
            if (document != null)
            {

                #region Create ResultsAccess
                ResultsAccess resultsAccess = ResultsAccess.CreateResultsAccess(document);

                IList<ResultsPackage> resultsPackages = resultsAccess.ResultsPackages;


                ICollection<Autodesk.Revit.DB.ElementId> added = data.GetAddedElementIds();
                ICollection<Autodesk.Revit.DB.ElementId> deleted = data.GetDeletedElementIds();
                ICollection<Autodesk.Revit.DB.ElementId> modified = data.GetModifiedElementIds();
                // This is true only when the change added elements and neither deleted nor
                // modified any. For example, 2 added, 0 deleted and 0 modified gives true, while 2
                // added and 1 modified gives false.
                bool onlyAddElements = added.Count > 0 && deleted.Count == 0 && modified.Count == 0;
                #endregion
                #region Change ResultsStatus
                // Entered for additions with no packages too, so that the check of the added
                // elements below also decides whether the descriptors are invalidated.
                if (resultsPackages.Count > 0 || onlyAddElements)
                {

                    List<Guid> outOfDatePackages = new List<Guid>();
                    List<Guid> onPackages = new List<Guid>();

                    // This narrows onlyAddElements further: a single added element that resolves
                    // and is not a DataStorage, such as a new wall, clears it, so the packages
                    // below get marked. Added ids that no longer resolve to an element are skipped
                    // and do not clear it.
                    if (onlyAddElements)
                    {
                        foreach (ElementId id in data.GetAddedElementIds())
                        {
                            Element el = document.GetElement(id);
                            if (el != null)
                            {
                                if (!(el is DataStorage))
                                {
                                    onlyAddElements = false;
                                    break;
                                }
                            }
                        }
                    }
                    foreach (ResultsPackage resultPackage in resultsPackages)
                    {
                        if (ResultsBuilderApplication.theResultsBuilderApplication != null)
                        {
                            // A package listed in skipModificationOfStatus is still reported as
                            // changed, but its stored status is not touched. Its key is removed
                            // here, so the skip lasts for one run of Execute only.
                            if (ResultsBuilderApplication.skipModificationOfStatus.ContainsKey(resultPackage.dataStorageId))
                            {
                                outOfDatePackages.Add(resultPackage.GUID);
                                ResultsBuilderApplication.skipModificationOfStatus.Remove(resultPackage.dataStorageId);
                                continue;
                            }
                        }
                        // Limit state modification only to result packages
                        if (!data.IsChangeTriggered(resultPackage.dataStorageId, Autodesk.Revit.DB.Element.GetChangeTypeElementAddition()))
                        {
                            // This is reached for packages whose own storage element was not just
                            // added. When only DataStorage elements were added, nothing changes.
                            // Otherwise the status is forced to OutOfDate, but the GUID is queued
                            // for the event only if the package was not already OutOfDate, so
                            // repeated edits report a package once.
                            if (!onlyAddElements)
                            {
                                if (resultPackage.GetResultsStatus() != ResultsStatus.OutOfDate)
                                {
                                    outOfDatePackages.Add(resultPackage.GUID);
                                }
                                resultPackage.SetResultsStatus(ResultsStatus.OutOfDate);
                            }
                        }
                        else
                        {
                            // The package's storage element is itself among the additions, so its
                            // status is left as it is.
                            onPackages.Add(resultPackage.GUID);
                        }
                    }
                    if (outOfDatePackages.Count > 0)
                    {
                        resultsAccess.FirePackagesStatusChanged(outOfDatePackages);
                    }
                }
                #endregion
                #region Check model changes
                // This stage also runs when the document has no packages, as long as the change
                // was more than DataStorage additions.
                if (!onlyAddElements)
                {
                    // launch connectors event
                    List<ResultsPackageDescriptor> descriptors = new List<ResultsPackageDescriptor>(resultsAccess.ResultsDescriptors);
                    List<ResultsPackageDescriptor> outOfDateDescriptors = new List<ResultsPackageDescriptor>();
                    foreach (ResultsPackageDescriptor desc in descriptors)
                    {
                        bool extResultsInvalidation = true;
                        // A cached answer is reused; otherwise the provider is asked once through
                        // Action with ProviderResultsInvalidation.
                        if (providersResultsInvalidation.ContainsKey(desc.Provider.GUID))
                            extResultsInvalidation = providersResultsInvalidation[desc.Provider.GUID];
                        else
                        {
                            try
                            {
                                object result = desc.Provider.Action(ProviderAction.ProviderResultsInvalidation, null);
                                // Only a result that is the bool true counts as the provider
                                // handling invalidation itself. A null, false, any other type of
                                // result, or an exception thrown by the provider all lead to its
                                // descriptors being marked out of date.
                                if (result != null && (result is bool) && (bool)result)
                                {
                                    extResultsInvalidation = false;
                                    providersResultsInvalidation.Add(desc.Provider.GUID, false);
                                }
                                else
                                    providersResultsInvalidation.Add(desc.Provider.GUID, true);
                            }
                            catch
                            {
                                providersResultsInvalidation.Add(desc.Provider.GUID, true);
                            }
                        }
                        if (extResultsInvalidation)
                        {
                            desc.ResultsStatus = ResultsStatus.OutOfDate;
                            outOfDateDescriptors.Add(desc);
                        }
                    }
                    // The remote notification is sent once with every marked descriptor, and is
                    // not sent when none were marked.
                    if (outOfDateDescriptors.Count > 0)
                        Autodesk.Revit.DB.ResultsBuilder.RemoteResults.RemoteResultsAccess.DescriptorsChanged(document, outOfDateDescriptors);

                    descriptors.Clear();
                }
                #endregion
            }
        }

        public string GetAdditionalInformation()
        {
            return "ADSK ResultsBuilderDynamicUpdater";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.Structure;
        }

        public UpdaterId GetUpdaterId()
        {
            return updaterId;
        }

        public string GetUpdaterName()
        {
            return "Results Builder Dynamic Updater";
        }
    }
}
