/*
 * Serves as the base wrapper for compound beams. It reports kCompoundBeam, answers IsKindOf for
 * itself and defers the rest to Beam, and dispatches through visit_CompoundBeam. It has nothing of
 * its own to release.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
namespace Autodesk.AdvanceSteel.Modelling
{
    public class CompoundBeam : Beam
    {
        public override FilerObject.eObjectType Type()
        {
            return FilerObject.eObjectType.kCompoundBeam;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(FilerObject.eObjectType objType)
        {
            bool result;
            // Example: a BeamTapered asked for kCompoundBeam fails its own test and gets true from
            // this check.
            if (objType != FilerObject.eObjectType.kCompoundBeam)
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
        /// Both constructors are protected, so only subclasses such as BeamTapered create
        /// instances.
        /// </summary>
        protected unsafe CompoundBeam(ASObjectsAPI.FilerObject* pTrueObj)
            : base(pTrueObj)
        {
        }

        protected CompoundBeam()
        {
        }

        /// <summary>
        /// Empty; disposing with true calls it and then reaches Beam's Dispose through the finally
        /// block.
        /// </summary>
        private void ProcessDisposing()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool A_0)
        {
            if (A_0)
            {
                try
                {
                    ProcessDisposing();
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

        public override void Accept(IVisitor visitor)
        {
            visitor.visit_CompoundBeam(this);
        }
    }
}
