// Stand-in for the C and C++ runtime functions that 031's Module1 (the C++/CLI glue) calls, and the database reactor
// it forwards notifications to: allocation of arrays and large blocks, release of container storage and BSTRs.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
	/// <summary>The shared database reactor; the stand-in's reactor receives nothing.</summary>
	internal static DatabaseReactor* xmr;

	/// <summary>No rule pages in the stand-in: the out pointer gets null.</summary>
	internal static void dfa(AstSTEELAUTOMATIONLib.IRulePage** p) { *p = null; }
	internal static void dez(AstSTEELAUTOMATIONLib.IRulePagesGroup** p) { *p = null; }

	internal static void SysFreeString(long bstr)
	{
		if (bstr != 0)
		{
			Marshal.FreeBSTR((IntPtr)bstr);
		}
	}

	/// <summary>Frees an array buffer and clears its location.</summary>
	internal static void dfd(byte** p) { re(p); }

	internal static byte* dfc(int count, ulong size) { return (byte*)@new((ulong)count * size); }

	/// <summary>Constructs records in place; new blocks are already zeroed.</summary>
	internal static void cqy(Record55Array* a, OpaqueRecord55* records, int count) { }

	internal static void cbd(DatabaseReactor* reactor, AcDbDatabase* db, AstFilerObject* filer) { }
	internal static void cbe(DatabaseReactor* reactor, AcDbDatabase* source, AcDbDatabase* dest, OpaqueRecord60* uidsMap) { }

	/// <summary>Container storage: the buffer at the container's first field is freed.</summary>
	internal static void ccn(StdBlock16N* a, Block48Allocator* allocator) { re((byte**)a); }
	internal static void cck(StdBlock16L* a, Block40Allocator* allocator) { re((byte**)a); }
	internal static void cij(StdBlock16M* a, Block120Allocator* allocator) { re((byte**)a); }
	internal static void cdi(StdBlock16A* a) { re((byte**)a); }
	internal static void cdp(StdBlock16B* a) { re((byte**)a); }

	internal static void cea() { throw new OverflowException("vector too long"); }
	internal static void* ceb(ulong size) { return @new(size); }
	internal static void acHeapFree(long heap, void* p) { delete(p); }
}
