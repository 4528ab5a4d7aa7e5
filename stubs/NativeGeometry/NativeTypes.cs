// Stand-in for the native geometry kernel behind the wrapper family (013, 020, 031, 032, 036): the native struct
// types that the wrappers name and no file declares. Managed code only passes pointers to them.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>A native int list: its buffer pointer, then the element count.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct NativeIntList
{
	private long _value;
}

/// <summary>A native double list: its buffer pointer, then the element count.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct NativeDoubleList
{
	private long _value;
}

/// <summary>A native array of 2d curve pointers: its buffer pointer, then the element count.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct NativeCurve2dHandle
{
	private long _value;
}

/// <summary>A native array of 3d curve pointers: its buffer pointer, then the element count.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct NativeCurve3dHandle
{
	private long _value;
}

/// <summary>Native objects that the family only releases; pointer-sized.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct NativeObjectO
{
	private long _value;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct NativeObjectP
{
	private long _value;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct NativeObjectR
{
	private long _value;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct NativeObjectT
{
	private long _value;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct NativeObjectU
{
	private long _value;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct NativeObjectV
{
	private long _value;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct NativeObjectX
{
	private long _value;
}
