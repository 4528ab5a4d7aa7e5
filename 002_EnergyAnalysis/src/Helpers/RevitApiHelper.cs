using System.IO;
using System.Xml;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EnergyAnalysis.Properties;

namespace EnergyAnalysis.Helpers
{
    /// <summary>
    /// The host-side steps of a submission: the gbXML export of the active document and the last
    /// submitted run (run type, dashboard path, user id and model name), kept in the user's settings.
    /// </summary>
    public class RevitApiHelper
    {
        public RevitApiHelper(UIApplication uiApp)
        {
        }

        /// <summary>The run type of the last submission, or -1 when none was stored.</summary>
        public int GetLatestRunTypeSubmitted()
        {
            return Settings.Default.ResultRunType;
        }

        public string GetResultPath()
        {
            return Settings.Default.ResultPath;
        }

        /// <summary>The id of the user who submitted the last run.</summary>
        public string GetResultJalranixGuid()
        {
            return Settings.Default.ResultUserId;
        }

        public string GetResultModelName()
        {
            return Settings.Default.ResultModelName;
        }

        /// <summary>Keeps the dashboard path of a submitted run, with who submitted which model.</summary>
        public void StoreResultPath(UIApplication uiApp, Constants.InsightRunType runType, string dashboardPath,
            string userId, string modelName)
        {
            Settings.Default.ResultRunType = (int)runType;
            Settings.Default.ResultPath = dashboardPath;
            Settings.Default.ResultUserId = userId;
            Settings.Default.ResultModelName = modelName;
            Settings.Default.Save();
        }

        /// <summary>
        /// Exports the active document's energy model as gbXML into the temporary folder; sets the file's
        /// path and returns it read.
        /// </summary>
        public XmlDocument ExportGbxml(UIApplication uiApp, string transactionName, string modelName, ref string gbxmlPath)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            string folder = Path.Combine(Path.GetTempPath(), "EnergyAnalysis");
            Directory.CreateDirectory(folder);
            var options = new GBXMLExportOptions { ExportEnergyModelType = ExportEnergyModelType.BuildingElement };
            var transaction = new Transaction(doc, transactionName);
            transaction.Start();
            doc.Export(folder, modelName, options);
            transaction.Commit();
            gbxmlPath = Path.Combine(folder, modelName + ".xml");
            var gbxml = new XmlDocument();
            gbxml.Load(gbxmlPath);
            return gbxml;
        }
    }
}
