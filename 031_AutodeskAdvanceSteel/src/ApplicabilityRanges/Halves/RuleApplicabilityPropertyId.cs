/*
 * Names the beam properties that an applicability rule can test, each as a static property that
 * builds a new native id on every read. The private constructor allocates the native block and
 * fills in object, group, subgroup and property. Load and SectionShape supply the group and
 * subgroup shared by their families, and gfh releases the block.
 */
namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
/// <summary>
/// The other half of RuleApplicabilityPropertyId: the ids that callers name, each a new 24-byte native id.
/// </summary>
public partial class RuleApplicabilityPropertyId
{
unsafe private RuleApplicabilityPropertyId(eObjects obj, eBeamProperties group, int subGroup, int property)
{
// The size allocated here must match the size gfh passes to delete.
m_pNative = (AstRuleApplicabilityPropertyId*)Module1.@new(24ul);
Object = obj;
ObjectPropertyGroup = (int)group;
ObjectPropertySubGroup = subGroup;
ObjectProperty = property;
}
/// <summary>
/// Load ids use the subgroup for the beam end, so kFz_End becomes (kBeam, kLoadProperties,
/// (int)kEnd, (int)kFz).
/// </summary>
private static RuleApplicabilityPropertyId Load(eLocation location, eLoadProperties property)
{
return new RuleApplicabilityPropertyId(eObjects.kBeam, eBeamProperties.kLoadProperties, (int)location, (int)property);
}
/// <summary>
/// Each read allocates a new native object, so two reads of the same name give different objects,
/// and each must be released.
/// </summary>
public static RuleApplicabilityPropertyId kSection_Name => new RuleApplicabilityPropertyId(eObjects.kBeam, eBeamProperties.kSectionName, 0, 0);
public static RuleApplicabilityPropertyId kSection_Class => new RuleApplicabilityPropertyId(eObjects.kBeam, eBeamProperties.kSectionClass, 0, 0);
public static RuleApplicabilityPropertyId kSectionShape_Height => SectionShape(eSectionShapeProperties.kHeight);
public static RuleApplicabilityPropertyId kSectionShape_Width => SectionShape(eSectionShapeProperties.kWidth);
public static RuleApplicabilityPropertyId kSectionShape_WebThickness => SectionShape(eSectionShapeProperties.kWebThickness);
public static RuleApplicabilityPropertyId kSectionShape_FlangeThickness => SectionShape(eSectionShapeProperties.kFlageThickness);
/// <summary>
/// Section shape ids leave the subgroup at 0 and put the shape property in the last slot.
/// </summary>
private static RuleApplicabilityPropertyId SectionShape(eSectionShapeProperties property)
{
return new RuleApplicabilityPropertyId(eObjects.kBeam, eBeamProperties.kSectionShapeProperties, 0, (int)property);
}
public static RuleApplicabilityPropertyId kMaterial_Name => new RuleApplicabilityPropertyId(eObjects.kBeam, eBeamProperties.kMaterialName, 0, 0);
public static RuleApplicabilityPropertyId kFx_Start => Load(eLocation.kStart, eLoadProperties.kFx);
public static RuleApplicabilityPropertyId kFy_Start => Load(eLocation.kStart, eLoadProperties.kFy);
public static RuleApplicabilityPropertyId kFz_Start => Load(eLocation.kStart, eLoadProperties.kFz);
public static RuleApplicabilityPropertyId kMx_Start => Load(eLocation.kStart, eLoadProperties.kMx);
public static RuleApplicabilityPropertyId kMy_Start => Load(eLocation.kStart, eLoadProperties.kMy);
public static RuleApplicabilityPropertyId kMz_Start => Load(eLocation.kStart, eLoadProperties.kMz);
public static RuleApplicabilityPropertyId kFx_End => Load(eLocation.kEnd, eLoadProperties.kFx);
public static RuleApplicabilityPropertyId kFy_End => Load(eLocation.kEnd, eLoadProperties.kFy);
public static RuleApplicabilityPropertyId kFz_End => Load(eLocation.kEnd, eLoadProperties.kFz);
public static RuleApplicabilityPropertyId kMx_End => Load(eLocation.kEnd, eLoadProperties.kMx);
public static RuleApplicabilityPropertyId kMy_End => Load(eLocation.kEnd, eLoadProperties.kMy);
public static RuleApplicabilityPropertyId kMz_End => Load(eLocation.kEnd, eLoadProperties.kMz);
/// <summary>
/// Destroys and frees the native id once; a second call finds it null.
/// </summary>
unsafe private void gfh()
{
if (m_pNative != null)
{
AstRuleApplicabilityPropertyId.DestroyNative(m_pNative);
Module1.delete(m_pNative, 24ul);
m_pNative = null;
}
// Keeps this object from being finalized until the native calls above are done with its pointer.
System.GC.KeepAlive(this);
}
}
}
