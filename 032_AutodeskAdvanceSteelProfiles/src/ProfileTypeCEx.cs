namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native CEx profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeCEx : ProfileType
    {
        public unsafe ProfileTypeCEx(AstProfTypeCEx* native) : base((AstProfType*)native)
        {
            
        }
    }
}
