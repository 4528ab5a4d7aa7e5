/*
 * Reserves a fixed-size struct for native data and passes its address to Module1.ka for
 * destruction.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Size = 32 makes the struct 32 bytes even though only one 8-byte field is declared.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
public struct NativeBuffer32
{
    private long m_data;

    public static unsafe void DestroyNative(NativeBuffer32* pThis)
    {
        Module1.ka(pThis);
    }
}
