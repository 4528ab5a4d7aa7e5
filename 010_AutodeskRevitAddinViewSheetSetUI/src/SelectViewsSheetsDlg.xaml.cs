/*
 * A WPF child dialog for choosing which views and sheets belong to named view/sheet sets in a
 * Revit document, and for creating, copying, renaming, deleting and saving those sets. A
 * ViewSheetSetViewModel is the DataContext, and the handlers edit its collection and current set.
 * After changing the collection they re-sort it by name into a new collection and raise
 * property-change notifications by string name. Deleted stored sets wait in a list until
 * SaveViewSheetSets passes them, with the view model, to ViewSheetSetUtility. After most edits
 * NotifyModifiedChanged recomputes IsModified by comparing the view model against the stored sets,
 * the session view ids and the set that was current when the dialog opened or last saved. An
 * optional preview panel widens the window to the left and builds a Revit PreviewControl for a
 * single active view at idle priority.
 */
using Autodesk.Revit.Addin.ViewSheetSetUI.Controller;
using Autodesk.Revit.Addin.ViewSheetSetUI.Dialog;
using Autodesk.Revit.Addin.ViewSheetSetUI.Model;
using Autodesk.Revit.Addin.ViewSheetSetUI.Properties;
using Autodesk.Revit.Addin.ViewSheetSetUI.ViewModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Autodesk.Revit.Addin.ViewSheetSetUI
{
    public partial class SelectViewsSheetsDlg : ChildWindow
    {
        /// <summary>
        /// Holds the set collection, current set, printable views, filter items and search string;
        /// every handler reads and edits state through it rather than through the controls.
        /// </summary>
        private ViewSheetSetViewModel _viewSheetSetViewModel;
        /// <summary>
        /// Stored sets the user deleted, held here until save, so nothing is removed from the
        /// document before SaveViewSheetSets runs; a non-empty list alone makes HasModified return
        /// true.
        /// </summary>
        private List<ViewSheetSetEntity> _pendingForDel;
        private Document _doc;
        private ViewSheetSetUIData _data;

        /// <summary>
        /// Registered as a dependency property, so bindings see each value NotifyModifiedChanged
        /// assigns; with no metadata given it starts as false.
        /// </summary>
        public static readonly DependencyProperty IsModifiedProperty =
            DependencyProperty.Register(nameof(IsModified), typeof(bool), typeof(SelectViewsSheetsDlg));

        public bool IsModified
        {
            get { return (bool)GetValue(IsModifiedProperty); }
            set { SetValue(IsModifiedProperty, value); }
        }

        /// <summary>
        /// Snapshot of the current set taken at construction and after each committed save;
        /// HasModified compares it by reference with the current set, so choosing another set
        /// counts as a change.
        /// </summary>
        public IViewSheetSetEntity PreviousViewSheetSetEntity { get; set; }
        /// <summary>
        /// Forwards to the view model so that code and XAML bindings share one current set.
        /// </summary>
        public IViewSheetSetEntity CurrentViewSheetSetEntity
        {
            get
            {
                return _viewSheetSetViewModel.CurrentViewSheetSetEntity;
            }
            set
            {
                _viewSheetSetViewModel.CurrentViewSheetSetEntity = value;
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// InitializeComponent must run before the named controls are used, and the view model must
        /// exist before PreviousViewSheetSetEntity is read, because the getter forwards to it. The
        /// WindowInteropHelper gives the dialog the native parent window handle from data as its
        /// owner.
        /// </summary>
        internal SelectViewsSheetsDlg(Document doc, ViewSheetSetUIData data)
        {
            InitializeComponent();
            _doc = doc;
            _data = data;
            new WindowInteropHelper(this).Owner = data.GetParentHwnd();
            _viewSheetSetViewModel = new ViewSheetSetViewModel(doc, data);

            PreviousViewSheetSetEntity = CurrentViewSheetSetEntity;

            _pendingForDel = new List<ViewSheetSetEntity>();
            

            DataContext = _viewSheetSetViewModel;
            ComboBoxFilter.ItemsSource = _viewSheetSetViewModel.ViewFilterItems;
            // Index 1 selects the second filter item; CheckBoxInFilterCombo_Checked uses the same
            // index space, a ViewFilterType cast to int.
            ComboBoxFilter.SelectedIndex = 1;
        }

        /// <summary>
        /// One handler serves both Checked and Unchecked and tells them apart by the routed event
        /// name. The Contains guards keep ViewIds free of duplicates and skip absent ids, so a
        /// check event that matches the existing state changes nothing.
        /// </summary>
        private void CheckBoxInListView_Checked(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;
            if (cb is object)
            {
                var view = cb.Tag as ViewEntity;
                if (view is object)
                {
                    if (e.RoutedEvent.Name == "Unchecked" && CurrentViewSheetSetEntity.ViewIds.Contains(view.Id))
                    {
                        CurrentViewSheetSetEntity.ViewIds.Remove(view.Id);
                    }
                    if (e.RoutedEvent.Name == "Checked" && !CurrentViewSheetSetEntity.ViewIds.Contains(view.Id))
                    {
                        CurrentViewSheetSetEntity.ViewIds.Add(view.Id);
                    }
                }
            }

            // The count and all/any/none state are derived from ViewIds, so they are re-raised by
            // name after each toggle.
            _viewSheetSetViewModel.OnPropertyChanged("IncludeViewCountInCurrentView");
            _viewSheetSetViewModel.OnPropertyChanged("IncludeAllAnyNoneVisibleView");
            NotifyModifiedChanged();
        }

        /// <summary>
        /// CollectionViewSource filter that hides ViewEntity items whose Visible is false; items of
        /// other types keep the default Accepted value of true.
        /// </summary>
        private void PrintableViews_Filter(object sender, FilterEventArgs e)
        {
            var viewEntity = e.Item as ViewEntity;
            if (viewEntity is null) return;

            e.Accepted = viewEntity.Visible ? true : false;
        }

        /// <summary>
        /// Active mirrors the list selection: added items gain it and removed items lose it.
        /// </summary>
        private void ListViewOption_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // set Active to newly selected ones
            foreach (var addedItem in e.AddedItems.OfType<ViewEntity>())
            {
                addedItem.Active = true;
            }

            // clear Active to previously selected ones
            foreach (var removedItem in e.RemovedItems.OfType<ViewEntity>())
            {
                removedItem.Active = false;
            }

            // if there's only one active view, show its preview
            _viewSheetSetViewModel.OnPropertyChanged("SingleActiveViewInCurrentView");
            // Single throws unless exactly one printable view is Active, so this relies on
            // SingleActiveViewInCurrentView being true only in that case.
            if (_viewSheetSetViewModel.SingleActiveViewInCurrentView)
            {
                UpdatePreview(_viewSheetSetViewModel.PrintableViews.Single(v => v.Active));
            }

            NotifyModifiedChanged();
        }

        /// <summary>
        /// Builds a set name not used by any set, the in-session entry included. Example with names
        /// "Set 1" and "Set 2" and key "Set": "Set 1" and "Set 2" are taken, so "Set 3" is
        /// returned. With canUseKeyName true, a free key is returned as it is with no suffix.
        /// </summary>
        private string GetUniqueNewSetName(string keyName = "", bool canUseKeyName = false)
        {
            if (string.IsNullOrWhiteSpace(keyName))
            {
                keyName = Properties.Resources.STR_DefaultSetName;
            }
            // A lazy query: each Contains below enumerates ViewSheetSets again. The loop ends
            // because the collection is finite and the counter only grows.
            var existingNames = _viewSheetSetViewModel.ViewSheetSets.Select(vss => vss.Name);
            if (canUseKeyName && !existingNames.Contains(keyName))
            {
                return keyName;
            }

            int nameIndex = 1;
            string uniqueName = "";
            while (true)
            {
                uniqueName = keyName + " " + nameIndex.ToString(CultureInfo.InvariantCulture);
                if (!existingNames.Contains(uniqueName))
                {
                    break;
                }
                nameIndex++;
            }

            return uniqueName;
        }

        /// <summary>
        /// NewNameDlg gets the names of stored sets only, because the in-session entry is filtered
        /// out; the fourth argument is null, so no source set is given.
        /// </summary>
        private void ButtonCreate_Click(object sender, RoutedEventArgs e)
        {
            string uniqueNameForNewSet = GetUniqueNewSetName();

            var existingNames = _viewSheetSetViewModel.ViewSheetSets.Where(vs => !vs.InSession).Select(vs => vs.Name).ToList();
            var newVsDlg = new NewNameDlg(uniqueNameForNewSet, existingNames, false, null);
            if (newVsDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var newViewSheetSetEntity = new NewlyCreatedViewSheetSetEntity(newVsDlg.NewName, newVsDlg.ViewIds);

                _viewSheetSetViewModel.ViewSheetSets.Add(newViewSheetSetEntity);
                // Sorting builds a new ObservableCollection instead of reordering in place, which
                // is why ViewSheetSets is raised explicitly afterwards.
                _viewSheetSetViewModel.ViewSheetSets = new ObservableCollection<IViewSheetSetEntity>(
                    _viewSheetSetViewModel.ViewSheetSets.OrderBy(view => view.Name));
                // Set after the replacement, so the current set is an item of the new collection.
                CurrentViewSheetSetEntity = newViewSheetSetEntity;
                _viewSheetSetViewModel.OnPropertyChanged("ViewSheetSets");
            }

            // Runs even when the name dialog is cancelled; the result is simply recomputed.
            NotifyModifiedChanged();
        }

        /// <summary>
        /// The in-session set can't be deleted. Any answer but Yes in the Revit TaskDialog leaves
        /// everything unchanged.
        /// </summary>
        private void ButtonDel_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentViewSheetSetEntity is InSessionViewSheetSetEntity) return; // can not delete default one "<Show In Session Only>"

            TaskDialog warning = new TaskDialog(Properties.Resources.STR_Deleting_Title);
            warning.MainInstruction = Properties.Resources.STR_Deleting;
            warning.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.Cancel;
            warning.TitleAutoPrefix = false;

            if (warning.Show() != TaskDialogResult.Yes) return;

            // Only stored sets (ViewSheetSetEntity) are queued for deletion; a newly created set
            // was never saved, so removing it from the collection is enough.
            if (CurrentViewSheetSetEntity is ViewSheetSetEntity
                && !_pendingForDel.Contains(CurrentViewSheetSetEntity as ViewSheetSetEntity))
            {
                _pendingForDel.Add(CurrentViewSheetSetEntity as ViewSheetSetEntity);
            }

            if (_viewSheetSetViewModel.ViewSheetSets.Contains(CurrentViewSheetSetEntity))
            {
                _viewSheetSetViewModel.ViewSheetSets.Remove(CurrentViewSheetSetEntity);
                _viewSheetSetViewModel.ViewSheetSets = new ObservableCollection<IViewSheetSetEntity>(
                    _viewSheetSetViewModel.ViewSheetSets.OrderBy(view => view.Name));
            }

            // First throws on an empty collection; the code expects at least one set to remain
            // after the removal.
            CurrentViewSheetSetEntity = _viewSheetSetViewModel.ViewSheetSets.First();
            _viewSheetSetViewModel.OnPropertyChanged("ViewSheetSets");

            NotifyModifiedChanged();
        }

        /// <summary>
        /// The suggested name comes from the duplicate template applied to the current name.
        /// canUseKeyName is true, so the templated name is used as it is when free and numbered
        /// otherwise.
        /// </summary>
        private void ButtonCopy_Click(object sender, RoutedEventArgs e)
        {
            string uniqueNameForNewSet = GetUniqueNewSetName(
                string.Format(Properties.Resources.STR_DuplicateNameTemplate, CurrentViewSheetSetEntity.Name), true);

            var existingNames = _viewSheetSetViewModel.ViewSheetSets.Where(vs => !vs.InSession).Select(vs => vs.Name).ToList();
            // The current set is passed as the source, and the new entity takes its view ids from
            // the dialog's ViewIds, not straight from the source set.
            var newVsDlg = new NewNameDlg(uniqueNameForNewSet, existingNames, false, CurrentViewSheetSetEntity);
            if (newVsDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var newViewSheetSetEntity = new NewlyCreatedViewSheetSetEntity(newVsDlg.NewName, newVsDlg.ViewIds);
                _viewSheetSetViewModel.ViewSheetSets.Add(newViewSheetSetEntity);
                _viewSheetSetViewModel.ViewSheetSets = new ObservableCollection<IViewSheetSetEntity>(
                    _viewSheetSetViewModel.ViewSheetSets.OrderBy(view => view.Name));
                CurrentViewSheetSetEntity = newViewSheetSetEntity;
                _viewSheetSetViewModel.OnPropertyChanged("ViewSheetSets");
            }

            NotifyModifiedChanged();
        }

        /// <summary>
        /// The third argument is true and the initial name is the current one. The entity is
        /// renamed in place, so HasModified sees the change by comparing Name with the stored
        /// ViewSheetSet.Name.
        /// </summary>
        private void ButtonRename_Click(object sender, RoutedEventArgs e)
        {
            var existingNames = _viewSheetSetViewModel.ViewSheetSets.Where(vs=>!vs.InSession).Select(vs=>vs.Name).ToList();
            var renameDlg = new NewNameDlg(CurrentViewSheetSetEntity.Name, existingNames, true, null);
            if (renameDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                CurrentViewSheetSetEntity.Name = renameDlg.NewName;
                _viewSheetSetViewModel.ViewSheetSets = new ObservableCollection<IViewSheetSetEntity>(
                    _viewSheetSetViewModel.ViewSheetSets.OrderBy(view => view.Name));
                _viewSheetSetViewModel.OnPropertyChanged("ViewSheetSets");

                // Raised so that bindings showing the current set's name pick up the new value.
                _viewSheetSetViewModel.OnPropertyChanged("CurrentViewSheetSetEntity");
            }

            NotifyModifiedChanged();
        }

        /// <summary>
        /// Toggles the panel. When opening it, a preview is shown only if exactly one view is
        /// Active; the Count check is what makes the Single call legal. Otherwise the panel opens
        /// with its no-preview placeholder.
        /// </summary>
        private void ButtonPreview_Click(object sender, RoutedEventArgs e)
        {
            if (PreviewPanel.Visibility == Visibility.Visible)
            {
                TurnOffPreview();
                ButtonPreview.Content = Properties.Resources.STR_PreviewOff;
            }
            else
            {
                if (_viewSheetSetViewModel.PrintableViews.Count(v => v.Active) == 1)
                {
                    TurnOnPreview(_viewSheetSetViewModel.PrintableViews.Single(v => v.Active));
                }
                else
                {
                    TurnOnPreview(null);
                }
                ButtonPreview.Content = Properties.Resources.STR_PreviewOn;
            }
        }

        /// <summary>
        /// Restores the placeholders, then shrinks the window by the panel width and moves Left
        /// right by the same amount, so the right edge stays put. The width is read before
        /// collapsing, while ActualWidth is still valid. MinWidth is lowered before Width so the
        /// smaller width isn't held up by the old minimum. Example: panel 300, Left 100, Width 900
        /// gives Left 400, Width 600.
        /// </summary>
        private void TurnOffPreview()
        {
            SetPreviewHintText(Properties.Resources.STR_Label_NoPreview);
            mLabelNoPreviewHint.Visibility = System.Windows.Visibility.Visible;
            mImageNoPreview.Visibility = System.Windows.Visibility.Visible;
            mRectangleNoPreview.Visibility = System.Windows.Visibility.Visible;
            var oldPreviewPanelWidth = PreviewPanel.ActualWidth;
            PreviewPanel.Visibility = System.Windows.Visibility.Collapsed;
            Window.Left += oldPreviewPanelWidth;
            Window.MinWidth -= oldPreviewPanelWidth;
            Window.Width -= oldPreviewPanelWidth;
        }

        /// <summary>
        /// A wrapping TextBlock tooltip lets a long view title that doesn't fit the label be read
        /// in full.
        /// </summary>
        private void SetPreviewHintText(string previewHint)
        {
            mLabelPreviewHint.Text = previewHint;
            var previewHintToolTip = new TextBlock();
            previewHintToolTip.Text = previewHint;
            previewHintToolTip.TextWrapping = TextWrapping.Wrap;
            mLabelPreviewHint.ToolTip = previewHintToolTip;
        }

        /// <summary>
        /// UpdateLayout forces a measure pass so ActualWidth is the panel's real width before the
        /// window grows to the left by it. Width is raised before MinWidth so the new minimum never
        /// exceeds the current width. With a null entity the placeholders stay as TurnOffPreview
        /// left them.
        /// </summary>
        private void TurnOnPreview(ViewEntity viewEntity)
        {
            if (PreviewPanel.Visibility != System.Windows.Visibility.Visible)
            {
                PreviewPanel.Visibility = System.Windows.Visibility.Visible;
                PreviewPanel.UpdateLayout();
                Window.Left -= PreviewPanel.ActualWidth;
                Window.Width += PreviewPanel.ActualWidth;
                Window.MinWidth += PreviewPanel.ActualWidth;
            }

            if (viewEntity is object)
            {
                mLabelNoPreviewHint.Visibility = System.Windows.Visibility.Hidden;
                mImageNoPreview.Visibility = System.Windows.Visibility.Hidden;
                mRectangleNoPreview.Visibility = System.Windows.Visibility.Hidden;
                SetPreviewHintText(string.Format(Properties.Resources.STR_Label_PreviewTemplate, viewEntity.ViewTitle));
                // delay to let preview update happen later 
                // to let the app show PreviewPanel(show/hide transition) quickly
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(delegate
                {
                    // Each queued call disposes the previous control first, so when several are
                    // queued the last one to run decides what is shown.
                    UpdatePreviewContent(viewEntity.View.Id);
                }));
            }
        }

        /// <summary>
        /// Does the same as the content step of TurnOnPreview, but only while the panel is open, so
        /// selection changes with the preview off create no controls.
        /// </summary>
        private void UpdatePreview(ViewEntity viewEntity)
        {
            if (PreviewPanel.Visibility == System.Windows.Visibility.Visible
                && viewEntity is object)
            {
                mLabelNoPreviewHint.Visibility = System.Windows.Visibility.Hidden;
                mImageNoPreview.Visibility = System.Windows.Visibility.Hidden;
                mRectangleNoPreview.Visibility = System.Windows.Visibility.Hidden;
                SetPreviewHintText(string.Format(Properties.Resources.STR_Label_PreviewTemplate, viewEntity.ViewTitle));
                // delay to let preview update happen later 
                // to let the app show PreviewPanel(show/hide transition) quickly
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(delegate
                {
                    UpdatePreviewContent(viewEntity.View.Id);
                }));
            }
        }

        /// <summary>
        /// The old control is disposed first, so at most one PreviewControl is held. If
        /// construction throws, the panel stays empty, and the host is made visible either way.
        /// </summary>
        private void UpdatePreviewContent(ElementId viewId)
        {
            DisposePreviewControl();

            try
            {
                var previewControl = new PreviewControl(_doc, viewId);
                mPreviewContent.Child = previewControl;
                mPreviewContent.Visible = true;
            }
            catch (Exception) { }
            mWindowsFormsHost.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// The control is hidden before it is disposed. Child is cleared in every case, so a second
        /// call finds no child and only sets Child to null again, as happens when OnClosed follows
        /// an earlier update.
        /// </summary>
        private void DisposePreviewControl()
        {
            var previewControl = mPreviewContent.Child as PreviewControl;
            if (previewControl is object)
            {
                mPreviewContent.Visible = false;
                previewControl.Visibility = System.Windows.Visibility.Hidden;
                previewControl.Dispose();
            }
            mPreviewContent.Child = null;
        }

        /// <summary>
        /// Saves the view model's sets and the queued deletions in one utility call and returns its
        /// transaction status. Only on Committed does it refresh the session view ids, take the new
        /// snapshot and recompute IsModified.
        /// </summary>
        private TransactionStatus SaveViewSheetSets()
        {
            var result = ViewSheetSetUtility.SaveViewSheetSets(
                _doc,
                _data,
                _viewSheetSetViewModel,
                _pendingForDel);
            if (result == TransactionStatus.Committed)
            {
                // refresh in-session views for next SelectViewsSheetsDlg
                var inSessionVss = _viewSheetSetViewModel.ViewSheetSets.OfType<InSessionViewSheetSetEntity>().SingleOrDefault();
                if (inSessionVss is object)
                {
                    // Maps each printable ViewEntity Id to its Revit View id; ToDictionary throws
                    // on a duplicate key. Example: in-session ids [a, b] with only a mapped to V1
                    // stores [V1]; ids with no printable view are dropped.
                    var guardViewsDict = _viewSheetSetViewModel.PrintableViews.ToDictionary(k => k.Id, v => v.View.Id);
                    var inSessionIds = new List<ElementId>();
                    foreach (var id in inSessionVss.ViewIds)
                    {
                        if (guardViewsDict.ContainsKey(id))
                        {
                            inSessionIds.Add(guardViewsDict[id]);
                        }
                    }
                    _data.SetInSessionViewIds(inSessionIds);
                }

                // Taking the new snapshot here makes the current set count as unchanged in
                // HasModified.
                PreviousViewSheetSetEntity = CurrentViewSheetSetEntity;

                _viewSheetSetViewModel.OnPropertyChanged("HideUnCheckedViews");
                _viewSheetSetViewModel.OnPropertyChanged("CurrentViewSheetSetEntity");
                NotifyModifiedChanged();
            }

            return result;
        }
        /// <summary>
        /// Saves first, then reports true through DialogResult.
        /// </summary>
        private void ButtonSelect_Click(object sender, RoutedEventArgs e)
        {
            SaveViewSheetSets();

            DialogResult = true;
        }

        /// <summary>
        /// SaveViewSheetSets is not called, so queued deletions and in-memory edits never reach the
        /// document.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void ButtonSearchClear_Click(object sender, RoutedEventArgs e)
        {
            ResetSearch();
        }

        /// <summary>
        /// Setting Text to empty raises TextChanged when the box held text, which calls ResetSearch
        /// again. The inner call makes no further change, so the re-entry stops there.
        /// </summary>
        private void ResetSearch()
        {
            TextBoxSearchBox.Text = string.Empty;
            ButtonSearchClear.Visibility = System.Windows.Visibility.Hidden;
            ButtonSearchIcon.Visibility = System.Windows.Visibility.Visible;
            _viewSheetSetViewModel.SearchString = string.Empty;
        }

        /// <summary>
        /// Acts only when focus moves from one view row to another, and flips Active on the row
        /// that gains focus. IsModified isn't recomputed here.
        /// </summary>
        private void ListViewOption_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // toggle Active on the view item that receives focus from another view item
            if (e.OldFocus is ListViewItem && (e.OldFocus as ListViewItem).Content is ViewEntity
                && e.NewFocus is ListViewItem && (e.NewFocus as ListViewItem).Content is ViewEntity)
            {
                var viewEntity = (e.NewFocus as ListViewItem).Content as ViewEntity;
                viewEntity.Active = !viewEntity.Active;
                _viewSheetSetViewModel.OnPropertyChanged("SingleActiveViewInCurrentView");
                if (_viewSheetSetViewModel.SingleActiveViewInCurrentView)
                {
                    UpdatePreview(_viewSheetSetViewModel.PrintableViews.Single(v => v.Active));
                }
            }
        }

        /// <summary>
        /// Text that is only whitespace counts as cleared; other text is trimmed before it becomes
        /// the view model's search string.
        /// </summary>
        private void TextBoxSearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // text has been cleared when null or white space
            if (string.IsNullOrWhiteSpace(TextBoxSearchBox.Text))
            {
                ResetSearch();
            }
            else
            {
                ButtonSearchClear.Visibility = System.Windows.Visibility.Visible;
                ButtonSearchIcon.Visibility = System.Windows.Visibility.Hidden;
                _viewSheetSetViewModel.SearchString = TextBoxSearchBox.Text.Trim();
            }
        }

        private void ListViewOption_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ListViewOption_Helper(sender);
        }

        /// <summary>
        /// Uses the ViewFilterType int value as the combo index, so the enum order must match the
        /// order of ViewFilterItems. The index is only assigned when it differs, which avoids a
        /// redundant selection change.
        /// </summary>
        private void CheckBoxInFilterCombo_Checked(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;
            if (cb is object && cb.Tag is ViewFilterType)
            {
                var filterType = (ViewFilterType)cb.Tag;
                var index = (int)filterType;
                if (ComboBoxFilter.SelectedIndex != index)
                {
                    ComboBoxFilter.SelectedIndex = index;
                }
                _viewSheetSetViewModel.OnPropertyChanged("IncludeAllAnyNoneVisibleView");
            }
        }

        /// <summary>
        /// Releases the preview control when the window closes.
        /// </summary>
        private void OnClosed(object sender, EventArgs e)
        {
            DisposePreviewControl();
        }

        // listview ListViewOption's first two columns can not be set 
        // in an auto-adaptive way, so the third column takes the remaining width.
        private void ListViewOption_Helper(object sender)
        {
            // The casts assume sender is a ListView with a GridView; anything else fails on the
            // next lines.
            var lv = sender as ListView;
            var gridview = lv.View as GridView;

            var workingWidth = lv.ActualWidth - SystemParameters.VerticalScrollBarWidth;
            var width1 = gridview.Columns[0].ActualWidth;
            var width2 = gridview.Columns[1].ActualWidth;

            // Skips resizing while either leading column reports zero width, before it has been
            // measured. Example: list 600 wide with a 17-wide scroll bar and columns of 40 and 150
            // gives the third column 393.
            if (width1 != 0 && width2 != 0)
            {
                gridview.Columns[2].Width = workingWidth - width1 - width2;
            }
        }

        /// <summary>
        /// Loaded and SizeChanged both call the helper, so the third column fits at first display
        /// and after each resize.
        /// </summary>
        private void ListViewOption_Loaded(object sender, RoutedEventArgs e)
        {
            ListViewOption_Helper(sender);
        }

        /// <summary>
        /// Returns true for any queued deletion or any newly created set. Next, it returns true if
        /// any stored set's name or view ids differ from its ViewSheetSet; SequenceEqual makes the
        /// comparison order-sensitive. It then compares the session ids from _data with the
        /// in-session entry, treating a missing entry or null ids as empty. If all of these match,
        /// only a change of current set away from the snapshot counts.
        /// </summary>
        private bool HasModified()
        {
            var viewSheetSetEntities = _viewSheetSetViewModel.ViewSheetSets;
            if (!_pendingForDel.Any()
                && !viewSheetSetEntities.OfType<NewlyCreatedViewSheetSetEntity>().Any())
            {
                var oldViewSheetSetEntities = viewSheetSetEntities.OfType<ViewSheetSetEntity>();
                if (!oldViewSheetSetEntities.Any(vss =>
                            string.Compare(vss.Name, vss.ViewSheetSet.Name) != 0
                            || !vss.ViewIds.SequenceEqual(vss.ExtractViewIds(vss.ViewSheetSet))))
                {
                    var inSessionViewIds = _data.GetInSessionViewIds();
                    var inSessioninOldVs = viewSheetSetEntities.OfType<InSessionViewSheetSetEntity>().SingleOrDefault();
                    var inSessioninEnum = inSessioninOldVs is null ? null : inSessioninOldVs.ViewIds?.Select(id => new ElementId(id));
                    inSessioninEnum = inSessioninEnum ?? Enumerable.Empty<ElementId>();
                    if (inSessionViewIds.SequenceEqual(inSessioninEnum))
                    {
                        return CurrentViewSheetSetEntity != PreviousViewSheetSetEntity;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Every path that can change sets, selection or the current set calls this so IsModified
        /// stays current.
        /// </summary>
        private void NotifyModifiedChanged()
        {
            IsModified = HasModified();
        }
        /// <summary>
        /// Saves without closing; after a committed save the snapshot and IsModified are refreshed.
        /// </summary>
        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            SaveViewSheetSets();
        }

        /// <summary>
        /// Choosing another set changes CurrentViewSheetSetEntity, which HasModified compares with
        /// the snapshot.
        /// </summary>
        private void ViewSheetSetList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NotifyModifiedChanged();
        }
    }
}
