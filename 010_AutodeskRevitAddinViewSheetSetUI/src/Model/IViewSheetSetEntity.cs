/*
 * Common shape of a dialog entry: name, in-session flag, integer view ids and id.
 */
namespace Autodesk.Revit.Addin.ViewSheetSetUI.Model
{
    using System.Collections.Generic;

    public interface IViewSheetSetEntity
    {
        string Name { get; set; }

        bool InSession { get; }

        IList<int> ViewIds { get; set; }

        int Id { get; }
    }
}
