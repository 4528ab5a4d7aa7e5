/*
 * Wraps a native filer object as a countable screw-bolt pattern and serves as the base for
 * FinitRectScrewBoltPattern, InfinitMidScrewBoltPattern and InfinitRectScrewBoltPattern. Its
 * constructors are protected, so a wrapper is created only through those subclasses.
 */
using System.Runtime.InteropServices;

using System;

using System.Runtime.ExceptionServices;


namespace Autodesk.AdvanceSteel.Modelling
{
    public class CountableScrewBoltPattern : ScrewBoltPattern
    {
        /// <summary>
        /// Gives only this class's tag, which subclasses replace with their own.
        /// </summary>
        public override global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
        {
            return global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kCountableScrewBoltPattern;
        }

        /// <summary>
        /// Returns true for kCountableScrewBoltPattern and otherwise asks ScrewBoltPattern. For
        /// example, a FinitRectScrewBoltPattern asked about kCountableScrewBoltPattern fails its
        /// own check, reaches this method and returns true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
        {
            bool result = objType == global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kCountableScrewBoltPattern;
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
        /// Protected, so only derived classes can pass a native pointer through to
        /// ScrewBoltPattern.
        /// </summary>
        protected unsafe CountableScrewBoltPattern(global::ASObjectsAPI.FilerObject* pTrueObj)
          : base(pTrueObj)
        {
        }

        protected CountableScrewBoltPattern()
        {
        }

        private void ReleaseManaged()
        {
        }

        /// <summary>
        /// Routes to visit_CountableScrewBoltPattern. Each subclass overrides this to route to its
        /// own visit method.
        /// </summary>
        public override void Accept(global::Autodesk.AdvanceSteel.Modelling.IVisitor visitor)
        {
            visitor.visit_CountableScrewBoltPattern(this);
        }

        /// <summary>
        /// Forwards A_0 unchanged to ScrewBoltPattern.Dispose, and the finally block still reaches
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
