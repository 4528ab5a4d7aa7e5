using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The end forces and moments of a member. An end id is its start id plus 10, so that the ends of an
    /// inverted member swap by adding or taking 10.
    /// </summary>
    public enum ForceId
    {
        FxStart = 1,
        FyStart,
        FzStart,
        MxStart,
        MyStart,
        MzStart,
        FxEnd = 11,
        FyEnd,
        FzEnd,
        MxEnd,
        MyEnd,
        MzEnd
    }

    /// <summary>
    /// A source of member forces, registered by name with the ForceProviderAddInManager: its data paths in a
    /// document, and a force of an element read from one of them.
    /// </summary>
    public interface IForceProviderAddIn
    {
        string GetName();

        List<string> GetForcePaths(Document doc);

        bool GetForce(string dataPath, Document doc, ElementId elemId, ForceId forceId, ref double f);
    }
}
