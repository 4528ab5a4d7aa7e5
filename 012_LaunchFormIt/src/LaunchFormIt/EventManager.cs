/*
 * Turns JSON messages received from a FormIt connection into Revit actions: file import requests,
 * a camera sync flag and camera moves. HandleMessage reads only the objectName header first, then
 * deserializes the matching message type. Import paths are queued on one ImportAXMFileEvent
 * handler, and the ExternalEvent is raised through the main Dispatcher, so Revit later runs
 * Execute in its API context, imports each queued path and empties the queue. Camera moves are
 * stored under m_cameraLock and applied to the active 3D view by an action posted to the
 * Dispatcher.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Windows.Threading;
using Newtonsoft.Json;
using System.Linq;
using System;
using RFAToAXMAddon.Properties;
using System.Threading;
using System.Collections.Concurrent;

namespace LaunchFormIt
{
    /// <summary>
    /// The EventManager holds all the external events to be processed.
    /// Most events will require a UI update therefore each operation must be called from the main thread.
    /// Events require to hold the main thread even if they have been started from outside it, conflicts create random crashes
    /// EventManager, the Revit API event and a UI Dispatcher communicate via statics
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class EventManager
    {
        /// <summary>
        /// Each value indexes m_events; TOTAL_EVENT_TYPES is not an event but the array length, so
        /// new event types must be added before it.
        /// </summary>
        public enum EventType
        {
            IMPORT_AXM_FILE,
            TOTAL_EVENT_TYPES
        };

        /// <summary>
        /// Single process-wide instance, created on first access through the Lazy wrapper, which by
        /// default lets only one thread run the factory.
        /// </summary>
        public static EventManager Instance {  get { return _instance.Value; } }

        private static readonly Lazy<EventManager> _instance = new Lazy<EventManager>(() => { return new EventManager(); });

        /// <summary>
        /// Private so Instance is the only way to obtain the object; creating it also creates the
        /// external events.
        /// </summary>
        private EventManager() 
        {
            InitEvents();
        }

        /// <summary>
        /// Disposes every ExternalEvent in m_events when the singleton is finalized.
        /// </summary>
        ~EventManager()
        {
            foreach(ExternalEvent ev in m_events)
            {
                ev.Dispose();
            }
        }

        /// <summary>
        /// Set by EnableCameraSynchronization messages in HandleMessage.
        /// </summary>
        public bool m_enableCameraSync;
        /// <summary>
        /// Latest camera pose from FormIt, replaced as a whole under m_cameraLock and read by the
        /// queued apply action.
        /// </summary>
        private volatile CameraData m_cameraData = null;
        private readonly object m_cameraLock = new object();
        /// <summary>
        /// True while m_cameraData holds a pose not yet applied; the apply action clears it, so
        /// when several apply actions are queued only the first one after a new pose does any work.
        /// </summary>
        private bool m_formitCameraDirty = true;

        /// <summary>
        /// One slot per EventType, filled by InitEvents.
        /// </summary>
        private ExternalEvent[] m_events = new ExternalEvent[(int)(EventType.TOTAL_EVENT_TYPES)];
        private ImportAXMFileEvent m_importAXMFileEvent;
        
        /// <summary>
        /// Called for each received text message with the UI document and the main Dispatcher;
        /// anything that touches Revit is posted to that Dispatcher instead of running on the
        /// caller's thread. Unknown or missing objectName values match no branch and are ignored
        /// with true returned; malformed JSON throws and returns false.
        /// </summary>
        public bool HandleMessage(UIDocument docUI, Dispatcher mainDispatcher, string rcvMsgStr)
        {
            EventManager eventManager = EventManager.Instance;
            // Runs later on the Dispatcher thread, after AXMImportPath below has already queued
            // the path on the handler.
            Action triggerImportEvent = () =>
            {
                eventManager.TriggerImportAXMEvent(docUI);
                if (docUI.ActiveView != null)
                {
                    docUI.RefreshActiveView();
                }
            };

            try
            {
                MessageBase messageHeader = JsonConvert.DeserializeObject<MessageBase>(rcvMsgStr); // extract the object name and verify that we found something
                if (messageHeader.ObjectName == MessageRevitImportFromFile.ObjectNameStr)
                {
                    MessageRevitImportFromFile messageFromFormIt = JsonConvert.DeserializeObject<MessageRevitImportFromFile>(rcvMsgStr);
                    // Appends the path to the handler's queue; several import messages arriving
                    // before the event runs are all imported in one Execute call.
                    eventManager.AXMImportPath = messageFromFormIt.Path; ;
                    // BeginInvoke returns at once, so the receiving thread does not wait for the
                    // import.
                    mainDispatcher.BeginInvoke(DispatcherPriority.Normal, triggerImportEvent);
                }
                else if (messageHeader.ObjectName == MessageEnableCameraSynchronization.ObjectNameStr)
                {
                    MessageEnableCameraSynchronization messageFromFormIt = JsonConvert.DeserializeObject<MessageEnableCameraSynchronization>(rcvMsgStr);
                    m_enableCameraSync = messageFromFormIt.Enabled;
                }
                else if (messageHeader.ObjectName == MessageCameraChanged.ObjectNameStr && docUI.ActiveGraphicalView != null && docUI.ActiveGraphicalView.ViewType == ViewType.ThreeD)
                {
                    // Reached only when the active graphical view is 3D; camera messages for any
                    // other view type match no branch and are dropped.
                    MessageCameraChanged messageFromFormIt = JsonConvert.DeserializeObject<MessageCameraChanged>(rcvMsgStr);
                    Point3D eye = messageFromFormIt.Eye;
                    Vector3D forward = messageFromFormIt.Forward;
                    XYZ up = new XYZ(messageFromFormIt.Up.X, messageFromFormIt.Up.Y, messageFromFormIt.Up.Z);

                    CameraData cameraData = new CameraData();
                    cameraData.m_eye = new XYZ(eye.X, eye.Y, eye.Z);
                    cameraData.m_forward = new XYZ(forward.X, forward.Y, forward.Z);
                    // Removes from up its component along forward (up minus forward times
                    // up·forward / |forward|²) so the up vector is perpendicular to forward, as
                    // ViewOrientation3D requires. Example: forward (1,0,0), up (1,0,1): dot
                    // product 1, squared length 1, result (0,0,1). A zero-length forward makes the
                    // divisor zero and the components NaN.
                    cameraData.m_upProj = up.Subtract(cameraData.m_forward.Multiply(up.DotProduct(cameraData.m_forward) / (cameraData.m_forward.GetLength() * cameraData.m_forward.GetLength())));

                    bool lockTaken = false;
                    try
                    {
                        // TryEnter does not wait: if the apply action currently holds the lock,
                        // this pose is discarded and the receiving thread is never blocked.
                        Monitor.TryEnter(m_cameraLock, ref lockTaken);
                        if (lockTaken)
                        {
                            m_cameraData = cameraData;
                            m_formitCameraDirty = true;
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(m_cameraLock);
                        }
                    }
                    // Runs on the Dispatcher thread; if an earlier queued action already applied
                    // the newest pose, the flag is false and nothing happens.
                    Action applyCameraData = () =>
                    {
                        if (m_formitCameraDirty)
                        {
                            // Blocking Enter, unlike the TryEnter on the receiving side, so the
                            // pose and flag cannot change while the view is being updated.
                            Monitor.Enter(m_cameraLock);
                            try
                            {
                                m_formitCameraDirty = false;
                                View3D view3d = docUI.ActiveGraphicalView as View3D;
                                ViewOrientation3D v = view3d.GetOrientation();
                                view3d.SetOrientation(new ViewOrientation3D(m_cameraData.m_eye, m_cameraData.m_upProj, m_cameraData.m_forward));
                                // Setting the Far Clip Active parameter to 0 turns off far
                                // clipping for the synced view.
                                Parameter farClip = view3d.LookupParameter("Far Clip Active");
                                farClip.Set(0);
                                docUI.RefreshActiveView();
                            }
                            catch (Exception ex)
                            {
                                // This runs after HandleMessage has returned, so the outer catch
                                // does not apply; a rejected orientation is only journaled and the
                                // connection stays open.
                                docUI.Application.Application.WriteJournalComment("LaunchFormIt unexpected exception when setting the view orientation: " +
                                    ex.TargetSite.Name + ": " + ex.Message, true);
                            }
                            finally
                            {
                                Monitor.Exit(m_cameraLock);
                            }
                        }
                    };
                    // In WPF ordering Render ranks below Normal, so pending Normal items such as
                    // the import trigger run before camera updates.
                    mainDispatcher.BeginInvoke(DispatcherPriority.Render, applyCameraData);
                }
            }
            catch (Exception ex)
            {
                docUI.Application.Application.WriteJournalComment("LaunchFormIt unexpected exception when handling FormIt message: " +
                    ex.TargetSite.Name + ": " + ex.Message, true);
                return false; // signal the terminate
            }

            return true; // signal to keep the socket alive
        }

        /// <summary>
        /// Creates the import ExternalEvent only when its slot is empty, so repeated calls keep the
        /// first handler and event.
        /// </summary>
        public void InitEvents()
        {
            if (m_events[(int)EventType.IMPORT_AXM_FILE] == null)
            {
                m_importAXMFileEvent = new ImportAXMFileEvent();
                m_events[(int)EventType.IMPORT_AXM_FILE] = ExternalEvent.Create(m_importAXMFileEvent);
            }
        }

        /// <summary>
        /// Write-only; each assignment appends one path to the handler's queue rather than
        /// replacing a stored value.
        /// </summary>
        public string AXMImportPath
        {
            set
            {
                if (m_events != null)
                {
                    m_importAXMFileEvent.AddImport(value);
                }
            }
        }

        /// <summary>
        /// Hands the document to the handler before Raise, because Execute reads it; Raise only
        /// asks Revit to call Execute later.
        /// </summary>
        public void TriggerImportAXMEvent(UIDocument docUI)
        {
            if (m_events != null)
            {
                m_importAXMFileEvent.SetDocument(docUI);
                m_events[(int)EventType.IMPORT_AXM_FILE].Raise();
            }
        }

    }

    /// <summary>
    /// The event is raised from the Revit UI when indicated to.  This raise comes from a different thread not the UI thread.
    /// </summary>
    public class ImportAXMFileEvent : IExternalEventHandler
    {
        /// <summary>
        /// Paths queued by AddImport; Execute imports them in list order and clears the list after
        /// the loop, also when individual imports fail.
        /// </summary>
        private List<string> m_Paths = new List<string>();
        /// <summary>
        /// Document that every queued import goes into; set by SetDocument before each Raise.
        /// </summary>
        private UIDocument m_docUI = null;

        public void AddImport(string path)
        {
            m_Paths.Add(path);
        }

        public void SetDocument(UIDocument docUI)
        {
            m_docUI = docUI;
        }

        /// <summary>
        /// Called by Revit in API context after Raise. Each path gets its own transaction, so a
        /// failed import is rolled back alone while earlier ones stay committed; afterwards the
        /// view is refreshed and the queue emptied.
        /// </summary>
        public void Execute(UIApplication app) //IExternalEventHandler method
        {
            Autodesk.Revit.ApplicationServices.Application application = app.Application;
            // Computed once for the whole batch, before any transaction starts and outside the try
            // below.
            double elevation = GetLevelElevation();

            try
            {
                foreach (string importPath in m_Paths)
                {
                    using (Transaction t = new Transaction(m_docUI.Document, StringResources.LaunchFormItMsgImportFormIt))
                    {
                        FailureHandlingOptions failOpt = t.GetFailureHandlingOptions();
                        failOpt.SetForcedModalHandling(false); // To avoid pop up at rollback
                        // Failure messages are cleared when the transaction rolls back.
                        failOpt.SetClearAfterRollback(true);

                        t.Start();
                        try
                        {
                            AXMImportOptions options = new AXMImportOptions();
                            // Shifts the import down by the level elevation; with an elevation of
                            // 10 the reference point is (0,0,-10).
                            options.ReferencePoint = new Autodesk.Revit.DB.XYZ(0, 0, -elevation);

                            ElementId importElementId = m_docUI.Document.Import(importPath, options, null);
                            // An invalid id without an exception still means nothing was imported,
                            // so the transaction is rolled back instead of committed.
                            if (importElementId != ElementId.InvalidElementId)
                            {
                                t.Commit(failOpt);
                            }
                            else
                            {
                                // show a message if the import failed for some unknown reason even though Revit did not report an exception.
                                t.RollBack(failOpt);
                                LaunchFormItCommand.ShowTaskDialog(StringResources.LaunchFormItMsgImportWarningTitle, StringResources.LaunchFormItMsgImportWarningInstruction, StringResources.LaunchFormItMsgImportWarningContent, "");
                            }
                        }
                        catch (Autodesk.Revit.Exceptions.ModificationForbiddenException)
                        {
                            // Raised when the document cannot be modified at this moment; the user
                            // gets the edit-mode warning text instead of the generic error.
                            t.RollBack();
                            LaunchFormItCommand.ShowTaskDialog(StringResources.LaunchFormItMsgImportWarningTitle, StringResources.LaunchFormItMsgImportWarningInstruction, StringResources.LaunchFormItMsgImportEditModeWarningContent, "");
                        }
                        catch (Exception ex)
                        {
                            // Any other failure is journaled and reported, and the loop moves on
                            // to the next path.
                            t.RollBack();
                            application.WriteJournalComment("LaunchFormIt unexpected exception when importing the FormIt file: " +
                                ex.TargetSite.Name + ": " + ex.Message, true);
                            LaunchFormItCommand.ShowTaskDialog(StringResources.LaunchFormItMsgImportErrorTitle, StringResources.LaunchFormItMsgImportErrorInstruction, StringResources.LaunchFormItMsgImportErrorContent, "");
                        }
                    }
                }
                m_docUI.RefreshActiveView();
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-import try, such as creating or starting the
                // transaction or refreshing the view; remaining paths in that batch are skipped.
                application.WriteJournalComment("LaunchFormIt unexpected exception when starting the FormIt import transaction: " +
                    ex.TargetSite.Name + ": " + ex.Message, true);
            }
            m_Paths.Clear(); // guarantee that all messages are consumed
        }

        public string GetName()
        {
            return "Import AXM File from FormIt event";
        }

        /// <summary>
        /// Elevation of the level whose name equals the active view's PLAN_VIEW_LEVEL string, or 0
        /// if no level has that name. When the view has no such parameter, the lowest elevation
        /// among all levels in the document is used; with no levels at all, Min throws
        /// InvalidOperationException.
        /// </summary>
        private double GetLevelElevation()
        {
            // find the level elevation for calculating the offset added on translations from the exported fbx
            Parameter associatedLevel = m_docUI.Document.ActiveView.get_Parameter(BuiltInParameter.PLAN_VIEW_LEVEL);
            double elevation = 0.0;
            FilteredElementCollector collector = new FilteredElementCollector(m_docUI.Document);
            ICollection<Element> levels = collector.OfClass(typeof(Level)).ToElements();
            if (associatedLevel != null)
            {
                Element matchedLevel = levels.FirstOrDefault(lev => (lev as Level).Name == associatedLevel.AsString());
                if (matchedLevel != null)
                {
                    elevation = (matchedLevel as Level).Elevation;
                }
            }
            else
            {
                elevation = levels.Min(lev => (lev as Level).Elevation);
            }
            return elevation;
        }
    }
}
