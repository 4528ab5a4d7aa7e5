using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using System.IO;
using WSMDotNetWrapper;
using ATFWrapper;

namespace AXMImporterWrapper
{

    public class AXMServer : IAXMImporterServer
    {
        /// <summary>
        /// Mass-floor imports take a separate path that converts one leveled object per call.
        /// </summary>
        bool IAXMImporterServer.ImportAXM(AXMImporterServiceData data)
        {
            if (data.CreateMassFloors)
            {
                return importAXMForEA(data);
            }

            // A new import converts its mass floors afresh, even of a file imported before.
            AXMFilePath = null;
            Importer importer = new Importer(data.FilePath, this);

            string xmlFilePath;
            AXMImportResult result = importer.prepareImportAXM(
                data.Document,
                data.ImportLevels,
                out xmlFilePath);
            if (result == AXMImportResult.Success)
            {
                data.SetOutputPath(xmlFilePath);
            }
            // Returns true even when preparation fails; in that case no output path is set.
            return true;
        }

        private string AXMFilePath;
        private ulong MainHistoryId;
        private ArrayList CatchObjectIds;
        private Dictionary<ulong, ulong> DictInstanceHistoryId;
        private List<KeyValuePair<ulong, ulong>> ListExcludeIds;
        private HashSet<ulong> ConvertedObjectIds;
        public EdgesGenerator EdgeGenerator;

        public AXMServer()
        {
            EdgeGenerator = new EdgesGenerator();
        }

        /// <summary>
        /// Each call converts the next unconverted leveled object; it returns false once all have
        /// been converted, which ends the sequence.
        /// </summary>
        private bool importAXMForEA(AXMImporterServiceData data)
        {
            // The WSM state is rebuilt only when the file path changes, so repeated calls for one
            // file keep their progress.
            ResetEACreateInfo(data.FilePath);
            KeyValuePair<ulong, ulong> chosenInfo = new KeyValuePair<ulong, ulong>();
            if (!ChooseConvertObject(out chosenInfo))
            {
                return false;
            }

            // Link the history and node.
            ListExcludeIds.Remove(chosenInfo);

            // Convert it to atfx
            string outputAtfxFile = ExternalFileUtils.GetFileBasedTempFolder(Path.GetFileNameWithoutExtension(AXMFilePath));
            outputAtfxFile = Path.Combine(outputAtfxFile, Path.ChangeExtension(Path.GetFileName(AXMFilePath), ".atfx"));

            bool convertResult = false;
            // Group instances are converted from the history they reference; plain bodies use the
            // main history.
            ulong historyId = DictInstanceHistoryId.ContainsKey(chosenInfo.Value) ? DictInstanceHistoryId[chosenInfo.Value] : chosenInfo.Key;
            if (AXMConverter.ConvertAXM2XML(historyId, ref ListExcludeIds, AXMFilePath, outputAtfxFile))
            {
                data.SetOutputPath(outputAtfxFile);
                convertResult = true;
            }

            // The object is restored and marked converted even when conversion fails, so a failing
            // object is never retried and the loop still moves forward.
            ListExcludeIds.Add(chosenInfo);
            ConvertedObjectIds.Add(chosenInfo.Value);

            return convertResult;
        }

        /// <summary>
        ///   Returns  the unique id for server.
        /// </summary>
        public Guid GetServerId()
        {
            // 906F4EE2-51A9-4F50-81F7-4D624F2DE03D
            return new Guid(0x906F4EE2, 0x51A9, 0x4F50, 0x81, 0xF7,
              0x4D, 0x62, 0x4F, 0x2D, 0xE0, 0x3D);
        }

        /// <summary>
        ///   Returns  the built-in AXMImporter service id.
        /// </summary>
        public ExternalServiceId GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.AXMImporterService;
        }

        /// <summary>
        ///  **This is a method from IExternalServer**
        ///  Gets a short human readable title of the service, this method is mainly use to get title of default server.
        /// </summary>
        public string GetName()
        {
            return AXMImporterResources.AXMImporterServerName;
        }

        /// <summary>
        ///   **This is a method from IExternalServer**
        ///   Returns the vendor id.
        /// </summary>
        public string GetVendorId()
        {
            return "ADSK";
        }


        /// <summary>
        ///  **This is a method from IExternalServer**
        ///  Returns a short description of the service.
        /// </summary>
        public string GetDescription()
        {
            return AXMImporterResources.AXMImporterServerDescription;
        }

        #region EA
        /// <summary>
        /// Reset EA create info
        /// </summary>
        public void ResetEACreateInfo(string axmFilePath)
        {
            // A call with the same path keeps every list, so the calls of one import continue
            // from where the last stopped; each new import clears the path to start over.
            if (AXMFilePath == axmFilePath)
            {
                return;
            }

            AXMFilePath = axmFilePath;
            MainHistoryId = APIWSMConstants.APIINVALID_ID;
            CatchObjectIds = new ArrayList();
            DictInstanceHistoryId = new Dictionary<ulong, ulong>();
            ListExcludeIds = new List<KeyValuePair<ulong, ulong>>();
            ConvertedObjectIds = new HashSet<ulong>();
            // The edge generator is replaced along with the rest of the state, so edges collected
            // for a previous file are dropped.
            EdgeGenerator = new EdgesGenerator();

            GenerateCreateInfo();
        }

        private void GenerateCreateInfo()
        {
            // Make sure we start from a fresh WSM
            WSMAPI.APIDeleteAllHistories();

            // Create history
            ulong mainHistoryId = APIWSMConstants.APIINVALID_ID;
            if (!WSMAPI.APICreateHistory(ref mainHistoryId))
            {
                System.Console.WriteLine("Failed to create history.");
                // On failure MainHistoryId stays invalid and CatchObjectIds stays empty, so
                // ChooseConvertObject returns false.
                return;
            }

            // Load axm to wsm
            if (!WSMAPI.APILoadAXMFile(mainHistoryId, AXMFilePath))
            {
                System.Console.WriteLine(string.Format("Failed to load axm file : {0}.", AXMFilePath));
                return;
            }

            MainHistoryId = mainHistoryId;

            // Catch the valid model node
            ArrayList mainModelIds = new ArrayList();
            WSMAPI.APIGetAllObjectsByTypeReadOnly(mainHistoryId, APIWSMConstants.APIObjectType.APIBody, out mainModelIds);
            foreach (ulong modelId in mainModelIds)
            {
                // Every body and group instance is excluded by default; each conversion
                // un-excludes exactly one.
                ListExcludeIds.Add(new KeyValuePair<ulong, ulong>(mainHistoryId, modelId));

                ArrayList levelIds;
                if (WSMUtils.CollectObjectLevelInfo(mainHistoryId, modelId, out levelIds))
                {
                    CatchObjectIds.Add(modelId);
                }
            }


            // Catch the valid instance node
            HashSet<ulong> historyUsed = new HashSet<ulong>();
            ArrayList instanceIds = new ArrayList();
            WSMAPI.APIGetAllObjectsByTypeReadOnly(mainHistoryId, APIWSMConstants.APIObjectType.APIGroupReferenceInstance, out instanceIds);
            foreach (ulong instanceId in instanceIds)
            {
                ListExcludeIds.Add(new KeyValuePair<ulong, ulong>(mainHistoryId, instanceId));
                ArrayList levelIds;
                if (WSMUtils.CollectObjectLevelInfo(mainHistoryId, instanceId, out levelIds))
                {
                    ulong instanceHistoryId = APIWSMConstants.APIINVALID_ID;
                    WSMAPI.APIGetGroupReferencedHistoryReadOnly(mainHistoryId, instanceId, out instanceHistoryId);
                    // Only the first instance of each referenced history is converted; other
                    // instances of the same group are skipped.
                    if (!historyUsed.Contains(instanceHistoryId))
                    {
                        historyUsed.Add(instanceHistoryId);

                        CatchObjectIds.Add(instanceId);
                        DictInstanceHistoryId[instanceId] = instanceHistoryId;
                    }
                }
            }
        }

        private bool ChooseConvertObject(out KeyValuePair<ulong, ulong> chosenObject)
        {
            // The list keeps discovery order, so bodies come before group instances.
            foreach (ulong catchId in CatchObjectIds)
            {
                if (!ConvertedObjectIds.Contains(catchId))
                {
                    chosenObject = new KeyValuePair<ulong, ulong>(MainHistoryId, catchId);
                    return true;
                }
            }

            chosenObject = new KeyValuePair<ulong, ulong>();
            return false;
        }
        #endregion
    }
}
