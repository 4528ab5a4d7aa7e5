/*
 * Turns a folder-contents response into a flat list of BIMItem records, each holding an id, a
 * display name and whether the entry is a folder.
 */
using System.Collections.Generic;
using Autodesk.Forge.Model;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    public class BIMItem
    {
        public BIMItem()
        {
        }

        public bool IsFolder { get; set; }

        public string Name { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Walks every entry under "data", and a response without "data" gives an empty list. An
        /// entry that is not a dictionary still yields a BIMItem with null Id and Name and IsFolder
        /// false, because GetValue returns null for a null source.
        /// </summary>
        public static List<BIMItem> GetItems(DynamicDictionary ddFoldersResponse)
        {
            List<BIMItem> items = new List<BIMItem>();

            DynamicDictionary ddDataItems = Utils.GetValue(ddFoldersResponse, new string[] { "data" }) as DynamicDictionary;
            if (ddDataItems != null)
            {
                foreach (KeyValuePair<string, object> item in ddDataItems.Dictionary)
                {
                    var newItem = new BIMItem();
                    string strType = Utils.GetValue(item.Value as DynamicDictionary, new string[] { "type" }) as string;
                    // Only an exact, case-sensitive "folders" type marks a folder. Any other
                    // value, including null, counts as a non-folder.
                    newItem.IsFolder = strType == "folders";
                    newItem.Id = Utils.GetValue(item.Value as DynamicDictionary, new string[] { "id" }) as string;
                    newItem.Name = Utils.GetValue(item.Value as DynamicDictionary, new string[] { "attributes", "displayName" }) as string;
                    items.Add(newItem);
                }
            }
            return items;
        }
    }
}
