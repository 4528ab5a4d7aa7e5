namespace Autodesk.AdvanceSteel.BuildingStructure
{
    /// <summary>
    /// The other half of BuildingStructureTreeObjectData: the release of its native tree node.
    /// </summary>
    public partial class BuildingStructureTreeObjectData
    {
        private unsafe void ReleaseNative()
        {
            if (this.m_pTrueObj != null)
            {
                NativeMethods.ReleaseObject(this.m_pTrueObj);
                this.m_pTrueObj = null;
            }
        }
    }
}
