using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Checks, over the components a custom connection template is made of, that they depend on nothing outside it:
  /// a component must not be one of the objects removed from it, and a feature among them must belong to the joint,
  /// one of its inputs or another component.
  /// </summary>
  internal class CustomTemplateCreationVisitor : VisitorBase
  {
    private readonly HashSet<string> _allowed = new HashSet<string>();
    private readonly HashSet<string> _removed = new HashSet<string>();

    internal CustomTemplateCreationVisitor(ObjectId joint, List<ObjectId> inputs, List<ObjectId> drives, List<ObjectId> removed)
    {
      HasValidDependecies = true;
      _allowed.Add(joint.Handle);
      foreach (ObjectId id in (inputs ?? new List<ObjectId>()).Concat(drives ?? new List<ObjectId>()))
      {
        _allowed.Add(id.Handle);
      }
      foreach (ObjectId id in removed ?? new List<ObjectId>())
      {
        _removed.Add(id.Handle);
      }
      _allowed.ExceptWith(_removed);
      _allowed.Remove("");
    }

    /// False once a component depends on an object outside the template.
    internal bool HasValidDependecies { get; private set; }

    public override void visit_FilerObject(FilerObject obj)
    {
      if (_removed.Contains(obj.Handle))
      {
        HasValidDependecies = false;
      }
    }

    public override void visit_FeatureObject(FeatureObject obj)
    {
      FilerObject owner = obj.GetOwner() as FilerObject;
      if (null != owner && !_allowed.Contains(owner.Handle))
      {
        HasValidDependecies = false;
      }
      base.visit_FeatureObject(obj);
    }
  }
}
