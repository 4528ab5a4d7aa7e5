/*
 * Plain data holder for one view of a model: project and item ids, folder chain, model and view
 * names, the view's full URL, version strings and an integer position.
 */
namespace Autodesk.CoordinationModelDB
{
    public class ViewData
    {
        public string ProjectId { get; set; }

        public string ItemId { get; set; }


        public string FolderChain { get; set; }

        public string ModelName { get; set; }

        public string ViewName { get; set; }

        public string ViewFullUrl { get; set; }

        public string LatestVersion { get; set; }

        public string CurrentVersion { get; set; }

        public string DisplayVersion { get; set; }

        public int Positioning { get; set; }
    }
}
