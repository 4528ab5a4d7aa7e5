using System;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.Revit.DB;
using Autodesk.SteelConnections.ASRvtGeomConversions;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Resolves, for the steel engine, an external element a steel connection refers to by unique id: the building
  /// element standing for that id in the document the database is attached to, seen through its coordinate system
  /// (placed at its location point, in millimetres) and its structural material's name. Null when the database has no
  /// attachment or no element stands for the id.
  /// </summary>
  internal class ExternalElementResolverImpl : IExternalElementResolver
  {
    public IExternalElement getElement(Guid uid, Autodesk.AdvanceSteel.CADLink.Database.Database currentDb)
    {
      SteelAttDocument att = SteelModelManager.Instance.GetAttachments(currentDb);
      if (null == att)
      {
        return null;
      }
      Element element = att.RvtDoc.GetElement(att.RevitLink.GetRevitId(uid));
      if (null == element)
      {
        return null;
      }

      XYZ origin = XYZ.Zero;
      var instance = element as FamilyInstance;
      if (null != instance && instance.Location is LocationPoint)
      {
        origin = (instance.Location as LocationPoint).Point;
      }
      Point3d at = GeometryConversion.ScaleToMM(new Point3d(origin.X, origin.Y, origin.Z));
      var cs = new Matrix3d().SetToTranslation(new Vector3d(at.x, at.y, at.z));

      string material = "";
      Parameter p = element.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM);
      if (null != p)
      {
        Element m = att.RvtDoc.GetElement(p.AsElementId());
        if (null != m)
        {
          material = m.Name;
        }
      }
      return new ExternalElement(cs, material);
    }

    private class ExternalElement : IExternalElement
    {
      internal ExternalElement(Matrix3d cs, string material)
      {
        CS = cs;
        Material = material;
      }

      public Matrix3d CS { get; private set; }

      public string Material { get; private set; }
    }
  }
}
