using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The kinds of default material an attachment gives steel objects.
  /// </summary>
  internal enum DefaultMatTypeEnum
  {
    STEEL
  }

  /// <summary>
  /// The defaults an attachment gives the steel objects it creates, from its building document: the building
  /// materials the steel side may use (those a joint design check or presize was asked to use, else all of the
  /// document's) and the default material of a kind.
  /// </summary>
  internal class DefaultsProvider
  {
    private readonly Document _doc;
    private List<ElementId> _materials = new List<ElementId>();

    internal DefaultsProvider(Document doc)
    {
      _doc = doc;
    }

    internal void setMaterials(ICollection<ElementId> materials)
    {
      _materials = new List<ElementId>(materials ?? new List<ElementId>());
    }

    internal ICollection<ElementId> GetAllRevitMaterialIds()
    {
      if (_materials.Count > 0)
      {
        return new List<ElementId>(_materials);
      }
      return new FilteredElementCollector(_doc).OfClass(typeof(Material)).Select(m => m.Id).ToList();
    }

    /// <summary>
    /// The default material of the kind among those the steel side may use: for steel, the first whose name or
    /// the given name names steel, else the first; InvalidElementId when there is none.
    /// </summary>
    internal ElementId GetDefaultMaterialId(DefaultMatTypeEnum type, string name)
    {
      var materials = GetAllRevitMaterialIds().Select(id => _doc.GetElement(id) as Material).Where(m => null != m).ToList();
      Material material = materials.FirstOrDefault(m => null != m.Name &&
          (m.Name.IndexOf(type.ToString(), StringComparison.OrdinalIgnoreCase) >= 0 || m.Name == name))
        ?? materials.FirstOrDefault();
      return null != material ? material.Id : ElementId.InvalidElementId;
    }
  }
}
