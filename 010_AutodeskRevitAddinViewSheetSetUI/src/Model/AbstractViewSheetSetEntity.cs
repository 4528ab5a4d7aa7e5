/*
 * Shared base for view sheet set entities. It holds the list of included view ids, leaves Name,
 * InSession and Id to subclasses, and lets them raise PropertyChanged through OnPropertyChanged.
 */
#region Namespaces
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.Revit.DB;
#endregion

namespace Autodesk.Revit.Addin.ViewSheetSetUI.Model
{
  /// <summary>
  /// An abstract base class for implementing IViewSheetSetEntity interface
  /// </summary>
  public abstract class AbstractViewSheetSetEntity : 
    IViewSheetSetEntity,
    INotifyPropertyChanged
  {
    #region Properties
    /// <summary>
    /// Setting this raises no PropertyChanged.
    /// </summary>
    public IList<int> ViewIds { get; set; }
    #endregion Properties
    #region abstract methods
    public abstract string Name { get; set; }
    public abstract bool InSession { get; }
    public abstract int Id { get; }
    #endregion

    #region PropertyChanged Event Handling
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion PropertyChanged Event Handling

    #region Helper Functions

    /// <summary>
    /// Collects ids in the set's iteration order, skipping any element that is not a View; an empty
    /// set gives an empty list.
    /// </summary>
    public List<int> ExtractViewIds( IViewSheetSet viewSheetSet )
    {
      var viewIdList = new List<int>();
      var iter = viewSheetSet.Views.ForwardIterator();
      while( iter.MoveNext() )
      {
        if( iter.Current is View view )
        {
          viewIdList.Add( view.Id.IntegerValue );
        }
      }
      return viewIdList;
    }

    /// <summary>
    /// Does nothing when no handler is attached.
    /// </summary>
    protected void OnPropertyChanged( string propertyName )
    {
      PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
    }
    #endregion
  }
}
