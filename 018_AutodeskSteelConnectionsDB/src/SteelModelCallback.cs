using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.SteelConnectionsDB.Utils;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// What the steel side asks of the building document: the default material of a kind of steel object, the
  /// detailed parameters of a connection, the input of a connection handler.
  /// </summary>
  internal class SteelModelCallback
  {
    /// <summary>
    /// The document's steel material for a steel object with no material of its own: the first material whose
    /// name names steel, else the document's first material; InvalidElementId when the document has none.
    /// </summary>
    internal ElementId GetDefaultMaterialId(Document doc, GeomObjectType objType)
    {
      var materials = new FilteredElementCollector(doc).OfClass(typeof(Material)).Cast<Material>().ToList();
      Material material = materials.FirstOrDefault(m => null != m.Name && m.Name.IndexOf("steel", StringComparison.OrdinalIgnoreCase) >= 0)
        ?? materials.FirstOrDefault();
      return null != material ? material.Id : ElementId.InvalidElementId;
    }

    /// <summary>
    /// The saved parameters of the steel connection standing behind the connection handler, in a buffer of
    /// unmanaged memory the caller frees (MarshalBufferManager.Free); 0 and no buffer when it has none.
    /// </summary>
    internal int GetDetailedParametersBuffer(Document doc, ElementId connId, out IntPtr pBuff)
    {
      pBuff = IntPtr.Zero;
      ExtObjectId extId = SteelModelManager.Instance.GetExtObjectId(doc, connId);
      var connection = SteelModelManager.Instance.GetASObject(doc, extId) as UserAutoConstructionObject;
      if (null == connection)
      {
        return 0;
      }

      byte[] data;
      using (var filer = connection.Save())
      using (var ms = new MemoryStream())
      {
        filer.SaveTo(ms);
        data = ms.ToArray();
      }
      if (data.Length == 0)
      {
        return 0;
      }
      pBuff = Marshal.AllocHGlobal(data.Length);
      Marshal.Copy(data, 0, pBuff, data.Length);
      return data.Length;
    }

    /// <summary>
    /// The steel objects the connection handler joins (their unique ids), each with the handler's origin in
    /// millimetres; members with no steel object are left out.
    /// </summary>
    internal static void GetInputConnectionInfo(SteelAttDocument att, StructuralConnectionHandler scHandler, out List<Tuple<Guid, Point3d>> jointInputInfo)
    {
      jointInputInfo = new List<Tuple<Guid, Point3d>>();
      XYZ origin = scHandler.GetOrigin();
      foreach (ElementId memberId in scHandler.GetConnectedElementIds())
      {
        ExtObjectId extId = att.GetExtObjectId(memberId);
        if (null != extId)
        {
          jointInputInfo.Add(Tuple.Create(extId.ExtId, GeometryConversion.ScaleToMM(new Point3d(origin.X, origin.Y, origin.Z))));
        }
      }
    }
  }
}
