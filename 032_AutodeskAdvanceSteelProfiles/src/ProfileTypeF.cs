namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native F profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeF : ProfileType
    {
        public unsafe ProfileTypeF(AstProfTypeF* native) : base((AstProfType*)native)
        {

        }
    }
}
