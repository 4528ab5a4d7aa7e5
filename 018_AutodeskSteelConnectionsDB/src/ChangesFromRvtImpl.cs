using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The steel side of the building's change requests (ChangeInfo_*.Execute): each runs on the document's attached
  /// model inside the fabrication transaction of the task replaying them. False when the change was not made.
  /// </summary>
  internal static class ChangesFromRvtImpl
  {
    /// <summary>
    /// A design check reads whether the joint's rule passes on its current input; a presize runs the rule again on
    /// its input so that it sizes its parts.
    /// </summary>
    internal static bool CheckOrPresizeJointImpl(Document doc, Guid jointUid, bool bCheck)
    {
      var joint = SteelModelManager.Instance.GetASObject(doc, jointUid) as UserAutoConstructionObject;
      if (null == joint)
      {
        return false;
      }
      if (bCheck)
      {
        return UserAutoConstructionObject.NodeStatus.kOk == joint.CheckStatus;
      }
      joint.UpdateDrivenConstruction();
      return true;
    }

    /// <summary>
    /// Places an instance of the custom connection template for the connection handler, with the given unique id.
    /// </summary>
    internal static bool CreateCustomJoint(Document doc, Guid jointUid, ElementId schId, List<Tuple<Guid, Point3d>> jointInputInformation,
      Point3d jointOrigin, string templateName, string templateDWGFullFilePath)
    {
      SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
      return CustomConnectionUtils.CreateASUserConnTemplateInstanceFromRvtSCH(doc, schId, att, jointUid, jointInputInformation,
        jointOrigin, templateName, templateDWGFullFilePath);
    }

    /// <summary>
    /// The custom connection gets another template or other input: its steel joint is deleted and placed again
    /// under the same unique id.
    /// </summary>
    internal static bool CustomJointTypeOrInputChanged(Document doc, ElementId schId, Guid jointUid, List<Tuple<Guid, Point3d>> jointInputInformation,
      Point3d jointOrigin, string templateName, string templateDWGFullFilePath)
    {
      SteelModelManager.Instance.AssociatedRvtElementsDeleted(doc, new List<Guid> { jointUid });
      return CreateCustomJoint(doc, jointUid, schId, jointInputInformation, jointOrigin, templateName, templateDWGFullFilePath);
    }
  }
}
