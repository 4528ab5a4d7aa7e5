/*
 * Wraps a saved Revit ViewSheetSet, mirroring its name and view ids and taking its Id from the
 * Revit element.
 */
#region Namespaces

using Autodesk.Revit.DB;
#endregion

namespace Autodesk.Revit.Addin.ViewSheetSetUI.Model
{
  public class ViewSheetSetEntity : AbstractViewSheetSetEntity
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="viewSheetSet">Revit ViewSheetSet</param>
    public ViewSheetSetEntity( ViewSheetSet viewSheetSet)
    {
      CopyFrom(viewSheetSet);
    }

    /// <summary>
    /// Refreshes the reference, name and view ids from the given set. The name is written to the
    /// field directly, so no PropertyChanged is raised.
    /// </summary>
    public void CopyFrom(ViewSheetSet viewSheetSet)
    {
      ViewSheetSet = viewSheetSet;
      _name = viewSheetSet.Name;
      ViewIds = ExtractViewIds(viewSheetSet);
    }

    #region IViewSheetSetEntity implementation

    private string _name;
    public override string Name
    {
      get { return _name; }
      set
      {
        if (_name != value)
        {
          _name = value;
          OnPropertyChanged("Name");
        }
      }
    }

    public override bool InSession { get { return false; } }

    /// <summary>
    /// Unlike the in-session and newly created entities, which return -1, this reads the real
    /// element id.
    /// </summary>
    public override int Id { get { return this.ViewSheetSet.Id.IntegerValue; } }

    #endregion


    /// <summary>
    /// Reference to a out-session Revit view sheet set
    /// </summary>
    public ViewSheetSet ViewSheetSet { get; set; }
  }
}
