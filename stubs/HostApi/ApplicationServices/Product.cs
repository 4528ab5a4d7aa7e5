// Stand-in for the host API: which product of the host's family runs, and the disciplines the session works in.
// The product comes from the setting HOST_PRODUCT (a ProductType name, default Revit); every discipline is enabled
// until the options dialog (the host program's `options`) changes them.
using System;

namespace Autodesk.Revit.ApplicationServices
{
    public enum ProductType { Revit, Structure }

    public partial class ControlledApplication
    {
        public ProductType Product =>
            Enum.TryParse(Environment.GetEnvironmentVariable("HOST_PRODUCT"), out ProductType product) ? product : ProductType.Revit;
    }

    public partial class Application
    {
        public bool IsArchitectureEnabled { get; set; } = true;

        public bool IsStructureEnabled { get; set; } = true;

        public bool IsStructuralAnalysisEnabled { get; set; } = true;

        public bool IsPipingEnabled { get; set; } = true;
    }
}
