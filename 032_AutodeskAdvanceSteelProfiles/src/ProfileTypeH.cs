namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native H profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeH : ProfileType
    {
        public unsafe ProfileTypeH(AstProfTypeH* native) : base((AstProfType*)native)
        {
            
        }
    }
}
