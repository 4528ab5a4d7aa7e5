/*
 * Wraps a native compound construction object, the most derived type in the compound chain shown.
 * Type returns kCompoundConstructionObject, and IsKindOf walks up through
 * CompoundBaseConstructionObject and UserAutoConstructionObject. Accept calls
 * visit_CompoundConstructionObject.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class CompoundConstructionObject : CompoundBaseConstructionObject
    {
        public override FilerObject.eObjectType Type()
        {
            return FilerObject.eObjectType.kCompoundConstructionObject;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(FilerObject.eObjectType objType)
        {
            bool result;
            // Example: asking for kCompoundBaseConstructionObject fails this test, the parent
            // override matches it, and true comes back.
            if (objType != FilerObject.eObjectType.kCompoundConstructionObject)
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
        /// This constructor is internal, so wrappers for existing native objects are only made
        /// inside this assembly.
        /// </summary>
        internal unsafe CompoundConstructionObject(ASObjectsAPI.FilerObject* pTrueObject)
            : base(pTrueObject)
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool A_0)
        {
            // Forwards the flag to the base as it is.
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
            visitor.visit_CompoundConstructionObject(this);
        }
    }
}
