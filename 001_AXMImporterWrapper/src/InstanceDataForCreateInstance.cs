using WSMDotNetWrapper;

namespace AXMImporterWrapper
{
    /// <summary>
    /// One placed group instance: its transform relative to the history that holds it and its layer.
    /// </summary>
    public class InstanceDataForCreateInstance
    {
        public APITransf3d RelativeTransform { get; private set; }
        public string InstanceLayerName { get; private set; }

        public InstanceDataForCreateInstance(APITransf3d relativeTransform, string instanceLayerName)
        {
            RelativeTransform = relativeTransform;
            InstanceLayerName = instanceLayerName;
        }
    }
}
