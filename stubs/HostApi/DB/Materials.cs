// Stand-in for the host API: materials. A material's structural asset is a property set element
// ("StructuralAssetId"); the asset's class, density, strengths and Young's modulus are that element's "AssetClass"
// (default Metal), "Density", "MinimumTensileStrength", "MinimumYieldStress" and "YoungModulus" properties (internal
// units).
using System;

namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        public ElementId StructuralAssetId => IdProperty("StructuralAssetId");
    }

    public class PropertySetElement : Element
    {
        public StructuralAsset GetStructuralAsset()
        {
            double Get(string name) => Properties.TryGetValue(name, out var v) && v != null ? Convert.ToDouble(v) : 0.0;
            return new StructuralAsset
            {
                StructuralAssetClass = Properties.TryGetValue("AssetClass", out var c) && c != null ? (StructuralAssetClass)Enum.Parse(typeof(StructuralAssetClass), c.ToString()) : StructuralAssetClass.Metal,
                Density = Get("Density"),
                MinimumTensileStrength = Get("MinimumTensileStrength"),
                MinimumYieldStress = Get("MinimumYieldStress"),
                YoungModulus = new XYZ(Get("YoungModulus"), Get("YoungModulus"), Get("YoungModulus"))
            };
        }
    }

    public enum StructuralAssetClass { Metal, Concrete }

    public class StructuralAsset
    {
        public StructuralAssetClass StructuralAssetClass { get; internal set; }

        public double Density { get; internal set; }

        public double MinimumTensileStrength { get; internal set; }

        public double MinimumYieldStress { get; internal set; }

        /// <summary>The same in the three directions (isotropic).</summary>
        public XYZ YoungModulus { get; internal set; }
    }
}
