using System;

namespace Autodesk.Revit.UI.StructuralRibbon
{
	/// <summary>
	/// Flags are combined into an Order value, and OrderFlagsTools extracts them.
	/// </summary>
	[Flags]
	public enum OrderFlags
	{
		NoText = 0x01,						// Button should have no text
		Group = 0x02,						// Items are grouped if the names are of the form group.something
		NoToolTip = 0x04,					// Button should not show tool tip when disabled
	}
}
