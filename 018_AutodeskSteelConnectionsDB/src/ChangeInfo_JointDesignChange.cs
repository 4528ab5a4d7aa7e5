/*
 * Records a joint design request, which is either a check or a presize, along with a collection of
 * material element ids. SaveTo and SetFrom add the materials after the base record as a count
 * followed by one 4-byte integer id each. Execute first hands the materials to the document's
 * attachment provider and then runs the check or presize for the first target joint. ReportChanges
 * picks a lighter or a stronger regen reason depending on the request.
 */
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB.Worksharing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.SteelConnectionsDB
{
    internal class ChangeInfo_JointDesignChange : ChangeInfo_BasicChange
    {
        /// <summary>
        /// This starts empty, so an object built by the factory serializes a zero count until
        /// SetFrom replaces it.
        /// </summary>
        ICollection<ElementId> _materials = new List<ElementId>();

        /// <summary>
        /// The change type must be kJointDesignModuleCheck or kJointDesignModulePresize, because
        /// both Execute and ReportChanges switch on it.
        /// </summary>
        public ChangeInfo_JointDesignChange(SteelElementChangeType changeType) : base(changeType, null)
        { }

        public ChangeInfo_JointDesignChange(SteelElementChangeType changeType, Guid targetSteelElementId, ICollection<ElementId> materials) : base(changeType, targetSteelElementId)
        {
            _materials = materials;
        }

        public override string Description
        {
            get
            {
                switch (ChangeType)
                {
                    case SteelElementChangeType.kJointDesignModuleCheck:
                        return Autodesk.SteelConnectionsDB.Properties.Resources.ChangeInfo_BasicChange_JointDesignModuleCheck;
                    case SteelElementChangeType.kJointDesignModulePresize:
                        return Autodesk.SteelConnectionsDB.Properties.Resources.ChangeInfo_BasicChange_JointDesignModulePresize;
                    default:
                        return Autodesk.SteelConnectionsDB.Properties.Resources.ChangeInfo_BasicChange_Undefined;
                }
            }
        }

        /// <summary>
        /// Each material is written as its IntegerValue in 4 bytes. Three materials, for example,
        /// add 4 + 12 = 16 bytes after the base record.
        /// </summary>
        internal override void SaveTo(MemoryStream ms)
        {
            base.SaveTo(ms);
           
            //save parameters
            ms.Write(System.BitConverter.GetBytes(_materials.Count), 0, 4);

            foreach (ElementId id in _materials)
            {
                ms.Write(System.BitConverter.GetBytes(id.IntegerValue), 0, 4);
            }
        }

        /// <summary>
        /// A fresh list is built each time, so earlier materials are discarded rather than added
        /// to.
        /// </summary>
        internal override void SetFrom(byte[] buff, ref int nIdx)
        {
            if (buff == null)
            {
                return;
            }

            base.SetFrom(buff, ref nIdx);

            //get parameters
            _materials = new List<ElementId>();

            int nCount = System.BitConverter.ToInt32(buff, nIdx);
            nIdx += 4;

            for (int i = 0; i < nCount; i++)
            {
                int nId = System.BitConverter.ToInt32(buff, nIdx);
                nIdx += 4;

                _materials.Add(new ElementId(nId));
            }
        }

        internal override bool Execute(Document doc)
        {
            bool retVal = false;
            // The materials are set on the provider before the check or presize runs. When the
            // document has no attachments, this step is skipped and the design step still runs.
            SteelAttDocument attDoc = SteelModelManager.Instance.GetAttachments(doc);
            if (attDoc != null)
            {
                attDoc.DefProvider.setMaterials(_materials);
            }

            // The flag is true for check and false for presize. Any other change type leaves
            // retVal false.
            switch (ChangeType)
            {
                case SteelElementChangeType.kJointDesignModuleCheck:
                    {
                        retVal = ChangesFromRvtImpl.CheckOrPresizeJointImpl(doc, TargetSteelElementIds.FirstOrDefault<Guid>(), true);
                    }
                    break;
                case SteelElementChangeType.kJointDesignModulePresize:
                    {
                        retVal = ChangesFromRvtImpl.CheckOrPresizeJointImpl(doc, TargetSteelElementIds.FirstOrDefault<Guid>(), false);
                    }
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// A check is reported only as a notification, while a presize is reported as a hard change
        /// on the target joint.
        /// </summary>
        internal override void ReportChanges(RegenClosure rc)
        {
            switch (ChangeType)
            {
                case SteelElementChangeType.kJointDesignModuleCheck:
                    {
                        rc.AddChangedItems(TargetSteelElementIds, RegenInfo.eRegenReason.kNotify);
                        break;
                    }
                case SteelElementChangeType.kJointDesignModulePresize:
                    {
                        rc.AddChangedItems(TargetSteelElementIds, RegenInfo.eRegenReason.kHardChange);
                        break;
                    }
                default:
                    {
                        SCAssert.Assert(false, "Unhandled closure for change type: " + ChangeType);
                        break;
                    }
            }
        }
    }
}
