// Stand-in for the host API: contextual help. The stand-in opens no help browser: it prints the topic it would show.
using System;

namespace Autodesk.Revit.UI
{
    public enum ContextualHelpType { ContextId }

    public class ContextualHelp
    {
        private readonly ContextualHelpType type;
        private readonly string helpPath;

        public ContextualHelp(ContextualHelpType type, string helpPath) { this.type = type; this.helpPath = helpPath; }

        public void Launch()
        {
            Console.WriteLine("[help] " + type + " " + helpPath);
        }
    }
}
