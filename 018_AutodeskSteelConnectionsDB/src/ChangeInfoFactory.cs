/*
 * Turns a SteelElementChangeType into a new change object of the matching subclass. Each object is
 * made with its parameterless constructor, so it holds only its change type until SetFrom reads
 * the ids and payload from a byte buffer. An unknown type raises an assertion and gives back null.
 */
namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Factory class to create specific ChangeInfo instances based on given SteelElementChangeType
    /// </summary>
    internal class ChangeInfoFactory
    {
        /// <summary>
        /// Every case makes a new instance. The subclasses pass a null id set to the base, so
        /// TargetSteelElementIds stays null until SetFrom replaces it.
        /// </summary>
        public static ChangeInfo_BasicChange Create(SteelElementChangeType changeType)
        {
            ChangeInfo_BasicChange changeInfo = null;

            switch (changeType)
            {
                case SteelElementChangeType.kTransformBy:
                    changeInfo = new ChangeInfo_Transform();
                    break;
                case SteelElementChangeType.kUpdateBeam:
                    changeInfo = new ChangeInfo_ObjectChange();
                    break;
                case SteelElementChangeType.kPropChanged:
                    changeInfo = new ChangeInfo_PropertyChange();
                    break;
                case SteelElementChangeType.kJointDlgChange:
                    changeInfo = new ChangeInfo_JointDialogChange();
                    break;
                case SteelElementChangeType.kDelete:
                    // Deletion carries nothing beyond its target ids, so the base class itself
                    // stands for it.
                    changeInfo = new ChangeInfo_BasicChange(changeType, null);
                    break;
                // Check and presize share one class. The change type passed here later picks check
                // or presize in Execute and picks the regen reason in ReportChanges.
                case SteelElementChangeType.kJointDesignModuleCheck:
                    changeInfo = new ChangeInfo_JointDesignChange(changeType);
                    break;
                case SteelElementChangeType.kJointDesignModulePresize:
                    changeInfo = new ChangeInfo_JointDesignChange(changeType);
                    break;
                case SteelElementChangeType.kJointDesignModuleChanged:
                    changeInfo = new ChangeInfo_JointDesignModuleChange();
                    break;
                case SteelElementChangeType.kJointDesignModuleUseDetailedTorsorsChanged:
                    changeInfo = new ChangeInfo_JointDesignModuleUseDetailedTorsorsChange();
                    break;
                case SteelElementChangeType.kJointDesignParameterChanged:
                    changeInfo = new ChangeInfo_JointDesignParameterChange();
                    break;
                case SteelElementChangeType.kJointDesignEffortsChanged:
                    changeInfo = new ChangeInfo_JointDesignEffortsChange();
                    break;
                case SteelElementChangeType.kCreateJoint:
                    changeInfo = new ChangeInfo_CreateJoint();
                    break;
                case SteelElementChangeType.kCreateCustomJoint:
                    changeInfo = new ChangeInfo_CreateCustomJoint();
                    break;
                case SteelElementChangeType.kJointTypeOrInputChanged:
                    changeInfo = new ChangeInfo_JointTypeOrInputChange();
                    break;
                case SteelElementChangeType.kCustomJointTypeOrInputChanged:
                    changeInfo = new ChangeInfo_CustomJointTypeOrInputChange();
                    break;
                case SteelElementChangeType.kSetUserPointPosition:
                    changeInfo = new ChangeInfo_UserPointPosition();
                    break;
                // An unlisted type asserts and then falls through with changeInfo still null, so
                // the caller receives null.
                default:
                    SCAssert.Assert(false, "Unhandled Rvt change case - unknown change type");
                    break;
            }

            return changeInfo;
        }
    }
}
