// Stand-in for namespaces of the steel host's assemblies that part 018's copy/paste manager imports and calls nothing
// of (the steel, utility, transaction, file and construction model libraries, and the connection attachment's UI and
// stiffener parts): each holds only a marker, which makes the namespace exist. They stand here, not in the
// native-wrapper family's assembly, where a namespace Autodesk.AdvanceSteel.Transaction would hide its Transaction class.
namespace Autodesk.AdvanceSteel.Steel
{
    internal static class SteelNamespace
    {
    }
}

namespace Autodesk.AdvanceSteel.Utility
{
    internal static class UtilityNamespace
    {
    }
}

namespace Autodesk.AdvanceSteel.Transaction
{
    internal static class TransactionNamespace
    {
    }
}

namespace Autodesk.AdvanceSteel.IO
{
    internal static class IONamespace
    {
    }
}

namespace Autodesk.AdvanceSteel.ConstructionModel
{
    internal static class ConstructionModelNamespace
    {
    }
}

namespace SteelConnectionAttachment.UI
{
    internal static class UINamespace
    {
    }
}

namespace SteelConnectionAttachment.Visual.ConnectionParts.Stiffener
{
    internal static class StiffenerNamespace
    {
    }
}
