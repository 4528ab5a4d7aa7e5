using System.Collections.Generic;
using Autodesk.REX.Framework;
using REX.ContentGenerator.Families;

namespace REX.DContentMapperLT.Main
{
    /// <summary>
    /// The module's data: for each category, the source elements and the database elements they map to.
    /// </summary>
    internal class Data
    {
        private readonly Dictionary<ECategoryType, List<MapElement>> mapElements = new Dictionary<ECategoryType, List<MapElement>>();

        public List<MapElement> GetMapElemList(ECategoryType category)
        {
            List<MapElement> list;
            if (!mapElements.TryGetValue(category, out list))
                mapElements[category] = list = new List<MapElement>();
            return list;
        }
    }

    /// <summary>
    /// A source element and the database element it maps to (null while it is unmapped).
    /// </summary>
    internal class MapElement
    {
        private readonly string sourceName;

        public MapElement(string source)
        {
            sourceName = source;
        }

        public REXElement DestElement { get; set; }

        public string GetSourceName()
        {
            return sourceName;
        }

        public string GetDestName()
        {
            return DestElement == null ? General.DefaultText : DestElement.Name;
        }
    }
}
