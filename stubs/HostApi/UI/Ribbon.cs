// Stand-in for the host API: the ribbon (tabs, panels, push and pulldown buttons, stacked items, separators,
// contextual help) and the ribbon control behind a button. Add-ins build it through the UI application; the host
// program lists it (`buttons`) and presses its push buttons (`run`). Images are kept as plain objects, so that a
// ribbon that sets no image needs no WPF (Mono has none).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    /// <summary>The host's own tabs that add-ins may put panels on.</summary>
    public enum Tab { AddIns, Analyze }

    public partial class UIApplication
    {
        private readonly Dictionary<string, List<RibbonPanel>> ribbon = Enum.GetNames(typeof(Tab)).ToDictionary(t => t, t => new List<RibbonPanel>());

        /// <summary>The names of the ribbon's tabs, the host's own first (read by the host program).</summary>
        public IEnumerable<string> RibbonTabs => ribbon.Keys;

        /// <summary>Adds a tab of an add-in; a tab of that name already there is refused.</summary>
        public void CreateRibbonTab(string tabName)
        {
            if (ribbon.ContainsKey(tabName)) throw new ArgumentException("The tab " + tabName + " already exists.");
            ribbon.Add(tabName, new List<RibbonPanel>());
        }

        public RibbonPanel CreateRibbonPanel(Tab tab, string panelName) { return CreateRibbonPanel(tab.ToString(), panelName); }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            var panel = new RibbonPanel(panelName);
            Panels(tabName).Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels(Tab tab) { return GetRibbonPanels(tab.ToString()); }

        public List<RibbonPanel> GetRibbonPanels(string tabName) { return Panels(tabName).ToList(); }

        private List<RibbonPanel> Panels(string tabName)
        {
            if (!ribbon.TryGetValue(tabName, out var panels)) throw new ArgumentException("There is no tab " + tabName + ".");
            return panels;
        }
    }

    public class RibbonPanel
    {
        /// <summary>The panel's items in their order; null stands for a separator.</summary>
        private readonly List<RibbonItem> layout = new List<RibbonItem>();

        internal RibbonPanel(string name) { Name = name; Title = name; }

        public string Name { get; }

        public string Title { get; set; }

        public bool Visible { get; set; } = true;

        /// <summary>The items and separators (null) in their order (read by the host program).</summary>
        public IEnumerable<RibbonItem> Layout => layout;

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            var item = itemData.CreateItem();
            layout.Add(item);
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2) { return Stack(item1, item2); }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) { return Stack(item1, item2, item3); }

        private IList<RibbonItem> Stack(params RibbonItemData[] data)
        {
            var items = data.Select(d => d.CreateItem()).ToList();
            foreach (var item in items) item.Stacked = true;
            layout.AddRange(items);
            return items;
        }

        public void AddSeparator() { layout.Add(null); }

        public IList<RibbonItem> GetItems() { return layout.Where(i => i != null).ToList(); }
    }

    public abstract class RibbonItemData
    {
        private object toolTipImage;

        protected RibbonItemData(string name, string text) { Name = name; Text = text; }

        public string Name { get; }

        public string Text { get; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        public ImageSource ToolTipImage { get { return (ImageSource)toolTipImage; } set { toolTipImage = value; } }

        internal abstract RibbonItem CreateItem();
    }

    public abstract class ButtonData : RibbonItemData
    {
        internal object image, largeImage;

        protected ButtonData(string name, string text) : base(name, text) { }

        public ImageSource Image { get { return (ImageSource)image; } set { image = value; } }

        public ImageSource LargeImage { get { return (ImageSource)largeImage; } set { largeImage = value; } }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; }

        public string ClassName { get; }

        internal override RibbonItem CreateItem() { return new PushButton(this); }
    }

    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text) : base(name, text) { }

        internal override RibbonItem CreateItem() { return new PulldownButton(this); }
    }

    public abstract class RibbonItem
    {
        private readonly Autodesk.Windows.RibbonButton control;

        internal RibbonItem(ButtonData data)
        {
            Name = data.Name;
            ItemText = data.Text;
            control = new Autodesk.Windows.RibbonButton { image = data.image, largeImage = data.largeImage };
        }

        public string Name { get; }

        public string ItemText { get; }

        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;

        /// <summary>Whether the item stands in a stack of two or three (read by the host program).</summary>
        public bool Stacked { get; internal set; }

        /// <summary>Whether the item shows its text (read by the host program).</summary>
        public bool ShowsText => control.ShowText;

        public ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp) { ContextualHelp = contextualHelp; }

        /// <summary>The ribbon control that shows this item; not part of the public API.</summary>
        internal Autodesk.Windows.RibbonButton getRibbonButton() { return control; }
    }

    public class PushButton : RibbonItem
    {
        internal PushButton(PushButtonData data) : base(data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        /// <summary>The path of the assembly that holds the command class.</summary>
        public string AssemblyName { get; }

        /// <summary>The full name of the external command class that pressing the button runs.</summary>
        public string ClassName { get; }
    }

    public class PulldownButton : RibbonItem
    {
        /// <summary>The push buttons and separators (null) in their order.</summary>
        private readonly List<PushButton> layout = new List<PushButton>();

        internal PulldownButton(PulldownButtonData data) : base(data) { }

        /// <summary>The push buttons and separators (null) in their order (read by the host program).</summary>
        public IEnumerable<PushButton> Layout => layout;

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var button = new PushButton(buttonData);
            layout.Add(button);
            return button;
        }

        public void AddSeparator() { layout.Add(null); }

        public IList<PushButton> GetItems() { return layout.Where(i => i != null).ToList(); }
    }
}

namespace Autodesk.Windows
{
    /// <summary>The ribbon control behind an item: how it shows its text, tooltip and images.</summary>
    public class RibbonButton
    {
        internal object image, largeImage;

        public bool ShowText { get; set; } = true;

        public bool ShowToolTipOnDisabled { get; set; } = true;

        public ImageSource Image { get { return (ImageSource)image; } set { image = value; } }

        public ImageSource LargeImage { get { return (ImageSource)largeImage; } set { largeImage = value; } }
    }
}
