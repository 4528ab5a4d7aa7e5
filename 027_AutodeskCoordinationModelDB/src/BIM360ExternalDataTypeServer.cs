/*
 * Links cloud-hosted model views into a Revit document as external data and draws them. Each link
 * is cached by its DataSource string, together with an id and a lazily created NavisworksDrawing,
 * so Draw and GetOutline share one loaded drawing per source and DataRemoved closes it. AddData
 * gets new links from the injected UIProxy. GetLatestVersion reads ProjectId and ItemId from a
 * link's properties and lists the item's versions from the Forge items API.
 * CheckVersionsForNewerData then looks through each qualifying version's derivative manifest for
 * the same view and builds a replacement instance that points at it.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Autodesk.CoordinationModelDB.ForgeUtils;
using Autodesk.Forge;
using Autodesk.Forge.Client;
using Autodesk.Forge.Model;
using Newtonsoft.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.CoordinationModelDB.Derivatives;
using Autodesk.CoordinationModelDB.Properties;
using System.Collections.Generic;
using System.Linq;
using NavisworksDrawing;

namespace Autodesk.CoordinationModelDB
{
    public class BIM360ExternalDataTypeServer : IExternalDataTypeServer
    {
        // The unique identifier for the Revit External Server
        private Guid _id =
          new Guid("4BA88162-E72E-4901-B446-1E25081AD74A");
        /// <summary>
        /// Returned by GetName as the server's display name.
        /// </summary>
        private String _title =
          Resources.String_ExternalDataTypeServerName;

        /// <summary>
        /// Supplies the dialog that picks a new link. While it is null, AddData returns null.
        /// </summary>
        public static IBIM360ModelBrowserUIProxy UIProxy { get; set; }

        /// <summary>
        /// Its names are the property keys stored on each link instance. Version holds the raw
        /// version number used in comparisons, and DisplayVersion holds the label shown to users.
        /// </summary>
        public enum LinkProperties
        {
            ModelName,
            ViewName,
            Status,
            Path,
            Version,
            DisplayVersion,
        };

        /// <summary>
        /// Lists the columns shown for links. Version is left out, so only DisplayVersion appears,
        /// while Version stays in the instance properties for comparisons.
        /// </summary>
        private IList<ExternalDataPropertyInfo> _propertiesInfo =
            new List<ExternalDataPropertyInfo>();

        /// <summary>
        /// Keyed by DataSource. An entry may exist with a null drawing until the first draw or
        /// outline request loads it.
        /// </summary>
        private Dictionary<string, CacheData> _loadedDrawings = new
          Dictionary<string, CacheData>();

        public BIM360ExternalDataTypeServer()
        {
            _propertiesInfo.Add(new ExternalDataPropertyInfo
            {
                KeyName = BIM360ExternalDataTypeServer.LinkProperties.ModelName.ToString(),
                DisplayName = Resources.String_ExternalDataModelNameColumnHeader
            });
            _propertiesInfo.Add(new ExternalDataPropertyInfo
            {
                KeyName = BIM360ExternalDataTypeServer.LinkProperties.ViewName.ToString(),
                DisplayName = Resources.String_ExternalDataViewNameColumnHeader
            });
            _propertiesInfo.Add(new ExternalDataPropertyInfo
            {
                KeyName = BIM360ExternalDataTypeServer.LinkProperties.Status.ToString(),
                DisplayName = Resources.String_ExternalDataStatusColumnHeader
            });
            _propertiesInfo.Add(new ExternalDataPropertyInfo
            {
                KeyName = BIM360ExternalDataTypeServer.LinkProperties.Path.ToString(),
                DisplayName = Resources.String_ExternalDataPathColumnHeader
            });
            _propertiesInfo.Add(new ExternalDataPropertyInfo
            {
                KeyName = BIM360ExternalDataTypeServer.LinkProperties.DisplayVersion.ToString(),
                DisplayName = Resources.String_ExternalDataVersionColumnHeader
            });
        }

        /// <summary>
        /// Holds the id shared by every instance with the same source, and the drawing, which is
        /// null until it loads successfully.
        /// </summary>
        private class CacheData
        {
            public Guid extDataTypeId;
            public NavisworksDrawing.NavisworksDrawing drawing;
        }

        /// <summary>
        /// Adds new external data instance to Revit Document. 
        /// </summary>
        public ExternalDataInstance AddData(Document doc)
        {
            // Show dialog
            ExternalDataInstance extDataInstance = null;
            if (null != UIProxy)
            {
                extDataInstance = UIProxy.GetNewExternalDataInstance(doc, _id);
                if (null != extDataInstance)
                {
                    CacheData data = null;
                    // When the source is already cached, the new instance takes the cached id, so
                    // repeated links to one source keep a single id.
                    _loadedDrawings.TryGetValue(extDataInstance.DataSource, out data);
                    if (null == data)
                    {
                        _loadedDrawings.Add(extDataInstance.DataSource, new CacheData { extDataTypeId = extDataInstance.Id, drawing = null });
                    }
                    else
                    {
                        extDataInstance.Id = data.extDataTypeId;
                    }
                }
            }

            return extDataInstance;
        }

        public void DataRemoved(Document doc, ExternalDataInstance data)
        {
            if (null != data)
            {
                CacheData drawingData = null;
                _loadedDrawings.TryGetValue(data.DataSource, out drawingData);
                // The cache entry is removed even when no drawing was ever loaded; removing a
                // missing key does nothing.
                if ((null != drawingData) && (null != drawingData.drawing))
                {
                    drawingData.drawing.Close();
                }
                _loadedDrawings.Remove(data.DataSource);
            }
        }

        private CacheData GetOrSetupNWCDrawing(ExternalDataInstance data)
        {
            CacheData drawingData = null;
            _loadedDrawings.TryGetValue(data.DataSource, out drawingData);
            if (null == drawingData)
            {
                // A new entry keeps the instance's id, or gets a fresh Guid when that id is
                // Guid.Empty.
                drawingData = new CacheData { extDataTypeId = data.Id!= Guid.Empty ? data.Id : Guid.NewGuid()};
                _loadedDrawings.Add(data.DataSource, drawingData);
            }

            if (null == drawingData.drawing)
            {
                try
                {
                    drawingData.drawing = NavisworksDrawing.NavisworksDrawing.Create(data.DataSource);
                }
                catch (Exception)
                {
                    // A failed load leaves the drawing null, so the next Draw or GetOutline call
                    // tries to create it again.
                    drawingData.drawing = null;
                }
            }

            return drawingData;
        }

        public void Draw(
          Document doc,
          View view,
          DisplayStyle displayStyle,
          ExternalDataInstance data)
        {
            // Loads the drawing on first use. If it cannot be loaded, nothing is rendered.
            CacheData cacheData = GetOrSetupNWCDrawing(data);
            if ((null != cacheData) && (null != cacheData.drawing))
            {
                cacheData.drawing.RenderScene(displayStyle);
            }
        }

        public Outline GetOutline(Document doc, View view, ExternalDataInstance data)
        {
            Outline outline = null;
            CacheData cacheData = GetOrSetupNWCDrawing(data);
            if ((null != cacheData) && (null != cacheData.drawing))
            {
                // If the drawing cannot be loaded, the outline stays null.
                outline = cacheData.drawing.GetBoundingBox();
            }
            return outline;
        }

        public String GetName()
        {
            return _title;
        }

        public IList<ExternalDataPropertyInfo> GetTypePropertiesNames()
        {
            return _propertiesInfo;
        }

        public ExternalDataInstance GetLatestVersion(ExternalDataInstance currData)
        {
            ExternalDataInstance newerVerData = null;
            // The environment is set before any API client is used, so the requests below go to
            // staging or production according to the current login.
            ForgeAddresses.Environment = Authenticator.Instance.IsUsingStagingServer() ? Autodesk.CoordinationModelDB.ForgeUtils.ForgeEnvironment.Staging : Autodesk.CoordinationModelDB.ForgeUtils.ForgeEnvironment.Production;
            var completeProp = currData.GetPropertiesInformation();
            if (null != completeProp)
            {
                String strProjectId;
                String strItemId;
                completeProp.TryGetValue("ProjectId", out strProjectId);
                completeProp.TryGetValue("ItemId", out strItemId);
                // Without both ids the item cannot be looked up, and null is returned, meaning no
                // newer version.
                if (!String.IsNullOrWhiteSpace(strProjectId) && !String.IsNullOrWhiteSpace(strItemId))
                {
                    // retrieve latest version, take in account.. remote_item.version_number
                    try
                    {
                        IItemsApi itemsapi = ClientServicesProxy.GetClient<IItemsApi>();
                        // The asynchronous call runs on the thread pool and Result blocks until it
                        // finishes. Any failure, including a faulted task, is swallowed by the
                        // catch below and yields null.
                        Task<ApiResponse<dynamic>> t = Task.Run(async () =>
                        {
                            var response = await itemsapi.GetItemVersionsAsyncWithHttpInfo(strProjectId, strItemId);
                            return response;
                        });
                        var versionsDyn = t.Result;

                        newerVerData = CheckVersionsForNewerData(versionsDyn, currData);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return newerVerData;
        }

        private ExternalDataInstance CheckVersionsForNewerData(ApiResponse<dynamic> versionsDyn, ExternalDataInstance currData)
        {
            ExternalDataInstance newDataInstance = null;
            if ((null != versionsDyn) && (null != versionsDyn.Data) && (null != currData))
            {
                DynamicJsonResponse dynResp = versionsDyn.Data;
                var completeProp = currData.GetPropertiesInformation();
                var versions = dynResp.ToObject<Versions>();
                if ((null != versions) && (null != completeProp))
                {
                    var items = versions.Data;
                    // The matched derivative file is the view name plus ".svf". For example, a
                    // ViewName of "Level 1" matches a resource whose LocalFileName ends with
                    // "Level 1.svf".
                    completeProp.TryGetValue("ViewName", out string viewName);
                    completeProp.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.Version.ToString(), out string versionNumber);
                    completeProp.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.DisplayVersion.ToString(), out string displayNumber);
                    string fileName = viewName + ".svf";
                    if (!String.IsNullOrWhiteSpace(viewName) && !String.IsNullOrWhiteSpace(versionNumber))
                    {
                        int iVer = 0;
                        // A missing or unparsable Version leaves iVer at 0, so any positive
                        // version number counts as newer.
                        Int32.TryParse(versionNumber, out iVer);
                        foreach(var item in items)
                        {
                            int? newVersion = item.Attributes.VersionNumber;
                            var strAdditionalInfo = item.Attributes.Extension.Data.ToString();
                            dynamic jsonObj = JsonConvert.DeserializeObject(strAdditionalInfo);
                            // Read from the version's extension data and used as the new
                            // DisplayVersion when present; otherwise the raw version number is
                            // used.
                            int? dispVersion = jsonObj.revisionDisplayLabel;

                            // A version qualifies when it is numerically newer: with a stored
                            // Version of "3", an item with VersionNumber 5 qualifies and one with
                            // 3 does not. When the stored DisplayVersion is empty, every item
                            // qualifies regardless of its number.
                            if (string.IsNullOrEmpty(displayNumber) || (newVersion.HasValue && newVersion > iVer))
                            {
                                // get the derivatives
                                string strLatestVersionId = item.Relationships?.Derivatives?.Data?.Id;
                                if (!String.IsNullOrWhiteSpace(strLatestVersionId))
                                {
                                    IDerivativesApi derivativesApi = ClientServicesProxy.GetClient<IDerivativesApi>();
                                    Task<ApiResponse<dynamic>> t = Task.Run(async () =>
                                    {
                                        var response = await derivativesApi.GetManifestAsyncWithHttpInfo(strLatestVersionId);
                                        return response;
                                    });

                                    var manifestDyn = t.Result;
                                    if (null != manifestDyn)
                                    {
                                        Derivatives.Manifest manifest = new Derivatives.Manifest(manifestDyn.Data);
                                        // Only resources whose file name ends in the view's ".svf"
                                        // name are accepted, so a version whose manifest lacks
                                        // that view is passed over and the next item is tried.
                                        List<DerivativeResourceInfo> resources = DerivativeManifestsUtils.FindRelevantResources(manifest);
                                        if ((null != resources) && resources.Any())
                                        {
                                            foreach (var res in resources)
                                            {
                                                if (res.LocalFileName.EndsWith(fileName))
                                                {
                                                    // The new instance copies all existing properties
                                                    // and keeps the old id, server id and display name,
                                                    // so only the version fields and the source change.
                                                    Dictionary<String, String> props = new Dictionary<string, string>(completeProp);
                                                    props[LinkProperties.Version.ToString()] = newVersion.ToString();
                                                    props[LinkProperties.DisplayVersion.ToString()] = dispVersion != null ? dispVersion.ToString() : newVersion.ToString();
                                                    newDataInstance = new ExternalDataInstance(currData.Id, currData.ServerId, props);
                                                    newDataInstance.DisplayName = currData.DisplayName;
                                                    // The new source has the form
                                                    // ModelDerivativeBasePath + derivative id +
                                                    // "/manifest/" + resource urn.
                                                    newDataInstance.DataSource = ForgeAddresses.ModelDerivativeBasePath + strLatestVersionId + @"/manifest/" + res.Urn;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The search stops at the first qualifying item, taken in the order
                            // the API returned them.
                            if (null != newDataInstance)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return newDataInstance;
        }

        public ExternalDataInstanceStatus GetStatus(ExternalDataInstance data)
        {
            // Every link reports the default status, whatever its data.
            return ExternalDataInstanceStatus.Default;
        }

        public Guid GetServerId()
        {
            return _id;
        }

        public ExternalServiceId GetServiceId()
        {
            // There isn't an external service defined for Revit
            // so we will use an existing external service by storing its identifier.
            // In this case we will use the identifier for 
            // the External Data Type Service as defined by Revit.
            // 
            return ExternalServices.BuiltInExternalServices.ExternalDataTypeService;
        }

        public String GetVendorId()
        {
            return "Autodesk";
        }

        public String GetDescription()
        {
            return "Cloud models views links provider";
        }
    }
}
