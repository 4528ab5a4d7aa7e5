/*
 * Wraps a Revit View as a row of a WPF list, exposing its title, type icon, inclusion and active
 * state. Filtering is static and shared by all instances: the 2D, 3D and sheet flags, the search
 * terms and EnableVisble are read each time Visible is evaluated. Per-row changes to Included and
 * Active raise PropertyChanged for the bound properties that depend on them. Changes to the static
 * filters raise no event, so bound rows don't update from those changes alone.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Reflection;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

#endregion Namespaces

namespace Autodesk.Revit.Addin.ViewSheetSetUI.Model
{
  public class ViewEntity : INotifyPropertyChanged
  {
    private bool _included;
    private View _view;
    private bool _active;
    private int _sequence;
    private bool _is2DView;
    private bool _is3DView;
    private bool _isSheet;

    /// <summary>
    /// Its keys are the twelve view types this class supports; the constructor rejects any other
    /// type.
    /// </summary>
    private static Dictionary<ViewType, string> ViewIconMap { get; set; }

    public static bool Show2DViews { get; set; } = true;
    public static bool Show3DViews { get; set; } = true;
    public static bool ShowSheets { get; set; } = true;
    private static string _searchString;
    private static string _regString;
    public static string SearchString 
    { 
      get
      {
        return _searchString;
      }
      set
      {
        _searchString = value;
        // Each space-separated term becomes a lookahead, so a title must contain every term, in
        // any order. Example: "level 1" gives (?=.*?level)(?=.*?1), which matches "Level 1 -
        // Floor" but not "Level 2". A null value throws, because Split is called on it.
        var searchArray
          = _searchString.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
        _regString = string.Empty;
        for( int i = 0; i < searchArray.Length; ++i )
        {
          _regString += "(?=.*?" + Regex.Escape( searchArray[i] ) + ")";
        }
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    public void EmitPropertyChanged(string property)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(property));
      }
    }

    /// <summary>
    /// produce URI for ICO files using the known name of the current assembly
    /// </summary>
    /// <param name="iconName"></param>
    /// <returns></returns>
    private static string ProduceIconUri( string iconName )
    {
      var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
      return $"pack://application:,,,/{assemblyName};component/Resources/Icons/{iconName}";
    }

    /// <summary>
    /// initialize the search string and the icon for each supported view type
    /// </summary>
    static ViewEntity()
    {
      // Goes through the setter so that _regString starts empty rather than null.
      SearchString = string.Empty;
      ViewIconMap = new Dictionary<ViewType, string>();
      ViewIconMap[ViewType.FloorPlan] = ProduceIconUri( "plan_view_create.ico" );
      ViewIconMap[ViewType.CeilingPlan] = ProduceIconUri( "ceiling_plan_view_create.ico" );
      ViewIconMap[ViewType.Elevation] = ProduceIconUri( "view_elevation_create.ico" );
      ViewIconMap[ViewType.ThreeD] = ProduceIconUri( "view_3d_orthographic_create.ico" );
      ViewIconMap[ViewType.DrawingSheet] = ProduceIconUri( "sheet.ico" );
      ViewIconMap[ViewType.DraftingView] = ProduceIconUri( "view_2d_drafting_create.ico" );
      ViewIconMap[ViewType.EngineeringPlan] = ProduceIconUri( "structural_plan_view_create.ico" );
      ViewIconMap[ViewType.AreaPlan] = ProduceIconUri( "area_scheme_create.ico" );
      ViewIconMap[ViewType.Section] = ProduceIconUri( "view_section_create.ico" );
      ViewIconMap[ViewType.Detail] = ProduceIconUri( "view_2d_callout_create.ico" );
      ViewIconMap[ViewType.Rendering] = ProduceIconUri( "ViewType_Rendering_16x16.png" );
      ViewIconMap[ViewType.ColumnSchedule] = ProduceIconUri( "graphical_column_schedule_create.ico" );
    }
    public ViewEntity( View view, int sequence )
    {
      // Rejecting unmapped view types here keeps the dictionary lookup in ViewTypeIconUri from
      // failing later.
      if (!ViewIconMap.ContainsKey(view.ViewType))
      {
        throw new NotSupportedException();
      }

      _included = false;
      _view = view;
      _active = false;
      _sequence = sequence;
      _is3DView = view is View3D;
      _isSheet = view is ViewSheet;
      // Any view that is neither a View3D nor a ViewSheet counts as 2D for the Show2DViews filter.
      _is2DView = ( !_is3DView && !_isSheet );
    }

    public static bool EnableVisble { get; set; } = true;

    public int Id
    {
      get { return _view.Id.IntegerValue; }
    }

    public string ViewTypeIconUri
    {
      get
      {
        return ViewIconMap[_view.ViewType];
      }
    }

    public ViewType ViewType
    {
      get
      {
        return _view.ViewType;
      }
    }

    public string ViewTitle
    {
      get
      {
        return _view.Title;
      }
    }

    public View View
    {
      get
      {
        return _view;
      }
    }

    public System.Windows.Media.Brush Color
    {
      get
      {
        if (Active)
        {
          return System.Windows.Media.Brushes.Black;
        }
        else
        {
          return System.Windows.Media.Brushes.Blue;
        }
      }
    }

    public System.Windows.FontWeight FontWeight
    {
      get
      {
        if (Active)
        {
          // On the OpenType scale, 800 is extra-bold and 400 is normal weight.
          return System.Windows.FontWeight.FromOpenTypeWeight(800);
        }
        else
        {
          return System.Windows.FontWeight.FromOpenTypeWeight(400);
        }
      }
    }


    /// <summary>
    /// The type filters are checked first, then the search terms against the title. A row that
    /// passes both shows only if it is included when EnableVisble is true, and regardless of
    /// inclusion when EnableVisble is false.
    /// </summary>
    public bool Visible
    {
      get
      {
        if( Show2DViews == false && _is2DView )
        {
          return false;
        }
        if( Show3DViews == false && _is3DView )
        {
          return false;
        }
        if( ShowSheets == false && _isSheet )
        {
          return false;
        }
        if( string.IsNullOrWhiteSpace(SearchString) == false )
        {
          var m = Regex.Match( 
            ViewTitle, _regString, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant );
          if( false == m.Success )
          {
            return false;
          }
        }

        return ( EnableVisble ) ? _included : true;
      }
    }

    /// <summary>
    /// Changing Sequence raises no PropertyChanged.
    /// </summary>
    public int Sequence
    {
      get
      {
        return _sequence;
      }
      set
      {
        _sequence = value;
      }
    }

    public bool Included
    {
      get
      {
        return _included;
      }
      set
      {
        // Raised even when the value is unchanged; Visible is raised too because it depends on
        // Included.
        _included = value;
        EmitPropertyChanged("Included");
        EmitPropertyChanged("Visible");
      }
    }

    public bool Active
    {
      get
      {
        return _active;
      }
      set
      {
        // Only an actual change notifies Color and FontWeight, the two properties derived from
        // Active.
        if (_active != value)
        {
          _active = value;
          EmitPropertyChanged("Color");
          EmitPropertyChanged("FontWeight");
        }
      }
    }
  }
}
