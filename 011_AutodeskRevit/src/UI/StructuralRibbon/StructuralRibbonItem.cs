using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Media;

namespace Autodesk.Revit.UI.StructuralRibbon
{
	/// <summary>
	/// Object that represents a single structural ribbon item
	/// </summary>
	public class StructuralRibbonItem : List<StructuralRibbonItem>
	{
		/// <summary>
		/// Shared by every item in the process; records each group name met while building.
		/// </summary>
		private static List<string> groups = new List<string>();
		private RibbonItem item;
		private ImageSource image;
		private ImageSource largeImage;

		/// <summary>
		/// Constructor
		/// </summary>
		public StructuralRibbonItem()
		{
			IsEnabled = true;
		}

		/// <summary>
		/// Get the group (if any) based on the item name
		/// </summary>
		/// <param name="item">The item</param>
		/// <returns>The group name as a string, or null if the item should not be grouped</returns>
		private string GetGroup(StructuralRibbonItem item)
		{
			// Grouping is decided by this item's own Order flags, but applied to the name of the
			// item passed in.
			OrderFlags f = OrderFlagsTools.GetFlags(Order);
			if (f.HasFlag(OrderFlags.Group) && !string.IsNullOrEmpty(item.Name))
			{
				// "RSAModal.Analyze" yields group "RSAModal"; a name without a dot is never
				// grouped.
				string[] parts = item.Name.Split(new char[] { '.' });
				if (parts.Length > 1)
				{
					string group = parts[0];
					return group;
				}
			}
			return null;
		}

		/// <summary>
		/// Create a Revit ribbon item from this structural ribbon item
		/// </summary>
		/// <param name="panel">The Revit panel into which to add the item</param>
		/// <param name="strPanel">The panel containing this item</param>
		internal void Create(RibbonPanel panel, StructuralRibbonPanel strPanel)
		{
			try
			{
				// Check whether we need to group (stack) items based on name (for example "RSAModal.Analyze" and "RSAModal.Settings")
				string group = GetGroup(this);
				if (group != null)
				{
					// Record the group name the first time it is met
					if (!groups.Contains(group))
					{
						groups.Add(group);
					}

					// Find the matching item(s)
					// Members are collected from the whole panel, in the panel's current order,
					// and each is tested against that member's own flags.
					List<StructuralRibbonItem> list = new List<StructuralRibbonItem>(strPanel.Where(ri => GetGroup(ri) == group));

					// Create a stacked button group; only the first member stacks, later members already hold their item
					if (list.Count == 2 && list[0] == this)
					{
						int listIndex = 0;
						// Revit returns the stacked items in the order the data was passed, which
						// lets the index pair each item with its Revit control.
						foreach (var ri in panel.AddStackedItems(list[0].CreateItemData(), list[1].CreateItemData()))
						{
							list[listIndex].item = ri;
							listIndex++;
						}
						list[0].FinalizeRibbonItem();
						list[1].FinalizeRibbonItem();
					}
					else if (list.Count == 3 && list[0] == this)
					{
						int listIndex = 0;
						foreach (var ri in panel.AddStackedItems(list[0].CreateItemData(), list[1].CreateItemData(), list[2].CreateItemData()))
						{
							list[listIndex].item = ri;
							listIndex++;
						}
						list[0].FinalizeRibbonItem();
						list[1].FinalizeRibbonItem();
						list[2].FinalizeRibbonItem();
					}
					else if (list.Count != 2 && list.Count != 3)
					{
						// No stackable match found, process the item by itself (resetting group to null)
						group = null;
					}
				}

				// If not using groups
				if (group == null)
				{
					// Handle separators
					if (IsSeparator)
					{
						// Separators at the very start or end of a panel are dropped, so only
						// separators between items are added.
						if (strPanel.IndexOf(this) > 0 && strPanel.IndexOf(this) < strPanel.Count - 1)
						{
							panel.AddSeparator();
						}
					}
					else
					{
						// No group, see whether the item already exists on the tab
						item = panel.GetItems().Where(i => i.Name == Name).FirstOrDefault();

						// If not, create the button or the pulldown
						if (item == null)
						{
							item = panel.AddItem(CreateItemData());
							FinalizeRibbonItem();
						}
					}
				}

				// Sort as required
				Sort((i1, i2) => OrderFlagsTools.Compare(i1.Order, i2.Order));

				// Add sub-items if any
				foreach (var strItem in this)
				{
					// When grouped or a separator, item may still be null here; children are then
					// passed null and add nothing.
					strItem.Create(item);
				}
			}
			catch (Exception e)
			{
				// Any failure on one item is logged and swallowed, so the remaining items of the
				// panel are still built.
				Trace.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Creates the data required to create this item
		/// </summary>
		/// <returns>The item data</returns>
		private RibbonItemData CreateItemData()
		{
			// A push button needs no children plus both an assembly and a class name; anything
			// else becomes a pulldown.
			if (Count == 0 && !string.IsNullOrEmpty(AssemblyName) && !string.IsNullOrEmpty(ClassName))
			{
				PushButtonData data = new PushButtonData(Name, Text, AssemblyName, ClassName);
				if (!string.IsNullOrEmpty(ToolTipDescription))
				{
					data.LongDescription = ToolTipDescription;
				}
				if (!string.IsNullOrEmpty(ToolTip))
				{
					data.ToolTip = ToolTip;
				}
				if (ToolTipImage != null)
				{
					data.ToolTipImage = ToolTipImage;
				}
				if (Image != null)
				{
					data.Image = Image;
				}
				if (LargeImage != null)
				{
					data.LargeImage = LargeImage;
				}
				return data;
			}
			else
			{
				PulldownButtonData data = new PulldownButtonData(Name, Text);
				if (!string.IsNullOrEmpty(ToolTipDescription))
				{
					data.LongDescription = ToolTipDescription;
				}
				if (!string.IsNullOrEmpty(ToolTip))
				{
					data.ToolTip = ToolTip;
				}
				if (ToolTipImage != null)
				{
					data.ToolTipImage = ToolTipImage;
				}
				if (Image != null)
				{
					data.Image = Image;
				}
				if (LargeImage != null)
				{
					data.LargeImage = LargeImage;
				}
				return data;
			}
		}

		private void FinalizeRibbonItem()
		{
			// Attach help if needed
			if (!string.IsNullOrEmpty(HelpPath))
			{
				ContextualHelp ch = new ContextualHelp(HelpType, HelpPath);
				item.SetContextualHelp(ch);
			}
			item.Enabled = IsEnabled;

			// Special properties for push buttons
			if (item is PushButton)
			{
				FinalizePushButton(item as PushButton);
			}
		}

		private void FinalizePushButton(PushButton pushButton)
		{
			try
			{
				OrderFlags f = OrderFlagsTools.GetFlags(Order);
				if (f.HasFlag(OrderFlags.NoText) || f.HasFlag(OrderFlags.NoToolTip))
				{
					// Text and disabled tooltip are reached through a non-public method on the
					// Revit button, then set through dynamic binding.
					var mi = pushButton.GetType().GetMethod("getRibbonButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
					if (mi != null)
					{
						dynamic button = mi.Invoke(pushButton, null);
						if (f.HasFlag(OrderFlags.NoText))
						{
							button.ShowText = false;
						}
						if (f.HasFlag(OrderFlags.NoToolTip))
						{
							button.ShowToolTipOnDisabled = false;
						}
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Create a Revit ribbon item from this structural ribbon item and the parent item
		/// </summary>
		/// <param name="ritem">The revit ribbon item into which to add the item</param>
		internal void Create(RibbonItem ritem)
		{
			// Only pulldowns take children here; children under a push button are ignored.
			if (ritem is PulldownButton)
			{
				PulldownButton item = ritem as PulldownButton;

				// The cast assumes every entry of the pulldown is a push button.
				this.item = item.GetItems().Cast<PushButton>().Where(i => i.Name == Name).FirstOrDefault();
				if (this.item == null)
				{
					if (IsSeparator)
					{
						item.AddSeparator();
					}
					else
					{
						// A child with its own children still yields pulldown data, which this
						// cast turns into null.
						this.item = item.AddPushButton(CreateItemData() as PushButtonData);
						FinalizeRibbonItem();
					}
				}
				// If the child was a separator, this.item is null and its own children add
				// nothing.
				foreach (var i in this)
				{
					i.Create(this.item);
				}
			}
		}

		/// <summary>
		/// Get or set whether this item is a separator
		/// </summary>
		public bool IsSeparator
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the sort order for the items
		/// </summary>
		public long Order
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the item text
		/// </summary>
		public string Text
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the item name
		/// </summary>
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the add-in assembly path
		/// </summary>
		public string AssemblyName
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the class name
		/// </summary>
		public string ClassName
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the item description as shown in the tool tip
		/// </summary>
		public string ToolTipDescription
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the item tool tip
		/// </summary>
		public string ToolTip
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set whether the item is enabled
		/// </summary>
		public bool IsEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the image to show on the item
		/// </summary>
		public ImageSource Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
				if (item != null)
				{
					// Setting an image after creation updates the live control too, through the
					// same non-public button.
					var mi = item.GetType().GetMethod("getRibbonButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
					if (mi != null)
					{
						dynamic button = mi.Invoke(item, null);
						button.Image = image;
					}
				}
			}
		}

		/// <summary>
		/// Get or set the large image to show on the item
		/// </summary>
		public ImageSource LargeImage
		{
			get
			{
				return largeImage;
			}
			set
			{
				largeImage = value;
				if (item != null)
				{
					var mi = item.GetType().GetMethod("getRibbonButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
					if (mi != null)
					{
						dynamic button = mi.Invoke(item, null);
						button.LargeImage = largeImage;
					}
				}
			}
		}

		/// <summary>
		/// Get or set the tooltip image
		/// </summary>
		public ImageSource ToolTipImage
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the help type
		/// </summary>
		public ContextualHelpType HelpType
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the path to open for help
		/// </summary>
		public string HelpPath
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the matching Revit ribbon item
		/// </summary>
		public RibbonItem RevitItem
		{
			get
			{
				return item;
			}
			internal set
			{
				item = value;
			}
		}
	}
}
