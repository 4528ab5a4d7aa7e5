namespace Autodesk.AdvanceSteel.ConstructionTypes {
  /// <summary>
  /// This C# interface wraps IStressModuleJoint C++ interface.
  /// </summary>
  public interface IStressModuleJoint
  {
    /// <summary>
    /// This C# interface wraps getInputObjects() method.
    /// </summary>
    System.Collections.Generic.IEnumerable<CADAccess.FilerObject> InputObjects {
      // The objects the joint was built from.
      get;
    }
    /// <summary>
    /// This C# interface wraps getCreatedObjects() method.
    /// </summary>
    System.Collections.Generic.IEnumerable<CADAccess.FilerObject> CreatedObjects {
      // The objects the joint rule produced.
      get;
    }
    /// <summary>
    /// This C# interface wraps JointName property.
    /// </summary>
    string JointName {
      // The name of the joint.
      get;
    }
    /// <summary>
    /// This C# interface wraps UseDetailedTorsors property.
    /// </summary>
    bool UseDetailedTorsors {
      // Whether detailed torsors are used for this joint.
      get;
    }
    /// <summary>
    /// This C# interface wraps getNSAModuleSpecificData() method.
    /// </summary>
    object getNSAModuleSpecificData(string strModuleNormId, string strDataId);
    /// <summary>
    /// This C# interface wraps getRuleParameterValue() method.
    /// </summary>
    object getRuleParameterValue(string strParamName);
    /// <summary>
    /// This C# interface wraps getNSAModuleEfforts() method.
    /// </summary>
    StructuralAnalysis.Effort[] GetNSAModuleEfforts(string moduleId, string standardId);
    /// <summary>
    /// This C# interface wraps replaceNSAModuleEfforts() method.
    /// </summary>
    void ReplaceNSAModuleEfforts(string moduleId, string standardId, StructuralAnalysis.Effort[] efforts);
    /// <summary>
    /// This C# interface wraps setNSAModuleSpecificData() method.
    /// </summary>
    int setNSAModuleSpecificData(string strModuleNormId, string strDataId, object data);
    /// <summary>
    /// This C# interface wraps GetNodeInputObjectIds() method.
    /// </summary>
    int GetNodeInputObjectIds(CADAccess.FilerObject nodeInputObject, ref string strNodeInputObjectId1, ref string strNodeInputObjectId2);
    /// <summary>
    /// This C# interface wraps GetNodeEffortSetsLengthAtId() method.
    /// </summary>
    int GetNodeEffortSetsLengthAtId(string strNodeInputObjectId);
    /// <summary>
    /// This C# interface wraps GetNodeEffortSetAtId() method.
    /// </summary>
    StructuralAnalysis.Effort GetNodeEffortSetAtId(string StrNodeInputObjectId, int effortSetIndex);
  }
}
