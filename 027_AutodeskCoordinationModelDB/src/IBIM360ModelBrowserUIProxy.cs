using System;
using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// The model browser that the server shows when a link is added: it returns the link of the
    /// model view that the user chose, or null when none was chosen.
    /// </summary>
    public interface IBIM360ModelBrowserUIProxy
    {
        ExternalDataInstance GetNewExternalDataInstance(Document doc, Guid serverId);
    }
}
