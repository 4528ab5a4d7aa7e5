/*
 * Links the player host's queue of player items to Revit events. The constructor subscribes to
 * Revit's document closing, saved-as, view activation and idling events. The idling handler drives
 * the queue: it reports and removes the first item once it is in an in-progress status, drops a
 * scheduled item when Revit has no active document, and then hands the first item to the Dynamo
 * client. Every queue access takes a lock on PlayerItems, and only items whose engine is Dynamo
 * are accepted or run. The document and view handlers report the current document's file name to
 * the player app through SendDocumentName.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using DynamoPlayerForRevit;

namespace Dynamo.Applications.Player
{
    internal class PlayerHostRevit : PlayerHost
    {
        /// <summary>
        /// Set only when the constructor receives a UIControlledApplication; otherwise it stays
        /// null and no Revit event is subscribed.
        /// </summary>
        private PlayerHostRevitDynamo dynamoRevitClient;

        public PlayerHostRevit (object obj, object startupDoc, PlayerServer server,  
            DynamoStartOrRestartEvent dynamoStartOrRestartEvent) : base(server)
        {
            UIControlledApplication uiControlledApplication = obj as UIControlledApplication;
            if (null == uiControlledApplication)
            {
                Logger.reportError("no Revit UiApps on startup PlayerHost");
                return;
            }
            // The client also subscribes to DocumentClosing, next to this class's own handler on
            // the same event.
            this.dynamoRevitClient = new PlayerHostRevitDynamo(dynamoStartOrRestartEvent, startupDoc);

            uiControlledApplication.ControlledApplication.DocumentClosing +=
                new System.EventHandler<DocumentClosingEventArgs>(this.dynamoRevitClient.OnRevitDocumentClosing);
            uiControlledApplication.Idling += new System.EventHandler<IdlingEventArgs>(OnRevitIdle);
            uiControlledApplication.ViewActivated += new System.EventHandler<ViewActivatedEventArgs>(OnRevitViewActivated);
            uiControlledApplication.ControlledApplication.DocumentClosing += new System.EventHandler<DocumentClosingEventArgs>(OnRevitDocumentClosing);
            uiControlledApplication.ControlledApplication.DocumentSavedAs += new System.EventHandler<DocumentSavedAsEventArgs>(OnRevitDocumentSaved);
        }

        /// <summary>
        /// Only Dynamo items are passed to the client, which may fill rejectionResult; any other
        /// engine returns false and leaves rejectionResult unchanged.
        /// </summary>
        public override bool CanSchedulePlayerItem (PlayerItemDescriptor newItem, ref string rejectionResult)
        {
            PlayerItemDescriptor.RunningEngine engine = newItem.Engine;
            if (engine == PlayerItemDescriptor.RunningEngine.Dynamo)
            {
                return this.dynamoRevitClient.CanSchedulePlayerItem(newItem, ref rejectionResult);
            }
            return false;
        }

        /// <summary>
        /// Looks only at the first queued item. Any of the six in-progress statuses counts: the
        /// engine client computes the outcome, a JSON object with id, path, result, resultdetails
        /// and resultgraph is sent to the client, and the item is removed. An item in any other
        /// status is left alone.
        /// </summary>
        private void RemovePlayerItemInProgress(UIApplication revitUIApp)
        {
            lock (this.PlayerItems)
            {
                if (this.PlayerItems.Count > 0)
                {
                    PlayerItemDescriptor playerItem = this.PlayerItems.First();
                    if (playerItem.Status == PlayerItemDescriptor.ProcessingStatus.InProgress ||
                        playerItem.Status == PlayerItemDescriptor.ProcessingStatus.InProgressDynamoStarting ||
                        playerItem.Status == PlayerItemDescriptor.ProcessingStatus.InProgressDynamoLoadingGraph ||
                        playerItem.Status == PlayerItemDescriptor.ProcessingStatus.InProgressDynamoEvaluating ||
                        playerItem.Status == PlayerItemDescriptor.ProcessingStatus.InProgressDynamoRefreshingLoadNode ||
                        playerItem.Status == PlayerItemDescriptor.ProcessingStatus.InProgressRefreshingLoadNode
                    )
                    {
                        var playerResponse = new Dictionary<string, string>();
                        playerResponse["id"] = playerItem.Id;
                        playerResponse["path"] = playerItem.Path;

                        var pResult = ComputePlayerItemExecutionResult(playerItem, revitUIApp);
                        playerResponse["result"] = pResult.Result;
                        playerResponse["resultdetails"] = pResult.ResultDetails;
                        playerResponse["resultgraph"] = pResult.ResultGraph;

                        string json = JsonConvert.SerializeObject(playerResponse);
                        this.PlayerServer.RespondToClient(json);

                        // Removal happens after the response is sent, still inside the lock, so no
                        // other thread sees the item gone before it is reported.
                        this.PlayerItems.RemoveAt(0);
                    }
                }
            }
        }

        /// <summary>
        /// A non-Dynamo item gets Result "errors", and its other fields keep their defaults.
        /// </summary>
        private PlayerItemExecutionResult ComputePlayerItemExecutionResult(PlayerItemDescriptor item, UIApplication revitUIApp)
        {
            var engine = item.Engine;
            if (engine == PlayerItemDescriptor.RunningEngine.Dynamo)
            {
                return this.dynamoRevitClient.ComputePlayerItemExecutionResult(item, revitUIApp);
            }

            PlayerItemExecutionResult pResult = new PlayerItemExecutionResult();
            pResult.Result = ("errors");
            return pResult;
        }

        /// <summary>
        /// Looks only at the first item and removes it only when it is still in a scheduled status
        /// and Revit has no active document. It answers with result "nulldoc", so the following
        /// ExecuteNextPlayerItem call moves on to the next item.
        /// </summary>
        private void RemovePlayerItemWaiting(UIApplication revitUIApp)
        {
            lock (this.PlayerItems)
            {
                if (this.PlayerItems.Count > 0)
                {
                    PlayerItemDescriptor playerItem = this.PlayerItems.First();
                    if (playerItem.Status == PlayerItemDescriptor.ProcessingStatus.Scheduled ||
                        playerItem.Status == PlayerItemDescriptor.ProcessingStatus.ScheduledDynamoStarting ||
                        playerItem.Status == PlayerItemDescriptor.ProcessingStatus.ScheduledDynamoWaitingLoad ||
                        playerItem.Status == PlayerItemDescriptor.ProcessingStatus.ScheduledDynamoWaitingForGraphsDynamoToFinish
                    )
                    {
                        // The Document check is reached only when ActiveUIDocument is not null.
                        if (revitUIApp.ActiveUIDocument == null || revitUIApp.ActiveUIDocument.Document == null)
                        {
                            var playerResponse = new Dictionary<string, string>();
                            playerResponse["id"] = playerItem.Id;
                            playerResponse["path"] = playerItem.Path;
                            playerResponse["result"] = "nulldoc";

                            string json = JsonConvert.SerializeObject(playerResponse);
                            this.PlayerServer.RespondToClient(json);

                            this.PlayerItems.RemoveAt(0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends an empty name, and only while the player process is in the Active state.
        /// </summary>
        private void OnRevitDocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            // We need to consider the possibility that the active view can be changed later
            // while the document is being closed. In that case we need to update it
            // when changed
            if (this.PlayerServer.AppProcess.State == PlayerAppProcess.AppState.Active)
            {
                SendDocumentName("");
            }
        }

        /// <summary>
        /// Unlike the closing and view handlers, this sends the saved file name whatever state the
        /// player process is in.
        /// </summary>
        void OnRevitDocumentSaved(object sender, DocumentSavedAsEventArgs e)
        {
            string fullDocName = e.Document.PathName; // returns something like: C:\Projects\Sample.rvt
            string docTitle = Path.GetFileName(fullDocName); // returns something like: Sample.rvt
            SendDocumentName(docTitle);
        }

        private void OnRevitViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // We send since the app is in an active state to avoid unnecessary notification to the 
            // player app
            if (this.PlayerServer.AppProcess.State == PlayerAppProcess.AppState.Active)
            {
                string newName = "";
                var newView = e.CurrentActiveView;
                if (newView != null)
                {
                    bool sendNotification = true;
                    // We will debounce the view's activation happening more than once, first
                    // because the expected behavior is that the player will not receive more than one
                    // notification per item contained in the playlist; second because some of 
                    // the calls to OnRevitViewActivated seem to be redundant since they activate
                    // the active view.
                    var oldView = e.PreviousActiveView;
                    // No notification is sent when the previous view belongs to the same document,
                    // so switching views inside one document sends nothing. A switch to another
                    // document, or an activation with no previous view, sends the new name.
                    if (oldView != null && oldView.Document.Equals(newView.Document)) {
                        sendNotification = false;
                    }
                    if (sendNotification)
                    {
                        string fullDocName = newView.Document.PathName;
                        newName = Path.GetFileName(fullDocName);
                        // An empty file name, as with a document that has no path yet, is sent as
                        // "unsaved".
                        if (string.IsNullOrEmpty(newName)) {
                            newName = "unsaved";
                        }
                        SendDocumentName(newName);
                    }
                }
            }
        }

        /// <summary>
        /// HasPlayerItemsWaiting is checked before the lock is taken, and Count is checked again
        /// inside it because the queue can change in between. Only the first item is run, and
        /// checkExecutionEnvironment is passed to the client unchanged; the idle handler passes
        /// true.
        /// </summary>
        public void ExecuteNextPlayerItem(UIApplication revitUIApp, bool checkExecutionEnvironment)
        {
            if (this.HasPlayerItemsWaiting())
            {
                lock (this.PlayerItems)
                {
                    if (this.PlayerItems.Count > 0)
                    {
                        PlayerItemDescriptor playerItem = this.PlayerItems.First();
                        var engine = playerItem.Engine;
                        if (engine != PlayerItemDescriptor.RunningEngine.Dynamo)
                        {
                            // don't know how to handle this engine, or there is nothing to do
                            return;
                        }
                        this.dynamoRevitClient.ExecutePlayerItem(playerItem, revitUIApp, checkExecutionEnvironment);
                    }
                }
            }
        }

        /// <summary>
        /// Returns at once on an empty queue, then wakes the host process, and then stops if the
        /// Dynamo client asks to skip. Otherwise it reports a finished in-progress item, drops a
        /// waiting item without a document, and starts the next item. Each removal checks whatever
        /// item is first at that moment, so one idle call can remove up to two items.
        /// </summary>
        private void OnRevitIdle(object sender, IdlingEventArgs e)
        {
            if (!this.HasAnyPlayerItems())
            {
                return;
            }

            if (this.PlayerServer.AppProcess != null)
            {
                this.PlayerServer.AppProcess.WakeUpHost();
            }

            // A sender that is not a UIApplication is logged and ends the call, after the host has
            // already been woken.
            UIApplication revitUIApp = sender as UIApplication;
            if (null == revitUIApp)
            {
                Logger.reportError("Invalid app on OnIddle");
                return;
            }

            if (MustWaitForNextOnIddle())
            {
                // we need to wait until Dynamo is idle before trying to
                // execute our graph
                return;
            }

            RemovePlayerItemInProgress(revitUIApp);
            RemovePlayerItemWaiting(revitUIApp);

            // Find the next item, if any, and run it
            ExecuteNextPlayerItem(revitUIApp, true);
        }

        /// <summary>
        /// Returns exactly what the client's SkipRevitInteractionEvent returns.
        /// </summary>
        private bool MustWaitForNextOnIddle()
        {
            if (dynamoRevitClient.SkipRevitInteractionEvent())
            {
                return true;
            }
            return false;
        }
    }
}
