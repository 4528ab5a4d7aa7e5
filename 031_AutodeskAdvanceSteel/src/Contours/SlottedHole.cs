/*
 * Hole subtype whose slot length and slot direction map to native calls. Each accessor casts the
 * inherited m_pNative to the native slotted-hole type with no null check and keeps the wrapper
 * alive across the call.
 */
namespace Autodesk.AdvanceSteel.Contours
{
public class SlottedHole
: Hole
{
unsafe internal SlottedHole(ASObjectsAPI.Hole* pNative) : base(pNative) { }
unsafe public double SlotLength
{
get
{
var result = Module1.ebf((ASObjectsAPI.SlottedHole*)m_pNative);
System.GC.KeepAlive(this);
return result;
}
set
{
Module1.ebe((ASObjectsAPI.SlottedHole*)m_pNative, value);
System.GC.KeepAlive(this);
}
}
/// <summary>
/// Direction values cross the boundary by numeric cast, so the managed and native enums must keep
/// the same numbering: kArcAlong 0, kXAxis 1, kYAxis 2.
/// </summary>
unsafe public SlottedHole.eDirection SlotDirection
{
get
{
var result = Module1.ebd((ASObjectsAPI.SlottedHole*)m_pNative);
System.GC.KeepAlive(this);
return (SlottedHole.eDirection)result;
}
set
{
Module1.ebc((ASObjectsAPI.SlottedHole*)m_pNative, (ASObjectsAPI.SlottedHole.eDirection)value);
System.GC.KeepAlive(this);
}
}
[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
try
{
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
 public enum eDirection : int
{
kArcAlong,
kXAxis,
kYAxis,
};
}
}
