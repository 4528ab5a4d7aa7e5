namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native LZ profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeLZ : ProfileType
    {
        public unsafe ProfileTypeLZ(AstProfTypeLZ* native) : base((AstProfType*)native)
        {

        }
    }
}
