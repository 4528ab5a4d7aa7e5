/*
 * Holds no state; its only member is a public parameterless constructor with an empty body.
 */
namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
public class RuleApplicabilityPropertyValueProvider
{
public RuleApplicabilityPropertyValueProvider()
{ }
}
}
