#region Namespaces
using System;
using System.Collections.Generic;
using Autodesk.Revit.Addin.ViewSheetSetUI.Properties;

using Autodesk.Revit.DB;
#endregion

namespace Autodesk.Revit.Addin.ViewSheetSetUI.Model
{
  /// <summary>
  /// Represents the in-session views collection (IViewSheetSet) of a document.
  /// The in-session view sheet set is used by all in-session view sheet set entities.
  /// First item of all in-session view sheet set entities.
  /// </summary>
  public class InSessionViewSheetSetEntity : AbstractViewSheetSetEntity
  {

    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="viewIds">a list of view ids included in the in-session view sheet set</param>
    public InSessionViewSheetSetEntity(IList<int> viewIds)
    {
      // Keeps the caller's list itself, not a copy, so changes made through either reference are
      // seen by both.
      ViewIds = viewIds;
    }
    #endregion

    #region IViewSheetSetEntity implementation
    public override string Name
    {
      get
      {
        return Resources.STR_InSession;
      }
      set
      {
        // The name is fixed localized text, and any assignment throws. Bindings to it must be
        // one-way.
        throw new InvalidOperationException("Can not change a in-session set's name");
      }
    }
    public override bool InSession { get { return true; } }

    /// <summary>
    /// -1 because this set has no Revit element.
    /// </summary>
    public override int Id { get { return -1; } }

    #endregion
  }
}
