/*
 * Declares a second read-only COM interface with the same mechanics as the one above but its own
 * Guid and member list. Doubles and int getters are mixed at first, and from YieldStressFy to the
 * end every getter is a double. There are no setters or methods, so values may be read in any
 * order. Each call is forwarded by the runtime to the COM object.
 */
namespace RobotOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The attributes are listed in a different order than on the other interface, which has no effect.
/// What matters is that this Guid matches the COM interface ID, since a cast to this type is
/// resolved by asking the object for exactly that ID.
/// </summary>
[ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), Guid("ECDF878C-43D4-4E1F-A964-C223A57211AF")]
public interface IRDimCodeResAS41_1
{
/// <summary>
/// DispIds restart at 1610743808 because each interface has its own DispId space. For example,
/// 1610743823 is IsAnyInstability here but WarpingConstCw on the other interface, so a DispId
/// identifies a property only together with its interface.
/// </summary>
[DispId(1610743808)] double BuckSlendY {[DispId(1610743808)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743809)] double BuckSlendZ {[DispId(1610743809)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 /// <summary>
 /// Int getters sit between the doubles. As on the other interface, each keeps its COM return type
 /// and its position, because the vtable slot follows declaration order.
 /// </summary>
 [DispId(1610743810)] int IsBucklingY {[DispId(1610743810)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743811)] int IsBucklingZ {[DispId(1610743811)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743812)] double UsageFactor {[DispId(1610743812)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 /// <summary>
 /// These eight int getters occupy consecutive DispIds 1610743813 through 1610743820. Their values
 /// are passed through exactly as the COM object returns them, with no range check in this layer.
 /// </summary>
 [DispId(1610743813)] int SecFlangeClass {[DispId(1610743813)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743814)] int SecWebClass {[DispId(1610743814)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743815)] int SecFlangeClassCompr {[DispId(1610743815)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743816)] int SecWebClassCompr {[DispId(1610743816)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743817)] int SecFlangeClassBendY {[DispId(1610743817)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743818)] int SecWebClassBendY {[DispId(1610743818)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743819)] int SecFlangeClassBendZ {[DispId(1610743819)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743820)] int SecWebClassBendZ {[DispId(1610743820)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743821)] int SectClass {[DispId(1610743821)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743822)] int IsSecModRedNecessary {[DispId(1610743822)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743823)] int IsAnyInstability {[DispId(1610743823)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743824)] int IsPlastAnal {[DispId(1610743824)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743825)] int IsAlternMethodPsbl {[DispId(1610743825)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743826)] int BuckStressCase {[DispId(1610743826)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 /// <summary>
 /// From here to the end every property is a double, returned unchanged with no unit handling here.
 /// </summary>
 [DispId(1610743827)] double YieldStressFy {[DispId(1610743827)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743828)] double MinTensStrengthFu {[DispId(1610743828)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743829)] double ShearStressFs {[DispId(1610743829)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743830)] double ElastModulusE {[DispId(1610743830)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743831)] double CapacityFactorFi {[DispId(1610743831)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743832)] double SecTorsMomInerIx {[DispId(1610743832)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743833)] double SecElastModulusZy {[DispId(1610743833)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743834)] double SecElastModulusZz {[DispId(1610743834)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743835)] double SecPlastModulusSy {[DispId(1610743835)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743836)] double SecPlastModulusSz {[DispId(1610743836)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743837)] double SecEffectiveModulusZey {[DispId(1610743837)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743838)] double SecEffectiveModulusZez {[DispId(1610743838)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 [DispId(1610743839)] double SecEffectiveAreaSeff {[DispId(1610743839)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
 /// <summary>
 /// This is the last property, at DispId 1610743840, making 33 in all; any member added after it
 /// would need a matching slot on the COM side.
 /// </summary>
 [DispId(1610743840)] double SecMinEffectiveAreaSeffMin {[DispId(1610743840)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
}
}
