/*
 * Holds the state of the view/sheet set dialog: the document's printable views, the view sheet
 * sets sorted by name, the current set, and the filter items. The 2D/3D/sheet flags, the search
 * string and the hide flag are stored as statics on ViewEntity, so every view reads the same
 * values. For that reason each setter raises "Visible" on every affected view. Choosing a current
 * set rewrites each view's Included flag from that set's ids. The tri-state include property adds
 * or removes ids in the current set directly. All notifications go through OnPropertyChanged,
 * which stays silent while Suspended is true.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.Addin.ViewSheetSetUI.Controller;
using Autodesk.Revit.Addin.ViewSheetSetUI.Model;
using Autodesk.Revit.Addin.ViewSheetSetUI.Properties;
using Autodesk.Revit.Addin.ViewSheetSetUI.UI;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.ViewSheetSetUI.ViewModel
{
  public class ViewSheetSetViewModel : INotifyPropertyChanged
  {

    ViewFilterItem[] _viewFilterItems;

    IViewSheetSetEntity _currentViewSheetSetEntity;

    bool _hideUnCheckedViews;

    internal ViewFilterItem[] ViewFilterItems
    {
      get { return _viewFilterItems; }
    }

    /// <summary>
    /// A saved default is used only when a set with that id exists and is a ViewSheetSetEntity.
    /// SingleOrDefault throws if two sets share the id. The in-session set is tried only when no
    /// default id is saved, and Single throws if there is more than one. In every other case the
    /// first set by name is used. If the list is empty this is null, which the setter ignores, so
    /// no current set is chosen.
    /// </summary>
    private void SetDefaultViewSheetSet(Autodesk.Revit.UI.ViewSheetSetUIData data)
    {
      //-- find saved default set
      ElementId setId = data.GetDefaultViewSheetSetId();
      if (setId != ElementId.InvalidElementId)
      {
        IViewSheetSetEntity vssEntity = ViewSheetSets.SingleOrDefault(vss => vss.Id == setId.IntegerValue);

        if (vssEntity != null && vssEntity is ViewSheetSetEntity)
        {
          CurrentViewSheetSetEntity = vssEntity;
          return;
        }
      } 
      //-- If doesn't exist then consider new viewset as default !
      else if ( ViewSheetSets.OfType<InSessionViewSheetSetEntity>().Any()  )
      {
        var inSessionVss = ViewSheetSets.OfType<InSessionViewSheetSetEntity>();
        if( inSessionVss.Any())
        {
          CurrentViewSheetSetEntity = inSessionVss.Single();
          return;
        }
      }         
      CurrentViewSheetSetEntity = ViewSheetSets.FirstOrDefault();
    }
    

    /// <summary>
    /// PrintableViews has to be assigned before SetDefaultViewSheetSet runs, because the
    /// CurrentViewSheetSetEntity setter loops over it. The filter items are built last and hold
    /// this instance.
    /// </summary>
    internal ViewSheetSetViewModel(Document doc, Autodesk.Revit.UI.ViewSheetSetUIData data)
    {
      Suspended = false;
      PrintableViews = Controller.ViewSheetSetUtility.GetPrintableViews(doc);

      ViewSheetSets = new ObservableCollection<IViewSheetSetEntity>(Controller.ViewSheetSetUtility.GetViewSheetSetList(doc, data).OrderBy(view => view.Name));

      SetDefaultViewSheetSet(data);
      //-- Sets thee Previewer options as windows will be re-created
      ViewEntity.EnableVisble = _hideUnCheckedViews;
      ViewEntity.Show2DViews = true;
      ViewEntity.Show3DViews = true;
      ViewEntity.ShowSheets = true;
      ViewEntity.SearchString = string.Empty;
      //--Creates filter list
      _viewFilterItems = new ViewFilterItem[] 
      {  
        new ViewFilterItem( ViewFilterType.Show2DViews, this),
        new ViewFilterItem( ViewFilterType.Show3DViews, this),
        new ViewFilterItem( ViewFilterType.ShowSheets, this)       
      };
    }

    internal bool Suspended { get; set; }    

    
    /// <summary>
    /// Considers only views whose Visible is true. For example, with 3 visible views of which 2 are
    /// included, the getter returns null. It returns true when all are included, and false when
    /// none are included or nothing is visible. In the setter, true includes every visible view and
    /// adds its id; false or null excludes them and removes their ids. Hidden views are left as
    /// they are.
    /// </summary>
    public bool? IncludeAllAnyNoneVisibleView
    {
      get
      {
        IEnumerable<ViewEntity> visibleViews = PrintableViews.Where(v => v.Visible);

        if( visibleViews.Count( v => v.Included) != 0 )
        {
          if( !visibleViews.All( v => v.Included) )
          {
            return null;
          }
          return true;
        }
        return false;

      }
      set
      {
        IEnumerable<ViewEntity> visibleViews = PrintableViews.Where(v => v.Visible);
        if( value.HasValue  && value.Value )
        {
          foreach( ViewEntity view in visibleViews)
          {
            view.Included = true;
            if (!CurrentViewSheetSetEntity.ViewIds.Contains(view.Id))
            {
              CurrentViewSheetSetEntity.ViewIds.Add(view.Id);
            }
          }
        }
        else
        {
          foreach( ViewEntity view in visibleViews)
          {
            view.Included = false;
            if( CurrentViewSheetSetEntity.ViewIds.Contains(view.Id))
            {
              CurrentViewSheetSetEntity.ViewIds.Remove(view.Id);
            }            
          }
        }
        OnPropertyChanged("IncludeViewCountInCurrentView");
      }
    }

    /// <summary>
    /// Counts all printable views, whether visible or not.
    /// </summary>
    public int IncludeViewCountInCurrentView
    {
      get
      {
        return PrintableViews.Count(v => v.Included);
      }
    }

    /// <summary>
    /// True only when exactly one view is both active and visible.
    /// </summary>
    public bool SingleActiveViewInCurrentView
    {
      get
      {
        return PrintableViews.Count(v => v.Active && v.Visible) == 1;
      }
    }

    public bool Show2DViews
    {
      get
      {
        return ViewEntity.Show2DViews;
      }
      set
      {
        // The value is stored statically on ViewEntity, so each view's Visible must be re-raised
        // for bindings to recompute it.
        ViewEntity.Show2DViews = value;
        OnPropertyChanged("Filter");

        foreach (ViewEntity view in PrintableViews)
        {
          view.EmitPropertyChanged("Visible");
        }
      }
    }

    public bool Show3DViews
    {
      get
      {
        return ViewEntity.Show3DViews;
      }
      set
      {
        ViewEntity.Show3DViews = value;
        OnPropertyChanged("Filter");

        foreach (ViewEntity view in PrintableViews)
        {
          view.EmitPropertyChanged("Visible");
        }
      }
    }

    public bool ShowSheets
    {
      get
      {
        return ViewEntity.ShowSheets;
      }
      set
      {
        ViewEntity.ShowSheets = value;
        OnPropertyChanged("Filter");

        foreach (ViewEntity view in PrintableViews)
        {
          view.EmitPropertyChanged("Visible");
        }
      }
    }

    /// <summary>
    /// Examples: 2D only gives the 2D label; 2D plus sheets gives the Multiselect label; all flags
    /// off gives None.
    /// </summary>
    public string Filter
    {
      get
      {
        if (!Show2DViews && !Show3DViews && !ShowSheets)
        {
          return Resources.STR_None;
        }
        else if (Show2DViews && !Show3DViews && !ShowSheets)
        {
          return Resources.STR_Filter_2DViews;
        }
        else if (Show3DViews && !Show2DViews && !ShowSheets)
        {
          return Resources.STR_Filter_3DViews;
        }
        else if (ShowSheets && !Show2DViews && !Show3DViews)
        {
          return Resources.STR_Filter_Sheets;
        }
        else
        {
          return Resources.STR_Multiselect;
        }
      }
    }

    public string SearchString
    {
      get
      {
        return ViewEntity.SearchString;
      }
      set
      {
        // Notifications are raised only when the text actually changes, which avoids re-raising
        // Visible on every view when the same value is set again.
        if (ViewEntity.SearchString != value)
        {
          ViewEntity.SearchString = value;

          foreach (ViewEntity view in PrintableViews)
          {
            view.EmitPropertyChanged("Visible");
          }
          OnPropertyChanged("IncludeViewCountInCurrentView");
        }
      }
    }

    public ObservableCollection<IViewSheetSetEntity> ViewSheetSets { get; set; }

    public ObservableCollection<ViewEntity> PrintableViews { get; private set; }

    /// <summary>
    /// This indicates if to show the view in Sheets
    /// </summary>
    public bool HideUnCheckedViews
    {
      get
      {
        return _hideUnCheckedViews;
      }
      set
      {
        // Only views whose Included is false get a "Visible" notification here. The tri-state
        // value is raised again because the set of visible views may have changed.
        if (_hideUnCheckedViews != value)
        {
          _hideUnCheckedViews = value;

          ViewEntity.EnableVisble = _hideUnCheckedViews;

          foreach (ViewEntity view in PrintableViews.Where(v => !v.Included))
          {
            view.EmitPropertyChanged("Visible");
          }

          OnPropertyChanged("HideUnCheckedViews");
          //-- include change
          OnPropertyChanged("IncludeAllAnyNoneVisibleView");
        }
      }
    }

    public IViewSheetSetEntity CurrentViewSheetSetEntity
    {
      get 
      {
        return _currentViewSheetSetEntity;
      }
      set
      {
        // Null and the already-current set are ignored. Otherwise every view is marked inactive
        // and marked Included only if its id is in the new set. HideUnCheckedViews is then set to
        // true when the set has any ids and false when it is empty.
        if (value != null && _currentViewSheetSetEntity != value)
        {
          _currentViewSheetSetEntity = value;

          foreach (ViewEntity view in PrintableViews)
          {
            view.Active = false;

            if (_currentViewSheetSetEntity.ViewIds.Contains(view.Id))
            {
              view.Included = true;
            }
            else
            {
              view.Included = false;
            }
          }

          HideUnCheckedViews = CurrentViewSheetSetEntity.ViewIds.Any();

          OnPropertyChanged("CurrentViewSheetSetEntity");
          OnPropertyChanged("IncludeViewCountInCurrentView");
          OnPropertyChanged("IncludeAllAnyNoneVisibleView");
        }
      }
    }

    /// <summary>
    /// While Suspended is true, changes are dropped, not queued, so listeners never hear about
    /// changes made during suspension.
    /// </summary>
    internal void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null && !Suspended)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
