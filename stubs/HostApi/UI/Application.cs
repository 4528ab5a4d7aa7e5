// Stand-in for the host API: the application interfaces, the UI-level application objects and results.
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public partial class UIControlledApplication
    {
        public UIControlledApplication(ControlledApplication application) { ControlledApplication = application; }

        public ControlledApplication ControlledApplication { get; }

        /// <summary>The command bindings that add-ins created, by command name.</summary>
        public Dictionary<string, AddInCommandBinding> CommandBindings { get; } = new Dictionary<string, AddInCommandBinding>();

        /// <summary>The same event as the DB-level application's Idling.</summary>
        public event EventHandler<IdlingEventArgs> Idling { add { ControlledApplication.Idling += value; } remove { ControlledApplication.Idling -= value; } }

        public AddInCommandBinding CreateAddInCommandBinding(RevitCommandId commandId)
        {
            if (commandId == null) throw new ArgumentNullException(nameof(commandId));
            if (CommandBindings.ContainsKey(commandId.Name))
                throw new InvalidOperationException("The command " + commandId.Name + " is already bound.");
            var binding = new AddInCommandBinding();
            CommandBindings[commandId.Name] = binding;
            return binding;
        }

        /// <summary>Raised by the host program when it is idle; raised again at once while a handler asks for it.</summary>
        public void RaiseIdling(UIApplication sender)
        {
            IdlingEventArgs args;
            do
            {
                args = new IdlingEventArgs();
                ControlledApplication.RaiseIdling(sender, args);
            }
            while (args.RaiseWithoutDelay);
        }
    }

    public partial class UIApplication
    {
        internal UIControlledApplication controlledApplication;

        private UIDocument activeUIDocument;

        /// <summary>The active document's window; the host program sets it, and the window knows this application.</summary>
        public UIDocument ActiveUIDocument { get => activeUIDocument; set { activeUIDocument = value; if (value != null) value.Application = this; } }

        /// <summary>The same event as the controlled application's Idling.</summary>
        public event EventHandler<IdlingEventArgs> Idling { add { controlledApplication.Idling += value; } remove { controlledApplication.Idling -= value; } }
    }

    public partial class UIDocument
    {
        public UIDocument(Document document) { Document = document; }

        public Document Document { get; }

        public UIApplication Application { get; internal set; }
    }
}
