namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native Sigma profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeSigma : ProfileType
    {
        public unsafe ProfileTypeSigma(AstProfTypeSigma* native) : base((AstProfType*)native)
        {

        }
    }
}
