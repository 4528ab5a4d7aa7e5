// Stand-in for the DWG host's database and object ids that 020 wraps, on the native object core (Core.cs).
// AcDbDatabase*: a core block pointing at a CoreDatabase. AstDbObjectId (40 bytes, declared in 031): the object's
// handle at offset 0 (0 for a null id), the rest unused.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public unsafe struct AcDbDatabase
{
	private long _value;

	internal enum OpenMode
	{
		kForReadAndReadShare = 1
	}

	/// <summary>A new, empty database.</summary>
	internal static AcDbDatabase* Create()
	{
		return (AcDbDatabase*)new CoreDatabase().Block;
	}

	/// <summary>Destroys a database: its objects leave the process; the block stays, pointing at the empty drawing.</summary>
	internal static void Destroy(AcDbDatabase* db)
	{
		CoreDatabase database = NativeCore.Get<CoreDatabase>(db);
		foreach (CoreObject obj in database.Objects)
		{
			NativeCore.Objects.Remove(obj.Handle);
		}
		database.Objects.Clear();
	}

	internal static int acdbSave(AcDbDatabase* db)
	{
		CoreDatabase database = NativeCore.Get<CoreDatabase>(db);
		return database.Save(database.FileName);
	}

	internal static int SaveAs(AcDbDatabase* db, char* fileName, bool bBakAndRename, AcDb.AcDbDwgVersion version, void* security)
	{
		return NativeCore.Get<CoreDatabase>(db).Save(new string(fileName));
	}

	internal static int ReadDwgFile(AcDbDatabase* db, char* fileName, OpenMode mode, bool bAllowCPConversion, char* password)
	{
		return NativeCore.Get<CoreDatabase>(db).Read(new string(fileName));
	}

	/// <summary>Ends reading from the input file; fails when no file is open for input.</summary>
	internal static int CloseInput(AcDbDatabase* db, bool bCloseFile)
	{
		CoreDatabase database = NativeCore.Get<CoreDatabase>(db);
		if (!database.InputOpen)
		{
			return 1;
		}
		database.InputOpen = !bCloseFile;
		return 0;
	}
}

internal static class AcDb
{
	internal enum AcDbDwgVersion
	{
		kDHL_1032 = 33
	}
}

public unsafe partial struct AstDbObjectId
{
	internal static AstDbObjectId* Construct(AstDbObjectId* id, AstDbObjectId* from)
	{
		*(long*)id = from == null ? 0L : *(long*)from;
		return id;
	}

	internal static void Destruct(AstDbObjectId* id)
	{
	}

	internal static bool isNull(AstDbObjectId* id)
	{
		return *(long*)id == 0L;
	}

	internal static long asOldId(AstDbObjectId* id)
	{
		return *(long*)id;
	}

	internal static AstDbObjectId* operator_Equal(AstDbObjectId* id, AstDbObjectId* from)
	{
		return Construct(id, from);
	}
}

/// <summary>The C runtime's memory and wide-string functions that 020 calls.</summary>
internal static unsafe class NativeRuntime
{
	internal static void* New(ulong size)
	{
		return Module1.@new(size);
	}

	internal static void* NewArray(ulong size)
	{
		return Module1.@new(size);
	}

	internal static void Delete(void* p, ulong size)
	{
		Module1.delete(p, size);
	}

	internal static ulong wcsnlen(char* s, ulong max)
	{
		ulong n = 0;
		while (n < max && s[n] != '\0')
		{
			n++;
		}
		return n;
	}
}

internal static unsafe partial class NativeMethods
{
	internal static void DestroyAstDbObjectId(AstDbObjectId* id)
	{
		AstDbObjectId.Destruct(id);
	}
}
