using CoreNodeModels;
using CoreNodeModels.Input;
using Dynamo.Graph.Nodes;
using Dynamo.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Dynamo.Applications.Player
{
    internal class BasicNodesHandlers
    {

        /// <summary>
        /// Builds a string with all the element ids selected in the node, comma separated
        /// </summary>
        /// <param name="node">The node to process</param>
        /// <returns>null if node is empty or not correct; the list otherwise</returns>
        public static string getSelectionNodeValue(NodeModel node)
        {
            var serializedNode = new XmlDocument();
            var serializedElement = node.Serialize(serializedNode, Dynamo.Graph.SaveContext.Copy);

            var instanceIds = serializedElement.ChildNodes.Cast<XmlNode>()
                .Where(subNode => subNode.Name.Equals("instance")
                                    && subNode.Attributes != null
                                    && subNode.Attributes["id"] != null)
                .Select(subNode => subNode.Attributes["id"].Value)
                .ToList();

            // Returns null instead of an empty string when nothing is selected, so callers can
            // tell "no selection" apart from a value.
            if (instanceIds.Count == 0) return null;
            return string.Join(",", instanceIds);
        }

        /// <summary>
        /// Builds a list with the names in the dropdown
        /// </summary>
        /// <param name="dropDownNode">Teh drop down nodes to process</param>
        /// <returns>null when node is empty</returns>
        public static List<string> getDropdownNodeChoiceList(CoreNodeModels.DSDropDownBase dropDownNode)
        {
            // Each entry is "index:name", for example "0:Walls", "1:Doors", so the index survives
            // when names repeat.
            return dropDownNode.Items.Select((xx, idx) => string.Format("{0}:{1}", idx, xx.Name)).ToList<string>();
        }

        /// <summary>
        /// Tests whether the indicated file browsing node is empty; i.e.: no file selected
        /// </summary>
        /// <param name="fsb">The node to test</param>
        /// <returns>True or false</returns>
        public static bool isEmptyFileOrDir(FileSystemBrowser fsb)
        {
            // The no-file placeholder is matched with EndsWith because the shown value may carry
            // text before the placeholder.
            return fsb.Value.Length == 0 || fsb.Value.EndsWith(Dynamo.Wpf.Properties.Resources.BrowserNodeNoFileSelected);
        }
    }

    internal class SelectionBaseNodeHandler
    {
        NodeModel node;

        SelectionBaseNodeHandler(NodeModel node)
        {
            this.node = node;
        }

        /// <summary>
        /// Returns null for nodes that do not derive from SelectionBase&lt;,&gt;, so callers must
        /// null-check the result.
        /// </summary>
        public static SelectionBaseNodeHandler Cast(NodeModel node)
        {
            // For now use this technique instead of checking all the node types, one by one
            if (IsSubclassOf(node.GetType(), typeof(SelectionBase<,>)))
            {
                return new SelectionBaseNodeHandler(node);
            }
            else
            {
                return null;
            }
        }

        public string Text
        {
            // SelectionBase<TNode,T> : NodeModel
            get
            {
                System.Type myType = this.node.GetType();
                var propertyName = "Text";
                // Reflection is used because the generic arguments of the concrete SelectionBase
                // type are not known here.
                dynamic result = myType.GetProperty(propertyName).GetValue(this.node, null) as string;
                return result;
            }
        }

        public IEnumerable<object> Selection
        {
            // SelectionBase<TNode,T> : NodeModel
            get
            {
                System.Type myType = this.node.GetType();
                var propertyName = "Selection";
                var sel = myType.GetProperty(propertyName).GetValue(this.node, null) as System.Collections.IEnumerable;
                // Throws if the node exposes no enumerable "Selection" property, because the cast
                // then yields null.
                return sel.Cast<object>();
            }
        }

        public void Select(object parameters)
        {
            var getMethod = this.node.GetType().GetMethod("Select", new[] { typeof(object) });
            getMethod.Invoke(this.node, new[] { parameters });
        }

        /// <summary>
        /// Compares generic type definitions while walking up the base chain, because a closed type
        /// such as SelectionBase&lt;A,B&gt; never equals the open SelectionBase&lt;,&gt;.
        /// </summary>
        static bool IsSubclassOf(System.Type toCheck, System.Type generic)
        {
            while (toCheck != null && toCheck != typeof(object))
            {
                var curr = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                if (generic == curr)
                {
                    return true;
                }

                toCheck = toCheck.BaseType;
            }

            return false;
        }
    }
}
