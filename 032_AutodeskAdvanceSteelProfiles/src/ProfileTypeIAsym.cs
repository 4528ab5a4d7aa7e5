namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native IAsym profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeIAsym : ProfileType
    {
        public unsafe ProfileTypeIAsym(AstProfTypeIAsym* native)
            : base((AstProfType*)native)
        {
        }
    }
}
