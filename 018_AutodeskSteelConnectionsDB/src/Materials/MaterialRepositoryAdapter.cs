/*
 * Serves Advance Steel Material records as a read-only IRepository, building them from the
 * materials of the Revit document attached to the current CAD document. Each selection first fills
 * a key-indexed cache from every listed Revit material that has a structural asset, and then
 * matches by Key or Group. A key missing from the cache is looked up in Revit through
 * SteelElementProperties, with the default steel material as a fallback. GetASMaterial converts on
 * both paths, so both use the same unit and key rules.
 */
using System.Collections.Generic;
using System.Linq;
using ASDataObjects.AstorBase;
using ASRepository;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Material = ASDataObjects.AstorBase.Material;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB.Materials
{
    internal class MaterialRepositoryAdapter : IRepository<Material>
    {
        /// <summary>
        /// Cache of converted materials keyed by Material.Key.
        /// LoadAllRevitMaterialsFromCurrentProject fills it once and nothing here clears it, so
        /// later Revit changes are not seen through this instance.
        /// </summary>
        private Dictionary<string, Material> _materials = new Dictionary<string, Material>();
        /// <summary>
        /// Context, Add, AddRange, Remove, RemoveRange and SaveChanges only fail an SCAssert check.
        /// Context then returns null, and the other calls change nothing.
        /// </summary>
        public IRepositoryContext Context { get {SCAssert.Assert(false, $@"who wants this?"); return null;} }
        public void Add(Material entity)
        {
            SCAssert.Assert(false, $@"we should not add materials through here");
        }

        public void AddRange(IEnumerable<Material> entity)
        {
            SCAssert.Assert(false, $@"we should not add materials through here");
        }

        public void Dispose()
        {
        }

        public void Remove(Material entity)
        {
            SCAssert.Assert(false, $@"we should not remove materials through here");
        }

        public void RemoveRange(IEnumerable<Material> entities)
        {
            SCAssert.Assert(false, $@"we should not remove materials through here");
        }

        public void SaveChanges()
        {
            SCAssert.Assert(false, $@"there should be nothing to save about this repository ever");
        }

        /// <summary>
        /// Handles only a string match on the Key property. Any other criteria, or a null value,
        /// fails the assertion and returns null. A key not found in the cache goes to
        /// FillASMaterialData, and that result is not added to the cache.
        /// </summary>
        public Material? Select(ISingleSelectCriteria<Material> criteria)
        {
            Material? toRet = null;
            if (criteria is ASRepository.Criteria.SingleSelByPropValue<Material, string> singleSelString)
            {
                SCAssert.Assert($@"Key" == singleSelString.PropName as string, $@"what are we looking after?");
                
                if (singleSelString.Value != null)
                {
                    string matKey = singleSelString.Value;
                    // Fills the cache on first use; later calls return at once while the cache has
                    // entries.
                    this.LoadAllRevitMaterialsFromCurrentProject();
                    if (_materials.TryGetValue(matKey, out Material? material))
                    {
                        toRet = material;
                    }

                    if (toRet == null)
                    {
                        toRet = FillASMaterialData(matKey);
                    }
                }
                else
                {
                    SCAssert.Assert(false, $@"what are we looking after?");
                }
                
            }
            else
            {
                SCAssert.Assert(false, $@"complex criteria handling is not impelmented here yet - but is it realy required?");
            }
            
            return toRet;
        }

        /// <summary>
        /// Handles three criteria shapes. A string on Key gives zero or one material, an int on
        /// Group gives every cached material of that group, and SelectAll gives the whole cache.
        /// Any other criteria yields an empty query.
        /// </summary>
        public IQueryable<Material> Select(ICriteria<Material> criteria)
        {
            List<Material> toRet = new List<Material>();
            if (criteria is ASRepository.Criteria.SelByPropValue<Material, string> selByStr)
            {
                SCAssert.Assert($@"Key" == selByStr.PropName, $@"what are we looking after?");
                var matKey = selByStr.Value;
                Material? rvtMaterial = null;
                this.LoadAllRevitMaterialsFromCurrentProject();
                if (_materials.TryGetValue(matKey, out Material? material))
                {
                    rvtMaterial = material;
                }
                
                if (rvtMaterial == null)
                {
                    rvtMaterial = FillASMaterialData(matKey);
                }

                if (rvtMaterial != null)
                {
                    toRet.Add(rvtMaterial);
                }

            }
            else if (criteria is ASRepository.Criteria.SelByPropValue<Material, int> selByInt)
            {
                SCAssert.Assert($@"Group" == selByInt.PropName, $@"what are we looking after?");
                // GetASMaterial sets Group to 1 for metal assets and 2 otherwise, so a value of 1
                // selects every metal material in the cache.
                int matGroup = selByInt.Value;
                this.LoadAllRevitMaterialsFromCurrentProject();
                foreach (var material in _materials.Values)
                {
                    if (material.Group == matGroup)
                    {
                        toRet.Add(material);
                    }
                }
            }
            else if (criteria is ASRepository.Criteria.SelectAll<Material> selAll)
            {
                this.LoadAllRevitMaterialsFromCurrentProject();
                toRet = _materials.Values.ToList();
            }

            return toRet.AsQueryable();
        }
        
        /// <summary>
        /// Finds the Revit document attached to the current CAD database, maps the key to a Revit
        /// material id and converts that material. If the id yields no element, the project's
        /// default steel material is used instead. A non-material element, or no attachment, gives
        /// null.
        /// </summary>
        private Material? FillASMaterialData(string matKey)
        {
            Material? toRet = null;
            // The document is disposed when this block ends; only its CAD database is read inside
            // the block.
            using (Autodesk.AdvanceSteel.DocumentManagement.Document? doc = DocumentManager.GetCurrentDocument())
            {
                if (doc != null)
                {
                    var cadCurrentDb = doc.CurrentCADDatabase;
                    SteelAttDocument? attachedDocs = SteelModelManager.Instance.GetAttachments(cadCurrentDb);
                    if (attachedDocs != null &&
                        (attachedDocs.RvtDoc != null))
                    {
                        ElementId rvtMaterialId =
                            SteelElementProperties.GetRevitMaterialId(attachedDocs.RvtDoc, matKey);
                        Element? rvtMaterial = attachedDocs.RvtDoc.GetElement(rvtMaterialId);
                        if (rvtMaterial == null)
                        {
                            rvtMaterial = attachedDocs.RvtDoc.GetElement(attachedDocs.DefProvider.GetDefaultMaterialId(DefaultMatTypeEnum.STEEL, $@"Material"));
                        }
                        
                        SCAssert.Assert(rvtMaterial != null, $@"Coresponding Revit material to AS one could not be found!");
                        if (rvtMaterial != null && rvtMaterial is Autodesk.Revit.DB.Material)
                        {
                            toRet = this.GetASMaterial(attachedDocs.RvtDoc, rvtMaterial as Autodesk.Revit.DB.Material);
                        }
                    }
                    else
                    {
                        SCAssert.Assert(false, $@"we are not attached to the cad current database? who asks about material then?");
                    }

                }

            }

            return toRet;
        }

        /// <summary>
        /// Converts every Revit material id the default provider lists and caches each one that
        /// yields a material. Returns only the materials added by this call, or a copy of the cache
        /// if it already had entries; the callers here ignore the result. If nothing converts, the
        /// cache stays empty and the next call scans again.
        /// </summary>
        private List<Material> LoadAllRevitMaterialsFromCurrentProject()
        {
            if (_materials.Count > 0)
            {
                return _materials.Values.ToList();
            }
            
            List<Material> toRet = new List<Material>();
            using (Autodesk.AdvanceSteel.DocumentManagement.Document? doc = DocumentManager.GetCurrentDocument())
            {
                if (doc != null)
                {
                    var cadCurrentDb = doc.CurrentCADDatabase;
                    SteelAttDocument? attachedDocs = SteelModelManager.Instance.GetAttachments(cadCurrentDb);
                    if (attachedDocs != null &&
                        (attachedDocs.RvtDoc != null))
                    {
                        ICollection<ElementId> allRvtMaterials = attachedDocs.DefProvider.GetAllRevitMaterialIds();
                        foreach (var rvtMat in allRvtMaterials)
                        {
                            var rvtMaterial = attachedDocs.RvtDoc.GetElement(rvtMat) as Autodesk.Revit.DB.Material;
                            if (rvtMaterial != null)
                            {
                                var asMaterial = this.GetASMaterial(attachedDocs.RvtDoc, rvtMaterial);
                                if (asMaterial != null)
                                {
                                    // When two Revit materials map to the same Key, the first
                                    // one is kept.
                                    if (!_materials.ContainsKey(asMaterial.Key))
                                    {
                                        _materials.Add(asMaterial.Key, asMaterial);
                                        toRet.Add(asMaterial);
                                    }
                                }
                            }
                        }
                    }
                }

            }

            return toRet;
        }

        /// <summary>
        /// Builds an Advance Steel material from a Revit material's structural asset. Returns null
        /// when the document or material is null, no asset id is set, or the id does not lead to a
        /// property set element that has an asset.
        /// </summary>
        private Material? GetASMaterial(Document doc, Autodesk.Revit.DB.Material? material)
        {
            if (doc == null ||
                material == null ||
                (material.StructuralAssetId == ElementId.InvalidElementId))
            {
                return null;
            }
            if (doc.GetElement(material.StructuralAssetId) is not PropertySetElement rvtElem)
            {
                return null;
            }

            StructuralAsset? asset = rvtElem.GetStructuralAsset();
            if (asset == null)
            {
                return null;
            }

            // A non-empty external key becomes Key; otherwise the Revit element id's text is used.
            string externalKey = SteelElementProperties.GetExternalMaterial(doc, material.Id);
            // Tensile strength, yield stress and Young's modulus are converted to N/mm², and only
            // the X component of YoungModulus is used. Density is converted to kg/m³ and
            // multiplied by 1e-9 to give kg/mm³; for example, 7850 kg/m³ gives 7.85e-6.
            Material toRet = new Material()
            {
                Group = (asset.StructuralAssetClass == StructuralAssetClass.Metal) ? 1 : 2,
                Key = string.IsNullOrEmpty(externalKey) ? material.Id.ToString() : externalKey,
                RunName = material.Name,
                Fu = UnitUtils.ConvertFromInternalUnits(asset.MinimumTensileStrength, UnitTypeId.NewtonsPerSquareMillimeter),
                Fy = UnitUtils.ConvertFromInternalUnits(asset.MinimumYieldStress, UnitTypeId.NewtonsPerSquareMillimeter),
                E = UnitUtils.ConvertFromInternalUnits(asset.YoungModulus.X, UnitTypeId.NewtonsPerSquareMillimeter),
                weight = UnitUtils.ConvertFromInternalUnits(asset.Density, UnitTypeId.KilogramsPerCubicMeter) * 1e-09,
                HatchPattern = string.Empty
            };
            return toRet;
        }
    }
}
