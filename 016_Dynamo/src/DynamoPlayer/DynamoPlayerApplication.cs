/*
 * Wires a Revit add-in that launches the Dynamo playlist app. On startup it binds the playlist
 * command to the base class's CanExecute and Executed handlers, hooks Revit closing and idle
 * events, and derives a language code and help link from Revit's UI language. The first time the
 * command runs, the base class starts the Dynamo model, and this subclass then reads that model's
 * samples folder. Each launch passes the Revit version, document name, language, samples folder
 * and help link to one shared app process.
 */
using Autodesk.Revit.UI;

using Autodesk.Revit.UI.Events;
using Dynamo.Applications;
using Dynamo.Applications.Player;

namespace DynamoPlayer
{
    internal class DynamoPlayerApplication : RevitPlayerApplication
    {
        /// <summary>
        /// One instance serves both GetPlayerAppProcess, which feeds the server built in
        /// base.OnStartup, and StartPlayListApp, so both act on the same process.
        /// </summary>
        private readonly DynamoPlayerAppProcess _appProcess = new DynamoPlayerAppProcess();
        private string samplesDirPath, language, helplink;

        protected override PlayerAppProcess GetPlayerAppProcess()
        {
            return _appProcess;
        }

        public override Result OnStartup(UIControlledApplication uiApp)
        {
            // Must come first: the base creates the player server and sets uiControlledApp, which
            // the command binding below relies on.
            base.OnStartup(uiApp);

            // Defaults until later steps overwrite them; samplesDirPath stays empty until
            // StartDynamoModelFirstTime runs on the first command execution.
            samplesDirPath = "";
            language = "en";
            helplink = "";

            RevitCommandId cmdId = RevitCommandId.LookupCommandId("ID_PLAYLIST_DYNAMO");
            // Without the command id no handlers are attached, and the add-in reports failure to
            // Revit.
            if (cmdId == null)
            {
                Logger.reportError("Player command not found");
                return Result.Failed;
            }
            AddInCommandBinding dynamoRevitCmd = uiControlledApp.CreateAddInCommandBinding(cmdId);
            dynamoRevitCmd.CanExecute += this.CanExecute;
            dynamoRevitCmd.Executed += this.Executed;
            uiControlledApp.ApplicationClosing += this.OnRevitClosed;
            uiControlledApp.Idling += this.OnRevitIdle;

            string country = "";
            // Overwrites the default language; for German, language becomes "de" and country
            // "DEU", and the help link is built with "DEU".
            ConvertRevitLanguageToISOcodes(ref language, ref country);
            helplink = "http://help.vendor.example/view/RVT/2022/" + country + "/?contextId=HID_PLAYLIST_DYNAMO";

            return Result.Succeeded;
        }

        protected override void StartPlayListApp(string docName)
        {
            // Reached from the base Executed handler only while the app process is shut down,
            // after StartDynamoModelFirstTime has had its chance to set samplesDirPath.
            _appProcess?.StartPlaylistApp(uiControlledApp.ControlledApplication.VersionNumber, docName, language, samplesDirPath, helplink);
        }

        /// <summary>
        /// No cleanup here; a running app process is terminated by the base class's
        /// ApplicationClosing handler instead.
        /// </summary>
        public override Result OnShutdown(UIControlledApplication uiApp)
        {
            return Result.Succeeded;
        }

        /// <summary>
        /// Maps Revit's UI language to a language tag for the app and a three-letter code for the
        /// help link. Any language not listed falls back to "en" and "ENU".
        /// </summary>
        private void ConvertRevitLanguageToISOcodes(ref string lang, ref string country)
        {
            switch (uiControlledApp.ControlledApplication.Language)
            {
                case Autodesk.Revit.ApplicationServices.LanguageType.English_USA:
                    lang = "en";
                    country = "ENU";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.German:
                    lang = "de";
                    country = "DEU";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Spanish:
                    lang = "es";
                    country = "ESP";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.French:
                    lang = "fr";
                    country = "FRA";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Italian:
                    lang = "it";
                    country = "ITA";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Chinese_Simplified:
                    lang = "zh-Hans";
                    country = "CHS";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Chinese_Traditional:
                    lang = "zh-Hant";
                    country = "CHT";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Japanese:
                    lang = "ja";
                    country = "JPN";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Korean:
                    lang = "ko";
                    country = "KOR";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Russian:
                    lang = "ru";
                    country = "RUS";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Czech:
                    lang = "cs";
                    country = "CSY";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Polish:
                    lang = "pl";
                    country = "PLK";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Brazilian_Portuguese:
                    lang = "pt";
                    country = "PTB";
                    break;

                default:
                    lang = "en";
                    country = "ENU";
                    break;
            }
        }

        /// <summary>
        /// Runs only when InitServer has just started the server. Once the base has started the
        /// model, the samples path becomes its SamplesDirectory with "Revit" and "DynamoPlayer-4"
        /// appended.
        /// </summary>
        protected override void StartDynamoModelFirstTime(UIApplication uiApp)
        {
            base.StartDynamoModelFirstTime(uiApp);
            var revitDynModel = Dynamo.Applications.DynamoRevit.RevitDynamoModel;
            samplesDirPath = revitDynModel.PathManager.SamplesDirectory;
            samplesDirPath = System.IO.Path.Combine(samplesDirPath, "Revit", "DynamoPlayer-4");
        }
    }
}
