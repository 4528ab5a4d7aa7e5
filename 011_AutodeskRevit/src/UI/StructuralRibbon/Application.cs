/*
 * Registers a Revit add-in that builds a structural-analysis ribbon once per session. OnStartup
 * passes the UIControlledApplication to StructuralRibbonControl.Initialize, which records the
 * static panel and button definitions and subscribes to Idling. The first Idling callback
 * unsubscribes, sets help data and a visibility rule, asks StructuralRibbonIntegrator to create
 * the ribbon with the UIApplication it receives, and starts a VisibilityManager. VisibilityManager
 * reapplies discipline-based visibility through an external event whenever the Options dialog is
 * shown. StructuralRibbonResolver can hook assembly resolution so that a matching assembly from an
 * installed bundle is loaded and its own Startup invoked.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Events;
using System;
using System.Reflection;
using static Autodesk.Revit.UI.StructuralRibbon.StructuralRibbonIntegrator;

namespace Autodesk.Revit.UI.StructuralRibbon
{
    /// <summary>
    /// Standard Revit add-in attributes: manual transactions, manual regeneration, and journaling
    /// that records command data.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class Application : IExternalApplication
    {
        /// <summary>
        /// Nothing is torn down here; shutdown always reports success.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        /// <summary>
        /// Revit calls this when the add-in loads; all work is delegated to
        /// StructuralRibbonControl.Initialize.
        /// </summary>
        public Result OnStartup(UIControlledApplication application)
        {
            return StructuralRibbonControl.Initialize(application);
        }
    }

    /// <summary>
    /// Static coordinator with two phases: Initialize runs at startup, and the Idling handler
    /// completes construction once a UIApplication is available.
    /// </summary>
    internal class StructuralRibbonControl
    {
        /// <summary>
        /// Set by the first Idling callback so the ribbon is created once, even if the handler
        /// fires again before it is detached.
        /// </summary>
        static bool created;
        /// <summary>
        /// Guards Initialize, which can be reached both from OnStartup and from
        /// StructuralRibbonIntegrator.Startup; a second call returns Succeeded with no further
        /// effect.
        /// </summary>
        static bool initialized;

        /// <summary>
        /// Held in a static field so the handler and its external event stay referenced for the
        /// rest of the session.
        /// </summary>
        static VisibilityManager visiblityManager;
        /// <summary>
        /// Kept only until the first Idling callback, which uses it to unsubscribe and then clears
        /// it.
        /// </summary>
        static UIControlledApplication application;

        public static Result Initialize(UIControlledApplication application)
        {
            if(initialized) return Result.Succeeded;
            initialized = true;

            StructuralRibbonControl.application = application;
            
            // The ribbon is not built here; construction waits for Idling because that event's
            // sender supplies the UIApplication that Create and VisibilityManager need.
            application.Idling += application_Idling;

            // Static definitions are added only for the Structure and full Revit product types.
            // For other products Idling still runs Create and the visibility step, but these
            // entries are absent, and UpdateStaticItems finds nothing to change.
            if (application.ControlledApplication.Product == Autodesk.Revit.ApplicationServices.ProductType.Structure ||
                application.ControlledApplication.Product == Autodesk.Revit.ApplicationServices.ProductType.Revit)
            {
                InternalIntegration.StaticStructuralRibbon();
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Completes one-time construction at the first idle moment. The order matters: help
        /// settings go onto the recorded items, the visibility rule is registered, Create builds
        /// the ribbon, and only then does VisibilityManager apply visibility, since SetVisibility
        /// leaves alone any entry whose RevitItem or RevitPanel is still null.
        /// </summary>
        static void application_Idling(object sender, IdlingEventArgs e)
        {
            if (created) return;
            created = true;

            // Detaching stops the handler from running on later idle ticks; the stored reference
            // is then released.
            application.Idling -= application_Idling;
            application = null;

            (sender as UIApplication).Idling -= application_Idling;

            InternalIntegration.UpdateStaticItems();

            // "Structural Analysis" is the panel name used in StaticStructuralRibbon; with only
            // the StructuralAnalysis flag set, that panel is shown only when the structural
            // analysis discipline is enabled.
            StructuralRibbonIntegrator.SetItemVisibility("Structural Analysis", RevitVisibilityOptions.StructuralAnalysis);

            StructuralRibbonIntegrator.Create(sender as UIApplication);

            visiblityManager = new VisibilityManager(sender as UIApplication);
        }
    }

    /// <summary>
    /// Keeps ribbon visibility in step with the enabled disciplines. It applies visibility once on
    /// construction, and each time the Options dialog is about to be displayed it raises an
    /// external event whose Execute reapplies it.
    /// </summary>
    class VisibilityManager : IExternalEventHandler
    {
        ExternalEvent externalEvent;

        public VisibilityManager(UIApplication application)
        {
            StructuralRibbonIntegrator.SetVisibility(application.Application);

            application.DisplayingOptionsDialog += application_DisplayingOptionsDialog;

            // The object is created during the Idling callback, where Revit API calls are allowed.
            externalEvent = ExternalEvent.Create(this);
        }

        /// <summary>
        /// Visibility is not changed directly here; raising the event makes Revit call Execute
        /// later from its own context.
        /// </summary>
        void application_DisplayingOptionsDialog(object sender, Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs e)
        {
            externalEvent.Raise();
        }

        void SetVisibility(Autodesk.Revit.ApplicationServices.Application application)
        {
            StructuralRibbonIntegrator.SetVisibility(application);
        }

        /// <summary>
        /// Revit calls this when it processes the raised event; the current discipline flags are
        /// read from the application at that moment.
        /// </summary>
        public void Execute(UIApplication application)
        {
            SetVisibility(application.Application);
        }

        /// <summary>
        /// This is the name Revit reports for this external event handler.
        /// </summary>
        public string GetName()
        {
            return "Dialog option event handler for Structural Ribbon";
        }
    }

    /// <summary>
    /// Optional loader. After Initialize, any request for the assembly named
    /// structuralRibbonFileName is served from the Structural Toolkit bundle under the common
    /// application data folder, and that assembly's Startup is run with the stored application.
    /// </summary>
    static class StructuralRibbonResolver
    {
        static string structuralRibbonFileName = @"Autodesk.StructuralRibbon.Application.dll";
        static UIControlledApplication application;

        public static void Initialize(UIControlledApplication application)
        {
            StructuralRibbonResolver.application = application;
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        static string GetFileNameFromAssemblyName(string fullName)
        {
            string name = fullName;
            if (name.IndexOf(",") > -1)
                return (name.Substring(0, name.IndexOf(",")) + ".dll");

            return name + ".dll";
        }

        /// <summary>
        /// Returns null for every other assembly so that other resolvers can handle it; the file
        /// name comparison ignores case.
        /// </summary>
        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (String.Compare(GetFileNameFromAssemblyName(args.Name), structuralRibbonFileName, true) != 0)
                return null;

            // The bundle folder is tied to this assembly's major version. For example, major 3
            // searches "Autodesk/ApplicationPlugins/Structural Toolkit for Revit 3.bundle" under
            // common application data, including all subfolders.
            var dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk", "ApplicationPlugins", "Structural Toolkit for Revit " + Assembly.GetExecutingAssembly().GetName().Version.Major + ".bundle");
            var result = System.IO.Directory.GetFiles(dir, structuralRibbonFileName, System.IO.SearchOption.AllDirectories);

            if (result.Length > 0)
            {
                if (System.IO.File.Exists(result[0]))
                {
                    // The first match is used. Its StructuralRibbonIntegrator.Startup is invoked
                    // before the assembly is returned, so the loaded copy registers with the same
                    // UIControlledApplication.
                    var assembly = Assembly.LoadFrom(result[0]);
                    var type = assembly.GetType(typeof(StructuralRibbonIntegrator).FullName);
                    var method = type.GetMethod(nameof(Startup), BindingFlags.Static | BindingFlags.Public);
                    method.Invoke(null, new object[] { application });
                    return assembly;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Supplies the fixed ribbon content and the help settings that Initialize and the Idling
    /// handler apply.
    /// </summary>
    class InternalIntegration
    {
        /// <summary>
        /// Sets URL help on the two known items if they were defined; an item that is missing is
        /// skipped.
        /// </summary>
        internal static void UpdateStaticItems()
        {
            var tabs = StructuralRibbonIntegrator.GetTabs();

            if (tabs == null) return;

            var item = tabs.FindItem("AnalysisAndCodeCheck");

            if (item != null)
            {
                item.HelpType = ContextualHelpType.Url;
                item.HelpPath = "ROBOT_STRUCTURAL_ANALYSIS";
            }

            item = tabs.FindItem("DReinfDesign");

            if (item != null)
            {
                item.HelpType = ContextualHelpType.Url;
                item.HelpPath = "DReinfDesign";
            }
        }
        /// <summary>
        /// Defines the Robot link only when the REX environment reports a module path for
        /// DRevit2Robot; an empty result adds nothing. The panel is created first, then the
        /// pulldown inside it, then the button inside the pulldown, because each add method returns
        /// null when its parent is absent.
        /// </summary>
        internal static void StaticStructuralRibbon()
        {
            var moduleLocation = new Autodesk.REX.Framework.REXEnvironment().GetModulePath(Autodesk.REX.Framework.REXEnvironment.PathType.Acad, "DRevit2Robot");

            if(!string.IsNullOrEmpty(moduleLocation))
            {
                var helpPath = "DRevit2Robot";

                StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", Properties.Resources.PanelTitleStructuralAnalysis, 100);
                // The resource text may hold a literal backslash-n, which is replaced here by a
                // real line break to give a two-line label.
                StructuralRibbonIntegrator.PulldownButton(Tab.Analyze.ToString(), "Structural Analysis", "AnalysisAndCodeCheck", Properties.Resources.PulldownButtonStructuralAnalysisCodeCheckText.Replace("\\n", "\n"), 100,
                    System.IO.Path.Combine(moduleLocation, @"Configuration", @"REX_CAT_small.png"), System.IO.Path.Combine(moduleLocation, @"Configuration", @"REX_CAT.png"));
                // Adds an order-102 button inside the "AnalysisAndCodeCheck" pulldown. It points
                // at the REX.DRevit2Robot.DirectRevitAccess class in DRevit2Robot.dll from the
                // module folder, with URL help keyed by helpPath.
                StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), "Structural Analysis", "AnalysisAndCodeCheck", "RobotStructuralAnalysisLink", Properties.Resources.PushButtonStructuralAnalysisRSALink, 102,
                        System.IO.Path.Combine(moduleLocation, @"DRevit2Robot.dll"), "REX.DRevit2Robot.DirectRevitAccess",
                        System.IO.Path.Combine(moduleLocation, @"Configuration", @"REX_small.png"), System.IO.Path.Combine(moduleLocation, @"Configuration", @"REX.png"),
                        Properties.Resources.PushButtonToolTipStructuralAnalysisRSALink, helpPath: helpPath, helpType: ContextualHelpType.Url);
            }
        }

        void Test()
        {
            StructuralRibbonPanel analysisPanel = StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", "Structural Analysis", 100);

            StructuralRibbonIntegrator.PulldownButton(Tab.Analyze.ToString(), analysisPanel.Name, "AnalysisAndCodeCheck", "Analysis & Code Check", 100, imagePath: null, largeImagePath: null);
            StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), analysisPanel.Name, "AnalysisAndCodeCheck", "ReinforcementCodeCheck", "Reinforcement Code Check", 101,
                    System.Reflection.Assembly.GetExecutingAssembly().Location, "Namespace.Command",
                    (string)null, null, "ToolTip", "ToolTipDescription", null, "HelpPath");

            StructuralRibbonPanel analyzeResultsPanel = StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", "Structural Analysis", 100);
            StructuralRibbonIntegrator.PulldownButton(Tab.Analyze.ToString(), analyzeResultsPanel.Name, "AnalysisAndCodeCheck", "Analysis & Code Check", 100, imagePath: null, largeImagePath: null);
            StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), analyzeResultsPanel.Name, "AnalysisAndCodeCheck", "RobotStructuralAnalysisLink", "Robot Structural Analysis Link", 102,
                    System.Reflection.Assembly.GetExecutingAssembly().Location, "Namespace.Command", imagePath: null, largeImagePath: null);

            StructuralRibbonPanel analyzeCloudResultsPanel = StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", "Structural Analysis", 100);
            StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), analyzeCloudResultsPanel.Name, "AnalyzeInCloud", "Analyze in Cloud", 200,
                   System.Reflection.Assembly.GetExecutingAssembly().Location, "Namespace.Command", imagePath: null, largeImagePath: null);
            StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), analyzeCloudResultsPanel.Name, "Results", "Results", 300,
                   System.Reflection.Assembly.GetExecutingAssembly().Location, "Namespace.Command", imagePath: null, largeImagePath: null);
            StructuralRibbonPanel analyzeResultsManagerPanel = StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", "Structural Analysis", 100);
            StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), analyzeResultsManagerPanel.Name, "ResultsManager", "Results Manager", 400,
                   System.Reflection.Assembly.GetExecutingAssembly().Location, "Namespace.Command", imagePath: null, largeImagePath: null);
            StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), analyzeResultsManagerPanel.Name, "ResultsExplorer", "Results Explorer", 500,
                   System.Reflection.Assembly.GetExecutingAssembly().Location, "Namespace.Command", imagePath: null, largeImagePath: null);
        }
        #region Not in use
        public static string TryFindREXModuleLocation(string directoryPattern)
        {
            var moduleLocation = System.IO.Directory.GetDirectories(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location))), directoryPattern, System.IO.SearchOption.AllDirectories);

            if (moduleLocation.Length > 0)
            {
                return moduleLocation[0];
            }

            return null;
        }

        public static StructuralRibbonItem TryLoadREXModule(string directoryPattern, string tabName, string panelName, string xmlFileName)
        {
            var moduleLocation = System.IO.Directory.GetDirectories(FullPath(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), @"..\..\"), directoryPattern);

            if (moduleLocation.Length > 0)
            {
                var contentPath = System.IO.Path.Combine(moduleLocation[0], System.Globalization.CultureInfo.CurrentUICulture.Name, xmlFileName);

                if (!System.IO.File.Exists(contentPath))
                    contentPath = System.IO.Path.Combine(moduleLocation[0], "en-US", xmlFileName);

                if (System.IO.File.Exists(contentPath))
                {
                    StructuralRibbonItem item = new StructuralRibbonItem();

                    var options = System.Xml.Linq.XDocument.Load(contentPath).Element("options");

                    if (options != null)
                    {
                        var interfaceL1 = options.Element("option");

                        if (interfaceL1 != null)
                        {
                            var interfaceL2 = interfaceL1.Element("option");

                            if (interfaceL2 != null)
                            {
                                var data = interfaceL2.Element("data");
                                if (data != null)
                                {
                                    var commandExecutable = data.Element("data.run");
                                    if (commandExecutable != null)
                                    {
                                        var panel = StructuralRibbonIntegrator.TabPanel(tabName, panelName, interfaceL1.Attribute("description").Value.ToString(), 100);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }
        #endregion
        /// <summary>
        /// Resolves relativePath against absolutePath only when relativePath is relative and
        /// absolutePath is rooted. For example, (@"C:\A\B\C", @"..\..\") gives "C:\A\". In every
        /// other case absolutePath is returned unchanged and relativePath is ignored.
        /// </summary>
        public static String FullPath(String absolutePath, String relativePath)
        {
            if (!System.IO.Path.IsPathRooted(relativePath) && System.IO.Path.IsPathRooted(absolutePath))
            {
                // The Uri round trip followed by GetFullPath collapses the ".." segments into a
                // normalized local path.
                var uri = new Uri(System.IO.Path.Combine(absolutePath, relativePath));
                return System.IO.Path.GetFullPath(uri.LocalPath);
            }

            return absolutePath;
        }
    }
}
