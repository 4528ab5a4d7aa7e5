/*
 * Opaque 32-byte native-layout struct whose only managed operation passes its address to the
 * native destructor.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 32), NativeCppClass]
public struct NativeBlock
{
	private long m_pImpObj;

	[SpecialName]
	public unsafe static void DestroyNative(NativeBlock* pBlock)
	{
		ADUI.NativeBlockDtor(pBlock);
	}
}
