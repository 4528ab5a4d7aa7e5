namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native R profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeR : ProfileType
    {
        public unsafe ProfileTypeR(AstProfTypeR* native) : base((AstProfType*)native)
        {

        }
    }
}
