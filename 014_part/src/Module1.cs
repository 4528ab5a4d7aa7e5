/*
 * Static helpers that let managed proxy objects and native objects work together, mostly through
 * raw pointers whose first 8 bytes hold a pointer, handle or count. The low-level helpers cover
 * allocation sized by byte thresholds, HRESULT conversion and throwing, critical sections, BSTR
 * and VARIANT copies, handle moves and string-manager setup. Each managed-to-native converter
 * turns a proxy into a native pointer, and ManagedProxyToNativeParameter decides what a null proxy
 * does: write a null pointer, throw, or leave the output untouched. Each creator wraps a native
 * pointer in a new proxy and passes on its ownership flag. The file holds no shared state of its
 * own, but EnterCriticalBlock must come before LeaveCriticalBlock on the same block.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ATL;
using ATL.ATLImplementationDetails;
using std;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Lighting;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{
    internal unsafe static ARuntimeClass* GetRuntimeClass()
    {
        return moa();
    }

    /// <summary>
    /// The tag parameter is never read, and iyy does the whole conversion from managedObj into the
    /// caller's UV storage.
    /// </summary>
    internal unsafe static void ConvertUVToNative(Autodesk.Revit.Proxy.DB.UVProxy managedObj,
        UV* nativeObj, ManagedProxyToNativeParameter convParam,
        _api_proxytype_tag_uv tag)
    {
        iyy(managedObj, nativeObj, convParam);
    }

    internal unsafe static ARuntimeClass* GetDefaultRuntimeClass()
    {
        return mnz();
    }

    internal unsafe static ARuntimeClass* GetSecondaryRuntimeClass()
    {
        return mny();
    }

    internal unsafe static ARuntimeClass* GetTertiaryRuntimeClass()
    {
        return mnx();
    }

    internal unsafe static ElementId* makeInvalidElementId(ElementId* self)
    {
        // mmu is run on self in place with -1, and the same pointer is returned so a caller can
        // construct and use the id in one expression.
        mmu(self, -1);
        return self;
    }

    internal unsafe static AString* InitAStringFromString(AString* self, string pString)
    {
        *(long*)self = 0L;
        // The first 8 bytes of the string are zeroed before jba runs, so jba starts from a zeroed
        // field rather than whatever the uninitialised memory held.
        jba((ATL.aqh*)self, pString);
        return self;
    }

    internal unsafe static IAtlStringMgr* GetStringManager()
    {
        return AfxGetStringManager();
    }

    internal unsafe static void DeleteMemory(void* p)
    {
        delete(p);
    }

    internal unsafe static void* AllocateMemory(ulong nSize)
    {
        return @new(nSize);
    }

    /// <summary>
    /// Only positive codes are remapped: the low 16 bits are kept and the failure and
    /// Win32-facility bits are ORed in, as the standard macro does. Example: x = 5 gives
    /// 0x80070005, which is -2147024891 as an int. x = 0 stays 0, and a value with the top bit
    /// already set reads as non-positive, so it is returned unchanged.
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x)
    {
		uint result = x;
		if ((int)x > 0){
			result = ((x & 65535u) | 2147942400u);
		}
		return (int)result;
    }

    internal unsafe static void RaiseWin32Exception(uint dwExceptionCode, uint dwExceptionFlags)
    {
        RaiseException(dwExceptionCode, dwExceptionFlags, 0u, null);
    }

    internal static void ThrowOleFailure(int hr)
    {
		// One specific HRESULT is sent to the memory exception, and any other code is passed to
		// AfxThrowOleException. Both calls throw, so the method never returns normally.
		if (hr == -2147024882){
			AfxThrowMemoryException();
		}
		AfxThrowOleException(hr);
    }

    /// <summary>
    /// Nothing is initialised here, so the critical section's memory must be set up elsewhere
    /// before EnterCriticalSectionChecked or DestroyCriticalSection is used.
    /// </summary>
    internal unsafe static void InitCriticalSection(CComCriticalSection* self)
    {
    }

    /// <summary>
    /// The result is 0 when mph returns nonzero. When mph returns 0, the thread's last Win32 error
    /// is converted with the same rule as HRESULT_FROM_WIN32 and returned, so callers test the int
    /// result rather than catching an exception.
    /// </summary>
    internal unsafe static int EnterCriticalSectionChecked(CComCriticalSection* self)
    {
		uint hresult, error = 0u;
		int result = 0;
		if (mph((_RTL_CRITICAL_SECTION*)self, 0u, 0u) == 0){
			error = GetLastError();
			hresult = error;
			if ((int)error > 0){
				hresult = ((error & 65535u) | 2147942400u);
			}
			result = (int)hresult;
		}
		return result;
    }

    internal unsafe static int DestroyCriticalSection(CComCriticalSection* self)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)self);
        // DeleteCriticalSection has no result to report, so 0 is always returned.
        return 0;
    }

    internal unsafe static char* CopyBstr(CComBSTR* self)
    {
		// The CComBSTR's first 8 bytes hold the BSTR pointer itself.
		ulong data = (ulong)(*(long*)self);
		// A null BSTR is copied as null rather than as an empty string.
		if ((data == 0 ? 1 : 0) != 0){
			return null;
		}
		if (data != 0){
			// The copy uses the byte length, not the character count, so embedded nulls and odd
			// byte lengths survive the copy. The caller owns the returned BSTR.
			uint uiByte2 = SysStringByteLen(data);
			return SysAllocStringByteLen((void*)data, uiByte2);
		}
		return SysAllocStringByteLen(null, 0u);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsBstrEmpty(CComBSTR* self)
    {
        // True only when the stored BSTR pointer is null. A non-null, zero-length BSTR counts as
        // not empty.
        return (*(long*)self == 0 ? 1 : 0) != 0;
    }

    internal unsafe static int CopyVariant(CComVariant* self, tagVARIANT* pSrc)
    {
        // self is treated as a raw VARIANT, so VariantCopy clears its old contents before copying,
        // and its HRESULT is returned unchanged.
        return VariantCopy((tagVARIANT*)self, pSrc);
    }

    /// <summary>
    /// The manager pointer is stored as the object's first field, overwriting any previous value
    /// without releasing it.
    /// </summary>
    internal unsafe static void SetNilStringManager(CNilStringData* self, IAtlStringMgr* pMgr)
    {
        *(long*)self = (long)pMgr;
    }

    [SpecialName]
    internal unsafe static CFileTimeSpan* AssignFileTimeSpan(CFileTimeSpan* self, CFileTimeSpan* span)
    {
        *(long*)self = *(long*)span;
        return self;
    }

    internal static int _AfxInitManaged()
    {
		return 0;
    }

    [SpecialName]
    internal unsafe static CDumpContext* AssignDumpContext(CDumpContext* self, CDumpContext* dcSrc)
    {
		// Nothing is copied from dcSrc, so self keeps its own state.
		return self;
    }

    [SpecialName]
    internal unsafe static CHandle* MoveHandle(CHandle* self, CHandle* source)
    {
		// The handle is read before source is cleared, so a move onto itself (self == source)
		// still ends with the original handle in place. Afterwards the source holds zero, and only
		// self refers to the handle.
		void* handle = *(void**)source;
		*(long*)source = 0L;
		*(void**)self = handle;
		return self;
    }

    /// <summary>
    /// The previous handle is overwritten without being closed, so the caller must release it first
    /// if it is still open.
    /// </summary>
    internal unsafe static void SetHandleValue(CHandle* self, void* handle)
    {
        *(void**)self = handle;
    }

    /// <summary>
    /// Ownership passes to the caller: the handle is returned and the wrapper is left holding zero,
    /// so the wrapper no longer refers to it.
    /// </summary>
    internal unsafe static void* DetachHandle(CHandle* self)
    {
		void* data = *(void**)self;
		*(long*)self = 0L;
		return data;
    }

    internal unsafe static CAtlReleaseManagedClassFactories* GetReleaseFactories(CAtlReleaseManagedClassFactories* self)
    {
        return self;
    }

    internal unsafe static void RegisterAtExitCleanup()
    {
        // jez is registered with _atexit_m, so it runs during exit cleanup and not at the point of
        // this call.
        _atexit_m(&jez);
    }

    internal unsafe static IAtlStringMgr* AsStringManagerInterface(CAtlStringMgr* self)
    {
        return (IAtlStringMgr*)self;
    }

    internal static void EmptyStaticInit()
    {
    }

    internal unsafe static void ReleaseStringManager(CAtlStringMgr* self)
    {
    }

    /// <summary>
    /// jfg runs each time this is called, and self is returned unchanged so the call can sit in an
    /// initialiser expression.
    /// </summary>
    internal unsafe static CAtlStringMgrStaticInitializer* InitializeStringManagerStatics(CAtlStringMgrStaticInitializer* self)
    {
        jfg();
        return self;
    }

    internal unsafe static void EnsureStringManagerStatics()
    {
        jfg();
    }

    internal static long GetMaxLongValue()
    {
        return long.MaxValue;
    }

    internal unsafe static void DestroyExceptionPtr(exception_ptr* self)
    {
        // Hands the exception_ptr storage to the runtime's destroy routine, which drops this
        // holder's reference to the stored exception.
        __ExceptionPtrDestroy((void*)self);
    }

    [SpecialName]
    internal unsafe static exception_ptr* AssignExceptionPtr(exception_ptr* self, exception_ptr* _Rhs)
    {
        // The runtime copy routine updates self to refer to the same exception as _Rhs, and self
        // is returned for chaining.
        __ExceptionPtrCopy((void*)self, (void*)_Rhs);
        return self;
    }

    internal static ulong GetAllocationCount(ulong _Count)
    {
        // Returned unchanged, so there is no per-element scaling for this element type.
        return _Count;
    }

    internal unsafe static void* AllocateBytes(ulong _Bytes)
    {
        return @new(_Bytes);
    }

    internal unsafe static void InitIteratorBase(_Iterator_base12* self, _Container_base12* _Parent)
    {
		// The iterator's first field takes the parent's first field, or zero when there is no
		// parent, so a parentless iterator starts detached.
		if (_Parent == null){
			*(long*)self = 0L;
		} else {
			*(long*)self = *(long*)_Parent;
		}
    }

    internal unsafe static void ReleaseReferenceCount(ReferenceCount* self)
    {
    }

    [SpecialName]
    internal unsafe static ReferenceCount* AssignReferenceCount(ReferenceCount* self, ReferenceCount* other)
    {
        *(int*)self = 0;
        return self;
    }

    internal unsafe static ReferenceCount* ResetReferenceCount(ReferenceCount* self)
    {
        *(int*)self = 0;
        return self;
    }

    [SpecialName]
    internal unsafe static ThreadSafeReferenceCount* AssignThreadSafeReferenceCount(ThreadSafeReferenceCount* self, ThreadSafeReferenceCount* other)
    {
        *(int*)self = 0;
        return self;
    }

    internal unsafe static void ReleaseFieldLocation(FieldLocation* self)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsFieldLocationValid(FieldLocation* self)
    {
        // Every location is reported valid, because no field of self is inspected.
        return true;
    }

    internal unsafe static ReferenceableClass.ProxyHolder* ResetProxyHolder(ReferenceableClass.ProxyHolder* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal unsafe static void InitProxyObject(ProxyObject* self, ProxyMarker* marker, ReferenceableClass* ptr)
    {
        *(long*)self = (long)ptr;
    }

    [SpecialName]
    internal unsafe static AtlBase* AssignAtl(AtlBase* self, AtlBase* other)
    {
        return self;
    }

    [SpecialName]
    internal unsafe static ProxyMarker* AssignMw(ProxyMarker* self, ProxyMarker* other)
    {
        return self;
    }

    internal unsafe static ProxyMarker* ResetMw(ProxyMarker* self)
    {
        return self;
    }

    /// <summary>
    /// Fixed sizes are returned whatever self points to, so self may even be null.
    /// </summary>
    internal unsafe static ulong GetSixteenByteSize(NativeSizeInfo* self)
    {
        return 16uL;
    }

    internal unsafe static ulong GetEightByteSize(NativeSizeInfo* self)
    {
        return 8uL;
    }

    internal unsafe static void ReleaseAwp(IteratorBaseAwp* self)
    {
    }

    internal unsafe static void ReleaseLo(ContainerBaseLo* self)
    {
    }

    internal unsafe static void ReleaseAws(StringBaseAws* self)
    {
    }

    internal unsafe static void ReleaseKw(WideStringBaseKw* self)
    {
    }

    internal unsafe static void ReleaseAwsBxty(StringBaseAws._Bxty* self)
    {
    }

    internal unsafe static void ReleaseKwBxty(WideStringBaseKw._Bxty* self)
    {
    }

    internal unsafe static Allocator* AssignAllocator(Allocator* self, Allocator* _Al)
    {
        return self;
    }

    internal unsafe static StringBaseAws* CastAtnToAws(StringBaseAtn* self)
    {
        return (StringBaseAws*)self;
    }

    internal unsafe static StringBaseAws* AsAwsFromAtn(StringBaseAtn* self)
    {
        return (StringBaseAws*)self;
    }

    internal unsafe static WideStringBaseKw* CastFjToKw(ContainerFj* self)
    {
        return (WideStringBaseKw*)self;
    }

    internal unsafe static WideStringBaseKw* AsKwFromFj(ContainerFj* self)
    {
        return (WideStringBaseKw*)self;
    }

    internal unsafe static Allocator* CastFjToLq(ContainerFj* self)
    {
        return (Allocator*)self;
    }

    internal unsafe static Allocator* AsLqFromFj(ContainerFj* self)
    {
        return (Allocator*)self;
    }

    internal unsafe static ulong GetFjMaxSize(ContainerFj* self)
    {
        // Reports long.MaxValue as the largest size, even though the return type is unsigned.
        return long.MaxValue;
    }

    internal unsafe static ulong* MaxOfUlongPointers(ulong* _Left, ulong* _Right)
    {
		// On a tie the left pointer is returned. The pointer, not the value, is what comes back,
		// so callers can write through it.
		if ((*_Left >= *_Right ? 1 : 0) != 0){
			return _Left;
		}
		return _Right;
    }

    internal unsafe static sbyte* AllocateArray(Allocator* self, ulong _Count)
    {
		void* buffer;
		// Requests of 4096 bytes or more go to jlc, smaller non-zero ones go to plain new, and
		// zero returns null without allocating. Example: 100 goes to new, 5000 goes to jlc, and 0
		// returns null.
		if (_Count >= 4096){
			buffer = jlc(_Count);
		} else if (_Count != 0){
			buffer = @new(_Count);
		} else {
			buffer = null;
		}
		return (sbyte*)buffer;
    }

    internal unsafe static AllocatorAxd* AssignAxd(AllocatorAxd* self, AllocatorAxd* _Al)
    {
        return self;
    }

    internal unsafe static Allocator* CastLoToLq(ContainerBaseLo* self)
    {
        return (Allocator*)self;
    }

    internal unsafe static Allocator* AsLqFromLo(ContainerBaseLo* self)
    {
        return (Allocator*)self;
    }

    internal unsafe static ulong GetLqMaxCount(Allocator* allocator)
    {
        return ulong.MaxValue;
    }

    internal unsafe static AllocatorAxd* CastAtnToAxd(StringBaseAtn* self)
    {
        return (AllocatorAxd*)self;
    }

    internal unsafe static AllocatorAxd* AsAxdFromAtn(StringBaseAtn* self)
    {
        return (AllocatorAxd*)self;
    }

    internal unsafe static void CopySByte(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    internal unsafe static void CopyChar(char* _Left, char* _Right)
    {
        *(short*)_Left = *(short*)_Right;
    }

    internal unsafe static AllocatorAxd* CastAwpToAxd(IteratorBaseAwp* self)
    {
        return (AllocatorAxd*)self;
    }

    internal unsafe static AllocatorAxd* AsAxdFromAwp(IteratorBaseAwp* self)
    {
        return (AllocatorAxd*)self;
    }

    internal unsafe static ulong GetAtnMaxCount(StringBaseAtn* self)
    {
        // The limit is one less than long.MaxValue.
        return 9223372036854775806uL;
    }

    internal unsafe static char* AllocateCharArray(AllocatorAxd* self, ulong _Count)
    {
		// The character count is doubled to a byte count. For counts above long.MaxValue the
		// doubling would wrap, so bytes is saturated to ulong.MaxValue instead, which sends the
		// request down the large-block path.
		ulong bytes = _Count * 2;
		void* buffer;
		if (long.MaxValue < _Count){
			bytes = ulong.MaxValue;
		}
		else {
			// Same thresholds as AllocateArray, applied to bytes rather than characters. Example:
			// 10 chars is 20 bytes and goes to new, 2048 chars is 4096 bytes and goes to jlc, and
			// 0 chars returns null.
			if (bytes >= 4096){
				buffer = jlc(bytes);
			}
			else {
				if (bytes != 0){
					buffer = @new(bytes);
				}
				else {
					buffer = null;
				}
			}
			return (char*)buffer;
		}
		// Reached only when the count was saturated, so bytes is ulong.MaxValue here and jlc
		// receives that value.
		if (bytes >= 4096){
			buffer = jlc(bytes);
		}
		else {
			if (bytes != 0){
				buffer = @new(bytes);
			}
			else {
				buffer = null;
			}
		}
		return (char*)buffer;

    }

    internal unsafe static ulong GetAxdMaxCount(AllocatorAxd* allocator)
    {
        return 9223372036854775807uL;
    }

    internal unsafe static void ReleaseAwf(FileHandleWrapper* self)
    {
        // Release is delegated to jid, which receives the wrapper itself.
        jid(self);
    }

    /// <summary>
    /// nAlign must be a power of two for the mask to work. + binds tighter than &amp;, so this
    /// computes (n + nAlign - 1) &amp; ~(nAlign - 1). Example: n = 13 and nAlign = 8 give 20 &amp;
    /// ~7 = 16, while n = 16 stays 16.
    /// </summary>
    internal static int AlignUp(int n, uint nAlign)
    {
        return n + (int)nAlign - 1 & ~((int)nAlign - 1);
    }

    internal unsafe static ulong* MinOfUlongPointers(ulong* _Left, ulong* _Right)
    {
		// On a tie the left pointer is returned, matching MaxOfUlongPointers, so equal values
		// always yield _Left.
		if ((*_Right >= *_Left ? 1 : 0) != 0){
			return _Left;
		}
		return _Right;
    }

    internal unsafe static sbyte* IdentitySByte(sbyte* _Ptr)
    {
        return _Ptr;
    }

    internal unsafe static char* IdentityChar(char* _Ptr)
    {
        return _Ptr;
    }

    internal unsafe static char** IdentityCharPtr(char** _Val)
    {
        return _Val;
    }

    internal unsafe static void NoOpDestroyCharPtr(AllocatorAxd* allocator, char** _Ptr)
    {
    }

    internal unsafe static sbyte** IdentitySBytePtr(sbyte** _Val)
    {
        return _Val;
    }

    internal unsafe static void NoOpDestroySBytePtr(Allocator* allocator, sbyte** _Ptr)
    {
    }

    internal unsafe static void CopySBytePtr(Allocator* allocator, sbyte** _Ptr, sbyte** source)
    {
        *(long*)_Ptr = *(long*)source;
    }

    internal unsafe static void* AllocateByteBlock(ulong _Bytes)
    {
        // The thresholds match AllocateArray: 4096 bytes or more go to jlc, non-zero requests
        // below that go to new, and zero returns null.
        if (_Bytes >= 4096){
            return jlc(_Bytes);
        }
        if (_Bytes != 0){
            return @new(_Bytes);
        }
        return null;
    }

    internal unsafe static void CopyCharPtr(AllocatorAxd* allocator, char** _Ptr, char** source)
    {
        *(long*)_Ptr = *(long*)source;
    }

    internal static ulong GetSafeDoubleCount(ulong _Count)
    {
		// The count is doubled, and any count above long.MaxValue, whose doubling would wrap,
		// saturates to ulong.MaxValue. Example: 3 gives 6, and 2^63 gives ulong.MaxValue rather
		// than 0.
		ulong doubled = _Count * 2;
		ulong result;
		if (long.MaxValue >= _Count){
			result = doubled;
		} else {
			result = ulong.MaxValue;
		}
		doubled = result;
		return doubled;
    }

    internal unsafe static StringBaseAws._Bxty* IdentityAwsBxty(StringBaseAws._Bxty* self)
    {
        return self;
    }

    internal unsafe static WideStringBaseKw._Bxty* IdentityKwBxty(WideStringBaseKw._Bxty* self)
    {
        return self;
    }

    internal unsafe static Allocator* IdentityLq(Allocator* _Arg)
    {
        return _Arg;
    }

    internal unsafe static AllocatorAxd* IdentityAxd(AllocatorAxd* _Arg)
    {
        return _Arg;
    }

    internal unsafe static sbyte** IdentitySBytePtrArg(sbyte** _Arg)
    {
        return _Arg;
    }

    internal unsafe static char** IdentityCharPtrArg(char** _Arg)
    {
        return _Arg;
    }


    internal static unsafe object AdvancedLossFactorProxy_AdvancedLossFactor_Creator(AdvancedLossFactor* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        // Wraps the native pointer in a new proxy. The owned flag is handed to the proxy as is, so
        // callers set it to say whether the proxy is responsible for the native object. The other
        // _Creator methods follow the same pattern.
        return new AdvancedLossFactorProxy(pNativeObj, owned);
    }

    internal unsafe static void ConvertDocumentToNative(DocumentProxy managedObj, ADocument** nativeObj, ManagedProxyToNativeParameter convParam)
    {
		// The cast to object makes this a reference test that bypasses any == overload on the
		// proxy type.
		if ((object)managedObj == null){
			// When convParam is null, a null proxy writes nothing, so *nativeObj keeps whatever
			// the caller stored there.
			if (convParam != null){
				// OptReturnNullPtr turns a null proxy into a null native pointer. Any other option
				// throws, naming convParam.ArgName so the error points at the caller's argument.
				if (convParam.Option == ManagedProxyToNativeOption.OptReturnNullPtr){
					*(long*)nativeObj = 0L;
				}
				else {
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIADocumentProxyTypeConverter.h", 79, "APIADocumentProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}
		}
		else {
			*nativeObj = managedObj.getNativeObjectAsADocument();
		}
    }

    internal unsafe static void ConvertViewToNative(ViewProxy managedObj, DBView** nativeObj, ManagedProxyToNativeParameter convParam)
    {
		if ((object)managedObj == null){
			if (convParam != null){
				if (convParam.Option == ManagedProxyToNativeOption.OptReturnNullPtr){
					*(long*)nativeObj = 0L;
				}
				else {
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIDBViewProxyTypeConverter.h", 79, "APIDBViewProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}
		}
		else {
			*nativeObj = managedObj.getNativeObjectAsDBView();
		}
    }

    internal unsafe static void ConvertDimensionStyleToNative(DimensionTypeProxy managedObj, DimensionStyle** nativeObj, ManagedProxyToNativeParameter convParam)
    {
		if ((object)managedObj == null){
			if (convParam != null){
				if (convParam.Option == ManagedProxyToNativeOption.OptReturnNullPtr){
					*(long*)nativeObj = 0L;
				}
				else {
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIDimensionStyleProxyTypeConverter.h", 79, "APIDimensionStyleProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}
		}
		else {
			*nativeObj = managedObj.getNativeObjectAsDimensionStyle();
		}
    }

    internal unsafe static void ConvertArcToNative(ArcProxy managedObj, GArc** nativeObj, ManagedProxyToNativeParameter convParam)
    {
		// Unlike the document converter, this test does not cast to object, so any == overload
		// defined for ArcProxy takes part in the null check.
		if (managedObj == null){
			if (convParam != null){
				if (convParam.Option == ManagedProxyToNativeOption.OptReturnNullPtr){
					*(long*)nativeObj = 0L;
				}
				else {
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGArcProxyTypeConverter.h", 99, "APIGArcProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}
		}
		else {
			*nativeObj = managedObj.getNativeObjectAsConstGArc();
		}
    }

    internal unsafe static void ConvertReferenceToPick(ReferenceProxy managedObj, Pick** nativeObj, ManagedProxyToNativeParameter convParam)
    {
		if ((object)managedObj == null){
			if (convParam != null){
				if (convParam.Option == ManagedProxyToNativeOption.OptReturnNullPtr){
					*(long*)nativeObj = 0L;
				}
				else {
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIPickProxyTypeConverter.h", 75, "APIPickProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}
		}
		else {
			*nativeObj = managedObj.getNativeObjectAsConstPick();
		}
    }

    internal unsafe static void ConvertReferenceToMutablePick(ReferenceProxy managedObj, Pick** nativeObj, ManagedProxyToNativeParameter convParam)
    {
		if ((object)managedObj == null){
			if (convParam != null){
				if (convParam.Option == ManagedProxyToNativeOption.OptReturnNullPtr){
					*(long*)nativeObj = 0L;
				}
				else {
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIPickProxyTypeConverter.h", 94, "APIPickProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}
		}
		else {
			*nativeObj = managedObj.getNativeObjectAsPick();
		}
    }

    internal unsafe static ResetTarget* ResetBju(ResetTarget* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe object AngularDimensionProxy_AngularDim_Creator(AngularDim* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new AngularDimensionProxy(pNativeObj, owned);
    }

    internal unsafe static void ConvertControlledDocAccessToNative(DocumentProxy managedObj, ControlledConstDocAccess** nativeObj, ManagedProxyToNativeParameter convParam)
    {
		if ((object)managedObj == null){
			if (convParam != null){
				if (convParam.Option == ManagedProxyToNativeOption.OptReturnNullPtr){
					*(long*)nativeObj = 0L;
				}
				else {
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIControlledConstDocAccessProxyTypeConverter.h", 40, "APIControlledConstDocAccessProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}
		}
		else {
			*nativeObj = managedObj.getNativeObjectAsControlledConstDocAccess();
		}
    }

    internal unsafe static void ConvertNativeToXYZProxy(XYZUtils.XYZ* nativeObj, ref XYZProxy managedObj)
    {
        // A new proxy is built from the three coordinates read through tlt, tlu and tlv, replacing
        // whatever managedObj referenced before.
        managedObj = new XYZProxy(tlt(nativeObj), tlu(nativeObj), tlv(nativeObj));
    }

    internal unsafe static void ConvertXYZProxyToNative(XYZProxy managedObj, XYZUtils.XYZ* nativeObj, ManagedProxyToNativeParameter convParam)
    {
		if ((object)managedObj == null){
			if (convParam != null){
				// nativeObj points at the value itself, not at a pointer, so OptReturnNullPtr
				// leaves the native coordinates untouched. Only the other options throw.
				if (convParam.Option != ManagedProxyToNativeOption.OptReturnNullPtr){
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\UtilityAPI\\Source\\APIXYZProxyTypeConverter.h", 44, "APIXYZProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}		
		}
		else {
			double y, z;
			// The components are copied one by one into slots 0, 1 and 2 obtained from oik, in X,
			// Y, Z order.
			double x = managedObj.X;
			*oik(nativeObj, 0) = x;
			y = managedObj.Y;
			*oik(nativeObj, 1) = y;
			z = managedObj.Z;
			*oik(nativeObj, 2) = z;
		}
    }

    internal static unsafe object BasePointProxy_BasePoint_Creator(BasePoint* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new BasePointProxy(pNativeObj, owned);
    }

    internal static unsafe object BasicLossFactorProxy_BasicLossFactor_Creator(BasicLossFactor* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new BasicLossFactorProxy(pNativeObj, owned);
    }

    internal static unsafe object BlendProxy_BlendElem_Creator(BlendElem* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new BlendProxy(pNativeObj, owned);
    }

    internal unsafe static void ConvertAStringToString(AString* nativeObj, ref string managedObj)
    {
        // The managed string is copied from the characters that mmr returns, so later changes to
        // the native string do not affect it.
        managedObj = new string(mmr(nativeObj));
    }

    internal unsafe static void ConvertElementIdToProxy(ElementId* nativeObj, ref ElementIdProxy managedObj)
    {
        // The proxy is built from the value that oiv reads out of the native id.
        managedObj = new ElementIdProxy(oiv(nativeObj));
    }

    internal unsafe static void ConvertFolderItemInfoToProxy(FolderItemInfo* nativeObj, ref FolderItemInfoProxy managedObj)
    {
        jmu(nativeObj, ref managedObj);
    }

    internal unsafe static DiscardedObjectsHospice.CriticalBlock* EnterCriticalBlock(DiscardedObjectsHospice.CriticalBlock* self, _RTL_CRITICAL_SECTION* cs)
    {
        *(long*)self = (long)cs;
        EnterCriticalSection(cs);
        return self;
    }

    internal unsafe static void LeaveCriticalBlock(DiscardedObjectsHospice.CriticalBlock* self)
    {
        // The section saved by EnterCriticalBlock is left. Calling this without a prior enter
        // leaves an unset pointer.
        LeaveCriticalSection(*(_RTL_CRITICAL_SECTION**)self);
    }

    internal unsafe static void NoOpVoidPointer(void* pointer)
    {
    }

    internal unsafe static void* DeleteFolderItemInfo(FolderItemInfo* self, uint flags)
    {
        // mrq always runs on the object. Its 16-byte block is freed only when bit 0 of flags is
        // set, so with flags 0 the memory remains the caller's to manage. self is returned in both
        // cases.
        mrq(self);
        if ((flags & 1u) != 0u){
            delete(self, 16uL);
        }
        return (void*)self;
    }

    internal static unsafe object BrowserOrganizationProxy_BrowserOrganization_Creator(BrowserOrganization* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new BrowserOrganizationProxy(pNativeObj, owned);
    }

    internal static unsafe object CircleLightShapeProxy_CircleLightShape_Creator(CircleLightShape* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new CircleLightShapeProxy(pNativeObj, owned);
    }

    internal static unsafe object ColorFillLegendProxy_ColorFillLegend_Creator(ColorFillLegend* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new ColorFillLegendProxy(pNativeObj, owned);
    }

    internal unsafe static void ConvertConnectorElementToNative(ConnectorElementProxy managedObj, ConnectorElem** nativeObj, ManagedProxyToNativeParameter convParam)
    {
		if ((object)managedObj == null){
			if (convParam != null){
				if (convParam.Option == ManagedProxyToNativeOption.OptReturnNullPtr){
					*(long*)nativeObj = 0L;
				}
				else {
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIConnectorElemProxyTypeConverter.h", 79, "APIConnectorElemProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}
		}
		else {
			*nativeObj = managedObj.getNativeObjectAsConnectorElem();
		}
    }

    internal unsafe static void ConvertEdgeToNative(EdgeProxy managedObj, GEdge** nativeObj, ManagedProxyToNativeParameter convParam)
    {
		if (managedObj == null){
			if (convParam != null){
				if (convParam.Option == ManagedProxyToNativeOption.OptReturnNullPtr){
					*(long*)nativeObj = 0L;
				}
				else {
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGEdgeProxyTypeConverter.h", 99, "APIGEdgeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}
		}
		else {
			*nativeObj = managedObj.getNativeObjectAsConstGEdge();
		}
    }

    internal static unsafe object ConnectorElementProxy_ConnectorElem_Creator(ConnectorElem* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new ConnectorElementProxy(pNativeObj, owned);
    }

    internal static unsafe object InternalOriginProxy_CoordinateSystemDisplayElem_Creator(CoordinateSystemDisplayElem* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new InternalOriginProxy(pNativeObj, owned);
    }

    internal unsafe static void ConvertCurveElementToNative(CurveElementProxy managedObj, CurveElem** nativeObj, ManagedProxyToNativeParameter convParam)
    {
		if ((object)managedObj == null){
			if (convParam != null){
				if (convParam.Option == ManagedProxyToNativeOption.OptReturnNullPtr){
					*(long*)nativeObj = 0L;
				}
				else {
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APICurveElemProxyTypeConverter.h", 79, "APICurveElemProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}
		}
		else {
			*nativeObj = managedObj.getNativeObjectAsCurveElem();
		}
    }

    internal unsafe static void ConvertReferencePointToNative(ReferencePointProxy managedObj, ReferencePoint** nativeObj, ManagedProxyToNativeParameter convParam)
    {
		if ((object)managedObj == null){
			if (convParam != null){
				if (convParam.Option == ManagedProxyToNativeOption.OptReturnNullPtr){
					*(long*)nativeObj = 0L;
				}
				else {
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIReferencePointProxyTypeConverter.h", 79, "APIReferencePointProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}
		}
		else {
			*nativeObj = managedObj.getNativeObjectAsReferencePoint();
		}
    }

    internal unsafe static void* DeleteCurveByPoints(CurveByPointsUtils* self, uint flags)
    {
        // Follows the same flag rule as DeleteFolderItemInfo: mru always runs, and the 16-byte
        // block is freed only when bit 0 is set.
        mru(self);
        if ((flags & 1u) != 0u){
            delete(self, 16uL);
        }
        return (void*)self;
    }

    internal unsafe static void ConvertCurveToNative(CurveProxy managedObj, GCurve** nativeObj, ManagedProxyToNativeParameter convParam)
    {
		// As with the arc and edge converters, this null test uses == without a cast to object.
		if (managedObj == null){
			if (convParam != null){
				if (convParam.Option == ManagedProxyToNativeOption.OptReturnNullPtr){
					*(long*)nativeObj = 0L;
				}
				else {
					throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGCurveProxyTypeConverter.h", 99, "APIGCurveProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
				}
			}
		}
		else {
			*nativeObj = managedObj.getNativeObjectAsConstGCurve();
		}
    }
}
