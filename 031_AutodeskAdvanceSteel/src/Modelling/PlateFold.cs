/*
 * Declares two element types: PlateFold, a Plate subtype, and PlateFoldRelation, a
 * ConstructionElement. Each reports its own eObjectType, checks its own kind in IsKindOf before
 * deferring upward, and dispatches to its own visitor method. Neither holds state of its own:
 * constructors pass the native pointer to the base and Close is empty. Dispose calls Close inside
 * a try, with base disposal in finally so the base release always runs on the explicit path.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Arrangement;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
// /**
// * @brief ASDBPlateFold class is a plate beam fold used inside a plate.
// */
public class PlateFold : Plate
{
    public override FilerObject.eObjectType Type()
    {
        return FilerObject.eObjectType.kPlateFold;
    }


    /// <param name = "objType">[IN] a type to check </param>
    /// <returns>bool</returns>
        [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
        // The fallback is Plate.IsKindOf, so a PlateFold also answers true for kPlate, and through
        // PlateBase for kPlateBase.
        if (objType == FilerObject.eObjectType.kPlateFold)
        {
            return true;
        }
        else
        {
            return base.IsKindOf(objType);
        }
    }

    /// <summary>
    /// The constructors are internal, so only code in this assembly can wrap a native pointer as a
    /// PlateFold.
    /// </summary>
    unsafe internal PlateFold(ASObjectsAPI.FilerObject* pTrueObj)
     : base(pTrueObj)
    {
    }
    internal PlateFold()
    {
    }


    private void Close()
    {
    }



    public override void Accept(IVisitor visitor)              
    {
        visitor.visit_PlateFold(this);
    }

            [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try {
                                    Close();
            } finally {
                base.Dispose(true);
            }

        }
        else
        {
            // The finalizer path skips Close and goes straight to Plate's Dispose(false).
            base.Dispose(false);
        }
    }



} // PlateFold



// /**
// * @brief ASDBPlateFoldRelation class is a geometrical relation class which mantains the geometrical contraints between a plate fold and a chamfer.
// */
public partial class PlateFoldRelation : ConstructionElement
{
    public override FilerObject.eObjectType Type()
    {
        return FilerObject.eObjectType.kPlateFoldRelation;
    }


    /// <param name = "objType">[IN] a type to check </param>
    /// <returns>bool</returns>
        [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
        // Unmatched kinds go to ConstructionElement.IsKindOf rather than through the plate chain,
        // because this class does not derive from Plate.
        if (objType == FilerObject.eObjectType.kPlateFoldRelation)
        {
            return true;
        }
        else
        {
            return base.IsKindOf(objType);
        }
    }

    unsafe internal PlateFoldRelation(ASObjectsAPI.FilerObject* pTrueObj)
     : base(pTrueObj)
    {
    }
    internal PlateFoldRelation()
    {
    }


    private void Close()
    {
    }



    /// <summary>
    /// A visitor gets this object only through visit_PlateFoldRelation, never through a plate visit
    /// method.
    /// </summary>
    public override void Accept(IVisitor visitor)              
    {
        visitor.visit_PlateFoldRelation(this);
    }

            [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            // As in PlateFold, the finally makes base.Dispose(true) run even if Close throws.
            try {
                                    Close();
            } finally {
                base.Dispose(true);
            }

        }
        else
        {
            base.Dispose(false);
        }
    }



} // PlateFoldRelation
} // namespace
