#region Namespaces
using System.Collections.Generic;
#endregion

namespace Autodesk.Revit.Addin.ViewSheetSetUI.Model
{
  /// <summary>
  /// Represents a new ViewSheetSet being created in the UI
  /// Names must be unique compared to other names in the UI list
  /// After clicking OK, a real Revit VIewSheetSet is created, thus instance
  /// of NewlyCreatedViewSheerSetEntity class will be removed from the UI list, and
  /// a instance of ViewSheetSetEntity will be created in-stead.
  /// </summary>
  public class NewlyCreatedViewSheetSetEntity : AbstractViewSheetSetEntity
  {

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="name">Name of IViewSheetSetEntity</param>
    public NewlyCreatedViewSheetSetEntity(string name, IList<int> viewIds)
    {
      _name = name;
      // Copies the list, so later edits to this set's ids leave the caller's list unchanged.
      ViewIds = new List<int>(viewIds);
    }

    #region IViewSheetSetEntity implementation

    private string _name;
    public override string Name
    {
      get { return _name; }
      set
      {
        // Raises Name only when the value actually changes.
        if (_name != value)
        {
          _name = value;
          OnPropertyChanged("Name");
        }
      }
    }

    public override bool InSession { get { return false; } }

    /// <summary>
    /// -1 because no Revit element exists yet. The in-session set also returns -1, so Id alone does
    /// not tell them apart.
    /// </summary>
    public override int Id { get { return -1; } }
    #endregion
  }
}
