using System.Collections.Generic;

namespace Autodesk.Revit.UI.StructuralRibbon
{
	/// <summary>
	/// Object that represents all ribbon tabs
	/// </summary>
	public class StructuralRibbonTabs : List<StructuralRibbonTab>
	{
		/// <summary>
		/// Create the Revit tabs from these structural tabs
		/// </summary>
		/// <param name="application">The Revit application</param>
		internal void Create(UIApplication application)
		{
			// Tabs are built in list order; unlike panels and items, they are not sorted.
			foreach (var tab in this)
			{
				tab.Create(application);
			}
		}

		/// <summary>
		/// Enable or disable the button with the indicated name
		/// </summary>
		/// <param name="name">The button name</param>
		/// <param name="enable">Whether to enable</param>
		public void EnableButton(string name, bool enable)
		{
			// Only the first match in tab, panel and item order is changed when several items
			// share a name.
			var item = FindItem(name);
			if (item != null)
			{
				item.IsEnabled = enable;
				// Before the ribbon is built only the stored flag changes; it is applied when the
				// control is created.
				if (item.RevitItem != null)
				{
					item.RevitItem.Enabled = enable;
				}
			}
		}

		/// <summary>
		/// Find a button with the indicated name
		/// </summary>
		/// <param name="name">The button name</param>
		/// <returns>The item, or null if not found</returns>
		public StructuralRibbonItem FindItem(string name)
		{
			foreach (var strTab in this)
			{
				foreach (var strPanel in strTab)
				{
					foreach (var strItem in strPanel)
					{
						// Search is depth first, so a parent is returned before any child with the
						// same name.
						var item = FindItem(name, strItem);
						if (item != null)
						{
							return item;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Find a button with the indicated name in the child items of the given item
		/// </summary>
		/// <param name="name">THe name to find</param>
		/// <param name="root">The root of the structural ribbon items tree</param>
		/// <returns>The item, or null if not found</returns>
		public StructuralRibbonItem FindItem(string name, StructuralRibbonItem root)
		{
			if (root == null)
			{
				return null;
			}
			if (root.Name == name)
			{
				return root;
			}
			StructuralRibbonItem item = null;
			foreach (var child in root)
			{
				item = FindItem(name, child);
				if (item != null)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Find a panel with the indicated name
		/// </summary>
		/// <param name="name">The panel name</param>
		/// <returns>The panel, or null if not found</returns>
		public StructuralRibbonPanel FindPanel(string name)
		{
			foreach (var strTab in this)
			{
				foreach (var strPanel in strTab)
				{
					// Panel names are compared across all tabs; the first tab holding the name
					// wins.
					if (strPanel.Name == name)
					{
						return strPanel;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Find a panel with the indicated name in a tab with name.
		/// </summary>
		/// <param name="tabName">The tab name</param>
		/// <param name="panelName">The panel name</param>
		/// <returns>The panel, or null if not found</returns>
		public StructuralRibbonPanel FindPanel(string tabName, string panelName)
		{
			foreach (var strTab in this)
			{
				// Tab and panel names must match exactly, including letter case.
				if (strTab.Name == tabName)
				{
					foreach (var strPanel in strTab)
					{
						if (strPanel.Name == panelName)
						{
							return strPanel;
						}
					}
				}
			}
			return null;
		}
	}
}
