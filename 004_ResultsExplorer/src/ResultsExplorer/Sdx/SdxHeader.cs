using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ResultsBuilder;

namespace ResultsExplorer.Sdx
{
	/// <summary>
	/// Header of a results set: the load cases and combinations, the model items keyed by Revit
	/// element id, and the result types each item can show.
	/// </summary>
	public partial class SdxHeader : SdxMultiFormatItem
	{
#if false // declared in SdxHeader.Properties.cs
		public SdxList<SdxLoadCase> LoadCase { get; set; }
		public SdxDictionary<int, SdxModelItem> Element { get; set; }
		public SdxDictionary<int, SdxResultInfo> Result { get; set; }
#endif

		/// <summary>
		/// Lists every load case, then every load combination, in document order. A load case
		/// counts as non-empty only if its id is in elems. Always returns true.
		/// </summary>
		protected bool SetHeaderLoadCases(ICollection<ElementId> elems, Document revitDoc)
		{
			var cases = new FilteredElementCollector(revitDoc).OfClass(typeof(LoadCase)).ToElementIds();

			foreach (var id in cases)
			{
				var elem = revitDoc.GetElement(id);
				var loadItem = SdxLoadCase.Create(this);
				loadItem.Id = id;
				loadItem.IsEnvelope = false;
				// Membership in elems is the only source of IsNotEmpty for plain load cases.
				var b = elems.Contains(id);
				loadItem.IsNotEmpty = b;
				loadItem.Name = elem.Name;
				LoadCase.Add(loadItem);
			}

			var combinations = new FilteredElementCollector(revitDoc).OfClass(typeof(LoadCombination)).ToElementIds();

			foreach (var id in combinations)
			{
				var elem = revitDoc.GetElement(id);
				// The collector is filtered to LoadCombination, so this cast matches the element
				// class.
				var combination = elem as LoadCombination;

				var loadItem = SdxLoadCase.Create(this);
				loadItem.Id = id;
				// Envelope and Combination are tested separately, so a combination of neither type
				// leaves both flags false.
				loadItem.IsEnvelope = (combination.Type == LoadCombinationType.Envelope);
				loadItem.IsCombination = (combination.Type == LoadCombinationType.Combination);

				var b = elems.Contains(id);
				// Combinations are always marked non-empty, whatever elems holds.
				loadItem.IsNotEmpty = true;
				loadItem.Name = elem.Name;
				LoadCase.Add(loadItem);
			}

			return true;
		}

		/// <summary>
		/// Adds top and bottom envelope diagrams to bar items that SetHeaderElementsBars already
		/// created. Element[idRevit] is read, not added, so it must run after that method for the
		/// same elements.
		/// </summary>
		protected bool SetHeaderElementsBarsEnvelope(ICollection<ElementId> elements, Document revitDoc, List<MeasurementDescription> measurements)
		{
			foreach (var id in elements)
			{
				var elem = revitDoc.GetElement(id);
				if (elem == null) 
				{
					Debug.Assert(false);
					continue;
				}
				// Category is read without a null check, so each element in the list needs a
				// category.
				var cat = (BuiltInCategory)elem.Category.Id.IntegerValue;
				if (cat != BuiltInCategory.OST_StructuralColumns && cat != BuiltInCategory.OST_StructuralFraming && cat != BuiltInCategory.OST_BeamAnalytical && cat != BuiltInCategory.OST_ColumnAnalytical && cat != BuiltInCategory.OST_BraceAnalytical)
					continue;

				int idRevit = id.IntegerValue;
				// Analytical bars are keyed by the id that GetElementId returns, the same key
				// SetHeaderElementsBars stores, so both passes reach the same item.
				if (cat == BuiltInCategory.OST_BeamAnalytical || cat == BuiltInCategory.OST_ColumnAnalytical || cat == BuiltInCategory.OST_BraceAnalytical)
				{
					// If an analytical category element is not an AnalyticalModel, its own id is
					// kept as the key.
					if (elem is AnalyticalModel)
						idRevit = (elem as AnalyticalModel).GetElementId().IntegerValue;
				}

				var item = this.Element[idRevit];

				foreach (var result in measurements)
				{
					List<SdxData.EPhysical> phys = new List<SdxData.EPhysical>();
					// Measurements missing from ResultBarToPhysical get no envelope results.
					if (SdxData.ResultBarToPhysical.Keys.Contains(result.Name))
					{
						var p = SdxData.ResultBarToPhysical[result.Name];
						// Each base quantity expands to a BOTTOM and a TOP entry. A quantity not
						// listed here leaves phys empty and adds nothing.
						switch (p)
						{
							case SdxData.EPhysical.I_EVT_FORCE_BAR_FX:
								phys.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FX_TOP);
								break;
							case SdxData.EPhysical.I_EVT_FORCE_BAR_FY:
								phys.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FY_TOP);
								break;
							case SdxData.EPhysical.I_EVT_FORCE_BAR_FZ:
								phys.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_TOP);
								break;
							case SdxData.EPhysical.I_EVT_FORCE_BAR_MX:
								phys.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MX_TOP);
								break;
							case SdxData.EPhysical.I_EVT_FORCE_BAR_MY:
								phys.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MY_TOP);
								break;
							case SdxData.EPhysical.I_EVT_FORCE_BAR_MZ:
								phys.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_TOP);
								break;

							case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX:
								phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP);
								break;
							case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY:
								phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP);
								break;
							case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ:
								phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP);
								break;

							case SdxData.EPhysical.I_EVT_ROTATION_BAR_RX:
								phys.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RX_TOP);
								break;
							case SdxData.EPhysical.I_EVT_ROTATION_BAR_RY:
								phys.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RY_TOP);
								break;
							case SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ:
								phys.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ_TOP);
								break;

							case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX:
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_TOP);
								break;
							case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY:
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP);
								break;
							case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ:
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP);
								break;
							case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN:
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_TOP);
								break;
							case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY:
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP);
								break;
							case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ:
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP);
								break;
							case SdxData.EPhysical.I_EVT_STRESS_BAR_SFX:
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SFX_TOP);
								break;
							case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y:
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP);
								break;
							case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z:
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM);
								phys.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP);
								break;
						}

						foreach (var ip in phys)
						{
							var i = (int)ip;
							// The key check stops duplicates when two measurements map to the same
							// quantity or when the header is filled again.
							if (!item.Result.Keys.Contains(i))
							{
								var res = SdxResultItemInfo.Create(item);
								res.DisplayType = SdxData.EDisplaType.DIAGRAM;
								res.Physical = ip;
								res.IdPhysical = i;
								res.PhysicalName = SdxData.PhysicaName[ip];
								this.SetModelItemResultInfo(item, res);
								item.Result.Add(res);
							}
						}
					}
					else
					{
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Creates one SdxModelItem per bar-like element: columns, framing, analytical bars,
		/// wall-foundation footings and line supports. Each item gets one result per measurement,
		/// plus a deformation result where displacements exist.
		/// </summary>
		protected bool SetHeaderElementsBars(ICollection<ElementId> elements, Document revitDoc, List<MeasurementDescription> measurements)
		{
			foreach (var id in elements)
			{                    
				var elem = revitDoc.GetElement(id);
				if (elem == null)
				{
					Debug.Assert(false);
					continue;
				}
				var cat = (BuiltInCategory)elem.Category.Id.IntegerValue;
				if (cat != BuiltInCategory.OST_StructuralFoundation && cat != BuiltInCategory.OST_StructuralColumns && cat != BuiltInCategory.OST_StructuralFraming && cat != BuiltInCategory.OST_BeamAnalytical && cat != BuiltInCategory.OST_ColumnAnalytical && cat != BuiltInCategory.OST_BraceAnalytical && cat != BuiltInCategory.OST_BoundaryConditions)
					continue;

				// Only physical and analytical columns are flagged, and the flag goes to
				// SetModelItemResultInfo.
				var isAnalytical = cat == BuiltInCategory.OST_StructuralColumns || cat == BuiltInCategory.OST_ColumnAnalytical;

				switch(cat)
				{
					// Only footings whose analytical element is in the wall-foundation category
					// are treated as bars. Other foundations are skipped here.
					case BuiltInCategory.OST_StructuralFoundation:
						var analyticalModelId = elem.GetAnalyticalModelId();
						var analyticalModel = revitDoc.GetElement(analyticalModelId);
						var analyticslCategory = analyticalModel == null ? BuiltInCategory.INVALID : (BuiltInCategory)analyticalModel.Category.Id.IntegerValue;
						if (analyticslCategory != BuiltInCategory.OST_WallFoundationAnalytical)
							continue;
						break;
                    // Only line boundary conditions are kept. Point and area supports are skipped.
                    case BuiltInCategory.OST_BoundaryConditions:
                        BoundaryConditions boundaryConditions = elem as BoundaryConditions;
                        if (boundaryConditions.GetBoundaryConditionsType() != BoundaryConditionsType.Line)
                            continue;
                        break;
                }

				var item = SdxModelItem.Create(this);

				// Analytical elements are keyed by the element that GetElementId returns. The
				// envelope pass looks them up by the same id.
				if (cat == BuiltInCategory.OST_BeamAnalytical || cat == BuiltInCategory.OST_ColumnAnalytical || cat == BuiltInCategory.OST_BraceAnalytical)
				{
					var elemAnalytical = revitDoc.GetElement((elem as AnalyticalModel).GetElementId());
					item.IdRevit = elemAnalytical.Id.IntegerValue;
					item.IdRevitMy = elemAnalytical.Id;
					SetElementLcsBar(item, elemAnalytical);
				}
				else if (cat == BuiltInCategory.OST_BoundaryConditions)
                {
                    BoundaryConditions boundaryConditions = elem as BoundaryConditions;
                    if (boundaryConditions.GetBoundaryConditionsType() != BoundaryConditionsType.Line)
                        continue;
                    // A line support is keyed by its host element's id, while its local axes come
                    // from the support itself.
                    item.IdRevit = boundaryConditions.HostElement.Id.IntegerValue;
					item.IdRevitMy = boundaryConditions.HostElement.Id;
					SetElementLcsBar(item, elem);
				}
				else
				{
					item.IdRevit = id.IntegerValue;
					item.IdRevitMy = id;
					SetElementLcsBar(item, elem);
				}

				// Counts the measurements that have no named mapping, so each one gets its own
				// IdPhysical.
				int cnt = 0;

				foreach (var result in measurements)
				{
					// Mapped measurements take their physical id and name from SdxData. Faceted
					// results are shown as diagrams and vectored results as vectors.
					if (SdxData.ResultBarToPhysical.Keys.Contains(result.Name))
					{                        
						var res = SdxResultItemInfo.Create(item);
						var phys = SdxData.ResultBarToPhysical[result.Name];
						res.Physical = phys;
						res.IdPhysical = (int)phys;
						res.PhysicalName = SdxData.PhysicaName[phys];

						// Any other ResultType keeps the DisplayType set by
						// SdxResultItemInfo.Create.
						switch (result.ResultType)
						{
							case MeasurementResultType.Faceted:
								res.DisplayType = SdxData.EDisplaType.DIAGRAM;
								break;
							case MeasurementResultType.Vectored:
								res.DisplayType = SdxData.EDisplaType.VECTOR;
								break;
						}     

						this.SetModelItemResultInfo(item, res, isAnalytical);
						item.Result.Add(res);

						// Reduction factors also bring a percentage diagram, added right after the
						// factors result.
						if (phys == SdxData.EPhysical.I_LTD_REDUCTION_FACTORS) 
						{
							res = SdxResultItemInfo.Create(item);
							phys = SdxData.EPhysical.I_LTD_REDUCTION_PERCENTAGE;
							res.Physical = phys;
							res.IdPhysical = (int)phys;
							res.PhysicalName = SdxData.PhysicaName[phys];
							res.DisplayType = SdxData.EDisplaType.DIAGRAM;
							this.SetModelItemResultInfo(item, res, isAnalytical);
							item.Result.Add(res);
						}
					}
					else {
						
						// Unmapped measurements keep their own name. With three of them the ids
						// are I_RES_OTHER_BAR, I_RES_OTHER_BAR + 1 and I_RES_OTHER_BAR + 2.
						var res = SdxResultItemInfo.Create(item);
						res.Physical = SdxData.EPhysical.I_RES_OTHER_BAR;
						res.PhysicalName = result.Name;
						res.IdPhysical = (int)res.Physical + cnt;

						switch (result.ResultType)
						{
							case MeasurementResultType.Faceted:
								res.DisplayType = SdxData.EDisplaType.DIAGRAM;
								break;
							case MeasurementResultType.Vectored:
								res.DisplayType = SdxData.EDisplaType.VECTOR;
								break;
						}

						this.SetModelItemResultInfo(item, res, isAnalytical);
						item.Result.Add(res);
						cnt++;
					}
				}

				// A deformation result is added once per item if any displacement measurement in
				// the list has results, no matter how many match.
				if (measurements.Where(m => m.HasResults && (m.Name == LinearResultType.Uz.ToString() || m.Name == LinearResultType.Uy.ToString() || m.Name == LinearResultType.Uz.ToString())).ToList().Count > 0)
				{
					var res = SdxResultItemInfo.Create(item);
					res.Physical = SdxData.EPhysical.I_RES_DEFORMATION;
					res.PhysicalName = "Deformation";
					res.DisplayType = SdxData.EDisplaType.DEFORMATION;
					res.IdPhysical = 3500;
					// This call omits isAnalytical, unlike the other result calls in this method.
					this.SetModelItemResultInfo(item, res);
					item.Result.Add(res);
				}
				// Items are added only after all their results are built. Elements skipped above
				// get no entry.
				Element.Add(item);
			}
			return true;
		}

		/// <summary>
		/// Adds top and bottom map results to surface items, meaning floors, walls, foundation
		/// slabs and analytical panels. The items must already be in Element under the matching id.
		/// </summary>
		protected bool SetHeaderElementsSurfacesEnvelope(ICollection<ElementId> elements, Document revitDoc, List<MeasurementDescription> measurements)
		{
			foreach (var id in elements)
			{
				var elem = revitDoc.GetElement(id);
				if (elem == null)
				{
					Debug.Assert(false);
					continue;
				}
				var cat = (BuiltInCategory)elem.Category.Id.IntegerValue;
				// Any category not listed here is skipped.
				switch (cat)
				{
					case BuiltInCategory.OST_Floors:
					case BuiltInCategory.OST_Walls:
					case BuiltInCategory.OST_StructuralFoundation:
					case BuiltInCategory.OST_FloorAnalytical:
					case BuiltInCategory.OST_WallAnalytical:
					case BuiltInCategory.OST_FoundationSlabAnalytical:
					case BuiltInCategory.OST_AnalyticalPanel:
					case BuiltInCategory.OST_AnalyticalSurface:
						break;

					default:
						continue;
				}
				// Isolated footings are handled as points, not surfaces, so they are skipped.
				// Every other foundation goes on.
				if (cat == BuiltInCategory.OST_StructuralFoundation)
				{
					var analyticalModelId = elem.GetAnalyticalModelId();
					var analyticalModel = revitDoc.GetElement(analyticalModelId);
					var analyticslCategory = analyticalModel == null ? BuiltInCategory.INVALID : (BuiltInCategory)analyticalModel.Category.Id.IntegerValue;
					if (analyticslCategory == BuiltInCategory.OST_IsolatedFoundationAnalytical)
						continue;
				}

				int idRevit = -1;
				// Analytical surfaces are looked up by the element that GetElementId returns.
				// Physical ones use their own id.
				if (cat == BuiltInCategory.OST_FloorAnalytical || cat == BuiltInCategory.OST_AnalyticalPanel || cat == BuiltInCategory.OST_WallAnalytical || cat == BuiltInCategory.OST_FoundationSlabAnalytical || cat == BuiltInCategory.OST_AnalyticalSurface)
				{
					var elemAnalytical = revitDoc.GetElement((elem as AnalyticalModel).GetElementId());
					idRevit = elemAnalytical.Id.IntegerValue;
				}
				else
					idRevit = id.IntegerValue;

				var item = this.Element[idRevit];
				foreach (var result in measurements)
				{
					List<SdxData.EPhysical> phys = new List<SdxData.EPhysical>();

					if (SdxData.ResultSurfaceToPhysical.Keys.Contains(result.Name))
					{

						var p = SdxData.ResultSurfaceToPhysical[result.Name];

						// Forces, moments, stresses and nodal displacements expand to BOTTOM and
						// TOP entries. Unlisted quantities add nothing.
						switch (p)
						{
							case SdxData.EPhysical.I_FRT_DETAILED_NXX:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_NXX_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_NXX_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DETAILED_NYY:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_NYY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_NYY_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DETAILED_NXY:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_NXY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_NXY_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DETAILED_QXX:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_QXX_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_QXX_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DETAILED_QYY:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_QYY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_QYY_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DETAILED_MXX:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_MXX_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_MXX_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DETAILED_MYY:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_MYY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_MYY_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DETAILED_MXY:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_MXY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_MXY_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX:
								phys.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY:
								phys.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ:
								phys.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DETAILED_SXX:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_SXX_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_SXX_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DETAILED_SYY:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_SYY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_SYY_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DETAILED_SXY:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_SXY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_SXY_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DETAILED_TXX:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_TXX_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_TXX_TOP);
								break;
							case SdxData.EPhysical.I_FRT_DETAILED_TYY:
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_TYY_BOTTOM);
								phys.Add(SdxData.EPhysical.I_FRT_DETAILED_TYY_TOP);
								break;
						}

						foreach (var ip in phys)
						{
							var i = (int)ip;
							// Adds each quantity once per item, even when several measurements map
							// to it.
							if (!item.Result.Keys.Contains(i))
							{
								var res = SdxResultItemInfo.Create(item);
								res.DisplayType = SdxData.EDisplaType.MAP;
								res.Physical = ip;
								res.IdPhysical = (int)ip;
								res.PhysicalName = SdxData.PhysicaName[ip];
								// Surface maps are scalar along local z (0, 0, 1).
								// SetModelItemResultInfo is not called for them.
								res.Direction.Set(0, 0, 1);
								res.IsVector = false;
								res.DisplayType = SdxData.EDisplaType.MAP;
								item.Result.Add(res);
							}
						}
					}
					else
					{
					}
				}
			}
			return true;
		}
	}
}
