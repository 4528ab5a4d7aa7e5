/*
 * Managed wrapper for a connection element. It reports kConnection as its object type, answers
 * IsKindOf for kConnection before deferring to ActiveConstructionElement, and sends visitors to
 * visit_Connection. Disposal has no state of its own and passes straight to the base class.
 */
using System;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.Connection
{
    public partial class Connection : ConstructionTypes.ActiveConstructionElement
    {
        /// <summary>
        /// There are no explicit values, so members number from 0 in order: kTypeUnknown is 0 and
        /// kByShape is 8. Inserting a member renumbers every member after it.
        /// </summary>
        public enum eType
        {
            kTypeUnknown,
            kStructural,
            kJoint,
            kCombined,
            kWelded,
            kBolted,
            kRiveted,
            kAdhered,
            kByShape
        }

        unsafe public override FilerObject.eObjectType Type()
        {
            return FilerObject.eObjectType.kConnection;
        }

        /// <summary>
        /// Checks only its own type and lets the base chain decide the rest, so a Connection also
        /// counts as every type its ancestors accept.
        /// </summary>
        unsafe public override bool IsKindOf(FilerObject.eObjectType objType)
        {
            if (objType == FilerObject.eObjectType.kConnection)
            {
                return true;
            }
            return  base.IsKindOf(objType);
        }

        unsafe internal Connection(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj)
        {}

        internal Connection()
        {}

        unsafe private void destroyManagedMembers()
        {}

        unsafe public override void Accept(Modelling.IVisitor visitor)
        {
            visitor.visit_Connection(this);      
        }

        /// <summary>
        /// The return inside try still runs finally, so manual disposal calls base.Dispose(true)
        /// and never reaches base.Dispose(false). The collector path calls only
        /// base.Dispose(false).
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        ///Dispose support
        unsafe protected override void Dispose(bool isManual)
        {
            if (isManual)
            {
                ///Client wants to dispose explicitly
                /// Reclaim the managed memory
                /// and make a call to the base class

                try
                {
                    return;
                }
                finally
                {
                    ///Call the parent class to dispose explicitly
                    base.Dispose(true);
                }
            }

            base.Dispose(false);
        }
    }
}
