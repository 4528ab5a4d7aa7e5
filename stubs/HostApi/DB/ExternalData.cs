// Stand-in for the host API: external data linked into a document. A link is an instance that an external data
// type server hands the host; its properties are named columns, its data source is where the server reads it from.
// Also the outline (bounding box) that the host asks a link for and the display style it draws it in.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum DisplayStyle { Shading }

    public enum ExternalDataInstanceStatus { Default }

    /// <summary>A box from its lowest to its highest corner.</summary>
    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint) { MinimumPoint = minimumPoint; MaximumPoint = maximumPoint; }

        public XYZ MinimumPoint { get; }
        public XYZ MaximumPoint { get; }
    }

    /// <summary>A column of the links of an external data type.</summary>
    public class ExternalDataPropertyInfo
    {
        public string KeyName { get; set; }
        public string DisplayName { get; set; }
    }

    /// <summary>One link: its id, the server that made it, its data source and its properties by key.</summary>
    public class ExternalDataInstance
    {
        private readonly Dictionary<string, string> properties;

        public ExternalDataInstance(Guid id, Guid serverId, IDictionary<string, string> properties)
        {
            Id = id;
            ServerId = serverId;
            this.properties = new Dictionary<string, string>(properties);
        }

        public Guid Id { get; set; }

        public Guid ServerId { get; }

        public string DataSource { get; set; }

        public string DisplayName { get; set; }

        public IDictionary<string, string> GetPropertiesInformation() { return properties; }
    }
}
