using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
// /**
// * @brief External database class used as a plate base class.
// */
public partial class PlateBase : MainAlias
{
    /// <summary>
    /// Type tag for plate bases. FootingIsolated, Plate and their subclasses override it.
    /// </summary>
    public override FilerObject.eObjectType Type()
    {
        return FilerObject.eObjectType.kPlateBase;
    }


    /// <param name = "objType">[IN] a type to check </param>
    /// <returns>bool</returns>
        [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
        if (objType == FilerObject.eObjectType.kPlateBase)
        {
            return true;
        }
        else
        {
            return base.IsKindOf(objType);
        }
    }

    /// <summary>
    /// Binds to a native filer object. Only subclasses or the factory code can construct it.
    /// </summary>
    unsafe protected PlateBase(ASObjectsAPI.FilerObject* pTrueObj)
     : base(pTrueObj)
    {
    }
    /// <summary>
    /// constructor is not callable in {managed}
    /// </summary>
    protected PlateBase()
    {
    }


    private void Close()
    {
    }



    /// <summary>
    /// Return the area (m^2) measured for definition points.
    /// </summary>
    /// <returns>System.Double value for calculated area.</returns>
    public double GetArea()
    {
        // Passing -1 selects whatever default the overload with a parameter applies to that value.
        // This method only fixes the argument.
        return GetArea(-1);
    }



    /// <summary>
    /// Return the weight (kg) of a selected element.
    /// </summary>
    /// <returns>System.Double value for caleulated weight.</returns>
    public double GetWeight()
    {
        // Always reports the weight in kilograms through the kConvKg conversion factor.
        return GetWeight(eConvFactors.kConvKg);
    }



    public override void Accept(IVisitor visitor)              
    {
        visitor.visit_PlateBase(this);
    }

            /// <summary>
            /// The try/finally guarantees the base class releases the native object even if Close
            /// throws.
            /// </summary>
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
            base.Dispose(false);
        }
    }



} // PlateBase



// /**
// * @brief External database class used as a footing isolated class.
// */
public class FootingIsolated : PlateBase
{
    /// <summary>
    /// Type tag for isolated footings. IsKindOf also accepts kPlateBase and every tag above it.
    /// </summary>
    public override FilerObject.eObjectType Type()
    {
        return FilerObject.eObjectType.kFootingIsolated;
    }


    /// <param name = "objType">[IN] a type to check </param>
    /// <returns>bool</returns>
        [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
        if (objType == FilerObject.eObjectType.kFootingIsolated)
        {
            return true;
        }
        else
        {
            return base.IsKindOf(objType);
        }
    }

    unsafe internal FootingIsolated(ASObjectsAPI.FilerObject* pTrueObj)
     : base(pTrueObj)
    {
    }
    /// <summary>
    /// constructor is not callable in {managed}
    /// </summary>
    internal FootingIsolated()
    {
    }



    public override void Accept(IVisitor visitor)              
    {
        visitor.visit_FootingIsolated(this);
    }

            /// <summary>
            /// Adds no cleanup of its own, so both paths pass straight through to PlateBase.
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



} // FootingIsolated
} // namespace // namespace
