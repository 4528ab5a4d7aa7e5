/*
 * Converts values between managed proxy objects and native pointers for views, geometry,
 * dimensions, schedules and related types. Most methods are ManagedToNative converters. Each one
 * writes a native pointer, taken from the proxy's getNativeObjectAs accessor, into a slot the
 * caller supplies, and settles a null proxy according to its ManagedProxyToNativeParameter. The
 * _Creator methods wrap a native pointer in a new proxy with the given ownership flag, and the
 * FromNative methods build a proxy from native data. The Release methods run one cleanup call and
 * then free the native object or not, depending on flag bits in A_0; the remaining helpers copy
 * four-byte elements or zero a handle slot.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Lighting;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{
  /// <summary>
  /// Writes the curve's native pointer into *nativeObj. A null curve is handled in three ways: with
  /// no convParam the slot is left untouched, with AllowNull a zero pointer is written, and with
  /// any other option an ArgumentNullExceptionProxy is thrown that carries convParam.ArgName. Every
  /// other ToNative converter below except ColorToNative follows this same three-way pattern.
  /// </summary>
  internal static unsafe void CurveToNative(CurveProxy managedObj, GCurve** nativeObj, ManagedProxyToNativeParameter convParam)
  {
    // Both operands are cast to GeometryObjectProxy, so this test uses whatever == that base type
    // declares rather than an operator on CurveProxy itself.
    if ((GeometryObjectProxy) managedObj == (GeometryObjectProxy) null)
    {
      // With no conversion parameter there is no option to consult, so the method returns and
      // *nativeObj keeps whatever value the caller left there.
      if (convParam == null)
        return;
      // Any option other than AllowNull treats a null proxy as an error. The FunctionIdProxy
      // passed to the exception names the converter's header and function for diagnostics.
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGCurveProxyTypeConverter.h", 118, "APIGCurveProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      // On the AllowNull path the slot receives a zero pointer through a 64-bit store, which
      // matches the pointer size this code writes everywhere.
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      // The accessor's result is stored unchecked; if it returns zero, the slot gets zero even
      // though the proxy itself was non-null.
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsGCurve());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Same null handling as CurveToNative. The (object) cast makes the null test a plain reference
  /// comparison that skips any overloaded == on SketchPlaneProxy.
  /// </summary>
  internal static unsafe void SketchPlaneToNative(SketchPlaneProxy managedObj, SketchPlane** nativeObj, ManagedProxyToNativeParameter convParam)
  {
    if ((object) managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APISketchPlaneProxyTypeConverter.h", 79, "APISketchPlaneProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsSketchPlane());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Wraps a native CurveElementFilter in a new proxy and passes owned straight through. MarshalAs
  /// U1 makes the flag cross the native boundary as a single byte.
  /// </summary>
  internal static unsafe object CurveElementFilterProxy_CurveElementFilter_Creator(
    CurveElementFilter* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new CurveElementFilterProxy(pNativeObj, owned);
  }

  /// <summary>
  /// Same wrapping pattern for CustomInitialColor; the caller decides ownership through owned.
  /// </summary>
  internal static unsafe object CustomInitialColorProxy_CustomInitialColor_Creator(
    CustomInitialColor* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new CustomInitialColorProxy(pNativeObj, owned);
  }

  /// <summary>
  /// Maps a BoundingBoxXYZProxy to a native BoundedSpace pointer, so the native type name differs
  /// from the proxy's. The pointer comes from getNativeObjectAsBoundedSpace.
  /// </summary>
  internal static unsafe void BoundingBoxToNative(
    BoundingBoxXYZProxy managedObj,
    BoundedSpace** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if ((object) managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\UtilityAPI\\inc\\APIBoundedSpaceProxyTypeConverter.h", 75, "APIBoundedSpaceProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsBoundedSpace());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Writes the native GRenderSettings pointer for a RenderingSettingsProxy. A null proxy follows
  /// the convParam rules: no parameter returns silently, AllowNull writes zero, and any other
  /// option throws.
  /// </summary>
  internal static unsafe void RenderSettingsToNative(
    RenderingSettingsProxy managedObj,
    GRenderSettings** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if ((object) managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\GraphicsAPI\\inc\\APIGRenderSettingsProxyTypeConverter.h", 83, "APIGRenderSettingsProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsGRenderSettings());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// The proxy is compared to null without a cast, so the test uses ViewOrientation3DProxy's own ==
  /// if that type declares one.
  /// </summary>
  internal static unsafe void ViewOrientation3DToNative(
    ViewOrientation3DProxy managedObj,
    ViewOrientation3D** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if (managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIViewOrientation3DProxyTypeConverter.h", 70, "APIViewOrientation3DProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsViewOrientation3D());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Wraps a native DBView3d in a View3DProxy with the supplied ownership flag.
  /// </summary>
  internal static unsafe object View3DProxy_DBView3d_Creator(
    DBView3d* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new View3DProxy(pNativeObj, owned);
  }

  /// <summary>
  /// The drafting-view proxy is built from a DBViewAnonDrafting pointer, while ViewSheetProxy below
  /// is built from DBViewDrafting. The parameter types fix these pairings.
  /// </summary>
  internal static unsafe object ViewDraftingProxy_DBViewAnonDrafting_Creator(
    DBViewAnonDrafting* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new ViewDraftingProxy(pNativeObj, owned);
  }

  /// <summary>
  /// A non-null proxy yields the pointer from getNativeObjectAsViewport; a null one is settled by
  /// convParam as in the other converters.
  /// </summary>
  internal static unsafe void ViewportToNative(
    ViewportProxy managedObj,
    Viewport** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if ((object) managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIViewportProxyTypeConverter.h", 79, "APIViewportProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsViewport());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Wraps a DBViewDrafting pointer in a ViewSheetProxy; owned is passed through unchanged.
  /// </summary>
  internal static unsafe object ViewSheetProxy_DBViewDrafting_Creator(
    DBViewDrafting* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new ViewSheetProxy(pNativeObj, owned);
  }

  /// <summary>
  /// Uses the same uncast null comparison as ViewOrientation3DToNative; otherwise its flow matches
  /// the other converters.
  /// </summary>
  internal static unsafe void PlanViewRangeToNative(
    PlanViewRangeProxy managedObj,
    PlanViewRange** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if (managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIPlanViewRangeProxyTypeConverter.h", 70, "APIPlanViewRangeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsPlanViewRange());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Wraps a DBViewPlan pointer in a ViewPlanProxy.
  /// </summary>
  internal static unsafe object ViewPlanProxy_DBViewPlan_Creator(
    DBViewPlan* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new ViewPlanProxy(pNativeObj, owned);
  }

  /// <summary>
  /// The slot is written only on the AllowNull path and on the non-null path. It is never written
  /// when convParam is null or when the exception is thrown.
  /// </summary>
  internal static unsafe void ImageTypeOptionsToNative(
    ImageTypeOptionsProxy managedObj,
    ImageTypeOptions** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if (managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIImageTypeOptionsProxyTypeConverter.h", 75, "APIImageTypeOptionsProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsImageTypeOptions());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Builds an ImageViewProxy around a DBViewRendering pointer.
  /// </summary>
  internal static unsafe object ImageViewProxy_DBViewRendering_Creator(
    DBViewRendering* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new ImageViewProxy(pNativeObj, owned);
  }

  /// <summary>
  /// Reads the 32-bit color word at nativeObj and replaces managedObj with a new ColorProxy built
  /// from it, dropping whatever managedObj referred to before. nativeObj is dereferenced without a
  /// check.
  /// </summary>
  internal static unsafe void ColorFromNative(uint* nativeObj, ref ColorProxy managedObj) => managedObj = new ColorProxy(*(uint*) nativeObj);

  /// <summary>
  /// The color travels as a 32-bit value rather than as a pointer to a native object, so the
  /// non-null path stores getAColor's result, cast to int, directly into *nativeObj.
  /// </summary>
  internal static unsafe void ColorToNative(ColorProxy managedObj, uint* nativeObj, ManagedProxyToNativeParameter convParam)
  {
    // Unlike the pointer converters, this one reads convParam without a null check, so convParam
    // must be non-null whenever managedObj can be null. With AllowNull the method returns without
    // writing, which leaves *nativeObj unchanged rather than zeroed.
    if ((object) managedObj == null)
    {
      if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
        return;
      throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\UtilityAPI\\Source\\APIAColorProxyTypeConverter.h", 40, "APIAColorProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
    }
    *(int*) nativeObj = (int) managedObj.getAColor();
  }

  /// <summary>
  /// Moves a native ScheduleHeightsOnSheet pointer out of the first 64 bits of the block and into a
  /// new proxy.
  /// </summary>
  internal static unsafe void ScheduleHeightsOnSheetFromNative(NativeBlock070* nativeObj, ref ScheduleHeightsOnSheetProxy managedObj)
  {
    long handle = *(long*) nativeObj;
    // A zero handle yields a null proxy and leaves the block as it was.
    if (handle == 0L)
    {
      managedObj = (ScheduleHeightsOnSheetProxy) null;
    }
    else
    {
      // For a non-zero handle the slot is zeroed before the proxy is built with owned set to true,
      // so afterwards the pointer lives only in the proxy. A second call on the same block
      // therefore reads zero and returns null.
      ScheduleHeightsOnSheet* native = (ScheduleHeightsOnSheet*) handle;
      *(long*) nativeObj = 0L;
      managedObj = new ScheduleHeightsOnSheetProxy(native, true);
    }
  }

  /// <summary>
  /// Copies count four-byte elements by passing count * 4 to mhd as both the destination size and
  /// the source size; for count 3 both sizes are 12. The product is ulong arithmetic in the default
  /// unchecked context, so it wraps instead of throwing when count exceeds ulong.MaxValue / 4.
  /// </summary>
  internal static unsafe void CopyFourByteElements(void* toObj, void* fromObj, ulong count) => mhd(toObj, count * 4UL, fromObj, count * 4UL);

  /// <summary>
  /// Ignores both arguments and returns immediately.
  /// </summary>
  internal static unsafe void DoNothing(ulong A_0, void* A_1)
  {
  }

  /// <summary>
  /// A null ScheduleSchema pointer gives a null proxy. Otherwise the proxy is created with owned
  /// false, unlike ScheduleHeightsOnSheetFromNative, which passes true.
  /// </summary>
  internal static unsafe void ScheduleDefinitionFromNative(ScheduleSchema* nativeObj, ref ScheduleDefinitionProxy managedObj) => managedObj = nativeObj == null ? (ScheduleDefinitionProxy) null : new ScheduleDefinitionProxy(nativeObj, false);

  /// <summary>
  /// Export options converter with the shared pattern: zero on AllowNull, an exception for other
  /// options, and a silent return when there is no parameter.
  /// </summary>
  internal static unsafe void ViewScheduleExportOptionsToNative(
    ViewScheduleExportOptionsProxy managedObj,
    ViewScheduleExportOptions** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if (managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIViewScheduleExportOptionsProxyTypeConverter.h", 70, "APIViewScheduleExportOptionsProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsViewScheduleExportOptions());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Calls mtc on h, then frees h with delete and the size 40 only when bit 0 of A_0 is set. A_0 =
  /// 1 frees the object; A_0 = 0 runs only mtc. The original pointer value is returned in both
  /// cases.
  /// </summary>
  internal static unsafe void* ReleaseScheduleHeightsOnSheet(ScheduleHeightsOnSheet* h, uint A_0)
  {
    mtc(h);
    if ((A_0 & 1U) != 0U)
      delete((void*) h, 40UL);
    return (void*) h;
  }

  /// <summary>
  /// Wraps a DBViewSchedule pointer in a ViewScheduleProxy.
  /// </summary>
  internal static unsafe object ViewScheduleProxy_DBViewSchedule_Creator(
    DBViewSchedule* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new ViewScheduleProxy(pNativeObj, owned);
  }

  /// <summary>
  /// Wraps a DBViewSection pointer in a ViewSectionProxy.
  /// </summary>
  internal static unsafe object ViewSectionProxy_DBViewSection_Creator(
    DBViewSection* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new ViewSectionProxy(pNativeObj, owned);
  }

  /// <summary>
  /// Leader converter. The (object) cast keeps the null test a reference comparison.
  /// </summary>
  internal static unsafe void LeaderToNative(LeaderProxy managedObj, Leader** nativeObj, ManagedProxyToNativeParameter convParam)
  {
    if ((object) managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APILeaderProxyTypeConverter.h", 79, "APILeaderProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsLeader());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Wraps a DatumPlane pointer in a DatumPlaneProxy with the given ownership.
  /// </summary>
  internal static unsafe object DatumPlaneProxy_DatumPlane_Creator(
    DatumPlane* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new DatumPlaneProxy(pNativeObj, owned);
  }

  /// <summary>
  /// FormatOptions converter; the non-null path stores the pointer from
  /// getNativeObjectAsFormatOptions.
  /// </summary>
  internal static unsafe void FormatOptionsToNative(
    FormatOptionsProxy managedObj,
    FormatOptions** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if ((object) managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\UtilityAPI\\inc\\APIFormatOptionsProxyTypeConverter.h", 70, "APIFormatOptionsProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsFormatOptions());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Runs nyn on h and frees it only if bit 0 of A_0 is set. In that case, bit 2 (value 4) clear
  /// selects mrk, and bit 2 set selects delete with the size 80. Traces: A_0 = 0 frees nothing, A_0
  /// = 1 calls mrk, A_0 = 5 calls delete(h, 80). The pointer is returned in every case.
  /// </summary>
  internal static unsafe void* ReleaseDimensionEqualityLabelFormatting(DimensionEqualityLabelFormatting* h, uint A_0)
  {
    nyn(h);
    if ((A_0 & 1U) != 0U)
    {
      if ((A_0 & 4U) == 0U)
        mrk((void*) h);
      else
        delete((void*) h, 80UL);
    }
    return (void*) h;
  }

  internal static unsafe void DimensionEqualityLabelFormattingFromNative(
    DimensionEqualityLabelFormatting* nativeObj,
    ref DimensionEqualityLabelFormattingProxy managedObj)
  {
    // Delegates the whole conversion to jqz and passes managedObj by reference, so jqz is what
    // sets the result.
    Module1.jqz(nativeObj, ref managedObj);
  }

  /// <summary>
  /// The uncast null comparison uses the proxy type's own == if it declares one. The rest follows
  /// the shared converter pattern.
  /// </summary>
  internal static unsafe void DimensionEqualityLabelFormattingToNative(
    DimensionEqualityLabelFormattingProxy managedObj,
    DimensionEqualityLabelFormatting** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if (managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIDimensionEqualityLabelFormattingProxyTypeConverter.h", 83, "APIDimensionEqualityLabelFormattingProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsDimensionEqualityLabelFormatting());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Wraps a native Dimension in a DimensionProxy.
  /// </summary>
  internal static unsafe object DimensionProxy_Dimension_Creator(
    Dimension* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new DimensionProxy(pNativeObj, owned);
  }

  /// <summary>
  /// Maps OrdinateDimensionSettingProxy to the native OrdinateDimSetting type through
  /// getNativeObjectAsOrdinateDimSetting.
  /// </summary>
  internal static unsafe void OrdinateDimensionSettingToNative(
    OrdinateDimensionSettingProxy managedObj,
    OrdinateDimSetting** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if (managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIOrdinateDimSettingProxyTypeConverter.h", 83, "APIOrdinateDimSettingProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsOrdinateDimSetting());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// A native DimensionStyle pointer becomes a DimensionTypeProxy.
  /// </summary>
  internal static unsafe object DimensionTypeProxy_DimensionStyle_Creator(
    DimensionStyle* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new DimensionTypeProxy(pNativeObj, owned);
  }

  /// <summary>
  /// Wraps an ElementIntersectsElementFilter pointer with the given ownership flag.
  /// </summary>
  internal static unsafe object ElementIntersectsElementFilterProxy_ElementIntersectsElementFilter_Creator(
    ElementIntersectsElementFilter* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new ElementIntersectsElementFilterProxy(pNativeObj, owned);
  }

  /// <summary>
  /// Element converter. The non-null path writes whatever getNativeObjectAsElement returns.
  /// </summary>
  internal static unsafe void ElementToNative(ElementProxy managedObj, Element** nativeObj, ManagedProxyToNativeParameter convParam)
  {
    if ((object) managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIElementProxyTypeConverter.h", 79, "APIElementProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsElement());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// The null test goes through GeometryObjectProxy as in CurveToNative. The slot receives the
  /// pointer from the const accessor getNativeObjectAsConstGBRep, although the slot's type is a
  /// non-const GBRep pointer.
  /// </summary>
  internal static unsafe void SolidToNative(SolidProxy managedObj, GBRep** nativeObj, ManagedProxyToNativeParameter convParam)
  {
    if ((GeometryObjectProxy) managedObj == (GeometryObjectProxy) null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGBRepProxyTypeConverter.h", 99, "APIGBRepProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsConstGBRep());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Wraps an ElementIntersectsFilter pointer.
  /// </summary>
  internal static unsafe object ElementIntersectsFilterProxy_ElementIntersectsFilter_Creator(
    ElementIntersectsFilter* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new ElementIntersectsFilterProxy(pNativeObj, owned);
  }

  /// <summary>
  /// Wraps an ElementIntersectsSolidFilter pointer.
  /// </summary>
  internal static unsafe object ElementIntersectsSolidFilterProxy_ElementIntersectsSolidFilter_Creator(
    ElementIntersectsSolidFilter* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new ElementIntersectsSolidFilterProxy(pNativeObj, owned);
  }

  /// <summary>
  /// CopyPasteOptions converter following the shared three-way null handling.
  /// </summary>
  internal static unsafe void CopyPasteOptionsToNative(
    CopyPasteOptionsProxy managedObj,
    CopyPasteOptions** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if ((object) managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Revit\\RevitDBAPI\\inc\\APICopyPasteOptionsProxyTypeConverter.h", 75, "APICopyPasteOptionsProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsCopyPasteOptions());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Like SolidToNative, this compares through GeometryObjectProxy and stores a pointer obtained
  /// from a const accessor, here getNativeObjectAsConstGLine.
  /// </summary>
  internal static unsafe void LineToNative(LineProxy managedObj, GLine** nativeObj, ManagedProxyToNativeParameter convParam)
  {
    if ((GeometryObjectProxy) managedObj == (GeometryObjectProxy) null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGLineProxyTypeConverter.h", 99, "APIGLineProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsConstGLine());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Uses the same release scheme as ReleaseDimensionEqualityLabelFormatting, with mou as the first
  /// call, mtl when bit 2 is clear, and delete with the size 128 when it is set. A_0 = 3 calls mtl;
  /// A_0 = 4 frees nothing because bit 0 is clear.
  /// </summary>
  internal static unsafe void* ReleasePlane(Plane* h, uint A_0)
  {
    mou(h);
    if ((A_0 & 1U) != 0U)
    {
      if ((A_0 & 4U) == 0U)
        mtl((void*) h);
      else
        delete((void*) h, 128UL);
    }
    return (void*) h;
  }

  /// <summary>
  /// Plane converter; a non-null proxy supplies its pointer through getNativeObjectAsPlane.
  /// </summary>
  internal static unsafe void PlaneToNative(PlaneProxy managedObj, Plane** nativeObj, ManagedProxyToNativeParameter convParam)
  {
    if ((object) managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIPlaneProxyTypeConverter.h", 73, "APIPlaneProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsPlane());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// TransformProxy maps to the native Trf type. A null transform without AllowNull throws.
  /// </summary>
  internal static unsafe void TransformToNative(TransformProxy managedObj, Trf** nativeObj, ManagedProxyToNativeParameter convParam)
  {
    if ((object) managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\UtilityAPI\\inc\\APITrfProxyTypeConverter.h", 70, "APITrfProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsTrf());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Wraps an ExtrusionElem pointer in an ExtrusionProxy.
  /// </summary>
  internal static unsafe object ExtrusionProxy_ExtrusionElem_Creator(
    ExtrusionElem* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new ExtrusionProxy(pNativeObj, owned);
  }

  /// <summary>
  /// CurveLoop converter with the shared null rules.
  /// </summary>
  internal static unsafe void CurveLoopToNative(
    CurveLoopProxy managedObj,
    CurveLoop** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if ((object) managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APICurveLoopProxyTypeConverter.h", 79, "APICurveLoopProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsCurveLoop());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }

  /// <summary>
  /// Wraps a FaceSplitter pointer.
  /// </summary>
  internal static unsafe object FaceSplitterProxy_FaceSplitter_Creator(
    FaceSplitter* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new FaceSplitterProxy(pNativeObj, owned);
  }

  /// <summary>
  /// A FamilyGeomCombination pointer becomes a GeomCombinationProxy.
  /// </summary>
  internal static unsafe object GeomCombinationProxy_FamilyGeomCombination_Creator(
    FamilyGeomCombination* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new GeomCombinationProxy(pNativeObj, owned);
  }

  /// <summary>
  /// A FilledRegionAttributes pointer becomes a FilledRegionTypeProxy.
  /// </summary>
  internal static unsafe object FilledRegionTypeProxy_FilledRegionAttributes_Creator(
    FilledRegionAttributes* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new FilledRegionTypeProxy(pNativeObj, owned);
  }

  /// <summary>
  /// Zeroes the first 64 bits of the slot, the same store ScheduleHeightsOnSheetFromNative makes on
  /// its own block, and returns the same pointer.
  /// </summary>
  internal static unsafe NativeHandleSlot* ClearNativeHandle(NativeHandleSlot* h)
  {
    *(long*) h = 0L;
    return h;
  }

  /// <summary>
  /// Wraps a FilledRegion pointer in a FilledRegionProxy.
  /// </summary>
  internal static unsafe object FilledRegionProxy_FilledRegion_Creator(
    FilledRegion* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new FilledRegionProxy(pNativeObj, owned);
  }

  /// <summary>
  /// A GenSweep pointer becomes a GenericFormProxy.
  /// </summary>
  internal static unsafe object GenericFormProxy_GenSweep_Creator(
    GenSweep* pNativeObj,
    [MarshalAs(UnmanagedType.U1)] bool owned)
  {
    return (object) new GenericFormProxy(pNativeObj, owned);
  }

  /// <summary>
  /// Maps SiteLocationProxy to the native GeoSite type through getNativeObjectAsGeoSite, with the
  /// same null handling as the other pointer converters.
  /// </summary>
  internal static unsafe void SiteLocationToNative(
    SiteLocationProxy managedObj,
    GeoSite** nativeObj,
    ManagedProxyToNativeParameter convParam)
  {
    if ((object) managedObj == null)
    {
      if (convParam == null)
        return;
      if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIGeoSiteProxyTypeConverter.h", 79, "APIGeoSiteProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      IntPtr num = IntPtr.Zero;
      void* voidPtr = (void*) num;
      *(long*) nativeObj = (long) voidPtr;
    }
    else
    {
      IntPtr intPtr = new IntPtr(managedObj.getNativeObjectAsGeoSite());
      void* voidPtr = (void*) intPtr;
      *(long*) nativeObj = (long) voidPtr;
    }
  }
}
