using System;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// A connection type of the steel connections palette: the building type it becomes (its id, name and category)
  /// and the input points a user picks for it.
  /// </summary>
  internal class PaletteItem
  {
    internal Guid TypeId { get; private set; }

    internal string Description { get; private set; }

    internal IList<InputPointInfo> InputPointsInfo { get; private set; }

    /// The building category of connection types.
    internal int GetRvtCategory()
    {
      return (int)Autodesk.Revit.DB.BuiltInCategory.OST_StructConnections;
    }
  }

  /// <summary>
  /// One input point of a palette connection type: the prompt shown when it is picked and what it is bound to.
  /// </summary>
  internal class InputPointInfo
  {
    internal string PointSelectionText { get; private set; }

    internal InputPointRestriction InputPointRestriction { get; private set; }
  }

  /// <summary>
  /// The input member an input point is bound to and the kind of binding.
  /// </summary>
  internal class InputPointRestriction
  {
    internal int InputMemberIndex { get; private set; }

    internal int RestrictionType { get; private set; }
  }
}
