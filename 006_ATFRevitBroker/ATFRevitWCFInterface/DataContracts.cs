using System.Runtime.Serialization;

namespace ATFRevitWCFInterface
{
    /// <summary>
    /// How the engine's progress messages reach the broker's console: dropped, as they are, or as base64 of their UTF-8 bytes.
    /// </summary>
    [DataContract]
    public enum ProgressStyle
    {
        [EnumMember] none,
        [EnumMember] plain,
        [EnumMember] base64
    }

    /// <summary>
    /// The way the shapes of an ATF file set become elements of a host model ("0" and "1" on the command line).
    /// </summary>
    [DataContract]
    public enum DirectShapeCreationMode
    {
        [EnumMember] Unknown = 0,
        [EnumMember] DirectShapeImportInPlace = 1
    }

    /// <summary>
    /// The detail of a fault that the engine raises when it cannot do what was asked; the reason carries the text.
    /// </summary>
    [DataContract]
    public class RceProcessingFault
    {
    }

    /// <summary>
    /// A view (or other element) by its id and its name.
    /// </summary>
    [DataContract]
    public class IdWithName
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// What a translation rests on: the model's snapshot and the modelling settings, each base64 of UTF-8 text.
    /// </summary>
    [DataContract]
    public class TranslationInfo
    {
        [DataMember]
        public string Snapshot { get; set; }

        [DataMember]
        public string ModelingSettings { get; set; }
    }

    /// <summary>
    /// Statistics of a model: its element count and the categories its elements belong to.
    /// </summary>
    [DataContract]
    public class RevitDocumentStatistics
    {
        [DataMember]
        public int ElementCount { get; set; }

        [DataMember]
        public int[] Categories { get; set; }
    }

    /// <summary>
    /// Statistics of a 3D view: the count of the elements it shows and their categories.
    /// </summary>
    [DataContract]
    public class Revit3DViewStatistics
    {
        [DataMember]
        public int ElementCount { get; set; }

        [DataMember]
        public int[] Categories { get; set; }
    }

    /// <summary>
    /// The files a model refers to.
    /// </summary>
    [DataContract]
    public class RevitFileStatistics
    {
        [DataMember]
        public string[] References { get; set; }
    }
}
