namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
/// <summary>
/// The other halves of the table and its rows: a new empty table, its stored form (Data) and validation.
/// </summary>
public partial class RuleApplicabilityRangeTable
{
public unsafe RuleApplicabilityRangeTable()
{
m_pNativeTable = Module1.NewApplicabilityRangeTable();
}
/// <summary>
/// The table as stored with a connection type; setting it replaces the rows.
/// </summary>
public unsafe byte[] Data
{
get
{
byte[] data = System.Text.Encoding.UTF8.GetBytes(Module1.GetApplicabilityData(m_pNativeTable));
System.GC.KeepAlive(this);
return data;
}
set
{
Module1.SetApplicabilityData(m_pNativeTable, System.Text.Encoding.UTF8.GetString(value));
System.GC.KeepAlive(this);
}
}
/// <summary>
/// True when one row passes for the objects of a connection (or the table has no rows).
/// </summary>
public unsafe bool Validate(RuleApplicabilityObjectDescriptor[] descs, RuleApplicabilityPropertyId.eLocation[] ends)
{
bool result = RuleApplicabilityProperty.Validate(m_pNativeTable, descs, ends) == (int)RuleApplicabilityCondition.eValidationResult.kPassed;
System.GC.KeepAlive(this);
return result;
}
unsafe private void gfl()
{
Module1.ReleaseApplicabilityObject(m_pNativeTable);
m_pNativeTable = null;
System.GC.KeepAlive(this);
}
}
public partial class RuleApplicabilityRangeRow
{
unsafe internal RuleApplicabilityRangeRow(AstRuleApplicabilityRangeRow* pNative)
{
m_pNativeRow = pNative;
}
public unsafe RuleApplicabilityCondition.eValidationResult Validate(RuleApplicabilityObjectDescriptor[] descs, RuleApplicabilityPropertyId.eLocation[] ends)
{
RuleApplicabilityCondition.eValidationResult result = (RuleApplicabilityCondition.eValidationResult)RuleApplicabilityProperty.Validate(m_pNativeRow, descs, ends);
System.GC.KeepAlive(this);
return result;
}
unsafe private void gfk()
{
Module1.ReleaseApplicabilityObject(m_pNativeRow);
m_pNativeRow = null;
System.GC.KeepAlive(this);
}
}
}
