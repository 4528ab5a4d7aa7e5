/*
 * Weld wrapper derived from WeldPattern that reports kWeldLevel as its object type. It answers
 * IsKindOf for kWeldLevel and defers to WeldPattern otherwise, routes visitors to visit_WeldPoint,
 * and disposes through the same try/finally chain as its base.
 */
using System;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.Modelling
{
    public partial class WeldPoint : WeldPattern
    {
        /// <summary>
        /// The reported type is kWeldLevel, and IsKindOf below matches the same value.
        /// </summary>
        unsafe public override FilerObject.eObjectType Type()
        {
            return FilerObject.eObjectType.kWeldLevel;
        }

        /// <summary>
        /// For example, IsKindOf(kWeldPattern) fails the local test, and WeldPattern.IsKindOf then
        /// returns true.
        /// </summary>
        unsafe public override bool IsKindOf(FilerObject.eObjectType objType)
        {
            if (objType == FilerObject.eObjectType.kWeldLevel)
            {
                return true;
            }
            return  base.IsKindOf(objType);
        }

        /// <summary>
        /// Both constructors are internal, so WeldPoint objects are created only inside this
        /// assembly.
        /// </summary>
        unsafe internal WeldPoint(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj)
        {}

        internal WeldPoint()
        {}

        unsafe private void destroyManagedMembers()
        {}

        unsafe public override void Accept(IVisitor visitor)
        {
            visitor.visit_WeldPoint(this);
        }

        /// <summary>
        /// The empty destroyManagedMembers runs, and then finally calls base.Dispose(true). Only
        /// the collector path reaches base.Dispose(false).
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
