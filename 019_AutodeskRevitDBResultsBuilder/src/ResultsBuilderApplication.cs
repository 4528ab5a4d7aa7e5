/*
 * Connects the results add-in to the Revit database application lifecycle. OnStartup brings up the
 * remote results services, creates the external event whose handler registers the dynamic updater,
 * and subscribes to provider and document events. OnShutdown unregisters the updater and detaches
 * the document events. Opening a project that already holds elements under the results storage
 * schema registers the updater directly, while closing or saving-as a document releases its
 * results and registration through one locked path. The updater and add-in id are static, so
 * registration happens at most once per session and needs OnStartup to have stored the add-in id
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

namespace Autodesk.Revit.DB.ResultsBuilder
{
   /// <summary>
   /// Lets updater registration be deferred to an external event: when the event created in
   /// InitializeUpdaterExternalEvent is raised, Revit calls Execute in an API context, and Execute
   /// forwards to the once-only registration.
   /// </summary>
   class UpdaterExternalEventHandler : IExternalEventHandler
   {
      #region IExternalEventHandler Members

      public void Execute(UIApplication api)
      {
         ResultsBuilderApplication.RegisterResultsBuilderUpdater();
      }

      /// <summary>
      /// Name Revit reports for this handler; it identifies the handler and does not change its
      /// behavior.
      /// </summary>
      public string GetName()
      {
         return @"ResultBuilderUpdaterExternalEventHandler";
      }

      public string GetDescription()
      {
         return @"ResultsBuilder external event for updater.";
      }

      #endregion
   }

   class ResultsBuilderApplication : IExternalDBApplication
   {
      /// <summary>
      /// Set at the end of OnStartup and cleared at the start of OnShutdown, so it is null outside
      /// that window.
      /// </summary>
      internal static ResultsBuilderApplication theResultsBuilderApplication = null;
      internal static Dictionary<ElementId, bool> skipModificationOfStatus = new Dictionary<ElementId, bool>();
      /// <summary>
      /// Created lazily by RegisterResultsBuilderUpdater; a non-null value is what prevents a
      /// second registration, and OnShutdown checks it before unregistering.
      /// </summary>
      internal static ResultsBuilderDynamicUpdater updater = null;
      /// <summary>
      /// Captured in OnStartup from the active add-in and handed to the updater's constructor, so
      /// it must be set before RegisterResultsBuilderUpdater runs.
      /// </summary>
      internal static AddInId myAddinId = null;

      /// <summary>
      /// Handler and event are created together in InitializeUpdaterExternalEvent; the event is
      /// exposed through UpdaterExternalEvent.
      /// </summary>
      static UpdaterExternalEventHandler externalEventHandler;
      static ExternalEvent externalEvent;

      //Start up the application
      public ExternalDBApplicationResult OnStartup(ControlledApplication application)
      {
         // The remote results resolver, dispatcher, service and external event are set up before
         // any event is hooked, so handlers that fire afterwards find them in place.
         ResultsBuilder.RemoteResults.ResultsBuilderResolver.Initialize();
         // The dispatcher is constructed only for its side effects; the instance is not kept here.
         new Autodesk.Revit.DB.ResultsBuilder.RemoteResults.ProviderDispatcher();
         RemoteResults.ResultsProviderService.RegisterService();
         RemoteResults.RemoteResultsAccess.InitializeExternalEvent();
         InitializeUpdaterExternalEvent();
         // Provider registration events attach or detach this class's results-changed handler on
         // each provider as it is registered or unregistered.
         RemoteResults.ResultsProvidersManager.ProviderRegistered += new RemoteResults.ProviderRegistered(ResultsProvidersManager_ProviderRegistered);
         RemoteResults.ResultsProvidersManager.ProviderUnRegistered += new RemoteResults.ProviderUnRegistered(ResultsProvidersManager_ProviderUnRegistered);

         RevitDocumentsManager.DocumentSavingAs += new EventHandler<RevitDocumentsManagerSaveAsArgs>(RevitDocumentsManager_DocumentSavingAs);

         application.DocumentCreated += new EventHandler<Events.DocumentCreatedEventArgs>(application_DocumentCreated);
         application.DocumentOpened += new EventHandler<Events.DocumentOpenedEventArgs>(application_DocumentOpened);
         application.DocumentClosed += new EventHandler<Events.DocumentClosedEventArgs>(application_DocumentClosed);
         application.DocumentClosing += new EventHandler<Events.DocumentClosingEventArgs>(application_DocumentClosing);

         application.DocumentChanged += new EventHandler<Events.DocumentChangedEventArgs>(application_DocumentChanged);

         // The static instance and add-in id are stored last, after every subscription has been
         // made.
         theResultsBuilderApplication = this;
         myAddinId = application.ActiveAddInId;

         return ExternalDBApplicationResult.Succeeded;
      }

      /// <summary>
      /// Detaches with a fresh delegate, which matches the one added on registration because
      /// delegates compare equal when their target and method match.
      /// </summary>
      void ResultsProvidersManager_ProviderUnRegistered(object sender, RemoteResults.ProvidersManagerEventArgs e)
      {
         e.Provider.ResultsPackageChanged -= new RemoteResults.ResultsChanged(Provider_ResultsPackageChanged);
      }

      void ResultsProvidersManager_ProviderRegistered(object sender, RemoteResults.ProvidersManagerEventArgs e)
      {
         e.Provider.ResultsPackageChanged += new RemoteResults.ResultsChanged(Provider_ResultsPackageChanged); 
      }

      /// <summary>
      /// Throws ArgumentException for a change that carries no document; otherwise passes the whole
      /// event args on to the results provider service.
      /// </summary>
      void Provider_ResultsPackageChanged(object sender, RemoteResults.ResultsChangedEventArgs e)
      {
         if (e.Document == null)
            throw new ArgumentException("ResultsChangedEventArgs.Document can't be null.");

         RemoteResults.ResultsProviderService.ExecuteResultsChanged(e);
      }

      //Shut down the application
      public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
      {
         theResultsBuilderApplication = null;

         // The updater exists only if registration ran during this session, so a null check and a
         // registry check both guard the unregister call.
         if (updater != null)
         {
            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
               UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
            }
         }

         // Removing new delegate instances detaches the handlers added in OnStartup, because
         // delegate equality compares target and method.
         application.DocumentChanged -= new EventHandler<Events.DocumentChangedEventArgs>(application_DocumentChanged);
         application.DocumentClosed -= new EventHandler<Events.DocumentClosedEventArgs>(application_DocumentClosed);
         application.DocumentClosing -= new EventHandler<Events.DocumentClosingEventArgs>(application_DocumentClosing);
         application.DocumentOpened -= new EventHandler<Events.DocumentOpenedEventArgs>(application_DocumentOpened);
         application.DocumentCreated -= new EventHandler<Events.DocumentCreatedEventArgs>(application_DocumentCreated);
         return ExternalDBApplicationResult.Succeeded;
      }

      void application_DocumentChanged(object sender, Events.DocumentChangedEventArgs e)
      {
         // Only undo and redo reach this branch; for those the document's result descriptors are
         // set to an unknown status, while ordinary edits are ignored here.
         if (e.Operation == Events.UndoOperation.TransactionUndone ||
             e.Operation == Events.UndoOperation.TransactionRedone)
         {
            Document doc = e.GetDocument();
            if (doc != null)
               ResultsAccess.SetDescriptorsUnknownStatus(doc);
         }
      }

      void application_DocumentCreated(object sender, Events.DocumentCreatedEventArgs e)
      {
      }

      void application_DocumentOpened(object sender, Events.DocumentOpenedEventArgs e)
      {
         Document doc = e.Document;
         // Null and family documents are skipped, so only project documents are registered and
         // checked for stored results.
         if (doc == null || doc.IsFamilyDocument)
            return;

         RevitDocumentsManager.RegisterDocument(doc);

         if (doc != null && doc.Application != null)
         {
            // Schema.Lookup returns null when the schema is not loaded in this session, in which
            // case the stored-data check is skipped.
            Autodesk.Revit.DB.ExtensibleStorage.Schema schema = DB.ExtensibleStorage.Schema.Lookup(new Guid(ResultsAccess.ESDataStorageSchemaGUID));
            if (schema != null)
            {
               ExtensibleStorage.ExtensibleStorageFilter filter = new ExtensibleStorage.ExtensibleStorageFilter(schema.GUID);
               FilteredElementCollector collector = new FilteredElementCollector(doc);
               // Registers the updater only when at least one element in this document carries
               // data under the schema; a document without such elements leaves it unregistered.
               if (collector.WherePasses(filter).ToElementIds().Count > 0)
               {
                  RegisterResultsBuilderUpdater();
               }
            }
         }
      }

      void application_DocumentClosing(object sender, Events.DocumentClosingEventArgs e)
      {
      }

      void application_DocumentClosed(object sender, Events.DocumentClosedEventArgs e)
      {
         // Maps Revit's document id to the unique id used by the results store; a null result
         // means there is nothing to release, so the close is skipped.
         string id = ResultsAccess.GetDocumentUniqueId(e.DocumentId);
         if (id != null)
            OnCloseDocument(id);
      }

      void RevitDocumentsManager_DocumentSavingAs(object sender, RevitDocumentsManagerSaveAsArgs e)
      {
         // Save As is handled as a close of the document under its previous Guid, releasing its
         // results and its registration.
         OnCloseDocument(e.Guid.ToString());
      }

      /// <summary>
      /// Serializes close handling so the results release and the document unregistration for one
      /// id are never interleaved with another close.
      /// </summary>
      private static object lockerCloseDocument = new object();
      private void OnCloseDocument(string documentId)
      {
         lock (lockerCloseDocument)
         {
            ResultsAccess.OnCloseDocument(documentId);
            RevitDocumentsManager.UnRegisterDocument(documentId);
         }
      }

      internal static ExternalEvent UpdaterExternalEvent
      {
         get { return externalEvent; }
      }

      internal static void InitializeUpdaterExternalEvent()
      {
         externalEventHandler = new UpdaterExternalEventHandler();
         externalEvent = ExternalEvent.Create(externalEventHandler);
      }

      internal static void RegisterResultsBuilderUpdater()
      {
         // The null check lets both document opening and the external event call this safely; the
         // updater is registered at most once per session.
         if (updater == null)
         {
            updater = new ResultsBuilderDynamicUpdater(myAddinId);

            // Passing true registers the updater as optional.
            UpdaterRegistry.RegisterUpdater(updater, true);

            // Point, line and area load elements trigger the updater on addition, deletion and any
            // change.
            LogicalOrFilter filter = new LogicalOrFilter
                (new ElementFilter[] { new ElementClassFilter(typeof(Structure.PointLoad)),
                                           new ElementClassFilter(typeof(Structure.LineLoad)),
											new ElementClassFilter(typeof(Structure.AreaLoad))});

            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter,
                 Element.GetChangeTypeElementAddition());
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter,
                 Element.GetChangeTypeElementDeletion());
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter,
                 Element.GetChangeTypeAny());

            // Analytical model elements trigger on addition, deletion and geometry change.
            ElementClassFilter filterAn = new ElementClassFilter(typeof(Structure.AnalyticalModel));
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filterAn,
                 Element.GetChangeTypeElementAddition());
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filterAn,
                 Element.GetChangeTypeElementDeletion());
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filterAn,
                 Element.GetChangeTypeGeometry());

            // Family instances, walls, floors, openings and wall foundations trigger on a change
            // to this one parameter.
            ElementId elemsCategoryId = new ElementId((BuiltInParameter)(-1001552));
            LogicalOrFilter filterElemGeom = new LogicalOrFilter
                (new ElementFilter[] { new ElementClassFilter(typeof(FamilyInstance)), 
														      new ElementClassFilter(typeof(Wall)), 
																new ElementClassFilter(typeof(Floor)),
																new ElementClassFilter(typeof(Opening)),
														      new ElementClassFilter(typeof(WallFoundation))
													      });
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filterElemGeom, Element.GetChangeTypeParameter(elemsCategoryId));

            // Each listed parameter id becomes a separate parameter-change trigger on the
            // analytical model filter in the loop below.
            BuiltInParameter[] elemGeomParams = new BuiltInParameter[] { 
                                  (BuiltInParameter)(-1009524),
                                  (BuiltInParameter)(-1009523),
                                  (BuiltInParameter)(-1009522),
                                  (BuiltInParameter)(-1009521),
                                  (BuiltInParameter)(-1009520),
                                  (BuiltInParameter)(-1009519),
                                  (BuiltInParameter)(-1009518),
                                  (BuiltInParameter)(-1009517),
                                  (BuiltInParameter)(-1009516),
                                  (BuiltInParameter)(-1150461),
                                  (BuiltInParameter)(-1150462),
                                  (BuiltInParameter)(-1150463),
                                  (BuiltInParameter)(-1009515),
                                  (BuiltInParameter)(-1009514),
                                  (BuiltInParameter)(-1009524),
                                  (BuiltInParameter)(-1013450),
                                  (BuiltInParameter)(-1005500),
                                  (BuiltInParameter)(-1001573),
                                  (BuiltInParameter)(-1001531),
                                  (BuiltInParameter)(-1150501),
                                  (BuiltInParameter)(-1009513),
                                  (BuiltInParameter)(-1009512),
                                  (BuiltInParameter)(-1009511),
                                  (BuiltInParameter)(-1009510),
                                  (BuiltInParameter)(-1009509),
                                  (BuiltInParameter)(-1009508),
                                  (BuiltInParameter)(-1009507),
                                  (BuiltInParameter)(-1009506),
                                  (BuiltInParameter)(-1009505),
                                  (BuiltInParameter)(-1009504),
                                  (BuiltInParameter)(-1009503),
                                  (BuiltInParameter)(-1009502),
                                  (BuiltInParameter)(-1009501),
                                  (BuiltInParameter)(-1009500),
                                  (BuiltInParameter)(-1001595),
                                  (BuiltInParameter)(-1001576),
                                  (BuiltInParameter)(-1001528),
                                  (BuiltInParameter)(-1001527),
                                  (BuiltInParameter)(-1001526),
                                  (BuiltInParameter)(-1001525),
                                  (BuiltInParameter)(-1001524),
                                  (BuiltInParameter)(-1001523),
                                  (BuiltInParameter)(-1001522),
                                  (BuiltInParameter)(-1001521),
                                  (BuiltInParameter)(-1001520),
                                  (BuiltInParameter)(-1001519),
                                  (BuiltInParameter)(-1001518),
                                  (BuiltInParameter)(-1001517),
                                  (BuiltInParameter)(-1001543),
                                  (BuiltInParameter)(-1001542),
                                  (BuiltInParameter)(-1001541),
                                  (BuiltInParameter)(-1001540),
                                  (BuiltInParameter)(-1001539),
                                  (BuiltInParameter)(-1001538),
                                  (BuiltInParameter)(-1001549),
                                  (BuiltInParameter)(-1001548),
                                  (BuiltInParameter)(-1001547),
                                  (BuiltInParameter)(-1001546),
                                  (BuiltInParameter)(-1001545),
                                  (BuiltInParameter)(-1001544),
                                  (BuiltInParameter)(-1001516),
                                  (BuiltInParameter)(-1001515),
                                  (BuiltInParameter)(-1001551)
                                  };

            foreach (BuiltInParameter bip in elemGeomParams)
            {
               UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filterAn,
                 Element.GetChangeTypeParameter(new ElementId(bip)));
            }

             // Adding any DataStorage element also triggers the updater.
             ElementClassFilter filterElemES = new ElementClassFilter(typeof(ExtensibleStorage.DataStorage));
             UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filterElemES,
                 Element.GetChangeTypeElementAddition());
         }
      }
   }
}
