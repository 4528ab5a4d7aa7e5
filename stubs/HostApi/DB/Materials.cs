// Stand-in for the host API: materials. A material's structural asset is a property set element
// ("StructuralAssetId"); the asset's density is that element's "Density" property.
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
            return new StructuralAsset { Density = Properties.TryGetValue("Density", out var density) && density != null ? Convert.ToDouble(density) : 0.0 };
        }
    }

    public class StructuralAsset
    {
        public double Density { get; internal set; }
    }
}
