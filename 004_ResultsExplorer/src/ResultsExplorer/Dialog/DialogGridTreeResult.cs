using System.Collections.Generic;
using System.Linq;
using ResultsExplorer.GridTree;

namespace ResultsExplorer.Dialog
{
	/// <summary>
	/// An entry of the dialog's result tree that may be stored in a file of its own (the file of a result of a
	/// load case).
	/// </summary>
	public class DialogGridTreeFile
	{
		public string FileName { get; set; }
	}

	/// <summary>
	/// A row of the dialog's result tree: a group, a measure or a physical result, with how it is shown (its
	/// visualisation, style, unit and scale) and its extremes.
	/// </summary>
	public class DialogGridTreeResult : DialogGridTreeFile, IGridTreeNodeObject
	{
		public DialogGridTreeResult(string text, DialogGridTreeResult[] children)
		{
			Text = text;
			Children = new List<DialogGridTreeResult>(children ?? new DialogGridTreeResult[0]);
			IsAvailable = true;
			UnitMultiplier = 1;
			ScaleFactor = 1;
		}

		/// <summary>
		/// A copy of the entry and of its children.
		/// </summary>
		public DialogGridTreeResult(DialogGridTreeResult source)
			: this(source.Text, source.Children.Select(c => new DialogGridTreeResult(c)).ToArray())
		{
			FileName = source.FileName;
			IsAvailable = source.IsAvailable;
			IsChecked = source.IsChecked;
			IsExpanded = source.IsExpanded;
			IsPhysical = source.IsPhysical;
			IsLocal = source.IsLocal;
			IsEnvelope = source.IsEnvelope;
			IsExcludingParent = source.IsExcludingParent;
			IsIgnoringExcludingRules = source.IsIgnoringExcludingRules;
			IsSetMinAndMaxValue = source.IsSetMinAndMaxValue;
			IdGroup = source.IdGroup;
			IdPhysical = source.IdPhysical;
			IdMeasure = source.IdMeasure;
			IdVisualization = source.IdVisualization;
			PhysicalName = source.PhysicalName;
			Style = source.Style;
			Unit = source.Unit;
			UnitMultiplier = source.UnitMultiplier;
			ScaleFactor = source.ScaleFactor;
			MinValue = source.MinValue;
			MaxValue = source.MaxValue;
		}

		public string Text { get; set; }

		public List<DialogGridTreeResult> Children { get; set; }

		/// <summary>
		/// An entry with children is a parent (it shows an expand/collapse glyph).
		/// </summary>
		public bool IsParent
		{
			get { return Children != null && Children.Count > 0; }
		}

		public bool IsAvailable { get; set; }
		public bool IsChecked { get; set; }
		public bool IsExpanded { get; set; }
		public bool IsPhysical { get; set; }
		public bool IsLocal { get; set; }
		public bool IsEnvelope { get; set; }

		/// <summary>
		/// The children of an excluding parent are shown as radio buttons: one of them is checked at most.
		/// </summary>
		public bool IsExcludingParent { get; set; }
		public bool IsIgnoringExcludingRules { get; set; }
		public bool IsSetMinAndMaxValue { get; set; }

		public int IdGroup { get; set; }
		public int IdPhysical { get; set; }
		public int IdMeasure { get; set; }
		public int IdVisualization { get; set; }
		public string PhysicalName { get; set; }

		public string Style { get; set; }
		public string Unit { get; set; }
		public double UnitMultiplier { get; set; }
		public double ScaleFactor { get; set; }

		public double MinValue { get; set; }
		public double MaxValue { get; set; }
	}
}
