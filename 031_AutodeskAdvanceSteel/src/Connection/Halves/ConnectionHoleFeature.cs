namespace Autodesk.AdvanceSteel.Connection
{
    using Autodesk.AdvanceSteel.Geometry;

    /// <summary>
    /// The other half of ConnectionHoleFeature: the centre of its hole pattern.
    /// </summary>
    public partial class ConnectionHoleFeature
    {
        public unsafe Point3d GetPatternCenter(bool bInWCS)
        {
            return NativeMethods.GetPoint(m_pFilerObject, "PatternCenter");
        }
    }
}
