/*
 * Builds the command line for the player process and starts it. StartApp runs first. The arguments
 * then carry the port, a fixed host and entry point, the start mode chosen by CreateStudy, the
 * locale, the version details and the host product name, plus a session id when one is given.
 */
using System;
using Autodesk.GenerativeDesign.Utilities;

namespace Autodesk.Revit.GenerativeDesignMain.Application
{
    class GenerativeDesignPlayerAppProcess : PlayerAppProcess
    {
        readonly string _appName;

        public bool CreateStudy;

        public GenerativeDesignPlayerAppProcess()
        {
            _appName = Path.ClientPath;
        }

        public void StartPlaylistApp(String docname, string lang, string country, string versionNumber, string adpSessionId, string versionBuild, string hostProductName)
        {
            StartApp();

            // For example, with CreateStudy false and the locale en and US, the arguments include
            // --startMode="exploreResults" --lang="en-US". Port is read only after StartApp has
            // run.
            string arguments = "--port="+ Port;
            arguments += " --host=\"DynamoElectronHost\" --entryPoint=\"Revit\"";
            arguments += " --startMode=" + (CreateStudy ? "\"createStudy\"" : "\"exploreResults\"");
            arguments += " --lang=\"" + lang + "-" + country + "\"";
            arguments += " --versionNumber=" + versionNumber;
            arguments += " --versionBuild=" + versionBuild;
            arguments += " --hostProductName=" + hostProductName;

            //if hostSessionId given, pass it to the core
            if (!string.IsNullOrEmpty(adpSessionId))
            {
                arguments += " --hostSessionId=" + adpSessionId;
            }

            StartNewProcess(_appName, arguments);
        }
    }
}
