internal partial class Module1
{
	/// <summary>
	/// When *curArray is non-null, re receives the address of the array pointer cast to byte**, not
	/// the array itself; a null array skips the call entirely.
	/// </summary>
	internal unsafe static void FreeIntArray(NativeIntList* list, int** curArray, int numElements)
	{
		if (*curArray != null)
		{
			re((byte**)curArray);
		}
	}

	internal unsafe static void ReleaseAf(NativeIntList* list)
	{
	}

	/// <summary>
	/// Same guard and re call as FreeIntArray, applied to an array of AstGeomCurve2d pointers.
	/// </summary>
	internal unsafe static void FreeCurve2dArray(NativeCurve2dHandle* handle, AstGeomCurve2d*** curArray, int numElements)
	{
		if (*curArray != null)
		{
			re((byte**)curArray);
		}
	}

	internal unsafe static void ReleaseAg(NativeCurve2dHandle* handle)
	{
	}

	/// <summary>
	/// Same pattern for an array of AstGeomCurve3d pointers.
	/// </summary>
	internal unsafe static void FreeCurve3dArray(NativeCurve3dHandle* handle, AstGeomCurve3d*** curArray, int numElements)
	{
		if (*curArray != null)
		{
			re((byte**)curArray);
		}
	}

	internal unsafe static void ReleaseAn(NativeCurve3dHandle* handle)
	{
	}

	internal unsafe static void ReleaseAo(NativeObjectO* obj)
	{
	}

	internal unsafe static void ReleaseAp(NativeObjectP* obj)
	{
	}

	internal unsafe static void ReleaseAr(NativeObjectR* obj)
	{
	}

	internal unsafe static void ReleaseAt(NativeObjectT* obj)
	{
	}

	internal unsafe static void ReleaseAu(NativeObjectU* obj)
	{
	}

	internal unsafe static void ReleaseAv(NativeObjectV* obj)
	{
	}

	/// <summary>
	/// Same pattern for a double array; a null *curArray leaves everything untouched.
	/// </summary>
	internal unsafe static void FreeDoubleArray(NativeDoubleList* list, double** curArray, int numElements)
	{
		if (*curArray != null)
		{
			re((byte**)curArray);
		}
	}

	internal unsafe static void ReleaseAw(NativeDoubleList* list)
	{
	}

	internal unsafe static void ReleaseAx(NativeObjectX* obj)
	{
	}
}
