using System.Collections.Generic;

namespace Autodesk.Revit.UI.StructuralRibbon
{
	/// <summary>
	/// Object that represents a structural ribbon panel
	/// </summary>
	public class StructuralRibbonPanel : List<StructuralRibbonItem>
	{
		private RibbonPanel panel;

		/// <summary>
		/// Get or set the sort order for the items
		/// </summary>
		public long Order
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the panel name
		/// </summary>
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the panel title
		/// </summary>
		public string Title
		{
			get;
			set;
		}

		/// <summary>
		/// Create the Revit Panel from this structural panel
		/// </summary>
		/// <param name="application">The Revit application</param>
		internal void Create(UIApplication application)
		{
			// The panel must have been attached by the tab first; without it the items are left
			// unbuilt.
			if (panel == null)
			{
				return;
			}

			// Sort as required
			Sort((i1, i2) => OrderFlagsTools.Compare(i1.Order, i2.Order));

			// Add items
			foreach (var item in this)
			{
				item.Create(panel, this);
			}
		}

		/// <summary>
		/// Get or set the matching Revit ribbon panel
		/// </summary>
		public RibbonPanel RevitPanel
		{
			get
			{
				return panel;
			}
			internal set
			{
				panel = value;
			}
		}
	}
}
