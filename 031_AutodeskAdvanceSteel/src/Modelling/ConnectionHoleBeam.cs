/*
 * Wraps a native object as a beam connection hole, a ConnectionHoleFeature subtype. It reports
 * kConnectionHoleBeam, defers other tag checks to ConnectionHoleFeature, dispatches visitors to
 * visit_ConnectionHoleBeam, and passes disposal through to the base class.
 */
using System.Runtime.InteropServices;

using System;

using System.Runtime.ExceptionServices;


using Autodesk.AdvanceSteel.Connection;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class ConnectionHoleBeam : ConnectionHoleFeature
    {
        /// <summary>
        /// Returns the exact tag; IsKindOf adds the ancestor tags.
        /// </summary>
        public override global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
        {
            return global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kConnectionHoleBeam;
        }

        /// <summary>
        /// Returns true on kConnectionHoleBeam and otherwise returns
        /// ConnectionHoleFeature.IsKindOf. For example, a tag from the screw-bolt family fails here
        /// and is decided by that base.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
        {
            bool result = objType == global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kConnectionHoleBeam;
            bool result2;
            if (result)
            {
                result2 = true;
            }
            else
            {
                result2 = base.IsKindOf(objType);
            }

            return result2;
        }

        /// <summary>
        /// This is the only constructor, so a wrapper can only be built from a native pointer,
        /// which is forwarded to ConnectionHoleFeature.
        /// </summary>
        internal unsafe ConnectionHoleBeam(global::ASObjectsAPI.FilerObject* pNative)
          : base(pNative)
        {
        }

        private void ReleaseManaged()
        {
        }

        /// <summary>
        /// Calls visit_ConnectionHoleBeam so visitors see the concrete hole type.
        /// </summary>
        public override void Accept(global::Autodesk.AdvanceSteel.Modelling.IVisitor visitor)
        {
            visitor.visit_ConnectionHoleBeam(this);
        }

        /// <summary>
        /// Forwards A_0 unchanged to ConnectionHoleFeature.Dispose, and the finally block still
        /// reaches base.Dispose(true) when disposing.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            bool disposing = A_0;
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
