/*
 * Backs one entry in the view-type filter list by forwarding its checked state to one of the view
 * model's three show flags (2D views, 3D views, sheets). The constructor fixes the type and looks
 * up the display name, and IsChecked reads and writes the matching flag on the shared view model.
 * Filter reads the view model's summary text, so every item shows the same summary.
 */
using System;
using System.ComponentModel;
using Autodesk.Revit.Addin.ViewSheetSetUI.Properties;

namespace Autodesk.Revit.Addin.ViewSheetSetUI.ViewModel
{
  internal class ViewFilterItem: INotifyPropertyChanged
  {
    ViewFilterType _type;
    ViewSheetSetViewModel _viewModel;

    public ViewFilterType ViewFilterType
    {
      get { return _type; }
    }

    public string Name { get; private set; }

    /// <summary>
    /// Only the three ViewFilterType values listed here are accepted; any other value throws
    /// ArgumentException, so an item never exists with an unmapped type.
    /// </summary>
    public ViewFilterItem(ViewFilterType type, ViewSheetSetViewModel viewModel)
    {
      _type = type;
      _viewModel = viewModel;

      if (_type == ViewFilterType.Show2DViews)
      {
        Name = Resources.STR_Filter_2DViews;
      }
      else if (_type == ViewFilterType.Show3DViews)
      {
        Name = Resources.STR_Filter_3DViews;
      }
      else if (_type == ViewFilterType.ShowSheets)
      {
        Name = Resources.STR_Filter_Sheets;
      }
      else
      {
        throw new ArgumentException("Not supported ViewFilterType:" + _type);
      }
    }

    public string Filter
    {
      get { return _viewModel.Filter; }
    }

    public bool IsChecked
    {

      get
      {
        if (_type == ViewFilterType.Show2DViews)
        {
          return _viewModel.Show2DViews;
        }
        else if (_type == ViewFilterType.Show3DViews)
        {
          return _viewModel.Show3DViews;
        }
        else if (_type == ViewFilterType.ShowSheets)
        {
          return _viewModel.ShowSheets;
        }
        else
        {
          throw new ArgumentException("Not supported ViewFilterType:" + _type);
        }
      }

      set
      {
        if (_type == ViewFilterType.Show2DViews)
        {
          _viewModel.Show2DViews = value;
        }
        else if (_type == ViewFilterType.Show3DViews)
        {
          _viewModel.Show3DViews = value;
        }
        else if (_type == ViewFilterType.ShowSheets)
        {
          _viewModel.ShowSheets = value;
        }
        else
        {
          throw new ArgumentException("Not supported ViewFilterType:" + _type);
        }
        // The view model's flag setter already raises "Filter" on the view model itself. This item
        // also raises "Filter" on itself because its Filter property only reads through to the
        // view model, and bindings to this item would not refresh otherwise.
        _viewModel.OnPropertyChanged("IncludeViewCountInCurrentView");
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("Filter"));
        }
      }
    }


    public event PropertyChangedEventHandler PropertyChanged;
  }
}
