// Stand-in for the steel host's native value types that the family's wrappers hold by pointer (native object core,
// see Core.cs). AstString (64 bytes): a buffer of UTF-16 characters at 0 (null-terminated, owned), its length at 8.
// NativeRecord: 32 bytes that Reset clears. AstBodyContext (88 bytes): holds nothing that needs releasing here.
// AstDataItem (184 bytes): its kind at 0 (0 empty, 1 int, 2 double, 3 string), the double at 8, the int at 16, an
// AstString at 24.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 184), NativeCppClass]
public struct AstDataItem { private long _value; }
internal static unsafe partial class NativeMethods
{
	internal static void DestroyAstString(AstString* str)
	{
		Module1.delete(*(char**)str);
		*(char**)str = null;
		((long*)str)[1] = 0;
	}

	internal static void DestroyAstBodyContext(AstBodyContext* context)
	{
	}
}

internal unsafe partial class Module1
{
	internal static AstDataItem* doy(AstDataItem* item)
	{
		*(int*)item = 0;
		return item;
	}

	internal static AstDataItem* doy(AstDataItem* item, int value)
	{
		*(int*)item = 1;
		((int*)item)[4] = value;
		return item;
	}

	internal static AstDataItem* doy(AstDataItem* item, double value)
	{
		*(int*)item = 2;
		((double*)item)[1] = value;
		return item;
	}

	internal static AstDataItem* doy(AstDataItem* item, AstString* value)
	{
		*(int*)item = 3;
		CopyString((AstString*)((byte*)item + 24), value);
		return item;
	}

	/// <summary>Makes the item a copy of another.</summary>
	internal static void dyx(AstDataItem* item, AstDataItem* from)
	{
		dox(item);
		Ge.Copy(item, from, 3);
		CopyString((AstString*)((byte*)item + 24), (AstString*)((byte*)from + 24));
	}

	internal static void dox(AstDataItem* item)
	{
		NativeMethods.DestroyAstString((AstString*)((byte*)item + 24));
	}

	private static void CopyString(AstString* str, AstString* from)
	{
		long length = ((long*)from)[1];
		char* buffer = (char*)@new((ulong)(length + 1) * 2uL);
		char* source = *(char**)from;
		for (long i = 0; i < length; i++)
		{
			buffer[i] = source[i];
		}
		*(char**)str = buffer;
		((long*)str)[1] = length;
	}

	internal static void NativeRecord_Reset(NativeRecord* record)
	{
		long* data = (long*)record;
		for (int i = 0; i < 4; i++)
		{
			data[i] = 0;
		}
	}
}
