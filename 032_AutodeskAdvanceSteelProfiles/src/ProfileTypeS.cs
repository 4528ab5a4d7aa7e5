namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native S profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeS : ProfileType
    {
        public unsafe ProfileTypeS(AstProfTypeS* native) : base((AstProfType*)native)
        {

        }
    }
}
