using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The defaults an attachment gives the steel objects it creates: the building materials a joint design check
  /// or presize was asked to use.
  /// </summary>
  internal class DefaultsProvider
  {
    private List<ElementId> _materials = new List<ElementId>();

    internal void setMaterials(ICollection<ElementId> materials)
    {
      _materials = new List<ElementId>(materials ?? new List<ElementId>());
    }
  }
}
