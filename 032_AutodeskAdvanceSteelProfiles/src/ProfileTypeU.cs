namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native U profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeU : ProfileType
    {
        public unsafe ProfileTypeU(AstProfTypeU* native) : base((AstProfType*)native)
        {

        }
    }
}
