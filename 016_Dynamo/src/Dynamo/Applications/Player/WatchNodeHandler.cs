/*
 * Turns a watch node's cached value into a JSON tree for the player. Each ArrayList becomes an
 * item with Text "List" and one child per element, built recursively. Any other value gets its
 * Text from ToString and its Value from an Id property when it has one. Returns null for a null
 * node, a null cached value or a root that stays empty.
 */
using CoreNodeModels;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;


namespace Dynamo.Applications.Player
{
    internal class WatchNodeHandler
    {
        public static string getWatchNodeValue(CoreNodeModels.Watch node)
        {
            if (node == null)
            {
                Logger.reportError("null watch node when getting value");
                return null;
            }
            if (node.CachedValue == null) return null;

            WatchTreeItem root = new WatchTreeItem();
            processWatchTree(root, node.CachedValue);

            // The root is empty only with no children and blank Text and Value, for example a
            // value whose ToString is empty and that has no Id property. An empty list still has
            // Text "List" and is serialized.
            if (root.IsEmpty()) return null;
            string json = JsonConvert.SerializeObject(root);
            return json;
        }

        private class WatchTreeItem
        {
            public string Text { get; set; }
            public string Value { get; set; }
            public List<WatchTreeItem> Children { get; set; }

            public bool IsEmpty()
            {
                if ((this.Children == null) && string.IsNullOrEmpty(this.Text) && string.IsNullOrEmpty(this.Value))
                    return true;
                return false;
            }
        }

        private static void processWatchTree(WatchTreeItem treeItem, object realItem)
        {
            if (treeItem == null)
            {
                Logger.reportError("unexpected null tree item when processing watch tree");
                return;
            }

            if (realItem == null)
            {
                // Reached for null elements inside a list, which show as "???" with an empty
                // value; a null root value returns earlier.
                treeItem.Text = "???";
                treeItem.Value = "";
                return;
            }

            // Only ArrayList is walked as a list; any other collection falls through to ToString.
            ArrayList realItemAsList = realItem as ArrayList;
            if (realItemAsList != null)
            {
                foreach (var newRealItem in realItemAsList)
                {
                    WatchTreeItem newItem = new WatchTreeItem();
                    // Children is created only when there is a first element, so an empty
                    // ArrayList leaves Children null.
                    if (treeItem.Children == null) treeItem.Children = new List<WatchTreeItem>();
                    treeItem.Children.Add(newItem);
                    processWatchTree(newItem, newRealItem);
                }
                treeItem.Text = "List";
                return;
            }

            try
            {
                treeItem.Text = realItem.ToString();
                treeItem.Value = "";
                PropertyInfo property = realItem.GetType().GetProperty("Id");
                if (property != null)
                {
                    // If the Id getter returns null, calling ToString throws, and the catch below
                    // marks the item "???".
                    treeItem.Value = property.GetValue(realItem, null).ToString();
                }
            }
            catch
            {
                Logger.reportError("exception when converting to string for watch");
                treeItem.Text = "???";
                treeItem.Value = "";
            }
        }
    }
}
