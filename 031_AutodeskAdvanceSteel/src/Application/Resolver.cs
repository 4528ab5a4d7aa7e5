/*
 * Maps a class name and a handle string to a managed model object from the current document.
 * getEntity first checks the name against a fixed list of accepted class names. Only then does it
 * open the current document and its database, lock the document, turn the handle into an object id
 * and ask FilerObject for the wrapper that id refers to. Each failed step leaves the result null,
 * so callers get either an object or null.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Application
{
	public class Resolver
	{
		/// <summary>
		/// Names accepted by getEntity; a name not in this array makes getEntity return null before
		/// any document is opened. Matching is exact, so "AstBeamRepr" passes but "astbeamrepr" or
		/// "AstBeam" does not.
		/// </summary>
		private static string[] m_strSupportedClasses = new string[]
		{
			"AstModelViewObjectRepr",
			"AstWorkingPlaneRepr",
			"AstBeamRepr",
			"AstPlateRepr",
			"AstPlateRepr",
			"AstWallRepr",
			"AstSlabRepr",
			"AstFootingIsolatedRepr",
			"AstPlateFeatVertChamferRepr",
			"AstPlateFeatVertFilletRepr",
			"AstPlateFeatContourRepr",
			"AstPlateContourNotchRepr",
			"AstPlateFeatShorteningRepr",
			"AstPlateFeatWeldBevelRepr",
			"AstPlateFeatWeldFilletRepr",
			"AstDetViewBoxRepr",
			"AstTempCSRepr",
			"AstTempBodyRepr",
			"AstTempEntitiesRepr",
			"AstBeamShorteningRepr",
			"AstBeamContourNotchRepr",
			"AstBeamNotchRepr",
			"AstBentBeamRepr",
			"AstDetRepr",
			"AstBeamMultiContourNotchRepr",
			"AstConcreteBeamRepr",
			"AstConcreteBentBeamRepr",
			"AstTimberBeamRepr",
			"AstScrewBoltPatternRepr",
			"AstCircleScrewBoltPatternRepr",
			"AstCountAbleScrewBoltPatternRepr",
			"AstFinitRectScrewBoltPatternRepr",
			"AstInfinitRectScrewBoltPatternRepr",
			"AstInfinitMidScrewBoltPatternRepr",
			"AstAnchorPatternRepr",
			"AstHeightKoteRepr",
			"AstStructuralRepr",
			"AstStructuralSingleSimpleFrameRepr",
			"AstStructuralSingleSlopeFrameRepr",
			"AstStructuralSingle3GFrameSymmRepr",
			"AstStructuralMultipleRepr",
			"AstStructuralBoxRepr",
			"AstPassConObjRepr",
			"AstDialogConObjRepr",
			"AstUserDialogConObjRepr",
			"AstRuleConObjRepr",
			"AstWeldPatternRepr",
			"AstMainPartRepr",
			"AstAnlagenteilRepr",
			"AstMarkFinderRepr",
			"AstBeamClipCrossSectionRepr",
			"AstConnHoleFeatRepr",
			"AstConnHolePlateRepr",
			"AstConnHoleBeamRepr",
			"AstPickableCutRepr",
			"AstGridRepr",
			"AstCameraRepr",
			"AstDimensionRepr",
			"AstDimLineRepr",
			"AstDimArcRepr",
			"AstDimDiaRepr",
			"AstDimSlopeRepr",
			"AstDimensionArcChainRepr",
			"AstDetailAnnotationRepr",
			"AstDetailTextRepr",
			"AstBomDetailTextRepr",
			"AstBomTemplateTextRepr",
			"AstDetailTableRepr",
			"AstDetailWeldSymbolRepr",
			"AstDetailHeightSymbolRepr",
			"AstDetailBlockRepr",
			"AstDetailCameraSymbolRepr",
			"AstConnectorRepr",
			"AstSpecialPartWithBlockRepr",
			"AstDetailBomWithBlockRepr",
			"AstDetailRevisionTableRepr",
			"AstDetailFastDataRepr",
			"AstPlateFoldRelationRepr",
			"AstAtomicDetViewRepr",
			"AstUserDefinedCSRepr",
			"AstUserDefinedVectorRepr",
			"AstUserDefinedPointRepr",
			"AstModelViewBoxRepr",
			"AstNodeRepr",
			"AstDetailRunningDimRepr",
			"AstContourConObjRepr",
			"AstExternalStructuralRepr",
			"AstDetBoltRepr",
			"AstDetHoleRepr",
			"AstDetWeldRepr",
			"AstCompassRepr",
			"AstDetailCompassRepr",
			"AstDetSlabRepr",
			"AstGratingRepr",
			"AstDetCameraRepr",
			"AstDetAnchorRepr",
			"AstUserDefinedTemplateConnectionRepr",
			"AstUserDefinedTemplateConnectionInstanceRepr"
		};

		/// <summary>
		/// Linear scan with string ==, which compares ordinally and case-sensitively; a null name
		/// matches no entry and yields false. The attribute declares the result as a one-byte bool
		/// for interop.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private bool ClassSuported(string strClsName)
		{
			for (int i = 0; i < Resolver.m_strSupportedClasses.Length; i++)
			{
				if (Resolver.m_strSupportedClasses[i] == strClsName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the object for strhandle, or null when strName is not a listed class, there is
		/// no current document or database, or the handle does not resolve to an id. strName only
		/// gates the lookup: the object returned comes from the handle alone, and its type is not
		/// compared with strName.
		/// </summary>
		public virtual object getEntity(string strName, string strhandle)
		{
			object result = null;
			if (this.ClassSuported(strName))
			{
				// The using blocks dispose the document, database and id wrappers on the way out;
				// the returned object is not held in any of them.
				using (Document currentDocument = DocumentManager.GetCurrentDocument())
				{
					// Casting to object forces a reference null check that bypasses any ==
					// operator the type may overload.
					if ((object)currentDocument != null)
					{
						using (OpenDatabase currentDatabase = currentDocument.CurrentDatabase)
						{
							if (currentDatabase != null)
							{
								// The document stays locked only while the id and object are
								// looked up. The unlock is in a finally, so an exception in
								// between still unlocks it.
								DocumentManager.LockCurrentDocument();
								try
								{
									using (ObjectId filerObjectIdFromHandle = currentDatabase.getFilerObjectIdFromHandle(strhandle))
									{
										if ((object)filerObjectIdFromHandle != null)
										{
											result = FilerObject.GetFilerObject(filerObjectIdFromHandle);
										}
									}
								}
								finally
								{
									DocumentManager.UnlockCurrentDocument();
								}
							}
						}
					}
				}
			}
			return result;
		}
	}
}
