using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI.StructuralRibbon
{
	/// <summary>
	/// Object that represents a ribbon tab
	/// </summary>
	public class StructuralRibbonTab : List<StructuralRibbonPanel>
	{
		/// <summary>
		/// Get or set the tab name
		/// </summary>
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the tab title
		/// </summary>
		public string Title
		{
			get;
			set;
		}

		/// <summary>
		/// Create the Revit Tab from this structural tab
		/// </summary>
		/// <param name="application">The Revit application</param>
		internal void Create(UIApplication application)
		{
			// Sort as required
			Sort((p1, p2) => OrderFlagsTools.Compare(p1.Order, p2.Order));

			// Add panels
			foreach (var panel in this)
			{
				// If we use an existing tab, just add the panel
				if (Name.ToLower() == "addins")
				{
					// Create the ribbon panel if needed
					panel.RevitPanel = application.GetRibbonPanels(Autodesk.Revit.UI.Tab.AddIns).Where(p => p.Name == panel.Name).FirstOrDefault();
					if (panel.RevitPanel == null)
					{
						panel.RevitPanel = application.CreateRibbonPanel(Autodesk.Revit.UI.Tab.AddIns, panel.Name);
						panel.RevitPanel.Title = panel.Title;
					}
				}
				else if (Name.ToLower() == "analyze")
				{
					// Create the ribbon panel if needed
					panel.RevitPanel = application.GetRibbonPanels(Autodesk.Revit.UI.Tab.Analyze).Where(p => p.Name == panel.Name).FirstOrDefault();
					if (panel.RevitPanel == null)
					{
						panel.RevitPanel = application.CreateRibbonPanel(Autodesk.Revit.UI.Tab.Analyze, panel.Name);
						panel.RevitPanel.Title = panel.Title;
					}
				}
				else
				{
					// Create the tab if required
					try
					{
						// Creating an existing tab throws; the throw is ignored so the tab is
						// reused.
						application.CreateRibbonTab(Name);
					}
					catch
					{
					}

					// Create the ribbon panel if needed
					panel.RevitPanel = application.GetRibbonPanels(Name).Where(p => p.Name == panel.Name).FirstOrDefault();
					if (panel.RevitPanel == null)
					{
						panel.RevitPanel = application.CreateRibbonPanel(Name, panel.Name);
						panel.RevitPanel.Title = panel.Title;
					}
				}

				// Create the ribbon
				panel.Create(application);
			}
		}
	}
}
