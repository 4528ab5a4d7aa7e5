// Stand-in for the host API: the host's own command ids and the bindings add-ins put on them.
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public class RevitCommandId
    {
        private RevitCommandId(string name) { Name = name; }

        public string Name { get; }

        /// <summary>The host's command ids are named "ID_..."; any other name is not a host command.</summary>
        public static RevitCommandId LookupCommandId(string name)
        {
            return name != null && name.StartsWith("ID_") && name.Length > 3 ? new RevitCommandId(name) : null;
        }
    }

    public class AddInCommandBinding
    {
        public event EventHandler<CanExecuteEventArgs> CanExecute;

        public event EventHandler<ExecutedEventArgs> Executed;

        /// <summary>Runs the command as the host does: asks CanExecute, then raises Executed when allowed (null when not);
        /// the handler may cancel it.</summary>
        public ExecutedEventArgs Run(UIApplication sender, Document activeDocument)
        {
            var ask = new CanExecuteEventArgs(activeDocument);
            if (CanExecute != null)
            {
                CanExecute(sender, ask);
                if (!ask.CanExecute) return null;
            }
            var executed = new ExecutedEventArgs(activeDocument);
            Executed?.Invoke(sender, executed);
            return executed;
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class CanExecuteEventArgs : EventArgs
    {
        public CanExecuteEventArgs(Document activeDocument) { ActiveDocument = activeDocument; }

        public Document ActiveDocument { get; }

        public bool CanExecute { get; set; }
    }

    public class ExecutedEventArgs : EventArgs
    {
        public ExecutedEventArgs(Document activeDocument) { ActiveDocument = activeDocument; }

        public Document ActiveDocument { get; }

        public bool Cancel { get; set; }
    }

    public class IdlingEventArgs : EventArgs
    {
        internal bool RaiseWithoutDelay { get; private set; }

        /// <summary>Asks the host to raise Idling again at once, not only when it is next idle.</summary>
        public void SetRaiseWithoutDelay() { RaiseWithoutDelay = true; }
    }
}
