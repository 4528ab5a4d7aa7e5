/*
 * Registers the add-in with Revit at startup. It binds the explore-outcomes and create-study
 * commands to handlers, hooks the closing and idle events, records the UI locale and Revit
 * version, and starts the player server. Both command handlers first run a license check, then set
 * the app process's CreateStudy flag to pick the start mode, and then hand off to the base
 * Executed. StartPlayListApp later launches the process with the values captured at startup. The
 * product id is looked up once and cached until the license is released, either on a failed check
 * or at shutdown.
 */
using System;
using System.IO;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.GenerativeDesignMain.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class App : RevitPlayerApplication
    {
        /// <summary>
        /// This is the single process object that GetPlayerAppProcess returns and that
        /// StartPlayListApp compares against the server's current process.
        /// </summary>
        private readonly GenerativeDesignPlayerAppProcess _appProcess = new GenerativeDesignPlayerAppProcess();

        private readonly string _hostProductName = "RVT";
        private string _language;
        private string _country;
        private string _versionNumber;
        private string _versionBuild;
        private Guid _productId;
        /// <summary>
        /// Tracks whether _productId holds a value. GetProductId sets it and ReleaseLicense clears
        /// it, so each lookup is released at most once.
        /// </summary>
        private bool _haveProductId = false;
        private Autodesk.Revit.ApplicationServices.Application _application;

        protected override PlayerAppProcess GetPlayerAppProcess()
        {
            return _appProcess;
        }

        public void Init(UIControlledApplication uiApp)
        {
            OnStartup(uiApp);
        }

        public override Result OnStartup(UIControlledApplication uiApp)
        {
            try
            {
                // A missing .env file is ignored, so startup carries on with the process
                // environment unchanged.
                DotNetEnv.Env.Load("../../../../../.env"); // Relative path to where finalized file will get placed
            } catch (FileNotFoundException)
            {
                // Pass: Running outside of development environment
            }
            base.OnStartup(uiApp);
            _application = uiApp.getUIApplication().Application;
            // If a command id cannot be found, the error is logged and that command stays unbound,
            // but startup still returns Succeeded.
            RevitCommandId idExploreOutcomes = RevitCommandId.LookupCommandId("ID_GENERATIVE_DESIGN_EXPLORE_OUTCOMES");
            if (null == idExploreOutcomes)
            {
                Logger.reportError("Explore outcomes command not found");
            }
            else
            {
                AddInCommandBinding commandBinding = uiControlledApp.CreateAddInCommandBinding(idExploreOutcomes);
                commandBinding.CanExecute += base.CanExecute;
                commandBinding.Executed += ExecutedExploreOutcomes;
            }
            RevitCommandId idCreateStudy = RevitCommandId.LookupCommandId("ID_GENERATIVE_DESIGN_CREATE_STUDY");
            if (null == idCreateStudy)
            {
                Logger.reportError("Create study command not found");
            }
            else
            {
                AddInCommandBinding commandBinding = uiControlledApp.CreateAddInCommandBinding(idCreateStudy);
                commandBinding.CanExecute += base.CanExecute;
                commandBinding.Executed += ExecutedCreateStudy;
            }

            uiControlledApp.ApplicationClosing += base.OnRevitClosed;
            uiControlledApp.Idling += base.OnRevitIdle;

            // These fields are passed by ref below, so they must be assigned before the call.
            _language = "en";
            _country = "US";
            Utils.ConvertRevit_languageToISOcodes(uiApp, ref _language, ref _country);
            _versionNumber = uiApp.ControlledApplication.VersionNumber;
            _versionBuild = uiApp.ControlledApplication.VersionBuild;

            // The locale is passed as language and country joined by a hyphen, for example "de-DE"
            // when Revit runs in German.
            Autodesk.GenerativeDesign.Utilities.Samples.InitializeSamplesAndRegistry(_language + "-" + _country);
            base.InitServer(null, PlayerServer.Owner.Core);
            PlayerServer.Store(_playerServer);

            return Result.Succeeded;
        }

        public override Result OnShutdown(UIControlledApplication uiApp)
        {
            // This releases the license only if a product id is currently held.
            ReleaseLicense();
            PlayerServer.Dismiss(_playerServer);
            return Result.Succeeded;
        }

        protected override void StartPlayListApp(String docName)
        {
            // The server's process slot is claimed only when it is empty or its current process
            // has closed. If another live process holds it, the launch returns without doing
            // anything.
            if (_playerServer.AppProcess != _appProcess)
            {
                if (_playerServer.AppProcess == null || _playerServer.AppProcess.State == PlayerAppProcess.AppState.closed)
                {
                    _playerServer.AppProcess = _appProcess;
                }
                else
                {
                    return;
                }
            }

            // When the session id is null or empty, StartPlaylistApp leaves out the
            // --hostSessionId argument.
            string adpSessionId = _application.GetAdpSessionId();
            _appProcess?.StartPlaylistApp(docName, _language, _country, _versionNumber, adpSessionId, _versionBuild, _hostProductName);
        }

        private void ExecutedCreateStudy(object sender, ExecutedEventArgs e)
        {
            // Check License
            if (DoLicenseCheck())
            {
                // The flag is read when the launch arguments are built, and true selects the
                // "createStudy" start mode.
                _appProcess.CreateStudy = true;
                base.Executed(sender, e);
            }
        }

        /// <summary>
        /// Executed  for the ExploreOutcomes command.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">Contains the event data.</param>
        private void ExecutedExploreOutcomes(object sender, ExecutedEventArgs e)
        {
            // Check License
            if (DoLicenseCheck())
            {
                // False selects the "exploreResults" start mode when the launch arguments are
                // built.
                _appProcess.CreateStudy = false;
                base.Executed(sender, e);
            }
        }

        public bool DoLicenseCheck()
        {
            // The product id is looked up lazily, on the first check after startup or after a
            // release.
            GetProductId();
            // Check License
            if (!LicensingUtils.CheckLicense(_productId))
            {
                // On a failed check the cached id is released and cleared, so the next check looks
                // it up again before showing the dialog.
                ReleaseLicense();
                NoCollectionEntitlementDialog.ShowNoCollectionEntitlementDialog();
                return false;
            }
            return true;
        }

        private void GetProductId()
        {
            if (!_haveProductId)
            {
                _productId = LicensingUtils.GetProductId(
                    "Revit Generative Design",
                    "C35N1",
                    "RVTGD");
                _haveProductId = true;
            }
        }

        private void ReleaseLicense()
        {
            if (_haveProductId)
            {
                LicensingUtils.ReleaseLicense(_productId);
                _haveProductId = false;
            }
        }

    }
}
