/*
 * Builds a typed tree of derivative entries from the DynamicDictionary form of a derivative
 * manifest. A Derivative constructor copies its own string fields, then passes every child
 * dictionary to FromDictionary, which picks DerivativeGeometry or DerivativeResource from the
 * child's "type" value. A DerivativeGeometry then wraps each of its own children in a
 * DerivativeGeometryItem without looking at their type. Constructors read only keys that are
 * present, so absent keys leave a property at its initial value.
 */
using System;
using System.Collections.Generic;
using Autodesk.Forge.Model;

namespace Autodesk.CoordinationModelDB.Derivatives
{
    /// <summary>
    /// Top of the tree. Its string properties start as empty strings and Children starts as an
    /// empty list.
    /// </summary>
    public class Derivative
    {
        /// <summary>
        /// Property hasThumbnail.
        /// </summary>
        public string HasThumbnail { get; set; } = "";

        /// <summary>
        /// Property name.
        /// </summary>
        public string Name { get; set; } = "";

        /// <summary>
        /// Property progress.
        /// </summary>
        public string Progress { get; set; } = "";

        /// <summary>
        /// Property outputType.
        /// </summary>
        public string OutputType { get; set; } = "";

        /// <summary>
        /// Property status.
        /// </summary>
        public string Status { get; set; } = "";

        /// <summary>
        /// Property Children.
        /// </summary>
        public List<DerivativeItem> Children { get; set; } = new List<DerivativeItem>();

        /// <summary>
        /// Leaves every property at its initializer: empty strings and an empty Children list.
        /// </summary>
        public Derivative()
        { }

        /// <summary>
        /// Constructor from dictionary
        /// </summary>
        /// <param name="dict">The dynamic dictionary.</param>
        public Derivative(DynamicDictionary dict)
        {
            Dictionary<string, object> values = dict.Dictionary;

            // An absent key leaves the property at its empty-string default. A key whose value is
            // not a string sets the property to null, because of the "as string" cast.
            if (values.TryGetValue("hasThumbnail", out object objHasThumbnail))
            {
                HasThumbnail = objHasThumbnail as string;
            }

            if (values.TryGetValue("name", out object objName))
            {
                Name = objName as string;
            }

            if (values.TryGetValue("progress", out object objProgress))
            {
                Progress = objProgress as string;
            }

            if (values.TryGetValue("outputType", out object objOutputType))
            {
                OutputType = objOutputType as string;
            }

            if (values.TryGetValue("status", out object objStatus))
            {
                Status = objStatus as string;
            }

            // Children must arrive as a nested DynamicDictionary. A missing key or any other value
            // type leaves Children empty.
            if (values.TryGetValue("children", out object objChildren))
            {
                if (objChildren is DynamicDictionary children)
                {
                    foreach (var childPair in children.Items())
                    {
                        // Values that are not dictionaries are skipped.
                        if (childPair.Value is DynamicDictionary child)
                        {
                            var derItem = FromDictionary(child);
                            // FromDictionary returns null for a child that has no "type" key, so
                            // such a child is dropped instead of being added as null.
                            if (null != derItem)
                            {
                                Children.Add(derItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the concrete DerivativeItem from the "type" entry. The exact value "geometry"
        /// gives a DerivativeGeometry. Any other value gives a DerivativeResource, even one that is
        /// not a string. A missing key gives null. For example, type "resource" yields a
        /// DerivativeResource, and a child dictionary with no type yields null.
        /// </summary>
        public static DerivativeItem FromDictionary(DynamicDictionary dd)
        {
            DerivativeItem childrenItem = null;

            if (dd.Dictionary.TryGetValue("type", out object dObj))
            {
                string type = dObj as string;
                if (null != type && type == "geometry")
                {
                    childrenItem = new DerivativeGeometry(dd);
                }
                else
                {
                    childrenItem = new DerivativeResource(dd);
                }
            }
            return childrenItem;
        }
    }

    internal class DerivativeGeometry : DerivativeItem
    {
        public string PhaseNames { get; set; }
        public string HasThumbnail { get; set; }
        public string Name { get; set; }
        public string Progress { get; set; }
        public string ViewableId { get; set; }

        /// <summary>
        /// These entries are not dispatched by type, unlike Derivative.Children. Every dictionary
        /// child becomes a DerivativeGeometryItem.
        /// </summary>
        public List<DerivativeGeometryItem> Children { get; set; } = new List<DerivativeGeometryItem>();

        public DerivativeGeometry()
        { }

        /// <summary>
        /// Constructor from dictionary
        /// </summary>
        /// <param name="dict">The dynamic dictionary.</param>
        public DerivativeGeometry(DynamicDictionary dict) : base(dict)
        {
            // The base constructor has already run with the same dictionary before these
            // properties are read.
            Dictionary<string, object> values = dict.Dictionary;

            object oValue = null;

            // Each property is copied only when its key exists. A non-string value becomes null
            // through the "as" cast.
            if (values.TryGetValue("phaseNames", out oValue))
            {
                PhaseNames = oValue as string;
            }

            if (values.TryGetValue("hasThumbnail", out oValue))
            {
                HasThumbnail = oValue as string;
            }

            if (values.TryGetValue("name", out oValue))
            {
                Name = oValue as string;
            }

            if (values.TryGetValue("progress", out oValue))
            {
                Progress = oValue as string;
            }

            // The dictionary key is spelled "viewableID", while the property is ViewableId.
            if (values.TryGetValue("viewableID", out oValue))
            {
                ViewableId = oValue as string;
            }

            if (values.TryGetValue("children", out oValue))
            {
                // A missing or non-dictionary children value leaves the list empty, and
                // non-dictionary entries inside it are skipped.
                if (oValue is DynamicDictionary children)
                {
                    foreach (var childPair in children.Items())
                    {
                        if (childPair.Value is DynamicDictionary child)
                        {
                            Children.Add(new DerivativeGeometryItem(child));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaf entry of a geometry derivative. DerivativeManifestsUtils reads its Role to select
    /// "graphics" entries and its Urn to locate the file.
    /// </summary>
    public class DerivativeGeometryItem
    {
        public string Urn { get; set; }

        /// <summary>
        /// Property role.
        /// </summary>
        public string Role { get; set; }

        /// <summary>
        /// Property name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Property mime.
        /// </summary>
        public string Mime { get; set; }

        /// <summary>
        /// Property guid.
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// Property type.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Property status.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Property progress.
        /// </summary>
        public string Progress { get; set; }

        public DerivativeGeometryItem()
        { }

        /// <summary>
        /// Constructor from dictionary.
        /// </summary>
        /// <param name="dict">The dynamic dictionary.</param>
        public DerivativeGeometryItem(DynamicDictionary dict)
        {
            // Copies eight optional string fields. Unlike Derivative, these properties have no
            // initializers, so a key that is not present leaves its property null.
            Dictionary<string, object> values = dict.Dictionary;

            object oValue = null;

            if (values.TryGetValue("urn", out oValue))
            {
                Urn = oValue as string;
            }

            if (values.TryGetValue("role", out oValue))
            {
                Role = oValue as string;
            }

            if (values.TryGetValue("name", out oValue))
            {
                Name = oValue as string;
            }

            if (values.TryGetValue("mime", out oValue))
            {
                Mime = oValue as string;
            }

            if (values.TryGetValue("guid", out oValue))
            {
                Guid = oValue as string;
            }

            if (values.TryGetValue("type", out oValue))
            {
                Type = oValue as string;
            }

            if (values.TryGetValue("status", out oValue))
            {
                Status = oValue as string;
            }

            if (values.TryGetValue("progress", out oValue))
            {
                Progress = oValue as string;
            }
        }
    }
}
