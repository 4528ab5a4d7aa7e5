namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The kind of a steel element change that is recorded and replayed (ChangeInfoFactory,
    /// ChangeInfo_*); saved to a change record's byte stream as a 4-byte integer.
    /// </summary>
    internal enum SteelElementChangeType
    {
        kTransformBy,
        kUpdateBeam,
        kPropChanged,
        kJointDlgChange,
        kDelete,
        kJointDesignModuleCheck,
        kJointDesignModulePresize,
        kJointDesignModuleChanged,
        kJointDesignModuleUseDetailedTorsorsChanged,
        kJointDesignParameterChanged,
        kJointDesignEffortsChanged,
        kCreateJoint,
        kCreateCustomJoint,
        kJointTypeOrInputChanged,
        kCustomJointTypeOrInputChanged,
        kSetUserPointPosition
    }
}
