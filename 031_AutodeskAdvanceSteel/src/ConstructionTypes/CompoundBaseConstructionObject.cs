/*
 * Wraps a native compound base construction object. Type reports kCompoundBaseConstructionObject,
 * and IsKindOf accepts that type and passes any other up the UserAutoConstructionObject chain.
 * Accept dispatches through visit_CompoundBaseConstructionObject.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class CompoundBaseConstructionObject : UserAutoConstructionObject
    {
        public override FilerObject.eObjectType Type()
        {
            return FilerObject.eObjectType.kCompoundBaseConstructionObject;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(FilerObject.eObjectType objType)
        {
            bool result;
            // Example: IsKindOf(kUserAutoConstructionObject) misses this test, and the base
            // override returns true for it.
            if (objType != FilerObject.eObjectType.kCompoundBaseConstructionObject)
            {
                result = base.IsKindOf(objType);
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// This constructor is protected, so only subclasses can wrap a native pointer with this
        /// type.
        /// </summary>
        protected unsafe CompoundBaseConstructionObject(ASObjectsAPI.FilerObject* pTrueObject)
            : base(pTrueObject)
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool A_0)
        {
            // Passes the flag through unchanged, since there is nothing extra to release at this
            // level.
            if (A_0)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }

        public override void Accept(IVisitor visitor)
        {
            visitor.visit_CompoundBaseConstructionObject(this);
        }
    }
}
