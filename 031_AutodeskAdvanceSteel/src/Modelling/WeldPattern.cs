/*
 * Base wrapper for weld elements on top of AtomicElement. It declares the weld type, surface, seam
 * position and execution enums, reports kWeldPattern as its type, and routes visitors to
 * visit_WeldPattern. Derived classes such as WeldPoint build on its protected constructors, and
 * manual disposal runs its empty destroyManagedMembers before handing off to the base class.
 */
using System;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    
    public class WeldPattern : AtomicElement
    {
        /// <summary>
        /// Members carry explicit numbers in two groups, 1 to 20 and 1001 to 1011. A cast from an
        /// integer gives a named member only for these exact numbers; (eWeldType)21, for example,
        /// is a valid but unnamed value.
        /// </summary>
        public enum eWeldType
        {
            kFlangeButtWelding = 1,
            kIWeld = 2,
            kVWeld = 3,
            kHVWeld = 4,
            kYWeld = 5,
            kHYWeld = 6,
            kUWeld = 7,
            kHUWeld = 8,
            kTWeld = 9,
            kPerforationWeld = 10,
            kSpotWeld = 11,
            kLineWeld = 12,
            kSquareEdgeWeld = 13,
            kHalfSquareEdgeWeld = 14,
            kFrontFlushWeld = 15,
            kProfileWeld = 16,
            kSlantWeld = 17,
            kSeamWeld = 18,
            kResufaceWeld = 19,
            kCounterWeld = 20,
            kFlangeButtWeldingJointWithCounterWeld = 1001,
            kDIWeld = 1002,
            kVWeldWithCounterWeld = 1003,
            kXWeld = 1004,
            kKWeld = 1005,
            kDYWeld = 1006,
            kKWebWeld = 1007,
            kDUWeld = 1008,
            kDHUWeld = 1009,
            kVUWeld = 1010,
            kDoubleFilletWeld = 1011
        }

        /// <summary>
        /// kUndefined is 0, the default of an unset field of this enum type.
        /// </summary>
        public enum eWeldSurface
        {
            kUndefined = 0,
            kFlat = 1,
            kConvex = 2,
            kConcav = 3
        }

        public enum eSeamPosition
        {
            kUpper = 0,
            kLower = 1
        }

        /// <summary>
        /// kUndefined is 0 and the rest run from 1 to 5, so a default field value reads as
        /// kUndefined.
        /// </summary>
        public enum eExecType
        {
            kUndefined = 0,
            kRootElaborated = 1,
            kSeamSmoothed = 2,
            kSeamTransitionsWrought = 3,
            kAddendumUsed = 4,
            kPadUsed = 5
        }

        unsafe public override FilerObject.eObjectType Type()
        {
            return FilerObject.eObjectType.kWeldPattern;
        }

        /// <summary>
        /// A derived type that checks its own type first, and then calls this method, also reports
        /// kWeldPattern as a kind it belongs to.
        /// </summary>
        unsafe public override bool IsKindOf(FilerObject.eObjectType objType)
        {
            if (objType == FilerObject.eObjectType.kWeldPattern)
            {
                return true;
            }
            return  base.IsKindOf(objType);
        }

        /// <summary>
        /// Both constructors are protected, so only derived types such as WeldPoint can create a
        /// WeldPattern through them.
        /// </summary>
        unsafe protected WeldPattern(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj)
        {}

        protected WeldPattern()
        {}

        unsafe private void destroyManagedMembers()
        {}

        unsafe public override void Accept(IVisitor visitor)
        {
            visitor.visit_WeldPattern(this);
        }

        /// <summary>
        /// destroyManagedMembers runs first, and then the return still passes through finally, so
        /// manual disposal calls base.Dispose(true) only. The collector path calls only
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
                    destroyManagedMembers();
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
