/*
 * Wraps a native camera object as a FilerObject. It reports kCamera as its type, answers type
 * checks for kCamera or any base type, and takes part in visitor dispatch through visit_Camera.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
namespace Autodesk.AdvanceSteel.ConstructionHelper
{
    public partial class Camera : FilerObject, ICamera
    {
        /// <summary>
        /// Only the values 0 and 3 are named, so a value of 1 or 2 cast to this enum has no name.
        /// </summary>
        public enum eXYExtents
        {
            kAutomatic,
            kFixed = 3
        }

        public override FilerObject.eObjectType Type()
        {
            return FilerObject.eObjectType.kCamera;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(FilerObject.eObjectType objType)
        {
            bool result;
            // Example: IsKindOf(kCamera) is true here, and any other type is answered by
            // FilerObject's chain.
            if (objType != FilerObject.eObjectType.kCamera)
            {
                result = base.IsKindOf(objType);
            }
            else
            {
                result = true;
            }
            return result;
        }

        public unsafe Camera(ASObjectsAPI.FilerObject* pTrueObj)
            : base(pTrueObj)
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool A_0)
        {
            // Both branches pass the flag on unchanged, so this behaves like base.Dispose(A_0).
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
            visitor.visit_Camera(this);
        }
    }
}
