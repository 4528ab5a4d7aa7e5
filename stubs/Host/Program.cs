// Stand-in for the CAD host program. It reads every *.addin manifest in its folder, starts each
// application add-in, then runs the commands typed on standard input, one a line:
// new | open FILE | save FILE | import FILE | buttons | run NAME | set ID NAME VALUE | translate FILE | print |
// link NAME | update | idle | options [DISCIPLINE...] | view ID | quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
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
        private readonly List<ExternalDataInstance> links = new List<ExternalDataInstance>();
        private int untitled;

        private Program()
        {
            uiControlledApplication = new UIControlledApplication(application);
            uiApplication = uiControlledApplication.getUIApplication();
        }

        public static int Main(string[] args)
        {
            // The main thread has its dispatcher from the start, as the host's own platform gives it.
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var host = new Program();
            Autodesk.Revit.DB.ExternalService.ExternalServiceRegistry.RegisterBuiltInServices();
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
            // Manifests come from the program's own folder, sorted by name, and then from the
            // folder named by HOST_ADDINS, unlike Revit, which reads them from its add-in folders
            // and not from its install folder.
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
                        // A new document raises no DocumentCreated event here, only ViewActivated
                        // through Activate, unlike Revit, which raises DocumentCreated for a new
                        // document.
                        Activate(Document.New("Untitled" + (++untitled)));
                        break;
                    case "open":
                        Activate(Document.Open(argument));
                        application.RaiseDocumentOpened(ActiveDocument);
                        break;
                    case "save":
                        if (ActiveDocument == null) throw new InvalidOperationException("no document is open");
                        application.RaiseDocumentSaving(ActiveDocument, Path.GetFullPath(argument) != ActiveDocument.PathName);
                        ActiveDocument.SaveAs(argument);
                        Console.WriteLine("saved " + ActiveDocument.PathName);
                        application.RaiseDocumentSavedAs(ActiveDocument);
                        break;
                    case "import":
                        Import(argument);
                        break;
                    case "buttons":
                        foreach (string name in commands.Keys) Console.WriteLine("command " + name);
                        foreach (string name in uiControlledApplication.CommandBindings.Keys) Console.WriteLine("bound " + name);
                        ListRibbon();
                        break;
                    case "run":
                        Run(argument);
                        break;
                    case "set":
                        SetProperty(argument);
                        break;
                    case "translate":
                        Translate(argument);
                        break;
                    case "print":
                        Print();
                        break;
                    case "link":
                        Link(argument);
                        break;
                    case "update":
                        UpdateLinks();
                        break;
                    case "idle":
                        // The host's own message loop: the add-ins' open windows handle their pending messages first.
                        if (System.Windows.Forms.Application.OpenForms.Count > 0) System.Windows.Forms.Application.DoEvents();
                        // Idling is raised here once per typed idle line, unlike Revit, which
                        // raises it repeatedly while it waits for the user.
                        uiControlledApplication.RaiseIdling(uiApplication);
                        RunDispatched();
                        ExternalEvent.RunRaised(uiApplication);
                        break;
                    case "options":
                        OptionsDialog(argument);
                        break;
                    case "view":
                        ActivateView(argument);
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

        /// <summary>"ID": makes the view element ID of the active document its active view.</summary>
        private void ActivateView(string id)
        {
            View view = int.TryParse(id, out int number) ? ActiveDocument?.GetElement(new ElementId(number)) as View : null;
            if (view == null) throw new ArgumentException("usage: view ID, with the id of a view of the active document");
            View previous = uiApplication.ActiveUIDocument.ActiveView;
            uiApplication.ActiveUIDocument.ActiveView = view;
            Console.WriteLine("view " + view.Title + " (" + view.ViewType + ")");
            uiControlledApplication.RaiseViewActivated(uiApplication, previous, view);
        }

        /// <summary>Runs the work that other threads handed to the main thread's dispatcher.</summary>
        private static void RunDispatched()
        {
            var frame = new System.Windows.Threading.DispatcherFrame();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => frame.Continue = false));
            System.Windows.Threading.Dispatcher.PushFrame(frame);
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

        /// <summary>"FILE": translates the active document's first 3D view through the host's translation service.</summary>
        private void Translate(string path)
        {
            if (ActiveDocument == null) throw new InvalidOperationException("no document is open");
            var options = new ATFBaseExportOptions { ViewId = ActiveDocument.Elements.OfType<View3D>().FirstOrDefault()?.Id ?? ElementId.InvalidElementId };
            var data = new ATFTranslationServiceData(ActiveDocument, Path.GetFullPath(path), options);
            Console.WriteLine("translated " + path + ": " + ExternalServiceRegistry.ExecuteService(ExternalServices.BuiltInExternalServices.ATFTranslationService, data));
        }

        /// <summary>The print flow: the view/sheet set dialog beside the host chooses the views and sheets, then they are printed.</summary>
        private void Print()
        {
            if (ActiveDocument == null) throw new InvalidOperationException("no document is open");
            Type dialog = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Revit.Addin.ViewSheetSetUI.dll"))
                .GetType("Autodesk.Revit.Addin.ViewSheetSetUI.UI.ViewSheetSetDialog", true);
            var data = new ViewSheetSetUIData(ActiveDocument);
            if (!(bool)dialog.GetMethod("Show").Invoke(null, new object[] { ActiveDocument, data }))
            {
                Console.WriteLine("print cancelled");
                return;
            }
            var titles = new List<string>();
            if (ActiveDocument.GetElement(data.GetDefaultViewSheetSetId()) is ViewSheetSet set)
                for (var views = set.Views.ForwardIterator(); views.MoveNext();) titles.Add(((View)views.Current).Title);
            else
                titles.AddRange(data.GetInSessionViewIds().Select(ActiveDocument.GetElement).OfType<View>().Select(v => v.Title));
            Console.WriteLine("printed " + string.Join(", ", titles));
        }

        /// <summary>Imports a model file of the modeller into the active document, in a transaction.</summary>
        private void Import(string file)
        {
            if (ActiveDocument == null) throw new InvalidOperationException("no document is open");
            using (var transaction = new Transaction(ActiveDocument, "Import"))
            {
                transaction.Start();
                ElementId id = ActiveDocument.Import(file, new AXMImportOptions(), ActiveDocument.ActiveView);
                Console.WriteLine(id == ElementId.InvalidElementId ? "import failed: " + file : "imported " + file + " as element " + id);
                transaction.Commit();
            }
            Console.WriteLine("document " + ActiveDocument.Title + " (" + ActiveDocument.Elements.Count() + " elements)");
        }

        private static IEnumerable<IExternalDataTypeServer> ExternalDataTypeServers()
        {
            var service = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalDataTypeService);
            return service.GetRegisteredServerIds().Select(service.GetServer).OfType<IExternalDataTypeServer>();
        }

        /// <summary>"NAME": the external data type server of this name links data into the active document; the host
        /// places it by its outline and draws it.</summary>
        private void Link(string name)
        {
            if (ActiveDocument == null) throw new InvalidOperationException("no document is open");
            IExternalDataTypeServer server = ExternalDataTypeServers().FirstOrDefault(s => s.GetName() == name)
                ?? throw new ArgumentException("no external data type server named " + name);
            ExternalDataInstance data = server.AddData(ActiveDocument);
            if (data == null)
            {
                Console.WriteLine("nothing linked");
                return;
            }
            links.Add(data);
            PrintLink("linked", server, data);
            var view = new View(ActiveDocument);
            Outline outline = server.GetOutline(ActiveDocument, view, data);
            Console.WriteLine(outline == null ? "no outline" : "outline (" + Format(outline.MinimumPoint) + ") - (" + Format(outline.MaximumPoint) + ")");
            server.Draw(ActiveDocument, view, DisplayStyle.Shading, data);
        }

        /// <summary>Asks the server of each link for a newer version and takes it in the link's place.</summary>
        private void UpdateLinks()
        {
            for (int i = 0; i < links.Count; i++)
            {
                IExternalDataTypeServer server = ExternalDataTypeServers().First(s => s.GetServerId() == links[i].ServerId);
                ExternalDataInstance newer = server.GetLatestVersion(links[i]);
                if (newer == null)
                {
                    Console.WriteLine("up to date: " + links[i].DisplayName);
                    continue;
                }
                links[i] = newer;
                PrintLink("updated", server, newer);
            }
        }

        /// <summary>A link's name, its data source and its columns as its server names them.</summary>
        private static void PrintLink(string what, IExternalDataTypeServer server, ExternalDataInstance data)
        {
            var properties = data.GetPropertiesInformation();
            Console.WriteLine(what + " " + data.DisplayName + ": " + data.DataSource);
            Console.WriteLine("  " + string.Join(" | ", server.GetTypePropertiesNames().Select(c => c.DisplayName + ": " + (properties.TryGetValue(c.KeyName, out string value) ? value : ""))));
        }

        private static string Format(XYZ point)
        {
            return string.Join(", ", new[] { point.X, point.Y, point.Z }.Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        private void Run(string name)
        {
            if (uiControlledApplication.CommandBindings.TryGetValue(name, out var binding))
            {
                var executed = binding.Run(uiApplication, ActiveDocument);
                Console.WriteLine(executed == null ? "not available: " + name : (executed.Cancel ? "cancelled " : "ran ") + name);
            }
            else if (commands.TryGetValue(name, out var type) || (type = RibbonCommand(name)) != null)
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

        /// <summary>The command class of the ribbon's push button of that name; a disabled button can't be pressed.</summary>
        private Type RibbonCommand(string name)
        {
            PushButton button = uiApplication.RibbonTabs.SelectMany(t => uiApplication.GetRibbonPanels(t)).SelectMany(p => p.GetItems())
                .SelectMany(i => i is PulldownButton pulldown ? pulldown.GetItems().Cast<RibbonItem>() : new[] { i }).OfType<PushButton>().FirstOrDefault(b => b.Name == name);
            if (button == null) return null;
            if (!button.Enabled) throw new InvalidOperationException(name + " is disabled");
            return Assembly.LoadFrom(button.AssemblyName).GetType(button.ClassName, true);
        }

        /// <summary>Lists the ribbon's panels of add-ins and their items: name, text, and how each shows.</summary>
        private void ListRibbon()
        {
            foreach (string tab in uiApplication.RibbonTabs)
            {
                foreach (RibbonPanel panel in uiApplication.GetRibbonPanels(tab))
                {
                    Console.WriteLine("panel " + tab + "/" + panel.Name + ": " + panel.Title + (panel.Visible ? "" : " (hidden)"));
                    foreach (RibbonItem item in panel.Layout)
                    {
                        ListRibbonItem("  ", item);
                        if (item is PulldownButton pulldown) foreach (RibbonItem child in pulldown.Layout) ListRibbonItem("    ", child);
                    }
                }
            }
        }

        private static void ListRibbonItem(string indent, RibbonItem item)
        {
            if (item == null)
            {
                Console.WriteLine(indent + "separator");
                return;
            }
            Console.WriteLine(indent + (item is PulldownButton ? "pulldown " : "button ") + item.Name + ": " + item.ItemText?.Replace("\n", "\\n")
                + (item.Stacked ? " (stacked)" : "") + (item.ShowsText ? "" : " (no text)") + (item.Enabled ? "" : " (disabled)") + (item.Visible ? "" : " (hidden)")
                + (item.ContextualHelp == null ? "" : " (help " + item.ContextualHelp.HelpType + " " + item.ContextualHelp.HelpPath + ")"));
        }

        /// <summary>"options [DISCIPLINE...]": shows the options dialog, where the disciplines named stay enabled and the others are not.</summary>
        private void OptionsDialog(string disciplines)
        {
            string[] enabled = disciplines.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string unknown = enabled.FirstOrDefault(d => !new[] { "Architecture", "Structure", "StructuralAnalysis", "Piping" }.Contains(d));
            if (unknown != null) throw new ArgumentException("no discipline named " + unknown);
            uiApplication.RaiseDisplayingOptionsDialog();
            Autodesk.Revit.ApplicationServices.Application session = uiApplication.Application;
            session.IsArchitectureEnabled = enabled.Contains("Architecture");
            session.IsStructureEnabled = enabled.Contains("Structure");
            session.IsStructuralAnalysisEnabled = enabled.Contains("StructuralAnalysis");
            session.IsPipingEnabled = enabled.Contains("Piping");
            Console.WriteLine("[options] disciplines: " + disciplines);
        }

        private void Shutdown()
        {
            // Only the active document gets closing events, because documents replaced by a later
            // new or open are no longer tracked, unlike Revit, which raises DocumentClosing and
            // DocumentClosed for every open document when it exits.
            if (ActiveDocument != null)
            {
                application.RaiseDocumentClosing(ActiveDocument);
                application.RaiseDocumentClosed(ActiveDocument);
            }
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
