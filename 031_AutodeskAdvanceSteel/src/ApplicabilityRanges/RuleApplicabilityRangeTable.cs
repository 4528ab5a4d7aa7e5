/*
 * Wraps a native range table and exposes its rows as managed RuleApplicabilityRangeRow objects.
 * empty and Rows both check the table pointer, and disposal goes through gfl.
 */
namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
public partial class RuleApplicabilityRangeTable
: System.IDisposable
{
unsafe public AstRuleApplicabilityRangeTable* m_pNativeTable;
unsafe public RuleApplicabilityRangeRow[] Rows
{
get
{
if (m_pNativeTable != null)
{
// The row count is read from the first int of the list that Module1.eav returns. A count of 0
// gives an empty array, and a null table gives null. With a count of 3, rows 0, 1 and 2 are
// wrapped through Module1.cmu. The array is sized by the first read, while the loop condition
// reads the count again on every pass.
OpaqueRecord47* rowList = Module1.eav(m_pNativeTable);
int count = *(int*)rowList;
int index = 0;
RuleApplicabilityRangeRow[] rows = new RuleApplicabilityRangeRow[count];
if (index < count)
{
do
{
rows[index] = new RuleApplicabilityRangeRow(Module1.cmu(rowList, index));
index++;
}
while (index < *(int*)rowList);
}
System.GC.KeepAlive(this);
return rows;
}
System.GC.KeepAlive(this);
return null;
}
}
/// <summary>
/// Forwards to Module1.eat; when the table pointer is null it does nothing.
/// </summary>
unsafe public void empty()
{
if (m_pNativeTable != null)
{
Module1.eat(m_pNativeTable);
}
System.GC.KeepAlive(this);
}
protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
gfl();
}
}
 public void Dispose()
{
this.Dispose(true );
System.GC.SuppressFinalize(this);
}
}
}
