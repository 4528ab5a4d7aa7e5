// Stand-in for the CAD host program. It reads every *.addin manifest in its folder, starts each
// application add-in, then runs the commands typed on standard input, one a line:
// new | open FILE | save FILE | buttons | run NAME | set ID NAME VALUE | idle | quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Host
{
    public class Program
    {
        private readonly ControlledApplication application = new ControlledApplication();
        private readonly UIControlledApplication uiControlledApplication;
        private readonly UIApplication uiApplication;
        private readonly List<object> applications = new List<object>();
        private readonly Dictionary<string, Type> commands = new Dictionary<string, Type>();
        private int untitled;

        private Program()
        {
            uiControlledApplication = new UIControlledApplication(application);
            uiApplication = uiControlledApplication.getUIApplication();
        }

        public static int Main(string[] args)
        {
            var host = new Program();
            host.LoadAddIns(AppDomain.CurrentDomain.BaseDirectory);
            if (args.Length > 0) host.Execute("open " + args[0]);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!host.Execute(line.Trim())) break;
            }
            host.Shutdown();
            return 0;
        }

        private Document ActiveDocument => uiApplication.ActiveUIDocument?.Document;

        private void LoadAddIns(string folder)
        {
            string more = Environment.GetEnvironmentVariable("HOST_ADDINS");
            foreach (string manifest in Directory.GetFiles(folder, "*.addin").OrderBy(f => f).Concat(more == null ? new string[0] : Directory.GetFiles(more, "*.addin").OrderBy(f => f)))
            {
                foreach (XElement addIn in XDocument.Load(manifest).Root.Elements("AddIn"))
                {
                    string kind = (string)addIn.Attribute("Type");
                    string className = (string)addIn.Element("FullClassName");
                    string text = (string)addIn.Element("Text") ?? className;
                    try
                    {
                        string path = Path.Combine(Path.GetDirectoryName(manifest), (string)addIn.Element("Assembly"));
                        Type type = Assembly.LoadFrom(path).GetType(className, true);
                        if (kind == "Command")
                        {
                            commands[text] = type;
                            continue;
                        }
                        object instance = Activator.CreateInstance(type, true);
                        object result = instance is IExternalDBApplication db
                            ? (object)db.OnStartup(application)
                            : ((IExternalApplication)instance).OnStartup(uiControlledApplication);
                        applications.Add(instance);
                        Console.WriteLine("started " + text + ": " + result);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("failed to start " + text + ": " + (e.InnerException ?? e).Message);
                    }
                }
            }
            application.RaiseApplicationInitialized();
        }

        /// <summary>Runs one typed command; false when the host is to quit.</summary>
        private bool Execute(string line)
        {
            string verb = line.Split(' ')[0];
            string argument = line.Length > verb.Length ? line.Substring(verb.Length).Trim() : "";
            try
            {
                switch (verb)
                {
                    case "":
                        break;
                    case "new":
                        Activate(Document.New("Untitled" + (++untitled)));
                        break;
                    case "open":
                        Activate(Document.Open(argument));
                        application.RaiseDocumentOpened(ActiveDocument);
                        break;
                    case "save":
                        if (ActiveDocument == null) throw new InvalidOperationException("no document is open");
                        ActiveDocument.SaveAs(argument);
                        Console.WriteLine("saved " + ActiveDocument.PathName);
                        application.RaiseDocumentSavedAs(ActiveDocument);
                        break;
                    case "buttons":
                        foreach (string name in commands.Keys) Console.WriteLine("command " + name);
                        foreach (string name in uiControlledApplication.CommandBindings.Keys) Console.WriteLine("bound " + name);
                        break;
                    case "run":
                        Run(argument);
                        break;
                    case "set":
                        SetProperty(argument);
                        break;
                    case "idle":
                        // The host's own message loop: the add-ins' open windows handle their pending messages first.
                        if (System.Windows.Forms.Application.OpenForms.Count > 0) System.Windows.Forms.Application.DoEvents();
                        uiControlledApplication.RaiseIdling(uiApplication);
                        ExternalEvent.RunRaised(uiApplication);
                        break;
                    case "quit":
                        return false;
                    default:
                        Console.WriteLine("error: unknown command " + verb);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            return true;
        }

        private void Activate(Document document)
        {
            View previous = ActiveDocument == null ? null : new View(ActiveDocument);
            uiApplication.ActiveUIDocument = new UIDocument(document);
            Console.WriteLine("document " + document.Title + " (" + document.Elements.Count() + " elements)");
            uiControlledApplication.RaiseViewActivated(uiApplication, previous, document.ActiveView = new View(document));
        }

        /// <summary>"ID NAME VALUE": sets a property of an element of the active document in a transaction.</summary>
        private void SetProperty(string argument)
        {
            string[] parts = argument.Split(new[] { ' ' }, 3);
            Element element = parts.Length == 3 && int.TryParse(parts[0], out int id) ? ActiveDocument?.GetElement(new ElementId(id)) : null;
            if (element == null) throw new ArgumentException("usage: set ID NAME VALUE, with the id of an element of the active document");
            var transaction = new Transaction(ActiveDocument);
            transaction.Start();
            element.Properties[parts[1]] = double.TryParse(parts[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number) ? (object)number : parts[2];
            transaction.Commit();
            Console.WriteLine("set " + parts[1] + " of element " + parts[0]);
        }

        private void Run(string name)
        {
            if (uiControlledApplication.CommandBindings.TryGetValue(name, out var binding))
            {
                Console.WriteLine(binding.Run(uiApplication, ActiveDocument) ? "ran " + name : "not available: " + name);
            }
            else if (commands.TryGetValue(name, out var type))
            {
                string message = "";
                var command = (IExternalCommand)Activator.CreateInstance(type, true);
                Result result = command.Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet());
                Console.WriteLine(name + ": " + result + (string.IsNullOrEmpty(message) ? "" : " " + message));
            }
            else
            {
                Console.WriteLine("error: no button, command or command id named " + name);
            }
        }

        private void Shutdown()
        {
            if (ActiveDocument != null) application.RaiseDocumentClosing(ActiveDocument);
            uiControlledApplication.RaiseApplicationClosing(uiApplication);
            foreach (object instance in applications)
            {
                try
                {
                    if (instance is IExternalDBApplication db) db.OnShutdown(application);
                    else ((IExternalApplication)instance).OnShutdown(uiControlledApplication);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                }
            }
            Console.WriteLine("bye");
        }
    }
}
