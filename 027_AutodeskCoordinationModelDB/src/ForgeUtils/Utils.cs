/*
 * Helpers around Forge responses. GetValue walks a key path through nested DynamicDictionary
 * values. GetItems, GetItemLastVersion and GetSvfUri use it to read folder listings, an item's tip
 * version and the manifest URL of a named svf view. API clients come from
 * ClientServicesProxy.GetClient, and GetSvfUri relies on DerivativeManifestsUtils to list the
 * manifest resources before matching by name. SaveToFile writes any object to a file as JSON.
 */
using Autodesk.Forge;
using Autodesk.Forge.Client;
using Autodesk.Forge.Model;
using Autodesk.CoordinationModelDB.Derivatives;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Text;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    public class Utils
    {
        public delegate void ProgressUpdate(double dPercentComplete);

        /// <summary>
        /// A null source, null path or empty path returns the source unchanged. Each step looks up
        /// the next key in the current value, and a missing key sets the result to null. If a value
        /// along the way is not a dictionary, the remaining keys are skipped and that value is
        /// returned. For example, path {"a","b"} on {a:{b:"x"}} gives "x", and on {a:"y"} it gives
        /// "y".
        /// </summary>
        public static object GetValue(DynamicDictionary ddSource, string[] path)
        {
            if (null == ddSource || null == path || path.Length < 1)
            {
                return ddSource;
            }

            int pathIndex = 0;
            object result = (object)ddSource;

            while (pathIndex < path.Length)
            {
                var dic = result as DynamicDictionary;
                if (dic != null)
                {
                    dic.Dictionary.TryGetValue(path[pathIndex], out result);
                }
                pathIndex += 1;
            }

            return result;
        }

        /// <summary>
        /// Temp. util to dump managed DynamicDictionary
        /// </summary>
        /// <param name="dd"></param>
        /// <param name="strFilePath"></param>
        public static void SaveToFile<T>(T dd, string strFilePath)
        {
            try
            {
                string strJson = JsonConvert.SerializeObject(dd);
                if (null != strJson)
                {
                    // File.Create replaces any existing file at the path.
                    var fs = File.Create(strFilePath);
                    if (null != fs)
                    {
                        var bytes = Encoding.UTF8.GetBytes(strJson);
                        fs.Write(bytes, 0, bytes.Length);
                        fs.Flush();
                        fs.Close();
                    }
                }
            }
            catch (Exception)
            {
                // We are only trying to save for debugging purpose so ignore any error.
            }
        }

        /// <summary>
        /// Same logic as BIMItem.GetItems.
        /// </summary>
        public static List<BIMItem> GetItems(DynamicDictionary ddFoldersResponse)
        {
            List<BIMItem> items = new List<BIMItem>();

            DynamicDictionary ddDataItems = GetValue(ddFoldersResponse, new string[] { "data" }) as DynamicDictionary;
            if (ddDataItems != null)
            {
                foreach (KeyValuePair<string, object> item in ddDataItems.Dictionary)
                {
                    var newItem = new BIMItem();
                    string strType = GetValue(item.Value as DynamicDictionary, new string[] { "type" }) as string;
                    newItem.IsFolder = strType == "folders";
                    newItem.Id = GetValue(item.Value as DynamicDictionary, new string[] { "id" }) as string;
                    newItem.Name = GetValue(item.Value as DynamicDictionary, new string[] { "attributes", "displayName" }) as string;
                    items.Add(newItem);
                }
            }
            return items;
        }

        /// <summary>
        /// Get the id of the current version of the item.
        /// </summary>
        /// <param name="strProjectUrn"></param>
        /// <param name="strItemUrn"></param>
        /// <returns></returns>
        public static async Task<string> GetItemLastVersion(string strProjectUrn, string strItemUrn)
        {
            string strRet = null;
            var itemsApi = ClientServicesProxy.GetClient<IItemsApi>();
            var respItemInfo = await itemsApi.GetItemAsyncWithHttpInfo(strProjectUrn, strItemUrn);
            if (null != respItemInfo)
            {
                // The tip relationship's id names the current version. Any missing step in the
                // path gives null.
                strRet = GetValue(respItemInfo.Data as DynamicDictionary, new string[] { "data", "relationships", "tip", "data", "id" }) as string;
            }

            return strRet;
        }

        public static async Task<string> GetSvfUri(string strProjectId, string strBase64VersionId, string strViewName)
        {
            string strRet = null;
            // If any argument is null or empty, the method returns null without calling the
            // service.
            if (!string.IsNullOrEmpty(strProjectId) && !string.IsNullOrEmpty(strBase64VersionId) && !string.IsNullOrEmpty(strViewName))
            {
                var derivApi = ClientServicesProxy.GetClient<IDerivativesApi>();
                var respManifest = await derivApi.GetManifestAsyncWithHttpInfo(strBase64VersionId);
                // The raw response is wrapped in a Manifest before the resource search.
                Manifest manifest = new Manifest(respManifest.Data);
                var relevantResources = DerivativeManifestsUtils.FindRelevantResources(manifest);
                if (null != relevantResources && relevantResources.Any())
                {
                    int count = relevantResources.Count;
                    foreach (var r in relevantResources)
                    {
                        // A match needs ".svf" in the local name (case-sensitive) and
                        // case-insensitive equality with the whole view name, and the first match
                        // wins. Local names may have had their common folder removed, so
                        // strViewName must be in that same shortened or full form.
                        if (-1 < r.LocalFileName.IndexOf(".svf") && string.Compare(r.LocalFileName, strViewName, true) == 0)
                        {
                            // ModelDerivativeBasePath already ends with '/', so the result reads:
                            // base path, version id, "/manifest/", resource URN.
                            strRet = $"{ForgeAddresses.ModelDerivativeBasePath}{strBase64VersionId}/manifest/{r.Urn}";
                            break;
                        }
                    }
                }
            }

            return strRet;
        }
    }
}
