using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using System.Windows.Input;
using Autodesk.Revit.DB;
using System.IO;

using ProtoCore;
using Autodesk.Revit.ApplicationServices;
using Dynamo.Applications;
using Dynamo.Applications.Player;
using Dynamo.Models;
using Dynamo.ViewModels;
using DynamoPlayer;

/// <summary>
/// Implements IExternalApplication interface: 
/// An external application to create Design Script context in relation to Revit as well as 
/// GUI for executing scripts under this context.
/// </summary>
public abstract class RevitPlayerApplication : IExternalApplication
{
    protected PlayerServer _playerServer;
    private bool triggerPlayerButtonUpdate;
    protected UIControlledApplication uiControlledApp;

    protected RevitPlayerApplication()
    {

    }

    /// <summary>
    /// Handler for the host's Idling event. It only does work after the player app has been
    /// started, and asks WPF to requery command state once the player process has shut down again.
    /// </summary>
    protected void OnRevitIdle(object sender, IdlingEventArgs e)
    {
        if (triggerPlayerButtonUpdate)
        {
            if (_playerServer.AppProcess != null && _playerServer.AppProcess.State == PlayerAppProcess.AppState.Shutdown)
            {
                CommandManager.InvalidateRequerySuggested();
                // Cleared so the requery runs once for each player launch and not on every idle
                // tick.
                triggerPlayerButtonUpdate = false;
            }
        }
    }

    /// <summary>
    /// Initialises server if it has not been initialised.
    /// </summary>
    /// <param name="sender">Revit UI application that triggered the command</param>
    /// <returns>false if server has already been initialised before</returns>
    protected bool InitServer(object sender, PlayerServer.Owner startedBy = PlayerServer.Owner.Revit)
    {
        if (!_playerServer.IsRunning)
        {
            if (_playerServer.HostClient == null)
            {
                var app = sender as UIApplication;
                // The active document can be missing when the command fires, so the client is
                // created with a null document in that case.
                Document document = app != null && app.ActiveUIDocument != null ? app.ActiveUIDocument.Document : null;
                _playerServer.HostClient = new PlayerHostRevit(uiControlledApp, document, _playerServer, new DynamoStartOrRestartEvent(this));
            }
            else
            {
                Logger.reportError("Server should be running if host is initialized");
            }
            _playerServer.Start(startedBy);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called when Revit activation button called (Dynamo playlist)
    /// Start player server if need. Shows Revit player first time only.
    /// Execute or skip Dynamo script and show message based on server response.
    /// Works in Modal context for Revit
    /// </summary>
    /// <param name="sender">Revit's executed event object</param>
    /// <param name="e">Revit's event arguments</param>
    protected void Executed(object sender, ExecutedEventArgs e)
    {
        // first Player button click
        if (InitServer(sender))
        {
            // The Dynamo model is started only on the first click, once the server has just been
            // brought up.
            StartDynamoModelFirstTime(sender as UIApplication);
        }

        if (_playerServer.AppProcess == null || _playerServer.HostClient == null)
        {
            Logger.reportError("null app process or Revit client on startup");
            return;
        }

        // The player app is (re)started whenever its process is shut down, so a player closed by
        // the user is reopened on the next click.
        if (_playerServer.AppProcess.State == PlayerAppProcess.AppState.Shutdown)
        {
            // A document that was never saved has an empty path, which gives an empty file name,
            // so the label "unsaved" is used instead.
            var docName = Path.GetFileName(e.ActiveDocument.PathName);
            if (string.IsNullOrEmpty(docName))
            {
                docName = "unsaved";
            }

            StartPlayListApp(docName);
            triggerPlayerButtonUpdate = true;
        }
        
        // This runs on every click, including the one that just started the player.
        ExecuteNextPlayerItem(sender as UIApplication);
    }

    protected void CanExecute(object sender, CanExecuteEventArgs e)
    {
        // for settings in Revit modeless host ActiveDocument is null
        if (e.ActiveDocument == null)
        {
            e.CanExecute = false;
            return;
        }

        // The command stays enabled while setup is incomplete, while the player is closed (so it
        // can be relaunched), or while queued items are waiting to be run.
        if (_playerServer.AppProcess == null ||
            _playerServer.HostClient == null ||
            _playerServer.AppProcess.State == PlayerAppProcess.AppState.Shutdown ||
            _playerServer.HostClient.HasPlayerItemsWaiting())
        {
            e.CanExecute = true;
            return;
        }

        e.CanExecute = false;
    }

    protected virtual void StartDynamoModelFirstTime(UIApplication uiApp)
    {
        // Create a model if it has not been created yet.
        // DynamoRevit's command DynamoRevitCommandData sets globals shared by DynamoRevit.RevitDynamoModel
        // Part of this model is DynamoModel.Logger.
        if (DynamoRevit.ModelState == DynamoRevit.RevitDynamoModelState.NotStarted)
        {
            DynamoRevitCommandData commandData = new DynamoRevitCommandData();
            commandData.Application = uiApp;
            commandData.JournalData = new Dictionary<string, string>();
            // The model is started with its UI hidden; only the player app is shown.
            commandData.JournalData.Add("dynShowUI", "false");
            var dr = new DynamoRevit();
            if (dr.ExecuteCommand(commandData) != Result.Succeeded)
            {
                Logger.reportError("failed to start dynamo model on startup");
                return;
            }
        }
        // Checked again because ExecuteCommand can succeed without leaving a usable model.
        if (DynamoRevit.ModelState == DynamoRevit.RevitDynamoModelState.NotStarted || DynamoRevit.RevitDynamoModel == null)
        {
            Logger.reportError("model not properly started at startup");
            return;
        }
    }

    public void ExecuteNextPlayerItem(UIApplication revitUIApp)
    {
        // Only a Revit host client can run items; any other client type is reported and ignored.
        var revitPlayerClient = _playerServer.HostClient as PlayerHostRevit;
        if (revitPlayerClient == null)
        {
            Logger.reportError("Revit host is not initialized");
            return;
        }

        // Runs a single queued item for each invocation.
        revitPlayerClient.ExecuteNextPlayerItem(revitUIApp, false);
    }

    /// <summary>
    /// Called when Revit closes, to shut down Dynamo process if it is running.
    /// </summary>
    /// <param name="sender">Revit initiator. Is null in case of closing</param>
    /// <param name="closingArgs">Revit's event arguments</param>
    protected void OnRevitClosed(object sender, ApplicationClosingEventArgs closingArgs)
    {
        // On Revit start up Dynamo is not yet running - process would be null.
        // Dynamo could be shut down separately from Revit.

        if (_playerServer.AppProcess != null && _playerServer.AppProcess.State != PlayerAppProcess.AppState.Shutdown)
        {
            _playerServer.AppProcess.Terminate();
        }
    }

    /// <summary>
    /// Must run before any command or event handler, since they all dereference _playerServer and
    /// uiControlledApp.
    /// </summary>
    public virtual Result OnStartup(UIControlledApplication uiApp)
    {
        _playerServer = new PlayerServer(GetPlayerAppProcess());
        // The host instance comes from DynamoRevitApp, not from the uiApp argument.
        uiControlledApp = DynamoRevitApp.UIControlledApplication;

        return Result.Succeeded;
    }

    protected abstract PlayerAppProcess GetPlayerAppProcess();

    /// <summary>
    /// Starts the playlist app for the active Revit document.
    /// </summary>
    /// <param name="docName">file name of the active document, or "unsaved"</param>
    protected abstract void StartPlayListApp(string docName);

    public abstract Result OnShutdown(UIControlledApplication uiApp);
}
