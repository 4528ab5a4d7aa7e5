using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Arrangement;
using OutArg_preal = System.Double;
using ASObjectsAPI;
using OutArg_Polyline3d = Autodesk.AdvanceSteel.Geometry.Polyline3d;
using AstGeomPolyline3d = System.IntPtr;
using AstObjectId = System.UInt32;
using OutArg_AstObjectId = System.UInt32;

namespace Autodesk.AdvanceSteel.Contours
{
public partial class Hole : IDisposable
{
    /// <summary>
    /// Creates a wrapper with no native hole attached. Native access needs a wrapper built from a
    /// pointer.
    /// </summary>
    unsafe internal Hole()
    {
        m_pNative = null;
    }

    unsafe internal Hole(ASObjectsAPI.Hole* pNative)
    {
        m_pNative = pNative;
    }
    /// <summary>
    /// This field is protected, so derived hole wrappers share the same native pointer.
    /// </summary>
    unsafe protected ASObjectsAPI.Hole* m_pNative; 

    private void Close()
    {
        dispose();
    }


#region Hole_types
        /// <summary>
        /// The values start at 1, so 0 is not a defined hole type.
        /// </summary>
        public enum eHoleType
        {
            kHole = 1,
            kSlottedHole = 2,
            kCounterSunk = 3,
            kBlindHole = 4,
            kThreadHole = 5,
            kSunkBolt = 6,
            kPunchMark = 7
        };

        public enum eSlottedHoleOrientation
        {
            kXAxis = 1,// /< slotted hole on x axis - default value
            kYAxis = 2
        }
#endregion


    /// <summary> Creates a polygon corresponding to the hole class.
    /// </summary>
    /// <param name = "polygon">A polygon corresponding to the hole class.</param>
    /// <param name = "arranger">Transformation defined by user. Use as identity.</param>
    /// <param name = "dDeviation">Deviation used for the polygon.</param>

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetPolygon(out OutArg_Polyline3d polygon, Arrangement.Arranger arranger, double dDeviation)
        {
            // Uses 0.0 for the extra trailing argument of the full overload.
            return GetPolygon(out polygon, arranger, dDeviation, 0.0);
        }




    /// <summary>  
    /// Get hole class type
    /// </summary>
        unsafe public Hole.eHoleType Type {get { Hole.eHoleType rv = (Hole.eHoleType)getType(m_pNative); GC.KeepAlive(this); return rv;} }

    /// <summary>  
    /// Retrieves hole diameter.
    /// </summary>
    /// <returns>Return the hole diameter.</returns>
        unsafe public double Diameter {get { double rv = getDiameter(m_pNative); GC.KeepAlive(this); return rv;} set { setDiameter(m_pNative, value); GC.KeepAlive(this); } }

    /// <summary>  
    /// Checks if this hole is the same with input hole.
    /// </summary>
    /// <param name = "other">[IN] The hole where check should be done.</param>
    /// <returns>True if the holes are the same.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsSameWith(Hole other)
        {
            Boolean returnValue;
            // Reads the field of other directly, so other must be a non-null wrapper. Only this
            // object is kept alive across the call.
            ASObjectsAPI.Hole* otherhole = other.m_pNative;
            returnValue = isSameWith(m_pNative, otherhole);
            GC.KeepAlive(this);
            return returnValue;
        }


    /// <summary>
    /// Exposes the raw pointer. It is valid only while this wrapper has not been disposed.
    /// </summary>
    public unsafe ASObjectsAPI.Hole* Native
    {
        get
        {
            return m_pNative;
        }
    }


            /// <summary>
            /// Both the disposing path and the finalizer path run Close, so the native hole is
            /// released either way.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            Close();
        } 
        else
        {
            Close(); 
        }
    }


    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
} // Hole
} // namespace
