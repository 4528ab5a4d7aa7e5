using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
/// <summary>
/// External database class used as a plate class.
/// </summary>
/// <remarks>
///  It consists of 2 parts. The fold and the plate.
/// </remarks>

public partial class FoldedPlate : Plate
{

    /// <summary>
    /// Type tag for folded plates. IsKindOf also matches kPlate and every tag above it.
    /// </summary>
    public override FilerObject.eObjectType Type()
    {
        return FilerObject.eObjectType.kFoldedPlate;
    }

    /// <param name = "objType">[IN] a type to check </param>
    /// <returns>bool</returns>
        [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
        if (objType == FilerObject.eObjectType.kFoldedPlate)
        {
            return true;
        }
        else
        {
            return base.IsKindOf(objType);
        }
    }

    unsafe internal FoldedPlate(ASObjectsAPI.FilerObject* pTrueObj)
     : base(pTrueObj)
    {
    }
    internal FoldedPlate()
    {
    }


    /// <summary>
    /// Uses 1.0 for the last argument of the full ExtendBy overload.
    /// </summary>
    public int ExtendBy(PlateFold pPlateFold, int nIdxFoldToConnectTo, Point3d ptRelStart, Point3d ptRelEnd)
    {
        // Returns the int result of the full overload unchanged.
        return ExtendBy(pPlateFold, nIdxFoldToConnectTo, ptRelStart, ptRelEnd, 1.0);
    }


    /// <summary>   
    /// Creates a folded plate from 2 given plates.
    /// </summary>
    /// <param name = "pPlate1">[IN] first plate</param>
    /// <param name = "pPlate2">[IN] second plate</param>
    /// <param name = "ptPlate1">[IN] point where to split first plate</param>
    /// <param name = "ptPlate2">[IN] point where to split second plate</param>
    /// <param name = "nFoldId1">[IN] id of fold on on the first plate</param>
    /// <param name = "nFoldId2">[IN] id of fold on the second plate</param>
    /// <param name = "featureObjectIds">[OUT] collection of features that are created for given operation.</param>
    /// <remarks>
    /// The non null fold must be perpendicular to the plate and it result in a fold that is not perpendicular on the folded plate. The new plates will cut through the other one
    /// second plate 180 degrees 
    /// </remarks>

        unsafe public static FoldedPlate CreateFoldedPlate(Plate pPlate1, Plate pPlate2,
                                                 Point3d ptPlate1, Point3d ptPlate2,
                                                 int nFoldId1, int nFoldId2, out  Autodesk.AdvanceSteel.CADLink.Database.ObjectId[] featureObjectIds)
        {
            // Passes 0 as the extra trailing argument. featureObjectIds is filled by the full
            // overload.
            return CreateFoldedPlate(pPlate1, pPlate2, ptPlate1, ptPlate2, nFoldId1, nFoldId2, out featureObjectIds, 0);
        }



    public override void Accept(IVisitor visitor)              
    {
        visitor.visit_FoldedPlate(this);
    }

            /// <summary>
            /// Adds no cleanup of its own and relies on Plate's try/finally release.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            base.Dispose(true);
        }
        else
        {
            base.Dispose(false);
        }
    }



} // FoldedPlate
} // namespace
