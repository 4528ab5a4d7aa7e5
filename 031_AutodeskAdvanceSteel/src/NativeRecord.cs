/*
 * Lays out a 32-byte sequential block for native code, and Reset hands its address to the native
 * reset call.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct NativeRecord
{
    private long m_data;

    [SpecialName]
    public static unsafe void Reset(NativeRecord* record)
    {
        Module1.NativeRecord_Reset(record);
    }
}
