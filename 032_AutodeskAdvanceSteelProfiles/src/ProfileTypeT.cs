namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native T profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeT : ProfileType
    {
        public unsafe ProfileTypeT(AstProfTypeT* native) : base((AstProfType*)native)
        {

        }
    }
}
