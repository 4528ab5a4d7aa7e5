/*
 * Connects native Advance Steel data blocks to managed code through static helpers that take raw
 * pointers and treat the first 8 bytes of a block as its payload. Several families of helpers keep
 * a managed object reachable from native memory: Init stores a GCHandle in the block, Assign
 * retargets it, Get or Access reads it, and Free releases it, in that order. Array helpers release
 * buffers through dfd, and typed Allocate helpers check for size overflow before choosing between
 * ceb and @new. Transaction callbacks wrap each native database pointer in a short-lived
 * OpenDatabase and forward it to TransactionManager, while database filing and copy events are
 * routed into the shared reactor xmr.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using static Autodesk.AdvanceSteel.ConstructionTypes.ActiveConstructionElement;
using Autodesk.AdvanceSteel.DocumentManagement;

internal partial class Module1
{
  /// <summary>
  /// Passes the out pointer straight to dfa and returns 0 no matter what dfa does, so a caller
  /// learns nothing from the return value.
  /// </summary>
  internal static unsafe int GetRulePage(JointMgd2NativeProxy* a, AstSTEELAUTOMATIONLib.IRulePage** pVal)
  {
    Module1.dfa(pVal);
    return 0;
  }

  /// <summary>
  /// Same shape as GetRulePage: the out pointer goes to dez and the result is always 0.
  /// </summary>
  internal static unsafe int GetRulePagesGroup(JointMgd2NativeProxy* a, AstSTEELAUTOMATIONLib.IRulePagesGroup** PagesGroup)
  {
    Module1.dez(PagesGroup);
    return 0;
  }

  /// <summary>
  /// Reads the first 8 bytes of the block as a GCHandle pointer and casts its target to IJoint.
  /// Right after InitJointRoot the target is null, so this returns null until AssignJoint runs.
  /// Once FreeJointRoot has zeroed the slot, GCHandle.FromIntPtr receives zero and throws.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IJoint GetJoint(MsclrBlock8F* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    return (IJoint) GCHandle.FromIntPtr(ptr).Target;
  }

  /// <summary>
  /// Retargets the handle already stored in the block instead of allocating a new one. The slot
  /// value stays the same, so any other holder of that slot value sees the new joint. The block
  /// pointer is returned for chaining.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe MsclrBlock8F* AssignJoint(MsclrBlock8F* a, IJoint t)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Target = (object) t;
    return a;
  }

  /// <summary>
  /// Releases the handle and then zeroes the slot, so later Get or Assign calls fail at FromIntPtr
  /// instead of using a freed handle. A second call on the same block also reaches FromIntPtr with
  /// zero.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeJointRoot(MsclrBlock8F* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Free();
    *(long*) a = 0L;
  }

  /// <summary>
  /// Allocates a normal handle whose target is null and writes its bits into the slot. This must
  /// run before any Get, Assign or Free on the block. Whatever the slot held before is overwritten,
  /// so any earlier handle must already have been freed.
  /// </summary>
  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe MsclrBlock8F* InitJointRoot(MsclrBlock8F* a)
  {
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc((object) null));
    *(long*) a = (long) handle.ToPointer();
    return a;
  }

  /// <summary>
  /// COM-style count query. A null out pointer yields a negative HRESULT failure code without
  /// writing anything. Otherwise the method reports exactly one type info and returns 0 for
  /// success.
  /// </summary>
  internal static unsafe int GetTypeInfoCount(TypeInfoDispatchA* a, uint* pctinfo)
  {
    if ((IntPtr) pctinfo == IntPtr.Zero)
      return -2147467261;
    *pctinfo = 1U;
    return 0;
  }

  /// <summary>
  /// Same contract as the TypeInfoDispatchA overload: null gives the failure code, otherwise 1 is
  /// written and 0 returned.
  /// </summary>
  internal static unsafe int GetTypeInfoCount(TypeInfoDispatchB* a, uint* pctinfo)
  {
    if ((IntPtr) pctinfo == IntPtr.Zero)
      return -2147467261;
    *pctinfo = 1U;
    return 0;
  }

  /// <summary>
  /// Stores the HRESULT in the block's first int field and returns the same pointer, so the call
  /// can be used inside an expression.
  /// </summary>
  internal static unsafe CAtlException* InitAtlException(CAtlException* a, int hr)
  {
    *(int*) a = hr;
    return a;
  }

  /// <summary>
  /// The first pointer-sized field is handed to SysFreeString, and the field itself is left
  /// unchanged.
  /// </summary>
  internal static unsafe void FreeStringDispId(CComTypeInfoHolder.stringdispid* a)
  {
    Module1.SysFreeString(*(long*) a);
  }

  /// <summary>
  /// Same release path as FreeStringDispId, applied to the CComBSTR layout's first field.
  /// </summary>
  internal static unsafe void FreeComBstr(CComBSTR* a)
  {
    Module1.SysFreeString(*(long*) a);
  }

  /// <summary>
  /// The body is empty, so calling this releases nothing held by the sink.
  /// </summary>
  internal static unsafe void Destroy(EventSinkBase* a)
  {
  }

  /// <summary>
  /// Reads the buffer pointer stored at curArray and does nothing when it is zero. Otherwise dfd
  /// receives the address of the slot rather than the buffer itself, so it can act on where the
  /// pointer lives. Every DeallocateArray below follows this same path.
  /// </summary>
  internal static unsafe void DeallocateArray(SaveDescriptorPtrArray* a, ASObjectsAPI.FilerObjectSaveDescriptor*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(SaveDescriptorPtrArray* a)
  {
  }

  /// <summary>
  /// The observer argument is not used; every filing event goes to cbd together with the shared
  /// reactor xmr, so all observers feed the same reactor.
  /// </summary>
  internal static unsafe void ForwardDatabaseFiling(DbManObserver* a, AcDbDatabase* pDwg, AstFilerObject* pFiler)
  {
    Module1.cbd(Module1.xmr, pDwg, pFiler);
  }

  /// <summary>
  /// Like the filing forwarder, this ignores the observer and passes both databases and the id map
  /// to cbe along with xmr.
  /// </summary>
  internal static unsafe void ForwardDatabaseCopy(
    DbManObserver* a,
    AcDbDatabase* pDwgSource,
    AcDbDatabase* pDwgDest,
    OpaqueRecord60* uidsMap)
  {
    Module1.cbe(Module1.xmr, pDwgSource, pDwgDest, uidsMap);
  }

  /// <summary>
  /// The same address is passed as two different types, so cbd-style helper ccn sees the block both
  /// as storage and as its allocator.
  /// </summary>
  internal static unsafe void Tidy(StdBlock16P* a) => Module1.ccn((StdBlock16N*) a, (Block48Allocator*) a);

  /// <summary>
  /// Same dual view as the StdBlock16P overload, with cck as the target and a 40-byte-element
  /// allocator view.
  /// </summary>
  internal static unsafe void Tidy(NativeBlockZeta* a) => Module1.cck((StdBlock16L*) a, (Block40Allocator*) a);

  /// <summary>
  /// This handler and the three that follow have empty bodies, so these database notifications have
  /// no effect here.
  /// </summary>
  internal static unsafe void HandleObjectNotification(
    DatabaseReactor* a,
    AcDbDatabase* dwg,
    AcDbObject* dbObj)
  {
  }

  internal static unsafe void HandleNameNotification(DatabaseReactor* a, AcDbDatabase* dwg, sbyte* name)
  {
  }

  internal static unsafe void HandleNameResultNotification(
    DatabaseReactor* a,
    AcDbDatabase* dwg,
    sbyte* name,
    [MarshalAs(UnmanagedType.U1)] bool bSuccess)
  {
  }

  internal static unsafe void HandleAppObjectsNotification(
    DatabaseReactor* a,
    AcDbDatabase* dwg,
    sbyte* appname,
    OpaqueRecord10* objects)
  {
  }

  /// <summary>
  /// Returns the same xmr instance that the forwarding methods above pass along.
  /// </summary>
  internal static unsafe DatabaseReactor* GetDatabaseReactor() => Module1.xmr;

  /// <summary>
  /// Reads the list held by the handle in the block. The result is null if the handle's target was
  /// never set.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe List<OpenDatabase> GetOpenDatabaseList(MsclrBlock8I* a)
  {
    return (List<OpenDatabase>) GCHandle.FromIntPtr(new IntPtr(*(long*) a)).Target;
  }

  /// <summary>
  /// Same read as GetOpenDatabaseList; both names lead to the same list.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe List<OpenDatabase> AccessOpenDatabaseList(MsclrBlock8I* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    return (List<OpenDatabase>) GCHandle.FromIntPtr(ptr).Target;
  }

  /// <summary>
  /// Frees the list's handle and zeroes the slot. The list itself stays alive as long as something
  /// else references it.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeOpenDatabaseListRoot(MsclrBlock8I* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Free();
    *(long*) a = 0L;
  }

  /// <summary>
  /// Allocates a second, independent handle to the same list object from r and stores it in a. The
  /// list is shared, not copied, so a and r must each be freed on their own, and freeing one leaves
  /// the other usable.
  /// </summary>
  [SpecialName]
  internal static unsafe MsclrBlock8I* CopyOpenDatabaseListRoot(MsclrBlock8I* a, MsclrBlock8I* r)
  {
    GCHandle target1 = (GCHandle) new IntPtr(*(long*) r);
    GCHandle target2 = GCHandle.Alloc((object) target1.Target);
    IntPtr handle = GCHandle.ToIntPtr(target2);
    *(long*) a = (long) handle.ToPointer();
    return a;
  }

  internal static unsafe void Destroy(OpaqueHolderA* a)
  {
  }

  /// <summary>
  /// Returns storage for _Count elements of 40 bytes each, or null when the count is zero.
  /// </summary>
  internal static unsafe StdBlock40* Allocate(Block40Allocator* a, ulong _Count)
  {
    // 461168601842738790 × 40 = 18,446,744,073,709,551,600, just below 2^64. One more element
    // would wrap the 64-bit product, so larger counts go to cea before the multiply.
    if (_Count > 461168601842738790UL)
      Module1.cea();
    ulong num = _Count * 40UL;
    void* _Ptr;
    // Sizes of 4096 bytes or more go to ceb, and smaller nonzero sizes go to @new. For example, a
    // count of 100 gives 4000 bytes and uses @new, while 103 gives 4120 bytes and uses ceb.
    if (num >= 4096UL)
    {
      _Ptr = Module1.ceb(num);
    }
    else
    {
      if (num != 0UL)
        return (StdBlock40*) Module1.@new(num);
      _Ptr = (void*) 0;
    }
    return (StdBlock40*) _Ptr;
  }

  internal static unsafe StdBlock48* Allocate(Block48Allocator* a, ulong _Count)
  {
    if (_Count > 384307168202282325UL)
      Module1.cea();
    ulong num = _Count * 48UL;
    void* _Ptr;
    if (num >= 4096UL)
    {
      _Ptr = Module1.ceb(num);
    }
    else
    {
      if (num != 0UL)
        return (StdBlock48*) Module1.@new(num);
      _Ptr = (void*) 0;
    }
    return (StdBlock48*) _Ptr;
  }

  /// <summary>
  /// The StdBlock16H and StdBlock16J overloads both reinterpret the block as StdBlock16A and share
  /// cdi.
  /// </summary>
  internal static unsafe void Tidy(StdBlock16H* a) => Module1.cdi((StdBlock16A*) a);

  internal static unsafe void Tidy(StdBlock16J* a) => Module1.cdi((StdBlock16A*) a);

  /// <summary>
  /// Reinterprets the block as StdBlock16B for cdp.
  /// </summary>
  internal static unsafe void Tidy(StdBlock16K* a) => Module1.cdp((StdBlock16B*) a);

  internal static unsafe void Destroy(DoubleArray* a)
  {
  }

  internal static unsafe void Destroy(OpaqueHolderB* a)
  {
  }

  /// <summary>
  /// Same slot-based release as the other DeallocateArray helpers; the double buffer is handed to
  /// dfd through the address of its pointer.
  /// </summary>
  internal static unsafe void DeallocateArray(DoubleArray* a, double** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(OpaqueHolderC* a)
  {
  }

  internal static unsafe void DeallocateArray(AstFilerObjectPtrArray* a, AstFilerObject*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(AstFilerObjectPtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(FilerObjectPtrArray* a, ASObjectsAPI.FilerObject*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(FilerObjectPtrArray* a)
  {
  }

  internal static unsafe void Destroy(OpaqueHolderD* a)
  {
  }

  internal static unsafe void Destroy(Record57Array* a)
  {
  }

  internal static unsafe void DeallocateArray(Record56PtrArray* a, OpaqueRecord56*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(Record56PtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(Record57Array* a, OpaqueRecord57** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void DeallocateArray(Record57PtrArray* a, OpaqueRecord57*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(Record57PtrArray* a)
  {
  }

  /// <summary>
  /// The resolver root follows the same Init, Assign, Get/Access, Free lifecycle as the joint root.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IExternalElementResolver GetExternalElementResolver(MsclrBlock8D* a)
  {
    return (IExternalElementResolver) GCHandle.FromIntPtr(new IntPtr(*(long*) a)).Target;
  }

  [SecuritySafeCritical]
  internal static unsafe IExternalElementResolver AccessExternalElementResolver(MsclrBlock8D* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    return (IExternalElementResolver) GCHandle.FromIntPtr(ptr).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe MsclrBlock8D* AssignExternalElementResolver(MsclrBlock8D* a, IExternalElementResolver t)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Target = (object) t;
    return a;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeExternalElementResolverRoot(MsclrBlock8D* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Free();
    *(long*) a = 0L;
  }

  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe MsclrBlock8D* InitExternalElementResolverRoot(MsclrBlock8D* a)
  {
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc((object) null));
    *(long*) a = (long) handle.ToPointer();
    return a;
  }

  /// <summary>
  /// The external element root uses the same handle lifecycle; Get and Access read the slot
  /// identically.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IExternalElement GetExternalElement(MsclrBlock8C* a)
  {
    return (IExternalElement) GCHandle.FromIntPtr(new IntPtr(*(long*) a)).Target;
  }

  [SecuritySafeCritical]
  internal static unsafe IExternalElement AccessExternalElement(MsclrBlock8C* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    return (IExternalElement) GCHandle.FromIntPtr(ptr).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe MsclrBlock8C* AssignExternalElement(MsclrBlock8C* a, IExternalElement t)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Target = (object) t;
    return a;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeExternalElementRoot(MsclrBlock8C* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Free();
    *(long*) a = 0L;
  }

  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe MsclrBlock8C* InitExternalElementRoot(MsclrBlock8C* a)
  {
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc((object) null));
    *(long*) a = (long) handle.ToPointer();
    return a;
  }

  /// <summary>
  /// The block is viewed both as StdBlock16M and as a 120-byte-element allocator for cij.
  /// </summary>
  internal static unsafe void Tidy(StdBlock16O* a) => Module1.cij((StdBlock16M*) a, (Block120Allocator*) a);

  /// <summary>
  /// The filer root has Get but no Access variant; otherwise it follows the same lifecycle.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IFiler GetFiler(MsclrBlock8E* a)
  {
    return (IFiler) GCHandle.FromIntPtr(new IntPtr(*(long*) a)).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe MsclrBlock8E* AssignFiler(MsclrBlock8E* a, IFiler t)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Target = (object) t;
    return a;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeFilerRoot(MsclrBlock8E* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Free();
    *(long*) a = 0L;
  }

  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe MsclrBlock8E* InitFilerRoot(MsclrBlock8E* a)
  {
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc((object) null));
    *(long*) a = (long) handle.ToPointer();
    return a;
  }

  internal static unsafe StdBlock120* Allocate(Block120Allocator* a, ulong _Count)
  {
    if (_Count > 153722867280912930UL)
      Module1.cea();
    ulong num = _Count * 120UL;
    void* _Ptr;
    if (num >= 4096UL)
    {
      _Ptr = Module1.ceb(num);
    }
    else
    {
      if (num != 0UL)
        return (StdBlock120*) Module1.@new(num);
      _Ptr = (void*) 0;
    }
    return (StdBlock120*) _Ptr;
  }

  /// <summary>
  /// Reports no viewport draw flags.
  /// </summary>
  internal static unsafe uint GetViewportDrawFlags(AcGiDrawable* a, AcGiViewportDraw* A_0) => 0;

  /// <summary>
  /// Always returns false and leaves the extents untouched, so callers receive no bounds from this
  /// drawable.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool GetBounds(AcGiDrawable* a, AcDbExtents* A_0) => false;

  /// <summary>
  /// Returns false for every input.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ProbeHit(
    AcGiDrawable* a,
    ulong A_0,
    ulong A_1,
    [MarshalAs(UnmanagedType.U1)] bool A_2)
  {
    return false;
  }

  /// <summary>
  /// Always reports geometry, whatever the drawable's contents.
  /// </summary>
  internal static unsafe AcGiDrawable.DrawableType GetDrawableType(AcGiDrawable* a) => AcGiDrawable.DrawableType.kGeometry;

  /// <summary>
  /// A null pointer returns early; any other pointer goes to acHeapFree with 0 as the first
  /// argument.
  /// </summary>
  internal static unsafe void HeapFree(void* p)
  {
    if (!(p != (void*) IntPtr.Zero))
      return;
    Module1.acHeapFree(0L, p);
  }

  /// <summary>
  /// Takes exactly the same path as HeapFree; arrays and single blocks are released the same way.
  /// </summary>
  internal static unsafe void HeapFreeArray(void* p)
  {
    if (!(p != (void*) IntPtr.Zero))
      return;
    Module1.acHeapFree(0L, p);
  }

  /// <summary>
  /// The slot is already byte**, so it reaches dfd without the cast the other overloads use.
  /// </summary>
  internal static unsafe void DeallocateArray(ByteArray* a, byte** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd(curArray);
  }

  internal static unsafe void Destroy(ByteArray* a)
  {
  }

  internal static unsafe void Destroy(OpaqueHolderE* a)
  {
  }

  internal static unsafe void DeallocateArray(PlateFoldRelationPtrArray* a, ASObjectsAPI.PlateFoldRelation*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(PlateFoldRelationPtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(PlateFoldPtrArray* a, ASObjectsAPI.PlateFold*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(PlateFoldPtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(GridElementPtrArray* a, ASObjectsAPI.GridElement*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(GridElementPtrArray* a)
  {
  }

  /// <summary>
  /// The material resolver root follows the same four-step handle lifecycle.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IMaterialResolver GetMaterialResolver(MsclrBlock8G* a)
  {
    return (IMaterialResolver) GCHandle.FromIntPtr(new IntPtr(*(long*) a)).Target;
  }

  [SecuritySafeCritical]
  internal static unsafe IMaterialResolver AccessMaterialResolver(MsclrBlock8G* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    return (IMaterialResolver) GCHandle.FromIntPtr(ptr).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe MsclrBlock8G* AssignMaterialResolver(MsclrBlock8G* a, IMaterialResolver t)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Target = (object) t;
    return a;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeMaterialResolverRoot(MsclrBlock8G* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Free();
    *(long*) a = 0L;
  }

  /// <summary>
  /// Must run before AssignMaterialResolver, which only retargets an existing handle.
  /// </summary>
  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe MsclrBlock8G* InitMaterialResolverRoot(MsclrBlock8G* a)
  {
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc((object) null));
    *(long*) a = (long) handle.ToPointer();
    return a;
  }

  internal static unsafe void DeallocateArray(NodeElemInfoPtrArray* a, ASObjectsAPI.NodeElemInfo*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(NodeElemInfoPtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(AutoConstructionObjectPtrArray* a, ASObjectsAPI.AutoConstructionObject*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(AutoConstructionObjectPtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(NodePtrArray* a, ASObjectsAPI.Node*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(NodePtrArray* a)
  {
  }

  internal static unsafe void Destroy(OpaqueHolderF* a)
  {
  }

  /// <summary>
  /// The elements here are enum values rather than pointers, but release still goes through the
  /// slot address.
  /// </summary>
  internal static unsafe void DeallocateArray(LocationArray* a, AstRuleApplicabilityPropertyId.eLocation** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(LocationArray* a)
  {
  }

  internal static unsafe void DeallocateArray(ObjectDescriptorPtrArray* a, AstRuleApplicabilityObjectDescriptor*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(ObjectDescriptorPtrArray* a)
  {
  }

  internal static unsafe void Destroy(OpaqueHolderG* a)
  {
  }

  internal static unsafe void DeallocateArray(AstConElementPtrArray* a, AstConElement*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(AstConElementPtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(ConditionPtrArray* a, AstRuleApplicabilityCondition*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(ConditionPtrArray* a)
  {
  }

  internal static unsafe void Destroy(OpaqueHolderH* a)
  {
  }

  internal static unsafe void DeallocateArray(MainAliasPtrArray* a, ASObjectsAPI.MainAlias*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(MainAliasPtrArray* a)
  {
  }

  /// <summary>
  /// The update validator root uses the same handle lifecycle; Get and Access return the same
  /// target.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IConstructionUpdateValidator GetUpdateValidator(MsclrBlock8B* a)
  {
    return (IConstructionUpdateValidator) GCHandle.FromIntPtr(new IntPtr(*(long*) a)).Target;
  }

  [SecuritySafeCritical]
  internal static unsafe IConstructionUpdateValidator AccessUpdateValidator(MsclrBlock8B* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    return (IConstructionUpdateValidator) GCHandle.FromIntPtr(ptr).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe MsclrBlock8B* AssignUpdateValidator(MsclrBlock8B* a, IConstructionUpdateValidator t)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Target = (object) t;
    return a;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeUpdateValidatorRoot(MsclrBlock8B* a)
  {
    IntPtr ptr = new IntPtr(*(long*) a);
    GCHandle gchandle = GCHandle.FromIntPtr(ptr);
    gchandle.Free();
    *(long*) a = 0L;
  }

  /// <summary>
  /// Starts with a null target, so GetUpdateValidator returns null until AssignUpdateValidator
  /// runs.
  /// </summary>
  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe MsclrBlock8B* InitUpdateValidatorRoot(MsclrBlock8B* a)
  {
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc((object) null));
    *(long*) a = (long) handle.ToPointer();
    return a;
  }

  internal static unsafe void DeallocateArray(AstModelerPtrArray* a, AstModeler*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(AstModelerPtrArray* a)
  {
  }

  /// <summary>
  /// Plain int buffers are released through dfd just like pointer arrays.
  /// </summary>
  internal static unsafe void DeallocateArray(IntArray* a, int** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(IntArray* a)
  {
  }

  internal static unsafe void DeallocateArray(ConnectionHoleFeaturePtrArray* a, ASObjectsAPI.ConnectionHoleFeature*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(ConnectionHoleFeaturePtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(ConstructionElementPtrArray* a, ASObjectsAPI.ConstructionElement*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(ConstructionElementPtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(BuildingStructureObjectPtrArray* a, ASObjectsAPI.BuildingStructureObject*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(BuildingStructureObjectPtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(BuildingStructureItemPtrArray* a, ASObjectsAPI.BuildingStructureItem*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(BuildingStructureItemPtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(TreeObjectDataPtrArray* a, ASObjectsAPI.BuildingStructureTreeObjectData*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(TreeObjectDataPtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(OpenDatabasePtrArray* a, ASObjectsAPI.OpenDatabase*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(OpenDatabasePtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(DocumentPtrArray* a, ASObjectsAPI.Document*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(DocumentPtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(LevelObjectPtrArray* a, ASObjectsAPI.LevelObject*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(LevelObjectPtrArray* a)
  {
  }

  internal static unsafe void DeallocateArray(WorkingPlanePtrArray* a, ASObjectsAPI.WorkingPlane*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(WorkingPlanePtrArray* a)
  {
  }

  internal static unsafe void Destroy(Record55Array* a)
  {
  }

  internal static unsafe void DeallocateArray(Record55Array* a, OpaqueRecord55** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  /// <summary>
  /// The out slot is cleared first, so a zero or negative count leaves it null and returns. For
  /// example, 4 elements pass 4 and 24 to dfc, the result is stored in the slot, and then cqy runs
  /// over that buffer with the count 4.
  /// </summary>
  internal static unsafe void AllocateArray(Record55Array* a, OpaqueRecord55** newArray, int numElements)
  {
    *(long*) newArray = 0L;
    // This is just the test numElements > 0.
    if ((numElements <= 0 ? 0 : 1) == 0)
      return;
    byte* p = Module1.dfc(numElements, 24UL);
    *(long*) newArray = (long) p;
    Module1.cqy(a, (OpaqueRecord55*) p, numElements);
  }

  internal static unsafe void DeallocateArray(Record55PtrArray* a, OpaqueRecord55*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(Record55PtrArray* a)
  {
  }

  /// <summary>
  /// Wraps the native database in a new OpenDatabase, notifies TransactionManager, and disposes the
  /// wrapper before returning, so each event gets a fresh wrapper.
  /// </summary>
  internal static unsafe void OnTransactionAboutToStart(TransactionStateReactor* a, ASObjectsAPI.OpenDatabase* pDb)
  {
    OpenDatabase open = new OpenDatabase(pDb);
    TransactionManager.TransactionAboutToStart(open);
    if (open == null)
      return;
    // Dispose runs only after TransactionManager returns; if the notification throws, the wrapper
    // is not disposed here.
    open.Dispose();
  }

  /// <summary>
  /// Same wrap, notify, dispose order as OnTransactionAboutToStart.
  /// </summary>
  internal static unsafe void OnTransactionStarted(TransactionStateReactor* a, ASObjectsAPI.OpenDatabase* pDb)
  {
    OpenDatabase open = new OpenDatabase(pDb);
    TransactionManager.TransactionStarted(open);
    if (open == null)
      return;
    open.Dispose();
  }

  /// <summary>
  /// Same order as the other callbacks; only the TransactionManager entry point differs.
  /// </summary>
  internal static unsafe void OnTransactionAboutToEnd(TransactionStateReactor* a, ASObjectsAPI.OpenDatabase* pDb)
  {
    OpenDatabase open = new OpenDatabase(pDb);
    TransactionManager.TransactionAboutToEnd(open);
    if (open == null)
      return;
    open.Dispose();
  }

  /// <summary>
  /// A new wrapper is built per call, so nothing is kept between the about-to-end and ended events.
  /// </summary>
  internal static unsafe void OnTransactionEnded(TransactionStateReactor* a, ASObjectsAPI.OpenDatabase* pDb)
  {
    OpenDatabase open = new OpenDatabase(pDb);
    TransactionManager.TransactionEnded(open);
    if (open == null)
      return;
    open.Dispose();
  }

  /// <summary>
  /// Cancellation follows the same wrap, notify, dispose sequence.
  /// </summary>
  internal static unsafe void OnTransactionAboutToCancel(TransactionStateReactor* a, ASObjectsAPI.OpenDatabase* pDb)
  {
    OpenDatabase open = new OpenDatabase(pDb);
    TransactionManager.TransactionAboutToCancel(open);
    if (open == null)
      return;
    open.Dispose();
  }

  /// <summary>
  /// Last of the six callbacks; it has the same structure as the rest.
  /// </summary>
  internal static unsafe void OnTransactionCanceled(TransactionStateReactor* a, ASObjectsAPI.OpenDatabase* pDb)
  {
    OpenDatabase open = new OpenDatabase(pDb);
    TransactionManager.TransactionCanceled(open);
    if (open == null)
      return;
    open.Dispose();
  }

  /// <summary>
  /// Same contract as the other GetTypeInfoCount overloads: null gives the failure code, otherwise
  /// one type info is reported.
  /// </summary>
  internal static unsafe int GetTypeInfoCount(TypeInfoDispatchC* a, uint* pctinfo)
  {
    if ((IntPtr) pctinfo == IntPtr.Zero)
      return -2147467261;
    *pctinfo = 1U;
    return 0;
  }

  internal static unsafe void Destroy(OpaqueHolderI* a)
  {
  }

  /// <summary>
  /// Effort pointer buffers are released through the shared slot-based path.
  /// </summary>
  internal static unsafe void DeallocateArray(EffortPtrArray* a, ASObjectsAPI.Effort*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(EffortPtrArray* a)
  {
  }

  /// <summary>
  /// The long buffer is cast to byte** only to fit dfd's parameter type.
  /// </summary>
  internal static unsafe void DeallocateArray(LongArray* a, long** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(LongArray* a)
  {
  }

  /// <summary>
  /// Active construction element buffers use the same release path.
  /// </summary>
  internal static unsafe void DeallocateArray(ActiveConstructionElementPtrArray* a, ASObjectsAPI.ActiveConstructionElement*** curArray, int numElements)
  {
    if ((IntPtr) (*(long*) curArray) != IntPtr.Zero)
      Module1.dfd((byte**) curArray);
  }

  internal static unsafe void Destroy(ActiveConstructionElementPtrArray* a)
  {
  }

  internal static unsafe void Destroy(OpaqueHolderJ* a)
  {
  }

  /// <summary>
  /// The body is empty, so destroying the module block performs no cleanup here.
  /// </summary>
  internal static unsafe void Destroy(_ATL_MODULE70* a)
  {
  }
}
