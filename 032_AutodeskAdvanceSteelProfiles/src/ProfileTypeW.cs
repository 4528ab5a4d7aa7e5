namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native W profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeW : ProfileType
    {
        public unsafe ProfileTypeW(AstProfTypeW* native) : base((AstProfType*)native)
        {

        }
    }
}
