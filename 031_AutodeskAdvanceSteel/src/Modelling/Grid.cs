/*
 * Defines the grid family of construction elements: Grid over ConstructionElement, and Grid1D and
 * GridCircle deriving from Grid. Each class reports its own eObjectType and answers IsKindOf by
 * checking its own kind before walking up through its base, so a Grid1D or GridCircle also matches
 * kGrid. Accept calls the visitor method for the concrete class. Dispose forwards its flag to the
 * base unchanged. None of these classes holds state beyond what the base constructor receives;
 * nested enums give grid shape and numbering style values.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.Modelling
{
public class Grid : ConstructionElement
{
    /// <summary>
    /// The native pointer goes to ConstructionElement; the parameterless constructor leaves setup
    /// to the base default constructor.
    /// </summary>
    unsafe internal Grid(ASObjectsAPI.FilerObject* pTrueObj)
     : base(pTrueObj)
    {
    }
    internal Grid()
    {
    }
    public override FilerObject.eObjectType Type()
    {
        return FilerObject.eObjectType.kGrid;
    }


    /// <param name = "objType">[IN] a type to check </param>
    /// <returns>bool</returns>
        [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
        // The subclass overrides end in this method, so this check is what lets Grid1D and
        // GridCircle also answer true for kGrid.
        if (objType == FilerObject.eObjectType.kGrid)
        {
            return true;
        }
        else
        {
            return base.IsKindOf(objType);
        }
    }


        /// <summary>
        /// The values are fixed and not contiguous: 0 is undefined, k1DGrid is 2 and kCircle is 4.
        /// Any code converting these to or from integers depends on these exact numbers.
        /// </summary>
        public enum eGridType
        {
            kUndefined = 0,
            k1DGrid = 2,
            kCircle = 4
        }

        /// <summary>
        /// Numbering style values run 0 to 3, with 0 meaning user defined.
        /// </summary>
        public enum eNumberingType
        {
            kUserDefined = 0,
            kLowerLetter = 1,
            kUpperLetter = 2,
            kNumber = 3
        }


    public override void Accept(IVisitor visitor)              
    {
        visitor.visit_Grid(this);
    }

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



} // Grid


// /**
// * @brief External database class used as a 1d grid class.
// */
public class Grid1D : Grid
{
    unsafe internal Grid1D(ASObjectsAPI.FilerObject* pTrueObj)
     : base(pTrueObj)
    {
    }
    internal Grid1D()
    {
    }
    public override FilerObject.eObjectType Type()
    {
        return FilerObject.eObjectType.kGrid1D;
    }


    /// <param name = "objType">[IN] a type to check </param>
    /// <returns>bool</returns>
        [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
        // For example, Grid1D.IsKindOf(kGrid) misses here, falls to Grid.IsKindOf, matches kGrid
        // there and returns true.
        if (objType == FilerObject.eObjectType.kGrid1D)
        {
            return true;
        }
        else
        {
            return base.IsKindOf(objType);
        }
    }



    /// <summary>
    /// Dispatches to visit_Grid1D rather than visit_Grid, so a visitor sees the most derived type.
    /// </summary>
    public override void Accept(IVisitor visitor)              
    {
        visitor.visit_Grid1D(this);
    }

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



} // Grid1D


// /**
// * @brief External database class used as a circle grid class.
// */
public class GridCircle : Grid
{
    unsafe internal GridCircle(ASObjectsAPI.FilerObject* pTrueObj)
     : base(pTrueObj)
    {
    }
    internal GridCircle()
    {
    }
    public override FilerObject.eObjectType Type()
    {
        return FilerObject.eObjectType.kGridCircle;
    }


    /// <param name = "objType">[IN] a type to check </param>
    /// <returns>bool</returns>
        [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
        // Same pattern as Grid1D: kGridCircle matches here, and kGrid matches one level up in
        // Grid.
        if (objType == FilerObject.eObjectType.kGridCircle)
        {
            return true;
        }
        else
        {
            return base.IsKindOf(objType);
        }
    }



    public override void Accept(IVisitor visitor)              
    {
        // The visitor receives this object through visit_GridCircle, not visit_Grid.
        visitor.visit_GridCircle(this);
    }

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



} // GridCircle
} // namespace // namespace // namespace
