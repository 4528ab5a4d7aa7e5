/*
 * Defines the JSON message shapes exchanged with FormIt, each tagged with an objectName string.
 * HandleMessage reads just MessageBase to get that tag, then deserializes the full type whose
 * ObjectNameStr matches. Each message constructor sets ObjectName to the same text as its
 * ObjectNameStr, so messages built here carry the tag the reader compares against.
 */
using Newtonsoft.Json;
using System;

namespace LaunchFormIt
{
    public class MessageBase
    {
        /// <summary>
        /// Protected so only subclasses set their own tag.
        /// </summary>
        protected MessageBase(string objectName)
        {
            ObjectName = objectName;
        }

        // This constructor is required to compile with the Newtonsoft.Json 12.0.3+ library.
        public MessageBase()
        {
        }

        /// <summary>
        /// Serialized as objectName; the dispatch key compared in HandleMessage.
        /// </summary>
        [JsonProperty("objectName")]
        public string ObjectName { get;  set; }
    }

    /// <summary>
    /// Nested inside messages such as CameraChanged with its own Point3d tag; having no
    /// parameterless constructor, Json.NET fills it through the x, y, z constructor parameters
    /// matched by name.
    /// </summary>
    public class Point3D : MessageBase
    {
        public Point3D(double x, double y, double z)
            : base("Point3d")
        {
            X = x;
            Y = y;
            Z = z;
        }
        [JsonProperty("x")]
        public double X { get; set; }
        [JsonProperty("y")]
        public double Y { get; set; }
        [JsonProperty("z")]
        public double Z { get; set; }
    };

    public class Vector3D : MessageBase
    {
        public Vector3D(double x, double y, double z)
            : base("Vector3d")
        {
            X = x;
            Y = y;
            Z = z;
        }
        [JsonProperty("x")]
        public double X { get; set; }
        [JsonProperty("y")]
        public double Y { get; set; }
        [JsonProperty("z")]
        public double Z { get; set; }
    };

    /// <summary>
    /// Up need not be perpendicular to Forward; HandleMessage projects it before building the Revit
    /// orientation.
    /// </summary>
    public class MessageCameraChanged : MessageBase
    {
        public const String ObjectNameStr = "CameraChanged";

        public MessageCameraChanged(Point3D eye, Vector3D forward, Vector3D up)
            : base("CameraChanged")
        {
            Eye = eye;
            Forward = forward;
            Up = up;
        }
        [JsonProperty("eye")]
        public Point3D Eye { get; set; }
        [JsonProperty("forward")]
        public Vector3D Forward { get; set; }
        [JsonProperty("up")]
        public Vector3D Up { get; set; }
    };

    /// <summary>
    /// Path names the AXM file to import; HandleMessage queues it through AXMImportPath.
    /// </summary>
    public class MessageRevitImportFromFile : MessageBase
    {
        public const String ObjectNameStr = "ImportFromFile";

        public MessageRevitImportFromFile()
            : base("ImportFromFile")
        {
        }

        [JsonProperty("path")]
        public string Path { get; set; }
    }

    /// <summary>
    /// Carries a document title under documentName.
    /// </summary>
    public class MessageDocumentNameChanged : MessageBase
    {
        public const String ObjectNameStr = "DocumentNameChanged";
        public MessageDocumentNameChanged(string documentName)
            : base("DocumentNameChanged")
        {
            DocumentName = documentName;
        }

        [JsonProperty("documentName")]
        public string DocumentName { get; set; }
    }

    /// <summary>
    /// Enabled is copied into EventManager.m_enableCameraSync.
    /// </summary>
    public class MessageEnableCameraSynchronization : MessageBase
    {
        public const String ObjectNameStr = "EnableCameraSynchronization";

        public MessageEnableCameraSynchronization()
            : base("EnableCameraSynchronization")
        {
        }

        [JsonProperty("enabled")]
        public bool Enabled { get; set; }
    }
}
