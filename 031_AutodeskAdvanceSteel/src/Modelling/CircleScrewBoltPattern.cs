/*
 * Wraps a native filer object as a circular screw-bolt pattern derived from ScrewBoltPattern. It
 * reports kCircleScrewBoltPattern, defers other tags to ScrewBoltPattern, sends visitors to
 * visit_CircleScrewBoltPattern, and on disposal forwards the flag to the base class.
 */
using System.Runtime.InteropServices;

using System;

using System.Runtime.ExceptionServices;


namespace Autodesk.AdvanceSteel.Modelling
{
    public partial class CircleScrewBoltPattern : ScrewBoltPattern
    {
        /// <summary>
        /// Exact tag only; IsKindOf checks ancestors too.
        /// </summary>
        public override global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
        {
            return global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kCircleScrewBoltPattern;
        }

        /// <summary>
        /// Returns true for kCircleScrewBoltPattern and otherwise defers to ScrewBoltPattern. This
        /// class does not derive from CountableScrewBoltPattern, so asking about
        /// kCountableScrewBoltPattern is decided by ScrewBoltPattern alone.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
        {
            bool result = objType == global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kCircleScrewBoltPattern;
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
        /// Hands the native pointer to ScrewBoltPattern unchanged.
        /// </summary>
        internal unsafe CircleScrewBoltPattern(global::ASObjectsAPI.FilerObject* pTrueObj)
          : base(pTrueObj)
        {
        }

        internal CircleScrewBoltPattern()
        {
        }

        private void ReleaseManaged()
        {
        }

        /// <summary>
        /// Visitors receive the circle-pattern call rather than the generic pattern call.
        /// </summary>
        public override void Accept(global::Autodesk.AdvanceSteel.Modelling.IVisitor visitor)
        {
            visitor.visit_CircleScrewBoltPattern(this);
        }

        /// <summary>
        /// Forwards A_0 unchanged to ScrewBoltPattern.Dispose, and the finally block still runs
        /// base.Dispose(true) on the disposing path.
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
