namespace ResultsExplorer.Dialog
{
	/// <summary>
	/// What the dialog shows: the data of the active project and of its active view.
	/// </summary>
	public class DialogDataSet
	{
		public DialogDataProject Project { get; set; }
		public DialogDataView View { get; set; }
	}
}
