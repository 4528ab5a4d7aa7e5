/*
 * Wraps a native tapered beam as a CompoundBeam. Type reports kBeamTapered, and IsKindOf accepts
 * that type and otherwise defers to CompoundBeam and Beam. Accept calls visit_BeamTapered.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
namespace Autodesk.AdvanceSteel.Modelling
{
    public class BeamTapered : CompoundBeam
    {
        public override FilerObject.eObjectType Type()
        {
            return FilerObject.eObjectType.kBeamTapered;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(FilerObject.eObjectType objType)
        {
            bool result;
            if (objType != FilerObject.eObjectType.kBeamTapered)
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
        /// Wraps an existing native object. The parameterless constructor below instead goes
        /// through CompoundBeam's parameterless constructor, which is empty here.
        /// </summary>
        internal unsafe BeamTapered(ASObjectsAPI.FilerObject* pTrueObj)
            : base(pTrueObj)
        {
        }

        internal BeamTapered()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool A_0)
        {
            // Forwards the flag unchanged to CompoundBeam.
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
            visitor.visit_BeamTapered(this);
        }
    }
}
