using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Newtonsoft.Json;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// The plainest model browser: it asks on the console for the chosen model view, one line
    /// with its details as JSON (the fields of ViewData), and links it. An empty line chooses
    /// nothing.
    /// </summary>
    public class BIM360ModelBrowserUIProxy : IBIM360ModelBrowserUIProxy
    {
        public ExternalDataInstance GetNewExternalDataInstance(Document doc, Guid serverId)
        {
            Console.WriteLine("[model browser] choose a model view:");
            string line = Console.ReadLine();
            if (String.IsNullOrWhiteSpace(line))
            {
                return null;
            }

            ViewData view = JsonConvert.DeserializeObject<ViewData>(line);
            var props = new Dictionary<string, string>
            {
                { BIM360ExternalDataTypeServer.LinkProperties.ModelName.ToString(), view.ModelName },
                { BIM360ExternalDataTypeServer.LinkProperties.ViewName.ToString(), view.ViewName },
                { BIM360ExternalDataTypeServer.LinkProperties.Path.ToString(), view.FolderChain },
                { BIM360ExternalDataTypeServer.LinkProperties.Version.ToString(), view.CurrentVersion },
                { BIM360ExternalDataTypeServer.LinkProperties.DisplayVersion.ToString(), view.DisplayVersion },
                { "ProjectId", view.ProjectId },
                { "ItemId", view.ItemId },
            };
            return new ExternalDataInstance(Guid.NewGuid(), serverId, props)
            {
                DisplayName = view.ModelName + " - " + view.ViewName,
                DataSource = view.ViewFullUrl,
            };
        }
    }
}
