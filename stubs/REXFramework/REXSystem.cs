// Stand-in for the extension framework's system, which it hands to each extension it loads: its texts and its
// regional settings. Creating it starts a framework session (REXEnvironment.Current).
using System.Collections.Generic;

namespace Autodesk.REX.Framework
{
    public interface IREXSystem
    {
        REXResources Resources { get; }
        REXRegionalSettings RegionalSettings { get; }
    }

    public class REXSystem : IREXSystem
    {
        public REXSystem()
        {
            REXEnvironment.Current = new REXEnvironment();
        }

        public REXResources Resources { get; } = new REXResources();

        public REXRegionalSettings RegionalSettings { get; } = new REXRegionalSettings();
    }

    /// <summary>The framework's own texts, by name; null for a name it does not hold.</summary>
    public class REXResources
    {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { "REXRSAProtectionFail", "The server could not authenticate or authorize this session." },
            { "REXMainContextBadVersion", "The server's version is not compatible with this version of Extensions." },
            { "REXMainContextNotSupported", "The server does not offer this context." },
            { "REXProgressLoad", "Loading the add-in file..." },
            { "REXParametersBinding", "Binding the add-in file's parameters..." },
            { "REXMessageNewerExtensionData", "The data was saved by a newer version of this extension." },
            { "REXLevelLow", "Low" },
            { "REXLevelHi", "High" },
            { "REXLevelFree", "Free" },
            { "REXInitialization", "Initializing Extensions..." },
            { "REXFileFilter", "Extension files (*.rxd)|*.rxd" },
            { "REXErrorFileFilter", "Error files (*.txt)|*.txt" },
        };

        public string Text(string name)
        {
            string text;
            return texts.TryGetValue(name, out text) ? text : null;
        }
    }
}
