/*
 * Managed plate type over PlateBase, with a static factory that asks the native modelling layer to
 * build a plate from a polyline. The factory wraps the returned pointer only when it is non-null,
 * so a failed creation yields null. Disposal runs the local Close before releasing through the
 * base.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Arrangement;
using Autodesk.AdvanceSteel.Geometry;
using ASObjectsAPI;
using FilerObject = Autodesk.AdvanceSteel.CADAccess.FilerObject;

namespace Autodesk.AdvanceSteel.Modelling
{
/// <summary>
/// External database class used as a plate class.
/// </summary>
public class Plate : PlateBase
{
    public override FilerObject.eObjectType Type()
    {
        return FilerObject.eObjectType.kPlate;
    }


    /// <param name = "objType">[IN] a type to check </param>
    /// <returns>bool</returns>
        [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
        // kPlate matches here. Other kinds, including kPlateBase, fall through to
        // PlateBase.IsKindOf.
        if (objType == FilerObject.eObjectType.kPlate)
        {
            return true;
        }
        else
        {
            return base.IsKindOf(objType);
        }
    }

    unsafe internal Plate(ASObjectsAPI.FilerObject* pTrueObj)
     : base(pTrueObj)
    {
    }
    internal Plate()
    {
    }


    /// <summary>
    /// Close has no body, but Dispose still calls it before the base release.
    /// </summary>
    private void Close()
    {
    }


    unsafe public static Plate Create(Polyline3d poly)
    {
            Plate pPlate = null;
        // A null polyline is passed on as a null pointer rather than rejected here. The Plate*
        // result is then cast to FilerObject* to reach the base constructor.
        ASObjectsAPI.Plate* pFilerObj = ASModelingCC_.CreatePlate(poly != null ? poly.Native : null);
        if (pFilerObj != null)
            pPlate = new Plate((ASObjectsAPI.FilerObject*)pFilerObj);
        return pPlate;
    
    }



    public override void Accept(IVisitor visitor)              
    {
        visitor.visit_Plate(this);
    }

            [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            // Putting base.Dispose(true) in finally makes the base release run even if Close
            // throws.
            try {
                                    Close();
            } finally {
                base.Dispose(true);
            }

        }
        else
        {
            // The finalizer path skips Close and only forwards to the base.
            base.Dispose(false);
        }
    }



} // Plate
} // namespace
