/*
 * Disposable managed holder for a native grid element pointer, which is null when built with the
 * parameterless constructor. Dispose() runs the explicit release and then suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Arrangement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.CADLink.Database;


namespace Autodesk.AdvanceSteel.Modelling
{
/// <summary>
/// External database class used as a gid element class.
/// </summary>
public partial class GridElement : IDisposable
{
    unsafe public GridElement()
    {
        m_natGridElement = null;
    }

    unsafe public GridElement(ASObjectsAPI.GridElement* natObject)
    {
        m_natGridElement = natObject;
    }
    unsafe ASObjectsAPI.GridElement* m_natGridElement; 

    /// <summary>
    /// Only the explicit path (disposing true) calls Close. When disposing is false, nothing is
    /// released here.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            Close(); 
        }
    }


    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// kNone is -1, which keeps it apart from kStart at 0; the remaining values run up to 3.
    /// </summary>
    public enum eLocation
    {
        kNone = -1,
        kStart = 0,
        kEnd = 1,
        kBoth = 2,
        kMidArc = 3,
    }



} // GridElement
} // namespace
