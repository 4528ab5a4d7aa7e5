// Stand-in for the host API: contextual help, of a ribbon item (shown by the host program's `buttons`) or launched by
// an add-in. The stand-in opens no help browser: it prints the topic it would show.
using System;

namespace Autodesk.Revit.UI
{
    public enum ContextualHelpType { None, Url, ContextId }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath) { HelpType = helpType; HelpPath = helpPath; }

        public ContextualHelpType HelpType { get; }

        public string HelpPath { get; }

        public void Launch()
        {
            Console.WriteLine("[help] " + HelpType + " " + HelpPath);
        }
    }
}
