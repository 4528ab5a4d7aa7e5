/*
 * Managed wrapper for a connection construction object built on PassiveConstructionObject. It
 * reports kConnectionConstructionObject as its type, answers IsKindOf for that type before
 * deferring to the base chain, and routes visitors to visit_ConnectionConstructionObject. Disposal
 * adds nothing and forwards to the base class.
 */
using System;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public partial class ConnectionConstructionObject : PassiveConstructionObject
    {
        unsafe public override FilerObject.eObjectType Type()
        {
            return FilerObject.eObjectType.kConnectionConstructionObject;
        }

        /// <summary>
        /// Only kConnectionConstructionObject is matched here; any other type goes to
        /// PassiveConstructionObject.IsKindOf.
        /// </summary>
        unsafe public override bool IsKindOf(FilerObject.eObjectType objType)
        {
            if (objType == FilerObject.eObjectType.kConnectionConstructionObject)
            {
                return true;
            }
            return base.IsKindOf(objType);
        }

        /// <summary>
        /// Both constructors are public, so code outside the assembly can create this wrapper
        /// around a native pointer or empty.
        /// </summary>
        unsafe public ConnectionConstructionObject(ASObjectsAPI.FilerObject* pTrueObject) : base(pTrueObject)
        {}

        public ConnectionConstructionObject()
        {}

        unsafe private void destroyManagedMembers()
        {}

        /// <summary>
        /// Calling the visitor's own method for this class lets the visitor handle it without a
        /// type test.
        /// </summary>
        unsafe public override void Accept(Modelling.IVisitor visitor)
        {
            visitor.visit_ConnectionConstructionObject(this);            
        }
        
        /// <summary>
        /// The finally block still runs after the return, so manual disposal reaches
        /// base.Dispose(true) only. The collector path reaches base.Dispose(false) only.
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
