using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// What the steel model manager asks of the user interface (SteelModelManager.UIProxy): none when
    /// no interface is loaded.
    /// </summary>
    internal interface IUIProxy
    {
        bool IsInSketchMode(Document doc);

        void DisplayWarning(string title, string message, string details);
    }
}
