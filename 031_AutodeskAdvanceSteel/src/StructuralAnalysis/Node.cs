/*
 * Exposes a native structural-analysis node through a managed class. Static helpers move between a
 * node and the auto construction object adjacent to it, and instance members manage drivers, joint
 * relations, per-element info and per-element efforts. Each instance member that calls
 * ModellingMarshal first checks that m_pFilerObject and its reference arguments are non-null, and
 * otherwise returns a default such as 0, null or NodeUnknownStatus. Native pointers that come back
 * are turned into managed objects either through FilerObject.GetFilerObject plus an IsKindOf
 * check, or by building new NodeElemInfo and Effort wrappers. In these instance members,
 * GC.KeepAlive(this) after the native call keeps the wrapper from being collected while its
 * pointer is still in use.
 */
using System;
using System.Linq;
using System.Runtime.ExceptionServices;

using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.StructuralAnalysis
{
  /// <summary>
  /// Managed class representing a connection between two member... 
  /// </summary>
  public partial class Node : PassiveConstructionObject
  {
    /// <summary>
    /// Status codes for a node; NodeUnknownStatus (0) is also what Status returns when there is no
    /// native object.
    /// </summary>
    public enum eNodeStatus
    {
      NodeUnknownStatus,
      NodeWithoutConnection,
      NodeSupported,
      NodeNotSupported
    };

    /// <summary>
    /// Which end of an element a key refers to: NotSet is explicitly -1, StartNode 0, then EndNode
    /// 1, InNode 2 and OutNode 3 by implicit numbering.
    /// </summary>
    public enum eNodeElemEnd
    {
      NotSet = -1,
      StartNode = 0,
      EndNode,
      InNode,
      OutNode
    };

    #region Overrides from base class
    /// <summary>
    /// Fixed type code for nodes.
    /// </summary>
    public override CADAccess.FilerObject.eObjectType Type()
    {
      return FilerObject.eObjectType.kNode;
    }
    /// <summary>
    /// Matches kNode, otherwise defers to PassiveConstructionObject's check.
    /// </summary>
    public override bool IsKindOf(CADAccess.FilerObject.eObjectType objType)
    {
      if (objType == Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kNode)
        return true;
      return base.IsKindOf(objType);
    }
    /// <summary>
    /// Internal constructor called from FilerObject. don't call it from outside
    /// </summary>
    /// <param name="pTrueObj"></param>
    internal unsafe Node(ASObjectsAPI.FilerObject* pTrueObj)
      : base(pTrueObj)
    {
    }
    #endregion

    private void Destroy()
    {
    }

    /// <summary>
    /// Returns null in three cases: a null argument, no node returned by native code, or a managed
    /// wrapper that is not a node.
    /// </summary>
    public static unsafe Node GetAdjacentNode(Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject pAutoConstructionObject)
    {
      Node retObj = null;
      if (pAutoConstructionObject != null)
      {
        // Marshalling
        ASObjectsAPI.Node* totalRetObject = ModellingMarshal.GetAdjacentNodeFromAutoConstructionObject(
          (ASObjectsAPI.AutoConstructionObject*)(pAutoConstructionObject.GetFilerObject()));
        if (totalRetObject != null)
        {
          // GetFilerObject maps the native pointer to its managed wrapper; the IsKindOf check
          // guards the cast so that a non-node result gives null instead of an
          // InvalidCastException.
          FilerObject tmp =
            FilerObject.GetFilerObject((ASObjectsAPI.FilerObject*)totalRetObject);
          if (tmp != null && tmp.IsKindOf(
            Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kNode))
          {
            retObj = (Node)tmp;
          }
        }
      }
      return retObj;
    }

    /// <summary>
    /// Reverse of GetAdjacentNode: finds the auto construction object next to the given node, with
    /// the same null results.
    /// </summary>
    public static unsafe Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject
      GetAdjacentAutoConstructionObject(Node pNode)
    {
      Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject retObj = null;
      if (pNode != null)
      {
        // Marshalling
        ASObjectsAPI.AutoConstructionObject* totalRetObject = ModellingMarshal.GetAdjacentAutoConstructionObject((ASObjectsAPI.Node*)(pNode.GetFilerObject()));
        if (totalRetObject != null)
        {
          FilerObject tmp = FilerObject.GetFilerObject((ASObjectsAPI.FilerObject*)totalRetObject);
          // The type check on the wrapper guards the cast below, as in GetAdjacentNode.
          if (tmp != null && tmp.IsKindOf(CADAccess.FilerObject.eObjectType.kAutoConstructionObject))
          {
            retObj = (Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject)tmp;
          }
        }
      }
      return retObj;
    }

    /// <summary>
    /// Returns the native result code, or 0 when this node has no native object or driverId is
    /// null, so a 0 from a skipped call looks the same as a native 0.
    /// </summary>
    public unsafe int AddDriver(ObjectId driverId)
    {
      int retVal = 0;
      if (m_pFilerObject != null && driverId != null)
      {
        // The id's Native pointer is reinterpreted as an AstDbObjectId pointer for the native
        // call.
        retVal = ModellingMarshal.NodeAddDriver((ASObjectsAPI.Node*)m_pFilerObject, (AstDbObjectId*)driverId.Native);
      }
      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// Mirrors AddDriver, with the same 0 result when the call is skipped.
    /// </summary>
    public unsafe int RemoveDriver(ObjectId driverId)
    {
      int retVal = 0;
      if (m_pFilerObject != null && driverId != null)
      {
        retVal = ModellingMarshal.NodeRemoveDriver((ASObjectsAPI.Node*)m_pFilerObject, (AstDbObjectId*)driverId.Native);
      }
      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// Returns nothing, so a caller cannot tell a call skipped for a null argument from one that
    /// reached native code.
    /// </summary>
    public unsafe void AddJointRelation(Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject pAutoConstructionObject)
    {
      if (m_pFilerObject != null && pAutoConstructionObject != null)
      {
        // The managed wrapper's filer pointer is cast to the native auto construction object type
        // that the marshal call expects.
        ASObjectsAPI.AutoConstructionObject* autoConstructionObject = (ASObjectsAPI.AutoConstructionObject*)(pAutoConstructionObject.GetFilerObject());
        ModellingMarshal.NodeAddJointRelation((ASObjectsAPI.Node*)m_pFilerObject, autoConstructionObject);
      }
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Returns the native result, or 0 when skipped.
    /// </summary>
    public unsafe int RemoveJointRelation(Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject pAutoConstructionObject)
    {
      int retVal = 0;
      if (m_pFilerObject != null && pAutoConstructionObject != null)
      {
        ASObjectsAPI.AutoConstructionObject* autoConstructionObject = (ASObjectsAPI.AutoConstructionObject*)(pAutoConstructionObject.GetFilerObject());
        retVal = ModellingMarshal.NodeRemoveJointRelation((ASObjectsAPI.Node*)m_pFilerObject, autoConstructionObject);
      }
      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// nIdx goes to native code as given, with no range check here; null comes back for a missing
    /// object or a wrapper that is not an auto construction object.
    /// </summary>
    public unsafe Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject GetJointRelation(int nIdx)
    {
      if (m_pFilerObject != null)
      {
        // Marshalling
        ASObjectsAPI.AutoConstructionObject* totalRetObject = ModellingMarshal.NodeGetJointRelation((ASObjectsAPI.Node*)m_pFilerObject, nIdx);
        if (totalRetObject != null)
        {
          FilerObject tmp = FilerObject.GetFilerObject((ASObjectsAPI.FilerObject*)totalRetObject);
          if (tmp != null && tmp.IsKindOf(FilerObject.eObjectType.kAutoConstructionObject))
          {
            // KeepAlive is repeated on this early-return path so the wrapper stays alive on both
            // exits.
            GC.KeepAlive(this);
            return (Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject)tmp;
          }
        }
      }
      GC.KeepAlive(this);
      return null;
    }

    /// <summary>
    /// Asks native code to detect the joint at this node and passes its int result through; 0
    /// without a native object.
    /// </summary>
    public unsafe int DetectJoint()
    {
      int retVal = 0;
      if (m_pFilerObject != null)
      {
        retVal = ModellingMarshal.NodeDetectJoint((ASObjectsAPI.Node*)m_pFilerObject);
      }
      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// Passes the info's native pointer to native code; this method keeps no reference to the
    /// managed elemInfo.
    /// </summary>
    public unsafe void AddElementInfo(NodeElemInfo elemInfo)
    {
      if (m_pFilerObject != null && elemInfo != null)
      {
        ModellingMarshal.NodeAddElementInfo((ASObjectsAPI.Node*)m_pFilerObject, elemInfo.Native);
      }
      GC.KeepAlive(this);
    }

    /// <summary>
    /// A new NodeElemInfo wrapper is created on every successful call, so repeated calls for the
    /// same key return distinct managed objects.
    /// </summary>
    public unsafe NodeElemInfo GetElementInfo(NodeElemKey elemKey)
    {
      NodeElemInfo retObj = null;
      if (m_pFilerObject != null && elemKey != null)
      {
        // Marshalling
        ASObjectsAPI.NodeElemInfo* retNodeElemInfo = ModellingMarshal.NodeGetElementInfo((ASObjectsAPI.Node*)m_pFilerObject, elemKey.Native);
        if (retNodeElemInfo != null)
        {
          retObj = new NodeElemInfo(retNodeElemInfo);
        }
      }
      GC.KeepAlive(this);
      return retObj;
    }

    /// <summary>
    /// All three of the node's native object, the key and the info must be present; otherwise the
    /// result is 0.
    /// </summary>
    public unsafe int SetElementInfo(NodeElemKey elemKey, NodeElemInfo elemInfo)
    {
      int retVal = 0;
      if (m_pFilerObject != null && elemKey != null && elemInfo != null)
      {

        retVal = ModellingMarshal.NodeSetElementInfo((ASObjectsAPI.Node*)m_pFilerObject, elemKey.Native, elemInfo.Native);
      }
      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// Wraps whatever pointer native code returns for the removed entry; null when nothing is
    /// returned.
    /// </summary>
    public unsafe NodeElemInfo RemoveElementInfo(NodeElemKey elemKey)
    {
      NodeElemInfo retObj = null;
      if (m_pFilerObject != null && elemKey != null)
      {
        // Marshalling
        ASObjectsAPI.NodeElemInfo* retNodeElemInfo = ModellingMarshal.NodeRemoveElementInfo((ASObjectsAPI.Node*)m_pFilerObject, elemKey.Native);
        if (retNodeElemInfo != null)
        {
          retObj = new NodeElemInfo(retNodeElemInfo);
        }
      }
      GC.KeepAlive(this);
      return retObj;
    }

    /// <summary>
    /// An effort is addressed by element key plus its index under that key; nIdx is not
    /// range-checked here.
    /// </summary>
    public unsafe Effort GetEffort(NodeElemKey elemKey, int nIdx)
    {
      Effort retObj = null;
      if (m_pFilerObject != null && elemKey != null)
      {
        // Marshalling
        ASObjectsAPI.Effort* retEffort = ModellingMarshal.NodeGetEffort((ASObjectsAPI.Node*)m_pFilerObject, elemKey.Native, nIdx);
        if (retEffort != null)
        {
          retObj = new Effort(retEffort);
        }
      }
      GC.KeepAlive(this);
      return retObj;
    }

    /// <summary>
    /// Appends an effort under the key; returns the native result, or 0 when skipped.
    /// </summary>
    public unsafe int AddEffort(NodeElemKey elemKey, Effort effort)
    {
      int retVal = 0;
      if (m_pFilerObject != null && elemKey != null && effort != null)
      {
        retVal = ModellingMarshal.NodeAddEffort((ASObjectsAPI.Node*)m_pFilerObject, elemKey.Native, effort.Native);
      }
      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// Replaces the effort at nIdx under the key; 0 when any argument is null.
    /// </summary>
    public unsafe int SetEffort(NodeElemKey elemKey, int nIdx, Effort effort)
    {
      int retVal = 0;
      if (m_pFilerObject != null && elemKey != null && effort != null)
      {
        retVal = ModellingMarshal.NodeSetEffort((ASObjectsAPI.Node*)m_pFilerObject, elemKey.Native, nIdx, effort.Native);
      }
      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// Removes the effort at nIdx under the key; 0 when skipped.
    /// </summary>
    public unsafe int RemoveEffort(NodeElemKey elemKey, int nIdx)
    {
      int retVal = 0;
      if (m_pFilerObject != null && elemKey != null)
      {
        retVal = ModellingMarshal.NodeRemoveEffort((ASObjectsAPI.Node*)m_pFilerObject, elemKey.Native, nIdx);
      }
      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// Returns the number of efforts under one key; 0 both when there are none and when the call is
    /// skipped.
    /// </summary>
    public unsafe int GetEffortLength(NodeElemKey elemKey)
    {
      int retVal = 0;
      if (m_pFilerObject != null && elemKey != null)
      {
        retVal = ModellingMarshal.NodeGetEffortLength((ASObjectsAPI.Node*)m_pFilerObject, elemKey.Native);
      }
      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// Converts through int between the managed and native enum types, so members map by numeric
    /// value only.
    /// </summary>
    public unsafe Node.eNodeStatus Status
    {
      get
      {
        int retVal = (int)Node.eNodeStatus.NodeUnknownStatus;
        if (m_pFilerObject != null)
        {
          // Marshalling
          retVal = (int)ModellingMarshal.NodeGetStatus((ASObjectsAPI.Node*)m_pFilerObject);
        }
        GC.KeepAlive(this);
        return (Node.eNodeStatus)retVal;
      }
      set
      {
        if (m_pFilerObject != null)
        {
          // Writes the value through the same numeric cast; the write is silently dropped without
          // a native object.
          ModellingMarshal.NodeSetStatus((ASObjectsAPI.Node*)m_pFilerObject, (ASObjectsAPI.Node.eNodeStatus)value);
        }
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Read-only; 0.0 without a native object.
    /// </summary>
    public unsafe double FlagPoleLength
    {
      get
      {
        double retVal = 0.0;
        if (m_pFilerObject != null)
        {
          retVal = ModellingMarshal.NodeGetFlagPoleLength((ASObjectsAPI.Node*)m_pFilerObject);
        }
        GC.KeepAlive(this);
        return retVal;
      }
    }

    /// <summary>
    /// Read-only; 0.0 without a native object.
    /// </summary>
    public unsafe double CircleRadius
    {
      get
      {
        double retVal = 0.0;
        if (m_pFilerObject != null)
        {
          retVal = ModellingMarshal.NodeGetCircleRadius((ASObjectsAPI.Node*)m_pFilerObject);
        }
        GC.KeepAlive(this);
        return retVal;
      }
    }

    /// <summary>
    /// Read-only count from native code; 0 without a native object.
    /// </summary>
    public unsafe int JointRelationLength
    {
      get
      {
        int retVal = 0;
        if (m_pFilerObject != null)
        {
          retVal = ModellingMarshal.NodeGetJointsNumerOfJoins((ASObjectsAPI.Node*)m_pFilerObject);
        }
        GC.KeepAlive(this);
        return retVal;
      }
    }

    // callback from native side
    public override void Accept(Autodesk.AdvanceSteel.Modelling.IVisitor visitor)
    {
      // Nodes reach the visitor through visit_Node.
      visitor.visit_Node(this);
    }

    #region Freeing unmanaged resources
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool bDisposing)
    {
      // Nothing node-specific to release; base disposal does the work.
      if (bDisposing)
      {
      }
      try
      { }
      finally
      {
        // Base disposal always runs because it sits in finally.
        base.Dispose(bDisposing);
      }
    }
    #endregion
  } // Node class
}
