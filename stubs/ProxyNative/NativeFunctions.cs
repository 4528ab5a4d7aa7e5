// Stand-in declarations for the native functions that part 014's Module1 calls: the C runtime's allocation,
// the Windows API functions by their own names, and the host's native entry points (obfuscated names kept as
// they are) as imports of the host's native library. Part 014 is compiled only; nothing calls these.
using System;
using System.Runtime.InteropServices;
using ATL;
using Autodesk.Revit.Proxy.DB;
using std;

internal partial class Module1
{
    private const string HostNative = "HostNative";

    /// <summary>
    /// Memory comes from Marshal.AllocHGlobal, so a failed allocation throws OutOfMemoryException
    /// instead of the C runtime's std::bad_alloc, and only the delete overloads here, which call
    /// FreeHGlobal, can release it.
    /// </summary>
    internal static unsafe void* @new(ulong size) { return Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer(); }

    internal static unsafe void delete(void* p) { Marshal.FreeHGlobal((IntPtr)p); }

    internal static unsafe void delete(void* p, ulong size) { Marshal.FreeHGlobal((IntPtr)p); }

    internal static unsafe void* jlc(ulong size) { return @new(size); }

    /// <summary>The address of a point's coordinate (0, 1 or 2).</summary>
    internal static unsafe double* oik(XYZUtils.XYZ* point, int index) { return (double*)point + index; }

    internal static unsafe double tlt(XYZUtils.XYZ* point) { return *oik(point, 0); }

    internal static unsafe double tlu(XYZUtils.XYZ* point) { return *oik(point, 1); }

    internal static unsafe double tlv(XYZUtils.XYZ* point) { return *oik(point, 2); }

    internal static unsafe int oiv(ElementId* id) { return *(int*)id; }

    internal static unsafe void mmu(ElementId* id, int value) { *(int*)id = value; }

    /// <summary>An AString holds a pointer to its characters.</summary>
    internal static unsafe char* mmr(AString* text) { return *(char**)text; }

    internal static unsafe void jba(aqh* text, string value) { *(IntPtr*)text = Marshal.StringToHGlobalUni(value); }

    internal static unsafe void mhd(void* to, ulong toSize, void* from, ulong count)
    {
        Buffer.MemoryCopy(from, to, (long)toSize, (long)count);
    }

    /// <summary>Runs a function when the process exits.</summary>
    internal static unsafe int _atexit_m(delegate*<void> function)
    {
        // The handlers added to ProcessExit run in the order they were added, whereas C runtime
        // exit registration calls its functions in reverse order of registration.
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => function();
        // This always returns 0, the success value, because the stub cannot fail to register.
        return 0;
    }

    /// <summary>The exit cleanup that Module1 registers; the stand-in holds nothing to clean up.</summary>
    internal static void jez() { }

    [DllImport("kernel32")] internal static extern uint GetLastError();
    [DllImport("kernel32")] internal static extern unsafe void RaiseException(uint code, uint flags, uint count, ulong* arguments);
    [DllImport("kernel32")] internal static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* section);
    [DllImport("kernel32")] internal static extern unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* section);
    [DllImport("kernel32")] internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section);
    [DllImport("oleaut32")] internal static extern uint SysStringByteLen(ulong bstr);
    [DllImport("oleaut32")] internal static extern unsafe char* SysAllocStringByteLen(void* text, uint length);
    [DllImport("oleaut32")] internal static extern unsafe int VariantCopy(tagVARIANT* target, tagVARIANT* source);

    [DllImport(HostNative)] internal static extern void AfxThrowOleException(int hr);
    [DllImport(HostNative)] internal static extern void AfxThrowMemoryException();
    [DllImport(HostNative)] internal static extern unsafe IAtlStringMgr* AfxGetStringManager();
    [DllImport(HostNative)] internal static extern unsafe void __ExceptionPtrDestroy(void* pointer);
    [DllImport(HostNative)] internal static extern unsafe void __ExceptionPtrCopy(void* target, void* source);
    [DllImport(HostNative)] internal static extern unsafe int mph(_RTL_CRITICAL_SECTION* section, uint spinCount, uint flags);
    [DllImport(HostNative)] internal static extern unsafe ARuntimeClass* moa();
    [DllImport(HostNative)] internal static extern unsafe ARuntimeClass* mnz();
    [DllImport(HostNative)] internal static extern unsafe ARuntimeClass* mny();
    [DllImport(HostNative)] internal static extern unsafe ARuntimeClass* mnx();
    [DllImport(HostNative)] internal static extern void jfg();
    [DllImport(HostNative)] internal static extern unsafe void nyn(DimensionEqualityLabelFormatting* value);
    [DllImport(HostNative)] internal static extern unsafe void mtc(ScheduleHeightsOnSheet* value);
    [DllImport(HostNative)] internal static extern unsafe void mou(Plane* value);
    [DllImport(HostNative)] internal static extern unsafe void mtl(void* value);
    [DllImport(HostNative)] internal static extern unsafe void mrk(void* value);
    [DllImport(HostNative)] internal static extern unsafe void mru(CurveByPointsUtils* value);
    [DllImport(HostNative)] internal static extern unsafe void mrq(FolderItemInfo* value);
    [DllImport(HostNative)] internal static extern unsafe void jid(FileHandleWrapper* value);
    [DllImport(HostNative)] internal static extern unsafe void jmu(FolderItemInfo* nativeObj, ref FolderItemInfoProxy managedObj);
    [DllImport(HostNative)] internal static extern unsafe void jqz(DimensionEqualityLabelFormatting* nativeObj, ref DimensionEqualityLabelFormattingProxy managedObj);
    [DllImport(HostNative)] internal static extern unsafe void iyy(UVProxy managedObj, UV* nativeObj, ManagedProxyToNativeParameter convParam);
}
