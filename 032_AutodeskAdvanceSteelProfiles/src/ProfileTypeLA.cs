namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native LA profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeLA : ProfileType
    {
        public unsafe ProfileTypeLA(AstProfTypeLA* native) : base((AstProfType*)native)
        {

        }
    }
}
