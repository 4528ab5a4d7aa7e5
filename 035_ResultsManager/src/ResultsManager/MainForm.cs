/*
 * Lists the results packages of one Revit document in a grid, one row per package GUID. A package
 * can be stored in the project (ResultsPackage), held remotely (ResultsPackageDescriptor), or
 * both, and project data wins for display. Initialize binds a document and subscribes to static
 * events. AddItemsInfo fills the rows, and the event handlers, re-run on the form's thread with
 * Invoke, keep the rows current as packages are added, deleted, changed or downloaded. Downloads
 * run on background threads tracked in theThreads and write "Downloading…N%" into the Location
 * cell, which CellPainting draws as a bar. Selecting a row hides all but the package's analytical
 * elements in a shared 3D view, exports it to an image and shows that as the preview.
 */
#region usings
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using ResultsExploration.Common;
using System.Linq;
using System.IO;
#endregion

namespace ResultsManager
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		#region Members

		/// <summary>
		/// These keys index row cells by column name, so they must equal the Name values the
		/// designer gives the grid columns; a Cells lookup with a name that no column has throws.
		/// </summary>
		const string ColumnGUID = "ColGuid";
		const string ColumnMODEL = "ColModel";
		const string ColumnANALYSIS = "ColAnalysis";
		const string ColumnTYPE = "ColType";
		const string ColumnCREATED = "ColCreated";
		const string ColumnSTATUS = "ColStatus";
		const string ColumnPROVIDER = "ColProvider";
		const string ColumnLOCATION = "ColLocation";

		/// <summary>
		/// These are static so the sort survives closing and reopening the form. OnClosed stores
		/// the grid's column and order here, and SortByActualColumnAndOrder reapplies them. An
		/// empty name or None means no sort has been stored yet, which falls back to Created,
		/// descending.
		/// </summary>
		private static string sortedColumn = "";
		private static SortOrder sortOrder = SortOrder.None;
		/// <summary>
		/// Pixels left unused to the right of ColLocation when it is stretched to fill the grid.
		/// The constructor also scales it by DPI when it works out the minimum form height.
		/// </summary>
		private const int clientColumnFreeSpace = 5;
		/// <summary>
		/// The width ColLocation gets in the constructor. FitColumnLocation never makes the column
		/// narrower than this.
		/// </summary>
		private int colLocationMinWidth;

		/// <summary>
		/// Percent shown in the Location cell the moment a download starts, or when the list is
		/// refilled while a download thread is still running, before the provider reports real
		/// progress.
		/// </summary>
		const float ProgressStartValue = 10;

		/// <summary>
		/// While true, mainDataGridView_SelectionChanged returns at once, so filling or clearing
		/// the grid does not start preview exports. ShowManager sets it and OnShown clears it.
		/// </summary>
		private bool initializing;

		/// <summary>
		/// Results access for currentDocument, or null when no document is bound. Download replaces
		/// it with a fresh instance after each download finishes.
		/// </summary>
		private RemoteResultsAccess remoteResultsAccess;
		private Autodesk.Revit.DB.Document currentDocument;
		/// <summary>
		/// False until ViewElements has made its one pass that gathers structural elements. The add
		/// handlers reset it when the grid holds a single row.
		/// </summary>
		private bool zoomInited;
		/// <summary>
		/// True while this form deletes a project package itself.
		/// RemoteResultsAccess_PackagesDeleted then ignores the resulting event, and the removal's
		/// own follow-up action updates the row.
		/// </summary>
		private bool syncPackagesDeleting;

		/// <summary>
		/// Key marks a pending exploration and Value holds its package GUID. OnExplore and OnClosed
		/// pass the GUID to Command.OnSelectedResults and then reset the pair to (false,
		/// Guid.Empty).
		/// </summary>
		private KeyValuePair<bool, Guid> exploreCurrent;
		/// <summary>
		/// One entry per running download, keyed by package GUID. downloadButton_Click adds
		/// entries. They are removed by Download's finally block, by the stop path in
		/// downloadButton_Click, or all at once by AbortThreads. Progress events and the Stop
		/// Download button text only apply to GUIDs listed here.
		/// </summary>
		private List<KeyValuePair<Guid, Thread>> theThreads;
		/// <summary>
		/// Preview image path per package GUID, so selecting a row again reuses its exported image.
		/// OnClosed deletes every file listed here.
		/// </summary>
		private List<KeyValuePair<Guid, string>> viewsImages;
		/// <summary>
		/// Preview image path keyed by a sorted list of element ids, so two packages that show the
		/// same elements share one exported image.
		/// </summary>
		private List<KeyValuePair<List<ElementId>, string>> elementsImages;

		/// <summary>
		/// Cell padding of 2 pixels scaled by DPI, for example 3 pixels at a factor of 1.5.
		/// CellPainting uses it to inset the progress bar, the text and the status marker.
		/// </summary>
		private int marginX = (int)(2 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X));
		private int marginY = (int)(2 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));

		/// <summary>
		/// The user32 function that SwitchToThisDialog uses to bring this form to the front.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		private static extern void SwitchToThisWindow(IntPtr hWnd, bool turnOn);

		/// <summary>
		/// Lets only the first SwitchToThisDialog call hide the pending-descriptors label; later
		/// calls only switch windows.
		/// </summary>
		private bool initAsyncOperations = true;
		/// <summary>
		/// Index of the row that SelectItem is selecting while it changes the selection, and -1
		/// otherwise. While it is 0 or more, the selection handler and ViewElementsExecute use that
		/// row instead of CurrentRow.
		/// </summary>
		private int itemSelecting = -1;
		private static Random random = new Random();
		private string initialCaption = "";
		/// <summary>
		/// Lock the download thread takes while it removes its own entry from theThreads.
		/// </summary>
		private object syncDownload = new object();

		/// <summary>
		/// Has the same signature as OnSelection(Guid), so Download_Finally can marshal that call
		/// to the form's thread.
		/// </summary>
		private delegate object delegateOnSelection(Guid guid);
		#endregion

		public MainForm()
		{
			// Selection events raised while the designer builds and sizes the grid are ignored
			// until the end of the constructor.
			initializing = true;

			InitializeComponent();

			// The designer's row and header heights are scaled by the vertical DPI factor. For
			// example, a 22 px row at a factor of 1.25 becomes 27, because the cast truncates
			// 27.5.
			var v1 = mainDataGridView.RowTemplate.Height;
			mainDataGridView.RowTemplate.Height = (int)(v1 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));
			v1 = mainDataGridView.ColumnHeadersHeight;
			mainDataGridView.ColumnHeadersHeight = (int)(v1 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));

			// The Status column gets a fixed 100 px times the DPI factor, for example 150 px at
			// 1.5.
			int statusColWidth = (int)(100 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));

			// Model, Analysis, Created and Provider each get 17% of the client width, Status its
			// fixed width, and Location what is left less clientColumnFreeSpace. For example,
			// width 1000 at factor 1 gives 4×170 + 100 = 780, so Location gets 1000 − 780 − 5 =
			// 215.
			int wColumns = mainDataGridView.ClientSize.Width;
			ColModel.Width = (int)(0.17 * wColumns);
			ColAnalysis.Width = (int)(0.17 * wColumns);
			ColCreated.Width = (int)(0.17 * wColumns);
			ColStatus.Width = statusColWidth;
			ColProvider.Width = (int)(0.17 * wColumns);
			ColLocation.Width = wColumns - (ColModel.Width + ColAnalysis.Width + ColCreated.Width + ColStatus.Width + ColProvider.Width) - clientColumnFreeSpace;
			// That starting width becomes the floor that FitColumnLocation keeps.
			colLocationMinWidth = ColLocation.Width;
			// The form may shrink until the grid is as wide as the Model, Analysis and Created
			// columns, and lose the height of the description box, its label and the DPI-scaled
			// free space.
			this.MinimumSize = new Size(Size.Width - mainDataGridView.Width + ColModel.Width + ColAnalysis.Width + ColCreated.Width , Size.Height - packageDescription.Size.Height - packageDescriptionLabel.Size.Height - (int)(clientColumnFreeSpace * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y)));

			// Every column sorts when its header is clicked. mainDataGridView_SortCompare supplies
			// the comparisons.
			foreach (System.Windows.Forms.DataGridViewColumn item in mainDataGridView.Columns)
			{
				mainDataGridView.Columns[item.Name].SortMode = DataGridViewColumnSortMode.Automatic;
			}

			// Empty state: no pending exploration, no downloads and empty image caches.
			exploreCurrent = new KeyValuePair<bool, Guid>(false, Guid.Empty);
			theThreads = new List<KeyValuePair<Guid, Thread>>();
			viewsImages = new List<KeyValuePair<Guid, string>>();
			elementsImages = new List<KeyValuePair<List<ElementId>, string>>();

			initializing = false;
		}

		/// <summary>
		/// Rebinds the form to a document, or to none when given null: it restores the caption,
		/// clears all rows, resets the buttons and renews the event subscriptions. Call
		/// AddItemsInfo afterwards to fill the grid.
		/// </summary>
		public void Initialize(Autodesk.Revit.DB.Document revitDocument)
		{
			initializing = true;

			// The designer caption is captured on the first call only, so each rebind replaces the
			// document suffix instead of adding another. For example, "Caption - A" becomes
			// "Caption - B", not "Caption - A - B".
			if (initialCaption == "")
			{
				initialCaption = this.Text;
			}
			this.Text = initialCaption;

			currentDocument = null;

			mainDataGridView.Rows.Clear();

			currentDocument = revitDocument;

			// Handlers are removed before they are added, so repeated Initialize calls keep one
			// subscription each; removing a handler that was never added does nothing.
			ResultsAccess.PackagesStatusChanged -= new EventHandler<PackagesStatusChangedEventArgs>(RemoteResultsAccess_PackagesStatusChanged);
			ResultsAccess.PackagesAdded -= new EventHandler<PackagesAddedEventArgs>(RemoteResultsAccess_PackagesAdded);
			ResultsAccess.PackagesDeleted -= new EventHandler<PackagesDeletedEventArgs>(RemoteResultsAccess_PackagesDeleted);
			ResultsProvidersEventsManager.ProviderEvent -= ResultsProvidersEventsManager_ProviderEvent;

			// Both buttons stay off until a selection or EnableExploreButton turns them on.
			removeSelectedButton.Enabled = false;
			exploreButton.Enabled = false;
			if (revitDocument != null)
			{
				this.Text += " - " + System.IO.Path.GetFileNameWithoutExtension(currentDocument.PathName);

				remoteResultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(revitDocument);
				// If provider discovery operations are still counted as running, the pending label
				// is shown. ResultsProvidersEventsManager_ProviderEvent hides it when the count
				// reaches zero.
				if (0 < ResultsProvidersEventsManager.GetAsyncOperationCounter(ResultsProviderOperationType.DiscoverResults))
				{
					this.DownloadDescriptorsProgress();
				}
			}
			else
			{
				remoteResultsAccess = null;
			}

			ResultsAccess.PackagesStatusChanged += new EventHandler<PackagesStatusChangedEventArgs>(RemoteResultsAccess_PackagesStatusChanged);
			ResultsAccess.PackagesAdded += new EventHandler<PackagesAddedEventArgs>(RemoteResultsAccess_PackagesAdded);
			ResultsAccess.PackagesDeleted += new EventHandler<PackagesDeletedEventArgs>(RemoteResultsAccess_PackagesDeleted);
			ResultsProvidersEventsManager.ProviderEvent += ResultsProvidersEventsManager_ProviderEvent;

			// The old preview is cleared, and PreviewInitialize puts this document's 3D view slot
			// at the front of Executor.DocView3Ds.
			previewPictureBox.Image = null;
			PreviewInitialize();

			initializing = false;
		}


		/// <summary>
		/// Does nothing without a document or results access. Project packages are added before
		/// remote descriptors, and both add methods skip GUIDs that already have a row, so a
		/// package that is both local and remote shows its project data.
		/// </summary>
		public void AddItemsInfo()
		{
			if (currentDocument == null || remoteResultsAccess == null)
			{
				return;
			}

			foreach (ResultsPackage package in remoteResultsAccess.ResultsPackages)
			{
				AddStaticPackageInfo(package);
			}

			// Removed and then added, so repeated calls keep a single subscription to the static
			// event.
			RemoteResultsAccess.ResultsDescriptorsChanged -= RemoteResultsAccess_ResultsDescriptorsChanged;
			RemoteResultsAccess.ResultsDescriptorsChanged += new ResultsDescriptorsChanged(RemoteResultsAccess_ResultsDescriptorsChanged);
			foreach (var resultsPackageDescriptor in remoteResultsAccess.ResultsDescriptors)
			{
				AddRemotePackageInfo(resultsPackageDescriptor);
			}

			SortByActualColumnAndOrder();
			EnableExploreButton();

			// Refilled cells have lost their progress text, so each row with a running download
			// thread is set back to ProgressStartValue percent.
			foreach (DataGridViewRow row in mainDataGridView.Rows)
			{
				if (row.Cells[ColumnGUID].Value == null)
				{
					continue;
				}

				foreach (KeyValuePair<Guid, Thread> thread in theThreads)
				{
					if (thread.Key == (Guid)row.Cells[ColumnGUID].Value)
					{
						DownloadPackageProgress((Guid)row.Cells[ColumnGUID].Value, ProgressStartValue);
						break;
					}
				}
			}

			// With no rows, the pending label is hidden.
			if (mainDataGridView.Rows.Count < 1)
			{
				DownloadDescriptorsProgress(false);
			}
		}

		/// <summary>
		/// Selects the row for itemGUID, or the first row if that GUID has no row; an empty grid is
		/// left alone.
		/// </summary>
		public void SelectItem(Guid itemGUID)
		{
			// Clearing and then setting Selected raises SelectionChanged even when the row was
			// already selected. itemSelecting makes the handler use this row while CurrentCell is
			// still moving.
			int selIndex = TheItemsIndexOf(itemGUID);
			if (selIndex < 0 && 0 < mainDataGridView.Rows.Count)
			{
				selIndex = 0;
			}
			if (0 <= selIndex)
			{
				itemSelecting = selIndex;

				mainDataGridView.Rows[selIndex].Selected = false;
				mainDataGridView.Rows[selIndex].Selected = true;
				// Cell 1 is the Model column, the first after ColGuid. Setting CurrentCell moves
				// CurrentRow to this row.
				mainDataGridView.CurrentCell = mainDataGridView.Rows[selIndex].Cells[1];

				itemSelecting = -1;
			}
		}

		/// <summary>
		/// initializing stays true until OnShown clears it, so selection changes while the form is
		/// being shown are ignored.
		/// </summary>
		public void ShowManager(IWin32Window owner)
		{
			initializing = true;
			try
			{
				this.Show(owner);
			}
			catch (NullReferenceException)
			{
				// Mono takes an owner only when it is one of its own controls, not the host's main window.
				this.Show();
			}
		}

		/// <summary>
		/// The first call also hides the pending-descriptors label. Every call brings the window to
		/// the front through user32.
		/// </summary>
		public void SwitchToThisDialog()
		{
			if (initAsyncOperations)
			{
				initAsyncOperations = false;
				this.DownloadDescriptorsProgress(false);
			}

			SwitchToThisWindow(this.Handle, true);
		}

		/// <summary>
		/// Provider events can arrive on other threads, so the handler runs itself again on the
		/// form's thread through Invoke and leaves.
		/// </summary>
		public void ResultsProvidersEventsManager_ProviderEvent(object sender, ResultsProviderEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new Action<object, ResultsProviderEventArgs>(ResultsProvidersEventsManager_ProviderEvent), sender, e);
				return;
			}

			switch (e.Type)
			{
				case ResultsProviderEventType.ProviderOperationEnded:
					{
						// The pending label is hidden only once no DiscoverResults operation is
						// still counted.
						if (0 != ResultsProvidersEventsManager.GetAsyncOperationCounter(ResultsProviderOperationType.DiscoverResults))
							break;

						this.DownloadDescriptorsProgress(false);
						break;
					}

				case ResultsProviderEventType.ProgressChanged:
					{
						// Progress is a fraction. Values below 0.10 are dropped, so the cell keeps
						// its starting 10%. For example, 0.42 is written as Text_Downloading
						// followed by "42%".
						if (10 > e.Progress.Progress * 100)
							break;

						// The descriptor's GUID replaces the package's GUID when both are set.
						// Only GUIDs with an entry in theThreads update a cell.
						Guid guid = new Guid();
						if (e.Progress.Package != null)
						{
							guid = e.Progress.Package.GUID;
						}

						if (e.Progress.Descriptor != null)
						{
							guid = e.Progress.Descriptor.PackageGuid;
						}

						foreach (KeyValuePair<Guid, Thread> thread in theThreads)
						{
							if (thread.Key == guid)
							{
								this.DownloadPackageProgress(guid, e.Progress.Progress * 100f);
								break;
							}
						}

						break;
					}
			}

		}

		/// <summary>
		/// Events for other documents are dropped by comparing unique ids before any marshalling.
		/// Changed GUIDs that have no row, or no project package, are skipped.
		/// </summary>
		public void RemoteResultsAccess_PackagesStatusChanged(object sender, global::Autodesk.Revit.DB.ResultsBuilder.PackagesStatusChangedEventArgs e)
		{
			if (currentDocument == null || e.Document == null || ResultsAccess.GetDocumentUniqueId(currentDocument) != ResultsAccess.GetDocumentUniqueId(e.Document))
			{
				return;
			}

			if (this.InvokeRequired)
			{
				this.Invoke(new Action<object, PackagesStatusChangedEventArgs>(RemoteResultsAccess_PackagesStatusChanged), sender, e);
				return;
			}

			Executor.Localize();


			RemoteResultsAccess remoteResultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(e.Document);
			foreach (Guid guid in e.ChangedPackages)
			{
				// Every changed GUID refreshes the row of the project package with that GUID.
				foreach (ResultsPackage package in remoteResultsAccess.ResultsPackages)
				{
					int indexRow = package.GUID == guid ? TheItemsIndexOf(package.GUID) : -1;
					if (0 <= indexRow)
					{
						this.FillStaticPackageInfo(indexRow, package);
						break;
					}
				}
			}
		}

		/// <summary>
		/// For each GUID in AddedPackages, the first project package that has no row yet is added,
		/// so two added GUIDs add up to two missing packages. The last one added decides what
		/// happens next.
		/// </summary>
		private void RemoteResultsAccess_PackagesAdded(object sender, global::Autodesk.Revit.DB.ResultsBuilder.PackagesAddedEventArgs e)
		{
			if (currentDocument == null || e.Document == null || ResultsAccess.GetDocumentUniqueId(currentDocument) != ResultsAccess.GetDocumentUniqueId(e.Document))
			{
				return;
			}

			if (this.InvokeRequired)
			{
				this.Invoke(new Action<object, global::Autodesk.Revit.DB.ResultsBuilder.PackagesAddedEventArgs>(RemoteResultsAccess_PackagesAdded), sender, e);
				return;
			}

			Executor.Localize();

			RemoteResultsAccess remoteResultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(e.Document);

			ResultsPackage addedOne = null;
			foreach (Guid guid in e.AddedPackages)
			{
				foreach (ResultsPackage package in remoteResultsAccess.ResultsPackages)
				{
					if (0 <= TheItemsIndexOf(package.GUID))
						continue;

					this.AddStaticPackageInfo(package);
					addedOne = package;
					break;
				}
			}

			// With more rows, the grid is re-sorted so the new row lands in place. As the only
			// row, the package is selected and its elements are previewed with zoomInited reset.
			if (addedOne != null)
			{
				if (1 < mainDataGridView.RowCount)
				{
					this.SortByActualColumnAndOrder();
				}
				else
				{
					this.OnSelection(addedOne.GUID);

					zoomInited = false;
					this.ViewElementsExecute(addedOne.ElementIds);
				}
			}
		}

		/// <summary>
		/// Events raised by this form's own deletion are skipped through syncPackagesDeleting,
		/// before marshalling. A deleted GUID that still has a remote descriptor keeps its row,
		/// because the package still exists remotely.
		/// </summary>
		private void RemoteResultsAccess_PackagesDeleted(object sender, global::Autodesk.Revit.DB.ResultsBuilder.PackagesDeletedEventArgs e)
		{
			if (currentDocument == null || e.Document == null || ResultsAccess.GetDocumentUniqueId(currentDocument) != ResultsAccess.GetDocumentUniqueId(e.Document))
			{
				return;
			}

			if (syncPackagesDeleting)
			{
				return;
			}

			if (this.InvokeRequired)
			{
				this.Invoke(new Action<object, global::Autodesk.Revit.DB.ResultsBuilder.PackagesDeletedEventArgs>(RemoteResultsAccess_PackagesDeleted), sender, e);
				return;
			}

			Executor.Localize();

			RemoteResultsAccess remoteResultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(e.Document);
			foreach (Guid guid in e.DeletedPackages)
			{
				int removedIndex = TheItemsIndexOf(guid);
				if (removedIndex < 0)
					continue;

				bool isRemoteOne = false;
				foreach (ResultsPackageDescriptor descriptor in remoteResultsAccess.ResultsDescriptors)
				{
					if (guid == descriptor.PackageGuid)
					{
						isRemoteOne = true;
						break;
					}
				}
				if (!isRemoteOne)
				{
					mainDataGridView.Rows.RemoveAt(removedIndex);
				}
			}
		}

		/// <summary>
		/// Descriptor changes for this document. Added descriptors get rows, removed ones drop or
		/// fall back to project data, and changed ones are refilled. The last added or changed
		/// descriptor then drives selection and preview.
		/// </summary>
		private void RemoteResultsAccess_ResultsDescriptorsChanged(object sender, ResultsDescriptorsChangedEventArgs e)
		{
			if (currentDocument == null || e.Document == null || ResultsAccess.GetDocumentUniqueId(currentDocument) != ResultsAccess.GetDocumentUniqueId(e.Document))
			{
				return;
			}

			if (this.InvokeRequired)
			{
				this.Invoke(new Action<object, ResultsDescriptorsChangedEventArgs>(RemoteResultsAccess_ResultsDescriptorsChanged), sender, e);
				return;
			}

			Executor.Localize();

			// Records whether the grid had at most one row before this change, to detect the list
			// growing past one row.
			bool isOneOnly = mainDataGridView.RowCount > 1 ? false : true;

			ResultsPackageDescriptor packageSelectedElemsToView = null;
			if (e.Action == ResultsDescriptorsChangedAction.DescriptorsAdded)
			{
				foreach (ResultsPackageDescriptor descriptor in e.Descriptors)
				{
					this.AddRemotePackageInfo(descriptor);
					packageSelectedElemsToView = descriptor;
				}
			}
			else if (e.Action == ResultsDescriptorsChangedAction.DescriptorsRemoved)
			{
				RemoteResultsAccess remoteResultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(e.Document);
				foreach (ResultsPackageDescriptor descriptor in e.Descriptors)
				{
					this.RemoveRemotePackageInfo(descriptor, remoteResultsAccess);
				}
			}
			else if (e.Action == ResultsDescriptorsChangedAction.DescriptorsChanged)
			{
				RemoteResultsAccess remoteResultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(e.Document);
				foreach (ResultsPackageDescriptor descriptor in e.Descriptors)
				{
					this.ChangeInfo(descriptor.PackageGuid, remoteResultsAccess);
					packageSelectedElemsToView = descriptor;
				}
			}

			// If the grid grew from one row to more, the current row is reselected to refresh the
			// panel before sorting. If it still has one row, that package is selected and
			// previewed. Removals alone reach neither path.
			if (packageSelectedElemsToView != null)
			{
				if (1 < mainDataGridView.RowCount)
				{
					if (isOneOnly)
					{
						DataGridViewRow row = mainDataGridView.CurrentRow;
						if (row != null)
						{
							if (0 <= row.Index && row.Cells[ColumnGUID].Value != null)
							{
								Guid guid = (Guid)row.Cells[ColumnGUID].Value;
								this.OnSelection(guid);
							}
						}
					}
					SortByActualColumnAndOrder();
				}
				else
				{
					this.OnSelection(packageSelectedElemsToView.PackageGuid);

					zoomInited = false;
					this.ViewElementsExecute(packageSelectedElemsToView.Elements);
				}
			}

			EnableExploreButton();
		}


		/// <summary>
		/// Linear scan over all rows that returns the index of the last row with this GUID, or -1.
		/// Rows whose GUID cell is null are skipped. Every lookup by GUID goes through this.
		/// </summary>
		private int TheItemsIndexOf(Guid itemGuid)
		{
			int index = -1;

			foreach (DataGridViewRow r in mainDataGridView.Rows)
			{
				if (r.Cells[ColumnGUID].Value == null)
					continue;

				if ((Guid)r.Cells[ColumnGUID].Value == itemGuid)
				{
					index = r.Index;
				}
			}

			return index;
		}

		/// <summary>
		/// A GUID that already has a row is skipped, which keeps one row per package.
		/// </summary>
		private void AddStaticPackageInfo(ResultsPackage package)
		{
			if (TheItemsIndexOf(package.GUID) >= 0)
				return;

			int row = mainDataGridView.Rows.Add();
			FillStaticPackageInfo(row, package);
		}

		/// <summary>
		/// Overwrites every cell of the row from a project package. Created is stored as the local
		/// DateTime string, which SortCompare parses back to compare dates.
		/// </summary>
		private void FillStaticPackageInfo(int rowNo, ResultsPackage package)
		{
			mainDataGridView.Rows[rowNo].Cells[ColumnGUID].Value = package.GUID;
			mainDataGridView.Rows[rowNo].Cells[ColumnGUID].ValueType = package.GUID.GetType();
			mainDataGridView.Rows[rowNo].Cells[ColumnMODEL].Value = package.ModelName;
			mainDataGridView.Rows[rowNo].Cells[ColumnANALYSIS].Value = package.AnalysisName;
			mainDataGridView.Rows[rowNo].Cells[ColumnTYPE].Value = GetResultsType(package.ResultsPackageType);
			mainDataGridView.Rows[rowNo].Cells[ColumnCREATED].Value = package.CreationTime.DateTime.ToString();
			mainDataGridView.Rows[rowNo].Cells[ColumnSTATUS].Value = GetResultsStatusText(package.GetResultsStatus());
			mainDataGridView.Rows[rowNo].Cells[ColumnPROVIDER].Value = package.ProviderName;
			mainDataGridView.Rows[rowNo].Cells[ColumnLOCATION].Value = GetLocationText(package);
		}

		private void AddRemotePackageInfo(ResultsPackageDescriptor descriptor)
		{
			if (TheItemsIndexOf(descriptor.PackageGuid) >= 0)
				return;

			int row = mainDataGridView.Rows.Add();
			FillRemotePackageInfo(row, descriptor);
		}

		/// <summary>
		/// Like FillStaticPackageInfo, but status comes from the descriptor's ResultsStatus and
		/// location text from the descriptor's state.
		/// </summary>
		private void FillRemotePackageInfo(int rowNo, ResultsPackageDescriptor descriptor)
		{
			mainDataGridView.Rows[rowNo].Cells[ColumnGUID].Value = descriptor.PackageGuid;
			mainDataGridView.Rows[rowNo].Cells[ColumnGUID].ValueType = descriptor.PackageGuid.GetType();
			mainDataGridView.Rows[rowNo].Cells[ColumnMODEL].Value = descriptor.ModelName;
			mainDataGridView.Rows[rowNo].Cells[ColumnANALYSIS].Value = descriptor.AnalysisName;
			mainDataGridView.Rows[rowNo].Cells[ColumnTYPE].Value = GetResultsType(descriptor.ResultsPackageTypes);
			mainDataGridView.Rows[rowNo].Cells[ColumnCREATED].Value = descriptor.CreationTime.DateTime.ToString();
			mainDataGridView.Rows[rowNo].Cells[ColumnSTATUS].Value = GetResultsStatusText(descriptor.ResultsStatus);
			mainDataGridView.Rows[rowNo].Cells[ColumnPROVIDER].Value = descriptor.ProviderName;
			mainDataGridView.Rows[rowNo].Cells[ColumnLOCATION].Value = GetLocationText(descriptor);
		}

		/// <summary>
		/// If the package also lives in the project, the row stays and is refilled with project
		/// data; otherwise the row is removed. A GUID with no row is ignored.
		/// </summary>
		private void RemoveRemotePackageInfo(ResultsPackageDescriptor descriptor, RemoteResultsAccess rrAccess)
		{
			int index = TheItemsIndexOf(descriptor.PackageGuid);
			if (index >= 0)
			{
				bool isExistInProject = false;
				foreach (ResultsPackage package in rrAccess.ResultsPackages)
				{
					if (descriptor.PackageGuid == package.GUID)
					{
						isExistInProject = true;
						this.FillStaticPackageInfo(index, package);
						break;
					}
				}

				if (!isExistInProject)
				{
					mainDataGridView.Rows.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Project data comes before remote data: the row is refilled from the project package if
		/// one exists, otherwise from the descriptor. If neither exists, or the GUID has no row,
		/// nothing changes.
		/// </summary>
		private void ChangeInfo(Guid itemGuid, RemoteResultsAccess rrAccess)
		{
			int index = this.TheItemsIndexOf(itemGuid);
			if (0 <= index)
			{
				foreach (ResultsPackage package in rrAccess.ResultsPackages)
				{
					if (itemGuid == package.GUID)
					{
						this.FillStaticPackageInfo(index, package);
						return;
					}
				}

				foreach (ResultsPackageDescriptor descriptor in rrAccess.ResultsDescriptors)
				{
					if (itemGuid == descriptor.PackageGuid)
					{
						this.FillRemotePackageInfo(index, descriptor);
						return;
					}
				}
			}
		}

		/// <summary>
		/// The three known types show localized text; any other value shows the enum's ToString
		/// text.
		/// </summary>
		private string GetResultsType(ResultsPackageTypes type)
		{
			string resultsType = "";
			switch (type)
			{
				case ResultsPackageTypes.RequiredReinforcement: resultsType = Properties.Resources.Text_RequiredReinforcement; break;
				case ResultsPackageTypes.Static: resultsType = Properties.Resources.Text_Static; break;
				case ResultsPackageTypes.Gravity: resultsType = Properties.Resources.Text_Gravity; break;
				default: resultsType = type.ToString(); break;
			}

			return resultsType;
		}

		/// <summary>
		/// Unaltered and Updated both count as up to date. Any other value gives an empty string,
		/// which CellPainting draws with the Unknown marker.
		/// </summary>
		private string GetResultsStatusText(ResultsStatus status)
		{
			string statusText = "";
			switch (status)
			{
				case ResultsStatus.Unaltered:
				case ResultsStatus.Updated: statusText = Properties.Resources.Text_UpToDate; break;
				case ResultsStatus.Outdated: statusText = Properties.Resources.Text_OutOfDate; break;
				case ResultsStatus.Unknown: statusText = Properties.Resources.Text_Unknown; break;
			}

			return statusText;
		}

		/// <summary>
		/// Accepts a ResultsPackage or a ResultsPackageDescriptor; anything else gives an empty
		/// string. A project package reads "in project and remote" when it has a
		/// ProviderDescriptorReference. A descriptor's text depends on its State, and states not
		/// handled below also give an empty string.
		/// </summary>
		private string GetLocationText(object packageInfo)
		{
			string locationText = "";
			ResultsPackage package = packageInfo as ResultsPackage;
			if (package != null)
			{
				if (package.ProviderDescriptorReference != null)
					locationText = Properties.Resources.Text_InProjectAndRemote;
				else
					locationText = Properties.Resources.Text_InProject;

				// The size is wrapped in parentheses with a trailing space.
				locationText += " (" + GetPackageSizeText(package.PackageSize) + ") ";
				return locationText;
			}

			ResultsPackageDescriptor descriptor = packageInfo as ResultsPackageDescriptor;
			if (descriptor != null)
			{
				switch (descriptor.State)
				{
					case ResultsPackageState.Downloading:
						{
							locationText = Properties.Resources.Text_Downloading;
							break;
						}

					case ResultsPackageState.Success:
						{
							package = GetItemPackage(descriptor.PackageGuid);
							if (package != null)
							{
								locationText = Properties.Resources.Text_InProjectAndRemote;
								locationText += " (" + GetPackageSizeText(package.PackageSize) + ") ";
								break;
							}

							locationText = Properties.Resources.Text_Remote;
							locationText += " (" + GetPackageSizeText(descriptor.PackageSize) + ") ";
							break;
						}

					case ResultsPackageState.New:
						{
							locationText = Properties.Resources.Text_Remote;
							locationText += " (" + GetPackageSizeText(descriptor.PackageSize) + ") ";
						}
						break;
				}
			}

			return locationText;
		}

		/// <summary>
		/// The raw size is taken to be in KB and divided by 1000 at most twice, with integer
		/// truncation. For example, 999 gives "999 KB", 1500 gives "1 MB" and 2500000 gives "2 GB".
		/// </summary>
		private string GetPackageSizeText(long size)
		{
			string unitText = Properties.Resources.Text_UnitOfSizeInKB;
			if (1000 <= size)
			{
				size /= 1000;
				unitText = Properties.Resources.Text_UnitOfSizeInMB;
			}
			if (1000 <= size)
			{
				size /= 1000;
				unitText = Properties.Resources.Text_UnitOfSizeInGB;
			}
			string str = size.ToString() + " " + unitText;
			return str;
		}

		/// <summary>
		/// Executor.DocView3Ds pairs document unique ids with preview views, and the current
		/// document's entry must sit at index 0. A known document is moved to the front. A new one
		/// is inserted with no view, and PreviewInitialize_Finally runs directly if it is the only
		/// entry, otherwise through Executor.
		/// </summary>
		private void PreviewInitialize()
		{
			if (currentDocument == null)
			{
				return;
			}

			foreach (KeyValuePair<string, View3D> docView in Executor.DocView3Ds)
			{
				if (docView.Key == ResultsAccess.GetDocumentUniqueId(currentDocument))
				{
					// The list is changed inside the foreach, but the method returns right away,
					// so the enumerator is never advanced afterwards.
					Executor.DocView3Ds.Remove(docView);
					Executor.DocView3Ds.Insert(0, new KeyValuePair<string, View3D>(docView.Key, docView.Value));
					Executor.Instance.TotalEventsExecute("OnPreviewReinitialize", () => { this.PreviewInitialize_Finally(); });
					return;
				}
			}

			Executor.DocView3Ds.Insert(0, new KeyValuePair<string, View3D>(ResultsAccess.GetDocumentUniqueId(currentDocument), null));

			if (1 == Executor.DocView3Ds.Count())
			{
				this.PreviewInitialize_Finally();
				return;
			}

			Executor.Instance.TotalEventsExecute("OnPreviewInitialize", () => { this.PreviewInitialize_Finally(); });

		}

		/// <summary>
		/// Creates the preview view for the front entry if it has none: it takes the first
		/// three-dimensional ViewFamilyType, creates an isometric View3D and stores it in place of
		/// the null entry. If no such type exists or an exception occurs, the view stays null and
		/// ViewElements will return false.
		/// </summary>
		private void PreviewInitialize_Finally()
		{
			if (1 > Executor.DocView3Ds.Count())
			{
				return;
			}

			Document document = ResultsAccess.GetDocument(Executor.DocView3Ds[0].Key);


			if (Executor.DocView3Ds[0].Value == null)
			{
				IList<Element> viewFamilyTypes = new FilteredElementCollector(document).OfClass(typeof(ViewFamilyType)).ToElements();
				ElementId iso3DViewFamTypeID = null;
				foreach (Element e in viewFamilyTypes)
				{
					ViewFamilyType vft = e as ViewFamilyType;

					if (vft != null && vft.ViewFamily == ViewFamily.ThreeDimensional)
					{
						iso3DViewFamTypeID = vft.Id;
						break;
					}
				}
				try
				{
					if (iso3DViewFamTypeID != null)
					{
						View3D view3D = View3D.CreateIsometric(Executor.Instance.Document, iso3DViewFamTypeID);

						// Set the view name

						if (view3D != null)
						{
							view3D.Name = "Results package";
							KeyValuePair<string, View3D> docView = new KeyValuePair<string, View3D>(Executor.DocView3Ds[0].Key, view3D);
							Executor.DocView3Ds.Remove(Executor.DocView3Ds[0]);
							Executor.DocView3Ds.Insert(0, docView);
						}
					}
				}
				catch (Exception ex)
				{
				}
			}
		}

		/// <summary>
		/// Reads the current row's GUID on the form's thread (Guid.Empty without a row). It then
		/// asks Executor to run ViewElements, cancelling the local action when that returns false.
		/// The second action loads previewFilePath into the picture box when the file exists.
		/// </summary>
		private void ViewElementsExecute(ICollection<ElementId> elementIds = null)
		{
			if (currentDocument == null || 1 > Executor.DocView3Ds.Count())
			{
				return;
			}

			Guid curGuid = Guid.Empty;
			DataGridViewRow row = itemSelecting < 0 ? mainDataGridView.CurrentRow : mainDataGridView.Rows[itemSelecting];
			if (row != null)
			{
				if (0 <= row.Index)
				{
					curGuid = (Guid)row.Cells[ColumnGUID].Value;
				}
			}

			Executor.Instance.TotalEventsExecute("OnViewElements", () =>
			{
				if (!ViewElements(curGuid, elementIds))
				{
					Executor.Instance.CancelActiveLocalAction();
				}
			},
			() =>
			{
				if (previewFilePath.Length > 0 && File.Exists(previewFilePath))
				{
					previewPictureBox.Load(previewFilePath);
				}
			},
			true);
		}

		/// <summary>
		/// The front entry must belong to currentDocument and have a view. If the view was deleted,
		/// a new one is created and the whole preview is rescheduled, and this run returns false.
		/// </summary>
		private bool ViewElements(Guid curGuid, ICollection<ElementId> elementIds = null)
		{
			if (Executor.DocView3Ds[0].Value == null || ResultsAccess.GetDocumentUniqueId(currentDocument) != Executor.DocView3Ds[0].Key)
			{
				return false;
			}

			View3D currentView = Executor.DocView3Ds[0].Value;
			if (!currentView.IsValidObject)
			{
				Executor.DocView3Ds.RemoveAt(0);
				Executor.DocView3Ds.Insert(0, new KeyValuePair<string, View3D>(ResultsAccess.GetDocumentUniqueId(currentDocument), null));
				this.PreviewInitialize_Finally();
				this.ViewElementsExecute(elementIds);
				return false;
			}

			List<ElementId> hideElemIds = new List<ElementId>();
			List<ElementId> initIds = new List<ElementId>();

			// Collects every non-type element that is visible in the view and has geometry, plus
			// every BoundaryConditions, to be hidden. On the first pass, structural categories are
			// also collected in initIds.
			IList<Autodesk.Revit.DB.Element> elements = new FilteredElementCollector(currentDocument).WhereElementIsNotElementType().ToElements();
			foreach (Autodesk.Revit.DB.Element currentElement in elements)
			{
				if ((currentElement.CanBeHidden(currentView) && !currentElement.IsHidden(currentView) && currentElement.get_Geometry(new Options()) != null) || currentElement is BoundaryConditions)
				{
					if (!zoomInited)
					{
						if (currentElement.Category != null)
						{
							// Built-in categories have negative integer ids equal to their
							// BuiltInCategory values, so the cast picks the enum member.
							BuiltInCategory catType = (BuiltInCategory)currentElement.Category.Id.IntegerValue;
							switch (catType)
							{
								case BuiltInCategory.OST_IsolatedFoundations:
								case BuiltInCategory.OST_StructuralColumns:
								case BuiltInCategory.OST_StructuralFoundation:
								case BuiltInCategory.OST_StructuralFraming:
								case BuiltInCategory.OST_Walls:
								case BuiltInCategory.OST_Floors:
									initIds.Add(currentElement.Id);
									break;
								default:
									break;
							}
						}
					}

					hideElemIds.Add(currentElement.Id);
				}
			}

			// Package ids are mapped to analytical elements. AnalyticalModel and
			// BoundaryConditions ids are kept as they are, and physical elements are replaced by
			// their analytical model's id when it isn't -1. Ids that resolve to nothing are
			// dropped.
			List<ElementId> eIds = new List<ElementId>();
			if (elementIds != null)
			{
				foreach (ElementId id in elementIds)
				{
					Element elem = Executor.Instance.Document.GetElement(id);
					if (elem != null)
					{
						if (elem is AnalyticalModel || elem is BoundaryConditions)
						{
							eIds.Add(id);
						}
						else if (-1 != Executor.Instance.Document.GetElement(id).GetAnalyticalModelId().IntegerValue)
						{
							eIds.Add(Executor.Instance.Document.GetElement(id).GetAnalyticalModel().Id);
						}

					}
				}
			}

			// The order matters: hide everything, then on the first pass unhide the structural
			// elements and hide them again if the package has elements, then unhide the package's
			// elements. With a package, only its analytical elements stay visible. On a first pass
			// with none, the structural elements stay visible.
			try
			{
				if (hideElemIds.Count > 0)
				{
					currentView.HideElements(hideElemIds);
				}

				if (!zoomInited && initIds.Count > 0)
				{
					currentView.UnhideElements(initIds);

					if (eIds.Count > 0)
					{
						currentView.HideElements(initIds);
					}

					zoomInited = true;
				}

				if (eIds.Count > 0)
				{
					currentView.UnhideElements(eIds);
				}

				// ExportImage returns an empty string on export failure. Any exception from hiding
				// or exporting returns false, which cancels the local action.
				previewFilePath = ExportImage(currentView, curGuid, eIds);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Runs on the background thread that downloadButton_Click starts with the descriptor.
		/// Whether the conversion succeeds or not, the finally block removes this thread's entry,
		/// shows 100%, waits a second, then has Executor refresh remoteResultsAccess and run
		/// Download_Finally. A failure is kept only as the flag.
		/// </summary>
		private void Download(object obj)
		{
			bool failed = false;
			ResultsPackageDescriptor descriptor = obj as ResultsPackageDescriptor;

			Executor.AddExternalEventsTrigger();
			try
			{
				remoteResultsAccess.ConvertToLocalPackage(descriptor);
			}
			catch (Exception e)
			{
				failed = true;
			}
			finally
			{
				Executor.ReleaseExternalEventsTrigger(false);

				lock (syncDownload)
				{
					foreach (KeyValuePair<Guid, Thread> thr in theThreads)
					{
						if (thr.Key == descriptor.PackageGuid)
						{
							theThreads.Remove(thr);
							break;
						}
					}
				}

				// The grid is written on the form's thread.
				this.Invoke(new Action<Guid, float>(this.DownloadPackageProgress), descriptor.PackageGuid, 100f);
				// The 100% bar stays visible about one second before Download_Finally replaces the
				// Location text.
				Thread.Sleep(1000);

				if (Executor.Instance != null) // MainForm was closed.
				{
					Executor.Instance.TotalEventsExecute("OnDownloadFinaly", () =>
					{
						remoteResultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(Executor.Instance.Document);
					}
					, () =>
					{
						Download_Finally(descriptor, failed);
					}, true);
				}
			}
		}

		/// <summary>
		/// The Location cell gets the failure text or the descriptor's recomputed location. If the
		/// downloaded package is the current row, OnSelection refreshes its buttons and
		/// description, marshalled to the form's thread when needed.
		/// </summary>
		private void Download_Finally(ResultsPackageDescriptor descriptor, bool failed)
		{
			int row = TheItemsIndexOf(descriptor.PackageGuid);
			if (0 <= row)
			{
				mainDataGridView.Rows[row].Cells[ColumnLOCATION].Value = failed ? Properties.Resources.Text_DownloadingFailed : GetLocationText(descriptor);
			}

			DataGridViewRow rowCurrent = mainDataGridView.CurrentRow;
			if (rowCurrent != null)
			{
				if (0 <= rowCurrent.Index && rowCurrent.Cells[ColumnGUID].Value != null)
				{
					Guid guid = (Guid)rowCurrent.Cells[ColumnGUID].Value;
					if (descriptor.PackageGuid == guid)
					{
						if (this.InvokeRequired)
						{
							this.Invoke(new delegateOnSelection(this.OnSelection), descriptor.PackageGuid);
							return;
						}
						this.OnSelection(descriptor.PackageGuid);
					}
				}
			}
		}

		/// <summary>
		/// Progress is truncated, so 42.7 becomes 42, and only values from 0 to 100 are written.
		/// The text is Text_Downloading followed by the number and "%", which CellPainting parses
		/// back.
		/// </summary>
		private void DownloadPackageProgress(Guid guid, float progress)
		{
			int indexRow = TheItemsIndexOf(guid);
			int progressInt = (int)progress;
			if (0 <= indexRow && progressInt >= 0 && progressInt <= 100)
			{
				mainDataGridView.Rows[indexRow].Cells[ColumnLOCATION].Value = Properties.Resources.Text_Downloading + progressInt.ToString() + "%";
			}
		}

		/// <summary>
		/// pending shows or hides the label; the picture box is always hidden and its image
		/// cleared.
		/// </summary>
		private void DownloadDescriptorsProgress(bool pending = true)
		{
			downloadLabel.Enabled = pending;
			downloadLabel.Visible = pending;
			downloadPictureBox.Enabled = false;
			downloadPictureBox.Visible = false;
			downloadPictureBox.Image = null;
		}

		/// <summary>
		/// Returns the first remote descriptor with this GUID, or null. It needs
		/// remoteResultsAccess to be set.
		/// </summary>
		private ResultsPackageDescriptor GetItemDescriptor(Guid itemGuid)
		{
			ResultsPackageDescriptor descriptor = null;
			foreach (ResultsPackageDescriptor desc in remoteResultsAccess.ResultsDescriptors)
			{
				if (itemGuid == desc.PackageGuid)
				{
					descriptor = desc;
					break;
				}
			}

			return descriptor;
		}

		/// <summary>
		/// Returns the first project package with this GUID, or null. It needs remoteResultsAccess
		/// to be set.
		/// </summary>
		private ResultsPackage GetItemPackage(Guid itemGuid)
		{
			ResultsPackage package = null;
			foreach (ResultsPackage pack in remoteResultsAccess.ResultsPackages)
			{
				if (itemGuid == pack.GUID)
				{
					package = pack;
					break;
				}
			}

			return package;
		}

		/// <summary>
		/// Resets the details panel and buttons when no row is selected.
		/// </summary>
		private void OnSelection()
		{
			packageDescription.Text = "";
			downloadButton.Text = Properties.Resources.Text_Btn_Download;
			downloadButton.Enabled = false;
			removeSelectedButton.Enabled = false;
			removeSelectedButton.Enabled = false;
		}

		/// <summary>
		/// Returns the project package when the GUID is in the project, otherwise the descriptor,
		/// otherwise null; the caller previews according to the returned type. For a project
		/// package, Remove is enabled, and Download is enabled only as Stop while a thread for it
		/// runs. For a remote-only package, Download is enabled and reads Stop during a download.
		/// </summary>
		private object OnSelection(Guid guid)
		{
			packageDescription.Text = "";
			downloadButton.Text = Properties.Resources.Text_Btn_Download;
			downloadButton.Enabled = false;
			removeSelectedButton.Enabled = false;

			ResultsPackage package = GetItemPackage(guid);
			if (package != null)
			{
				packageDescription.Text += package.Description;
				removeSelectedButton.Enabled = true;

				foreach (KeyValuePair<Guid, Thread> thr in theThreads)
				{
					if (thr.Key == guid)
					{
						downloadButton.Text = Properties.Resources.Text_Btn_StopDownload;
						downloadButton.Enabled = true;
						break;
					}
				}

				return package;
			}

			ResultsPackageDescriptor descriptor = GetItemDescriptor(guid);
			if (descriptor != null)
			{
				downloadButton.Enabled = true;

				packageDescription.Text += descriptor.PackageDescription;

				foreach (KeyValuePair<Guid, Thread> thr in theThreads)
				{
					if (thr.Key == guid)
					{
						downloadButton.Text = Properties.Resources.Text_Btn_StopDownload;
						break;
					}
				}
			}
			else
			{
				downloadButton.Enabled = false;
			}

			return descriptor;
		}

		/// <summary>
		/// Passes this form and the GUID to Command.OnSelectedResults, ignores any exception, and
		/// clears the pending state afterwards.
		/// </summary>
		private void OnExplore(Guid guid)
		{
			exploreCurrent = new KeyValuePair<bool, Guid>(true, guid);

			if (exploreCurrent.Key)
			{
				try
				{
					Command.OnSelectedResults(this, exploreCurrent.Value);
				}
				catch
				{
				}

				exploreCurrent = new KeyValuePair<bool, Guid>(false, Guid.Empty);
			}

		}

		/// <summary>
		/// Explore is enabled when at least one project package or remote descriptor exists.
		/// remoteResultsAccess must not be null here.
		/// </summary>
		void EnableExploreButton()
		{
			exploreButton.Enabled = (remoteResultsAccess.ResultsPackages.Count + remoteResultsAccess.ResultsDescriptors.Count > 0);
		}

		/// <summary>
		/// For each tracked download whose descriptor still exists, the provider is asked to cancel
		/// and the descriptor's state goes back to New. Failures are ignored.
		/// </summary>
		private void AbortThreads()
		{
			foreach (KeyValuePair<Guid, Thread> thr in theThreads)
			{
				ResultsPackageDescriptor descriptor = GetItemDescriptor(thr.Key);
				if (descriptor != null)
				{
					try
					{
						remoteResultsAccess.InvokeProviderAction(descriptor.Provider, ProviderAction.CancelDownload, descriptor);
						descriptor.State = ResultsPackageState.New;
					}
					catch (Exception ex)
					{
					}
				}
			}

			foreach (KeyValuePair<Guid, Thread> thr in theThreads)
			{
				if (thr.Value.IsAlive)
				{
					thr.Value.Abort();
					break;
				}
			}

			// The list is emptied whether or not the threads have ended. A Download thread that
			// finishes later finds no entry to remove.
			theThreads.Clear();
		}

		/// <summary>
		/// With no stored sort, Created descending is applied and stored. With a stored sort but an
		/// unsorted grid, the stored sort is applied. The final Sort always reapplies the grid's
		/// current column and order, so new rows fall into place; it relies on SortedColumn being
		/// set by then.
		/// </summary>
		private void SortByActualColumnAndOrder()
		{
			if (sortOrder == SortOrder.None || "" == sortedColumn)
			{
				sortedColumn = ColumnCREATED;
				sortOrder = SortOrder.Descending;
				mainDataGridView.Sort(mainDataGridView.Columns[sortedColumn], sortOrder == SortOrder.Ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
			}
			else if (mainDataGridView.SortedColumn == null)
			{
				mainDataGridView.Sort(mainDataGridView.Columns[sortedColumn], sortOrder == SortOrder.Ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
			}

			mainDataGridView.Sort(mainDataGridView.Columns[mainDataGridView.SortedColumn.Name], mainDataGridView.SortOrder == SortOrder.Ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
		}

		/// <summary>
		/// ColLocation takes the width the other columns leave, but never less than its floor. For
		/// example, client width 1200 with 900 px of other columns gives 295, while a result below
		/// a 215 floor stays 215.
		/// </summary>
		private void FitColumnLocation()
		{
			int freeSpace = mainDataGridView.ClientSize.Width - (ColModel.Width + ColAnalysis.Width + ColType.Width + ColCreated.Width + ColStatus.Width + ColProvider.Width) - clientColumnFreeSpace;
			ColLocation.Width = colLocationMinWidth > freeSpace ? colLocationMinWidth : freeSpace;
		}

		/// <summary>
		/// Written by ViewElements inside the Executor action and read by the follow-up that loads
		/// the preview. An empty string means there is nothing to load.
		/// </summary>
		string previewFilePath = "";
		/// <summary>
		/// The GUID cache is checked first, then the cache keyed by the sorted element list. A
		/// cached path whose file is gone is dropped from both caches. If nothing is found, the
		/// view is exported to a temporary JPEG at 600 DPI and the result is recorded in both
		/// caches.
		/// </summary>
		private string ExportImage(View3D view3D, Guid curGuid, List<ElementId> elementIds = null)
		{
			// Base path made of the temporary folder and a random file name.
			string imageFilePath = string.Format("{0}{1}", System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());

			// Keeps the view title up to the first colon, or the whole title when the colon is
			// missing or at position 0.
			string str = (view3D != null ? view3D : Executor.Instance.Document.ActiveView).Title;
			int pos = str.IndexOf(":", 0);
			if (0 < pos)
			{
				str = str.Substring(0, pos);
			}

			// The path that is returned and cached joins the base name, that title prefix and the
			// view name. ExportImage itself is given imageFilePath, and both the preview loader
			// and the caches check the composed path with File.Exists.
			string strPrevImageFilePath = imageFilePath + " - " + str + " - " + (view3D != null ? view3D : Executor.Instance.Document.ActiveView).Name + ".jpg";

			imageFilePath += ".jpg";

			foreach (KeyValuePair<Guid, string> viewImage in viewsImages)
			{
				if (viewImage.Key == curGuid)
				{
					if (File.Exists(viewImage.Value))
					{
						return viewImage.Value;
					}
					else
					{
						// A stale GUID entry is removed together with any element-list entry for
						// the same file, then the code falls through to the next cache or a new
						// export.
						viewsImages.RemoveAll((v) => { return v.Value.CompareTo(viewImage.Value) == 0; });
						elementsImages.RemoveAll((e) => { return e.Value.CompareTo(viewImage.Value) == 0; });
					}

					break;
				}
			}

			if (elementIds != null)
			{
				// Sorts the caller's list in place, so lists stored as keys are sorted too and can
				// be compared element by element.
				elementIds.Sort((e1, e2) => { return e1.Compare(e2); });
				foreach (KeyValuePair<List<ElementId>, string> elementsImage in elementsImages)
				{
					if (elementsImage.Key.Count == elementIds.Count)
					{
						bool chk = false;
						for (int i = 0; i < elementIds.Count; i++)
						{
							if (elementsImage.Key[i].Compare(elementIds[i]) != 0)
							{
								chk = true;
								break;
							}
						}
						if (!chk)
						{
							// A hit found through the element list is also recorded under curGuid,
							// so selecting this package again hits the first cache.
							viewsImages.Add(new KeyValuePair<Guid, string>(curGuid, elementsImage.Value));
							if (File.Exists(elementsImage.Value))
							{
								return elementsImage.Value;
							}
							else
							{
								viewsImages.RemoveAll((v) => { return v.Value.CompareTo(elementsImage.Value) == 0; });
								elementsImages.RemoveAll((e) => { return e.Value.CompareTo(elementsImage.Value) == 0; });
							}

							break;
						}
					}
				}
			}

			ImageExportOptions ieOptions = new ImageExportOptions();
			ieOptions.ExportRange = ExportRange.SetOfViews;
			ieOptions.ImageResolution = ImageResolution.DPI_600;
			ieOptions.ZoomType = ZoomFitType.FitToPage;
			ieOptions.FitDirection = FitDirectionType.Vertical;
			// The pixel size is 82% of the picture box height, for example 164 for a 200 px box.
			ieOptions.PixelSize = (int)(0.82 * previewPictureBox.Height);
			ieOptions.FilePath = imageFilePath;
			List<ElementId> viewsOrSheetsIds = new List<ElementId>();
			// Exports the preview view when there is a package GUID and a view; otherwise the
			// document's active view.
			viewsOrSheetsIds.Add(curGuid != Guid.Empty && view3D != null ? view3D.Id : Executor.Instance.Document.ActiveView.Id);
			ieOptions.SetViewsAndSheets(viewsOrSheetsIds);

			try
			{
				Executor.Instance.Document.ExportImage(ieOptions);
			}
			catch (Exception ex)
			{
				// An empty string tells the loader in ViewElementsExecute to skip loading.
				return "";
			}

			viewsImages.Add(new KeyValuePair<Guid, string>(curGuid, strPrevImageFilePath));
			if (elementIds != null)
			{
				elementsImages.Add(new KeyValuePair<List<ElementId>, string>(elementIds, strPrevImageFilePath));
			}

			return strPrevImageFilePath;
		}


		/// <summary>
		/// Close runs OnClosing, which can cancel closing while downloads are running.
		/// </summary>
		private void closeButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The warning text depends on whether the project package has a remote descriptor
		/// reference. After Yes, a package found only in the project loses its row at once. A
		/// project package is deleted through Executor with syncPackagesDeleting set. If it has a
		/// remote descriptor, the follow-up relabels the row as remote and re-enables Download.
		/// </summary>
		private void removeSelectedButton_Click(object sender, EventArgs e)
		{
			DataGridViewRow row = mainDataGridView.CurrentRow;
			ResultsPackage package = GetItemPackage((Guid)row.Cells[ColumnGUID].Value);
			ResultsPackageDescriptor rpd = null;

			if (package != null)
			{
				rpd = package.ProviderDescriptorReference;
			}

			TaskDialog dataLossWarning = new TaskDialog(Properties.Resources.Text_Warning_Title);
			dataLossWarning.TitleAutoPrefix = false;
			dataLossWarning.MainIcon = TaskDialogIcon.TaskDialogIconWarning;
			dataLossWarning.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
			dataLossWarning.MainInstruction = Properties.Resources.Text_Warning_OnRemovePackageMessage;
			if (rpd != null && rpd != null)
			{
				dataLossWarning.MainContent = Properties.Resources.Text_Warning_OnRemoveRemotePackageContent;
			}
			else
			{
				dataLossWarning.MainContent = Properties.Resources.Text_Warning_OnRemoveLocalPackageContent;
			}
			dataLossWarning.TitleAutoPrefix = false;
			if (TaskDialogResult.Yes != dataLossWarning.Show())
			{
				return;
			}

			// A package that isn't in the project can still have a remote descriptor. That decides
			// below whether the row stays.
			if (rpd == null)
			{
				rpd = GetItemDescriptor((Guid)row.Cells[ColumnGUID].Value);
			}

			bool deleteLocal = false;
			bool refresh = false;
			try
			{
				if (rpd == null)
				{
					mainDataGridView.Rows.RemoveAt(row.Index);
				}
				if (package != null)
				{
					deleteLocal = true;
				}
				if (rpd != null)
				{
					refresh = true;
				}
			}
			catch (Exception ex)
			{
			}

			if (deleteLocal)
			{
				Executor.Instance.TotalEventsExecute("OnRemoveResultsPackage", () =>
				{
					syncPackagesDeleting = true;
					try
					{
						remoteResultsAccess.DeleteResultsPackage(package.GUID);
					}
					catch (Exception ex)
					{
						refresh = false;
						syncPackagesDeleting = false;
					}
					finally
					{
						// When there is no descriptor, or the deletion threw, the active local
						// action is cancelled and the flag and Explore button are reset here.
						if (!refresh)
						{
							Executor.Instance.CancelActiveLocalAction();
							syncPackagesDeleting = false;
							EnableExploreButton();
						}
					}
				},
				() =>
				{
					row.Cells[ColumnLOCATION].Value = GetLocationText(rpd);
					OnSelection((Guid)row.Cells[ColumnGUID].Value);
					downloadButton.Enabled = true;
					EnableExploreButton();
					syncPackagesDeleting = false;
				},
				true);
			}
			else
			{
				EnableExploreButton();
			}
		}

		/// <summary>
		/// Explores the package of the current row; header rows (index &lt; 0) are ignored.
		/// </summary>
		private void exploreButton_Click(object sender, EventArgs e)
		{
			DataGridViewRow row = mainDataGridView.CurrentRow;
			if (row.Index < 0)
				return;

			Guid guid = (Guid)row.Cells[ColumnGUID].Value;
			OnExplore(guid);
		}

		/// <summary>
		/// Works as a toggle. If a thread for this package exists, the user confirms, the provider
		/// is asked to cancel, the thread is aborted and the row goes back to remote. Otherwise a
		/// background Download thread starts and the row shows ProgressStartValue.
		/// </summary>
		private void downloadButton_Click(object sender, EventArgs e)
		{
			DataGridViewRow row = mainDataGridView.CurrentRow;
			if (0 > row.Index)
				return;

			ResultsPackageDescriptor descriptor = GetItemDescriptor((Guid)row.Cells[ColumnGUID].Value);
			if (descriptor == null)
				return;

			foreach (KeyValuePair<Guid, Thread> thr in theThreads)
			{
				if (thr.Key == descriptor.PackageGuid)
				{
					TaskDialog dataLossWarning = new TaskDialog(Properties.Resources.Text_Warning_Title);
					dataLossWarning.TitleAutoPrefix = false;
					dataLossWarning.MainIcon = TaskDialogIcon.TaskDialogIconWarning;
					dataLossWarning.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
					dataLossWarning.MainInstruction = Properties.Resources.Text_Warning_OnStopDownloadMessage;
					dataLossWarning.TitleAutoPrefix = false;
					if (TaskDialogResult.Yes != dataLossWarning.Show())
					{
						return;
					}

					Thread t = thr.Value;
					// The entry is removed before cancelling, so Download's finally finds nothing
					// to remove. The return that follows means the foreach never advances over the
					// changed list.
					theThreads.Remove(thr);

					try
					{
						remoteResultsAccess.InvokeProviderAction(descriptor.Provider, ProviderAction.CancelDownload, descriptor);
					}
					catch (Exception ex)
					{
					}
					try
					{
						if (t.IsAlive)
							t.Abort();
					}
					catch (Exception ex)
					{
					}
					descriptor.State = ResultsPackageState.New;
					mainDataGridView.Rows[row.Index].Cells[ColumnLOCATION].Value = GetLocationText(descriptor);
					OnSelection(descriptor.PackageGuid);

					return;
				}
			}

			downloadButton.Text = Properties.Resources.Text_Btn_StopDownload;
			this.DownloadPackageProgress(descriptor.PackageGuid, ProgressStartValue);

			Thread th = new Thread(Download);
			// Background threads don't keep the process alive after the form closes.
			th.IsBackground = true;
			theThreads.Add(new KeyValuePair<Guid, Thread>(descriptor.PackageGuid, th));
			th.Start(descriptor);
		}

		/// <summary>
		/// Draws every data cell itself: alternating background, bottom and right grid lines, a
		/// progress bar when the text contains Text_Downloading, the text, and a status marker in
		/// the Status column. Setting Handled replaces the default drawing; e.Paint runs first and
		/// is then painted over.
		/// </summary>
		private void mainDataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (0 <= e.RowIndex)
			{
				bool hasMarker = mainDataGridView.Columns[ColumnSTATUS].Index == e.ColumnIndex;
				string text = string.Empty;
				if (e.Value != null)
				{
					text = (string)e.Value;
				}

				Image image = Properties.Resources.Available;
				e.Paint(e.CellBounds, DataGridViewPaintParts.All);
				// Up-to-date text gets the Available image, out-of-date text gets OutOfDate, and
				// anything else, including the empty string, gets Unknown.
				if (hasMarker)
				{
					if (text == Properties.Resources.Text_UpToDate)
					{
						image = Properties.Resources.Available;
					}
					else if (text == Properties.Resources.Text_OutOfDate)
					{
						image = Properties.Resources.OutOfDate;
					}
					else
					{
						image = Properties.Resources.Unknown;
					}
				}

				bool isSelected = (((e.State & DataGridViewElementStates.Selected)) > 0);
				// Even rows use the style's back color and odd rows a light grey. Selected cells
				// use the selection colors instead.
				System.Drawing.Color even = e.RowIndex % 2 == 0 ? e.CellStyle.BackColor : System.Drawing.Color.FromArgb(242, 242, 242);

				using (Brush gridBrush = new SolidBrush(this.mainDataGridView.GridColor),
					   backColorBrush = new SolidBrush(isSelected ? e.CellStyle.SelectionBackColor : even),
					   fontColorBrush = new SolidBrush(isSelected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor))
				{
					using (Pen gridLinePen = new Pen(gridBrush))
					{
						e.Graphics.FillRectangle(backColorBrush, e.CellBounds);

						e.Graphics.DrawLine(gridLinePen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
						e.Graphics.DrawLine(gridLinePen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);

						int downloadProgress = 0;
						{
							// The Downloading text and "%" are stripped and the rest parsed, so
							// "Downloading42%" gives 42. A parse failure counts as 10, and values
							// outside 1 to 100 draw no bar.
							if (text.Contains(Properties.Resources.Text_Downloading))
							{
								int downloadProgressAr = 1;
								try
								{
									downloadProgressAr = Int32.Parse(((string)e.Value).Replace(Properties.Resources.Text_Downloading, "").Replace("%", ""));
								}
								catch (Exception ex)
								{
									downloadProgressAr = 10;
								}

								if (0 < downloadProgressAr && downloadProgressAr <= 100)
								{
									downloadProgress = downloadProgressAr;
								}
							}
						}

						// The bar width is fraction × cell width − 2 × margin. For example, 42% of
						// 200 px with a margin of 2 gives 84 − 4 = 80 px.
						float popr = downloadProgress / 100f;
						if (0 < popr)
						{
							e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(163, 189, 242)), e.CellBounds.X + marginX, e.CellBounds.Y + marginY, Convert.ToInt32(popr * e.CellBounds.Width - 2 * marginX), e.CellBounds.Height - 2 * marginY);
						}

						if (e.Value != null)
						{
							// The marker is a square whose side is the cell height less both
							// margins. In the Status column the text moves right by that side plus
							// one margin, and it is centred vertically on the font height.
							int heightMarker = e.CellBounds.Bottom - e.CellBounds.Top - 2 * marginY;
							e.Graphics.DrawString((String)e.Value, e.CellStyle.Font, fontColorBrush, e.CellBounds.X + marginX + (hasMarker ? heightMarker + marginX : 0), e.CellBounds.Y + (int)(0.5 * (e.CellBounds.Height - e.CellStyle.Font.Height)), StringFormat.GenericDefault);
							if (hasMarker)
							{
								e.Graphics.DrawImage(image, e.CellBounds.Left + marginX, e.CellBounds.Top + marginY, heightMarker, heightMarker);
							}
						}
						e.Handled = true;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Header double-clicks (row −1) are ignored; any data row is explored.
		/// </summary>
		private void mainDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0)
				return;

			Guid guid = (Guid)mainDataGridView.Rows[e.RowIndex].Cells[ColumnGUID].Value;
			OnExplore(guid);
		}

		/// <summary>
		/// Ignored while initializing or without a document. With no row, or a header row, the
		/// panel is reset and, if the form is visible, the preview shows no package elements.
		/// Otherwise the package or descriptor returned by OnSelection decides which elements are
		/// previewed.
		/// </summary>
		private void mainDataGridView_SelectionChanged(object sender, EventArgs e)
		{
			if (initializing || currentDocument == null)
			{
				return;
			}

			if (itemSelecting < 0 && mainDataGridView.CurrentRow == null)
			{
				this.OnSelection();
				if (this.Visible)
				{
					this.ViewElementsExecute(null);
				}
				return;
			}

			DataGridViewRow row = itemSelecting < 0 ? mainDataGridView.CurrentRow : mainDataGridView.Rows[itemSelecting];
			if (row.Index < 0)
			{
				this.OnSelection();
				if (this.Visible)
				{
					this.ViewElementsExecute(null);
				}
				return;
			}

			if (row.Cells[ColumnGUID].Value != null)
			{
				object selected = this.OnSelection((Guid)row.Cells[ColumnGUID].Value);
				ResultsPackage package = selected as ResultsPackage;
				if (package != null)
				{
					this.ViewElementsExecute(package.ElementIds);
					return;
				}

				ResultsPackageDescriptor descriptor = selected as ResultsPackageDescriptor;
				if (descriptor != null)
				{
					this.ViewElementsExecute(descriptor.Elements);
					return;
				}
			}

		}

		/// <summary>
		/// Compares cells as strings by default. Created cells are compared as parsed dates. When
		/// two dates are equal, a RequiredReinforcement package sorts after a package of another
		/// type, ascending. For example, a RequiredReinforcement row and a Static row with the same
		/// time get 1.
		/// </summary>
		private void mainDataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
		{
			e.SortResult = string.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());

			DateTime v1, v2;
			if (e.Column.Name == ColumnCREATED
				&& DateTime.TryParse(e.CellValue1.ToString(), out v1)
				&& DateTime.TryParse(e.CellValue2.ToString(), out v2)
				)
			{
				if (v1 < v2)
					e.SortResult = -1;
				else if (v1 == v2)
				{
					e.SortResult = 0;

					ResultsPackageTypes resultsType1 = 0;
					ResultsPackageTypes resultsType2 = 0;
					// Reads the type of row 1 and then row 2, using resultsType2 as the scratch
					// value and copying it into resultsType1 after the first pass. A GUID found in
					// neither list counts as type 0.
					for (int k = 1; k <= 2; k++)
					{
						Guid guid = (Guid)mainDataGridView.Rows[k == 1 ? e.RowIndex1 : e.RowIndex2].Cells[ColumnGUID].Value;
						ResultsPackage package = GetItemPackage(guid);
						if (package != null)
						{
							resultsType2 = package.ResultsPackageType;
						}
						else
						{
							ResultsPackageDescriptor descriptor = GetItemDescriptor(guid);
							if (descriptor != null)
							{
								resultsType2 = descriptor.ResultsPackageTypes;
							}
						}

						if (k == 1)
							resultsType1 = resultsType2;
					}
					if (resultsType1 != resultsType2)
					{
						if (resultsType1 == ResultsPackageTypes.RequiredReinforcement)
							e.SortResult = 1;
						else if (resultsType2 == ResultsPackageTypes.RequiredReinforcement)
							e.SortResult = -1;
					}
				}
				else if (v1 > v2)
					e.SortResult = 1;
			}

			// Ties fall back to row positions. The descending branch flips the sign because the
			// grid negates results for a descending sort, so equal rows keep their current order
			// in both directions.
			if (System.Windows.Forms.SortOrder.Ascending == e.Column.HeaderCell.SortGlyphDirection && e.SortResult == 0)
			{
				e.SortResult = e.RowIndex1 < e.RowIndex2 ? -1 : 1;
			}
			if (System.Windows.Forms.SortOrder.Descending == e.Column.HeaderCell.SortGlyphDirection && e.SortResult == 0)
			{
				e.SortResult = e.RowIndex1 < e.RowIndex2 ? 1 : -1;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Refits ColLocation whenever the grid's client area is resized.
		/// </summary>
		private void mainDataGridView_ClientSizeChanged(object sender, EventArgs e)
		{
			FitColumnLocation();
		}

		/// <summary>
		/// Setting ColLocation.Width raises this event again. The second pass computes the same
		/// width, so no further change or event follows.
		/// </summary>
		private void mainDataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			FitColumnLocation();
		}

		/// <summary>
		/// Opens contextual help for this dialog's context id.
		/// </summary>
		private void HelpButton_Click(object sender, EventArgs e)
		{
			new ContextualHelp(ContextualHelpType.ContextId, "CONC_RESULTS_MANAGER_DIALOG").Launch();
		}

		/// <summary>
		/// Clears the flag that ShowManager set, then runs the selection handler once so the first
		/// selected row's details and preview appear.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			initializing = false;
			if (mainDataGridView.Rows.Count > 0)
			{
				this.mainDataGridView_SelectionChanged(null, null);
			}
		}

		/// <summary>
		/// Asks for confirmation only when a live download thread belongs to a package that is not
		/// yet in the project; No cancels the close. Then downloads are stopped and all static
		/// event handlers removed, so the closed form gets no more events.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			bool stopingExists = false;
			if (remoteResultsAccess != null)
			{
				foreach (KeyValuePair<Guid, Thread> thr in theThreads)
				{
					if (thr.Value.IsAlive)
					{
						bool descriptrorIn = false;
						foreach (ResultsPackage pack in remoteResultsAccess.ResultsPackages)
						{
							if (pack.GUID == thr.Key)
							{
								descriptrorIn = true;
								break;
							}
						}

						if (!descriptrorIn)
						{
							stopingExists = true;
							break;
						}
					}
				}
			}

			if (stopingExists)
			{
				TaskDialog dataLossWarning = new TaskDialog(Properties.Resources.Text_Warning_Title);
				dataLossWarning.TitleAutoPrefix = false;
				dataLossWarning.MainIcon = TaskDialogIcon.TaskDialogIconWarning;
				dataLossWarning.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
				dataLossWarning.MainInstruction = Properties.Resources.Text_Warning_OnCloseMessage;
				dataLossWarning.MainContent = Properties.Resources.Text_Warning_OnCloseContent;
				dataLossWarning.TitleAutoPrefix = false;
				if (TaskDialogResult.Yes != dataLossWarning.Show())
				{
					this.DialogResult = DialogResult.None;
					e.Cancel = true;
					return;
				}
			}

			this.AbortThreads();

			ResultsAccess.PackagesStatusChanged -= new EventHandler<PackagesStatusChangedEventArgs>(RemoteResultsAccess_PackagesStatusChanged);
			ResultsAccess.PackagesAdded -= new EventHandler<PackagesAddedEventArgs>(RemoteResultsAccess_PackagesAdded);
			ResultsAccess.PackagesDeleted -= new EventHandler<PackagesDeletedEventArgs>(RemoteResultsAccess_PackagesDeleted);
			ResultsProvidersEventsManager.ProviderEvent -= ResultsProvidersEventsManager_ProviderEvent;

			RemoteResultsAccess.ResultsDescriptorsChanged -= RemoteResultsAccess_ResultsDescriptorsChanged;

			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Stores the sort for the next instance and runs any pending exploration. It also
		/// schedules deletion of the preview views, deletes the cached images, and disposes
		/// Executor before releasing its triggers.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if (mainDataGridView.SortedColumn != null)
			{
				sortedColumn = mainDataGridView.SortedColumn.Name;
			}
			sortOrder = mainDataGridView.SortOrder;

			if (exploreCurrent.Key)
			{
				try
				{
					Command.OnSelectedResults(this, exploreCurrent.Value);
				}
				catch
				{
				}

				exploreCurrent = new KeyValuePair<bool, Guid>(false, Guid.Empty);
			}

			// Each view is deleted inside an Executor action, and only if its document is still
			// valid and modifiable when that action runs. The entry is removed from DocView3Ds
			// only after a successful delete.
			foreach (KeyValuePair<string, View3D> docView in Executor.DocView3Ds)
			{
				Document doc = ResultsAccess.GetDocument(docView.Key);
				if (doc != null && doc.IsValidObject)
				{
					if (docView.Value != null)
					{
						Executor.Instance.TotalEventsExecute("OnClosed", () =>
						{
							try
							{
								if (doc.IsModifiable)
								{
									doc.Delete(docView.Value.Id);
									Executor.DocView3Ds.Remove(docView);
								}
							}
							catch
							{
							}
						}
						, null, true);
					}
				}
			}

			// Walking viewsImages alone covers every file, because each path stored in
			// elementsImages is also stored in viewsImages. A file that can't be deleted because
			// of an IOException is left on disk.
			foreach (KeyValuePair<Guid, string> viewImage in viewsImages)
			{
				try
				{
					if (File.Exists(viewImage.Value))
					{
						File.Delete(viewImage.Value);
					}
				}
				catch (IOException ex)
				{
				}
			}

			Executor.Dispose();
			Executor.ReleaseExternalEventsTrigger(true);
		}
	}
}
