/*
 * Holds an in-memory model of ribbon tabs, panels, pulldowns and buttons in one static
 * StructuralRibbonTabs collection, with find-or-create methods that callers use before the Revit
 * ribbon exists. A panel must be created through TabPanel, AnalyzePanel or AddInsPanel before
 * buttons can be added to it, and a pulldown must exist before items go inside it; otherwise the
 * add methods return null. Create later builds the Revit ribbon from this model. SetItemVisibility
 * records per-name discipline rules, and SetVisibility applies them to the created Revit items or
 * panels.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace Autodesk.Revit.UI.StructuralRibbon
{
    public static class StructuralRibbonIntegrator
    {
        /// <summary>
        /// Values combine as bit flags; SetVisibility shows an entry when the discipline of any set
        /// flag is enabled.
        /// </summary>
        [Flags]
        internal enum RevitVisibilityOptions
        {
            None = 0x0,
            Architecture = 0x1,
            Structure = 0x2,
            Piping = 0x4,
            StructuralAnalysis = 0x8
        }

        /// <summary>
        /// Single shared model for the session; every method here reads from it or adds to it.
        /// </summary>
        static StructuralRibbonTabs tabs = new StructuralRibbonTabs();
        internal static StructuralRibbonTabs GetTabs()
        {
            return tabs;
        }

        /// <summary>
        /// Public entry point that StructuralRibbonResolver finds by reflection through
        /// nameof(Startup); it leads into the same guarded Initialize.
        /// </summary>
        public static Result Startup(UIControlledApplication application)
        {
            return StructuralRibbonControl.Initialize(application);
        }

        /// <summary>
        /// Called from the first Idling callback, after all definitions have been added.
        /// </summary>
        internal static void Create(UIApplication application)
        {
            tabs.Create(application);
        }
        public static void EnableItem(string name, bool enable)
        {
            tabs.EnableButton(name, enable);
        }
        public static StructuralRibbonPanel AnalyzePanel(string panelName, string panelTitle, long panelOrder)
        {
            return TabPanel(Tab.Analyze.ToString(), panelName, panelTitle, panelOrder);
        }
        public static StructuralRibbonPanel AddInsPanel(string panelName, string panelTitle, long panelOrder)
        {
            return TabPanel(Tab.AddIns.ToString(), panelName, panelTitle, panelOrder);
        }
        /// <summary>
        /// Find-or-create. The tab match ignores case, but the panel name must match exactly. An
        /// existing panel is returned as is, so a different title or order passed later is ignored.
        /// The panel named "Structural Analysis" always takes its title from resources, overriding
        /// panelTitle.
        /// </summary>
        public static StructuralRibbonPanel TabPanel(string tabName, string panelName, string panelTitle, long panelOrder)
        {
            if (panelName == "Structural Analysis")
            {
                panelTitle = Properties.Resources.PanelTitleStructuralAnalysis;
            }

            StructuralRibbonTab tab = tabs.Find(t => t.Name.ToLower() == tabName.ToLower());

            if (tab == null)
            {
                tab = new StructuralRibbonTab() { Name = tabName };
                tabs.Add(tab);
            }

            StructuralRibbonPanel panel = tab.Find(p => p.Name == panelName);
            if (panel == null)
            {
                panel = new StructuralRibbonPanel() { Name = panelName, Title = panelTitle, Order = panelOrder };
                tab.Add(panel);
            }

            return panel;
        }

        /// <summary>
        /// Resolves to the panel-level string overload of PushButton, where a null buttonName adds
        /// a separator carrying this order.
        /// </summary>
        public static void AddSeparator(string tabName, string panelName, long order)
        {
            PushButton(tabName, panelName, null, null, order, null, null, imagePath: null, largeImagePath: null);
        }

        /// <summary>
        /// Each path is turned into a BitmapImage through new Uri(path), which requires an absolute
        /// path; a null path stays null.
        /// </summary>
        public static StructuralRibbonItem PushButton(string tabName, string panelName, string buttonName, string buttonText, long buttonOrder, string assemblyName, string className, string imagePath, string largeImagePath,
            string toolTip = null, string toolTipDescription = null, string tooltipImagePath = null, string helpPath = null, ContextualHelpType helpType = ContextualHelpType.None)
        {
            return PushButton(tabName, panelName, buttonName, buttonText, buttonOrder, assemblyName, className,
                imagePath == null ? null : new BitmapImage(new Uri(imagePath)), largeImagePath == null ? null : new BitmapImage(new Uri(largeImagePath)),
                toolTip, toolTipDescription, tooltipImagePath == null ? null : new BitmapImage(new Uri(tooltipImagePath)), helpPath, helpType);
        }

        /// <summary>
        /// Adds to the panel itself. An empty or null buttonName adds a separator and returns null.
        /// If a button with that name already exists, it is returned untouched and the other
        /// arguments are ignored. Null is also returned when the panel does not exist.
        /// </summary>
        public static StructuralRibbonItem PushButton(string tabName, string panelName, string buttonName, string buttonText, long buttonOrder, string assemblyName, string className, ImageSource image, ImageSource largeImage,
            string toolTip = null, string toolTipDescription = null, ImageSource tooltipImage = null, string helpPath = null, ContextualHelpType helpType = ContextualHelpType.None)
        {
            StructuralRibbonPanel panel = tabs.FindPanel(tabName, panelName);

            if (panel != null)
            {
                if (String.IsNullOrEmpty(buttonName))
                {
                    panel.Add(new StructuralRibbonItem() { IsSeparator = true, Order = buttonOrder });
                }
                else
                {
                    StructuralRibbonItem button = panel.Find(i => i.Name == buttonName);

                    if (button == null)
                    {
                        button = new StructuralRibbonItem() { Name = buttonName, Text = buttonText, Order = buttonOrder };

                        button.AssemblyName = assemblyName;
                        button.ClassName = className;
                        button.Image = image;
                        button.LargeImage = largeImage;
                        button.ToolTip = toolTip;
                        button.ToolTipDescription = toolTipDescription;
                        button.ToolTipImage = tooltipImage;
                        button.HelpPath = helpPath;
                        button.HelpType = helpType;

                        panel.Add(button);

                        return button;
                    }
                    else
                        return button;
                }
            }

            return null;
        }

        public static StructuralRibbonItem PushButton(string tabName, string panelName, string pulldownButtonName, string buttonName, string buttonText, long buttonOrder, string assemblyName, string className, string imagePath, string largeImagePath,
            string toolTip = null, string toolTipDescription = null, string tooltipImagePath = null, string helpPath = null, ContextualHelpType helpType = ContextualHelpType.None)
        {
            return PushButton(tabName, panelName, pulldownButtonName, buttonName, buttonText, buttonOrder, assemblyName, className,
                imagePath == null ? null : new BitmapImage(new Uri(imagePath)), largeImagePath == null ? null : new BitmapImage(new Uri(largeImagePath)),
                toolTip, toolTipDescription, tooltipImagePath == null ? null : new BitmapImage(new Uri(tooltipImagePath)), helpPath, helpType);
        }

        /// <summary>
        /// Adds inside the named pulldown, which is looked up among the panel's items, so
        /// PulldownButton must run first. Separators added here get no Order, unlike the ones added
        /// at panel level.
        /// </summary>
        public static StructuralRibbonItem PushButton(string tabName, string panelName, string pulldownButtonName, string buttonName, string buttonText, long buttonOrder, string assemblyName, string className, ImageSource image, ImageSource largeImage,
            string toolTip = null, string toolTipDescription = null, ImageSource tooltipImage = null, string helpPath = null, ContextualHelpType helpType = ContextualHelpType.None)
        {
            StructuralRibbonPanel panel = tabs.FindPanel(tabName, panelName);

            if (panel != null)
            {
                StructuralRibbonItem pulldownButton = panel.Find(i => i.Name == pulldownButtonName);

                if (pulldownButton != null)
                {
                    if (String.IsNullOrEmpty(buttonName))
                    {
                        pulldownButton.Add(new StructuralRibbonItem() { IsSeparator = true });
                    }
                    else
                    {
                        StructuralRibbonItem button = pulldownButton.Find(i => i.Name == buttonName);

                        if (button == null)
                        {
                            button = new StructuralRibbonItem() { Name = buttonName, Text = buttonText, Order = buttonOrder };

                            button.AssemblyName = assemblyName;
                            button.ClassName = className;
                            button.Image = image;
                            button.LargeImage = largeImage;
                            button.ToolTip = toolTip;
                            button.ToolTipDescription = toolTipDescription;
                            button.ToolTipImage = tooltipImage;
                            button.HelpPath = helpPath;
                            button.HelpType = helpType;

                            pulldownButton.Add(button);

                            return button;
                        }
                        else
                            return button;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same path-to-image conversion as the string overloads of PushButton.
        /// </summary>
        public static StructuralRibbonItem PulldownButton(string tabName, string panelName, string buttonName, string buttonText, long buttonOrder,
            string imagePath, string largeImagePath, string toolTip = null, string toolTipDescription = null, string tooltipImagePath = null, string helpPath = null, ContextualHelpType helpType = ContextualHelpType.None)
        {
            return PulldownButton(tabName, panelName, buttonName, buttonText, buttonOrder, imagePath == null ? null : new BitmapImage(new Uri(imagePath)),
                largeImagePath == null ? null : new BitmapImage(new Uri(largeImagePath)), toolTip, toolTipDescription, tooltipImagePath == null ? null : new BitmapImage(new Uri(tooltipImagePath)), helpPath, helpType);
        }

        /// <summary>
        /// Creates a pulldown item without AssemblyName or ClassName; the buttons added inside it
        /// carry the commands. An empty name adds a separator with no order. Unlike PushButton, an
        /// existing item with the same name is not returned; the call reaches the final return
        /// null.
        /// </summary>
        public static StructuralRibbonItem PulldownButton(string tabName, string panelName, string buttonName, string buttonText, long buttonOrder,
            ImageSource image, ImageSource largeImage, string toolTip = null, string toolTipDescription = null, ImageSource tooltipImage = null, string helpPath = null, ContextualHelpType helpType = ContextualHelpType.None)
        {
            StructuralRibbonPanel panel = tabs.FindPanel(tabName, panelName);

            if (panel != null)
            {
                if (String.IsNullOrEmpty(buttonName))
                {
                    panel.Add(new StructuralRibbonItem() { IsSeparator = true });
                }
                else
                {
                    StructuralRibbonItem button = panel.Find(i => i.Name == buttonName);

                    if (button == null)
                    {
                        button = new StructuralRibbonItem() { Name = buttonName, Text = buttonText, Order = buttonOrder };

                        button.Image = image;
                        button.LargeImage = largeImage;
                        button.ToolTip = toolTip;
                        button.ToolTipDescription = toolTipDescription;
                        button.ToolTipImage = tooltipImage;
                        button.HelpPath = helpPath;
                        button.HelpType = helpType;

                        panel.Add(button);

                        return button;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// For each registered name, visible is true when at least one enabled discipline matches a
        /// set flag. For example, a rule of StructuralAnalysis alone, with
        /// IsStructuralAnalysisEnabled false, hides the entry even when Structure is enabled. The
        /// name is tried as an item first and then as a panel.
        /// </summary>
        internal static void SetVisibility(Autodesk.Revit.ApplicationServices.Application app)
        {
            foreach (string itemName in itemsVisibility.Keys)
            {
                var options = itemsVisibility[itemName];

                bool visible = (app.IsArchitectureEnabled && options.HasFlag(RevitVisibilityOptions.Architecture)) ||
                               (app.IsPipingEnabled && options.HasFlag(RevitVisibilityOptions.Piping)) ||
                               (app.IsStructureEnabled && options.HasFlag(RevitVisibilityOptions.Structure)) ||
                               (app.IsStructuralAnalysisEnabled && options.HasFlag(RevitVisibilityOptions.StructuralAnalysis));

                var item = tabs.FindItem(itemName);

                if (item != null && item.RevitItem != null)
                {
                    item.RevitItem.Visible = visible;
                }
                else
                {
                    var panel = tabs.FindPanel(itemName);

                    if (panel != null && panel.RevitPanel != null)
                    {
                        panel.RevitPanel.Visible = visible;
                    }
                }
            }
        }
        /// <summary>
        /// Keyed by item or panel name; SetVisibility matches these keys against the model.
        /// </summary>
        static Dictionary<string, RevitVisibilityOptions> itemsVisibility = new Dictionary<string, RevitVisibilityOptions>();

        /// <summary>
        /// Adds a rule or overwrites the existing one for that name, so the last call wins.
        /// </summary>
        internal static void SetItemVisibility(string itemName, RevitVisibilityOptions options)
        {
            if (!itemsVisibility.ContainsKey(itemName))
                itemsVisibility.Add(itemName, options);
            else
                itemsVisibility[itemName] = options;
        }
    }
}
