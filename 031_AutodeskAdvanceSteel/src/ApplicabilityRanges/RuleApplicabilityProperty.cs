/*
 * Base wrapper for native applicability properties. The condition and value subclasses cast their
 * own pointers to this type and pass them in here.
 */
namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
public partial class RuleApplicabilityProperty
: System.IDisposable
{
unsafe protected AstRuleApplicabilityProperty* m_pNative;
/// <summary>
/// The field holds whatever Module1.dzw returns for pNative, not pNative itself.
/// </summary>
unsafe public RuleApplicabilityProperty(AstRuleApplicabilityProperty* pNative)
{
m_pNative = Module1.dzw(pNative);
System.GC.KeepAlive(this);
}
unsafe public AstRuleApplicabilityProperty* getNative()
{
return m_pNative;
}
/// <summary>
/// Only explicit disposal calls gfi; the non-disposing path does nothing.
/// </summary>
protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
gfi();
}
}
public void Dispose()
{
this.Dispose(true );
System.GC.SuppressFinalize(this);
}
/// <summary>
/// kUnknown is 0; the other members run from 1 to 3.
/// </summary>
public enum ePropType : int
{
kUnknown = 0,
kValue = 1,
kCondRange = 2,
kCondList = 3,
};
}
}
