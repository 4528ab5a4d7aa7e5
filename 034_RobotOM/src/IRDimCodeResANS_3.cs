/*
 * Declares a COM interface that managed code uses to read a fixed set of numeric values from an
 * object supplied by a COM server. The values come back as int flags or counts and as double
 * quantities. It has only getters, so values can be read in any order and nothing is written back.
 * Each getter has no managed body: the runtime forwards the call to the COM object, through the
 * vtable for early-bound callers or through IDispatch with the property's DispId for late-bound
 * ones.
 */
namespace RobotOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// ComImport marks the interface as defined outside .NET, so no class here implements it. The Guid
/// has to equal the interface ID the COM object answers to, or a cast to this type fails with
/// InvalidCastException. The dual flags declare that the object supports both direct vtable calls
/// and IDispatch, which is why every member carries a DispId as well as a fixed position.
/// </summary>
[ComImport, Guid("E9A757E2-2EAA-4E5F-B6AA-96918EEF979D"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
public interface IRDimCodeResANS_3
{
/// <summary>
/// DispIds rise by one per property in declaration order, from this one to the last at 1610743853,
/// giving 46 properties. For a ComImport interface the declaration order also sets the vtable slot.
/// Inserting, removing or reordering a property therefore shifts every later slot and sends
/// early-bound calls to the wrong getter.
/// </summary>
[DispId(1610743808)] int IsAnyInstability {[DispId(1610743808)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 /// <summary>
 /// Flags such as this one are typed int, not bool; the interface passes the raw value through
 /// unchanged, so callers decide for themselves how to test it.
 /// </summary>
 [DispId(1610743809)] int IsTensFieldActPerm {[DispId(1610743809)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743810)] int IsBuckY {[DispId(1610743810)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743811)] int IsBuckZ {[DispId(1610743811)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 /// <summary>
 /// From here the values are mostly doubles, returned as 8-byte values with no rounding or unit
 /// handling in this layer.
 /// </summary>
 [DispId(1610743812)] double CompFlanInerIzc {[DispId(1610743812)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743813)] double StrengthTorsTn {[DispId(1610743813)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743814)] double UtilFactorH11A {[DispId(1610743814)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743815)] double UtilFactorH11B {[DispId(1610743815)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743816)] double UtilFactorH12A {[DispId(1610743816)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743817)] double UtilFactorH12B {[DispId(1610743817)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743818)] double UtilFactorH21 {[DispId(1610743818)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743819)] double UtilFactorH36 {[DispId(1610743819)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743820)] double UtilFactorShear {[DispId(1610743820)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743821)] double RedFactForSlendCompElemQa {[DispId(1610743821)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743822)] double RedFactForSlendCompElemQs {[DispId(1610743822)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743823)] double WarpingConstCw {[DispId(1610743823)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743824)] double MonoSymParamRM {[DispId(1610743824)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743825)] double WebPlasFactCompRpc {[DispId(1610743825)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743826)] double WebPlasFactTensRpc {[DispId(1610743826)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743827)] double BendStrenRedFactRpg {[DispId(1610743827)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 /// <summary>
 /// The getters from here come as Y and Z pairs on adjacent DispIds, Y first, for example
 /// 1610743828 and 1610743829 for this pair.
 /// </summary>
 [DispId(1610743828)] double StrengthFlexYealdMnY {[DispId(1610743828)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743829)] double StrengthFlexYealdMnZ {[DispId(1610743829)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743830)] double StrengthFlexLtbMnY {[DispId(1610743830)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743831)] double StrengthFlexLtbdMnZ {[DispId(1610743831)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743832)] double StrengthFlexFlbMnY {[DispId(1610743832)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743833)] double StrengthFlexFlbMnZ {[DispId(1610743833)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743834)] double StrengthFlexWlbMnY {[DispId(1610743834)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743835)] double StrengthFlexWlbMnZ {[DispId(1610743835)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743836)] double StrengthFlexLlbMnY {[DispId(1610743836)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743837)] double StrengthFlexLlbMnZ {[DispId(1610743837)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743838)] double StrengthFlexLbMnY {[DispId(1610743838)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743839)] double StrengthFlexLbMnZ {[DispId(1610743839)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743840)] double StrengthFlexTfyMnY {[DispId(1610743840)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743841)] double StrengthFlexTfyMnZ {[DispId(1610743841)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743842)] double AreaShearY {[DispId(1610743842)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743843)] double AreaShearZ {[DispId(1610743843)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743844)] double ShearCoefCvY {[DispId(1610743844)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743845)] double ShearCoefCvZ {[DispId(1610743845)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743846)] double ShearWebBuckCoefKvY {[DispId(1610743846)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743847)] double ShearWebBuckCoefKvZ {[DispId(1610743847)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 /// <summary>
 /// An int sits between double members here. Its declared return type has to stay int to match the
 /// COM signature, since a different type would make the runtime read the returned value with the
 /// wrong size.
 /// </summary>
 [DispId(1610743848)] int CalcFNum {[DispId(1610743848)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743849)] double StressCritLtb {[DispId(1610743849)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743850)] double AlwbCompStressFa {[DispId(1610743850)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743851)] double AlwbCompStressFbY {[DispId(1610743851)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743852)] double AlwbCompStressFbZ {[DispId(1610743852)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 /// <summary>
 /// This is the last declared property and holds the final vtable slot; a member added after it
 /// would only work if the COM object exposes one at the same position.
 /// </summary>
 [DispId(1610743853)] double StiffGap {[DispId(1610743853)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
}
}
