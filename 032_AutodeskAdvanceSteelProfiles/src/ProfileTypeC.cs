namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native C profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeC : ProfileType
    {
        public unsafe ProfileTypeC(AstProfTypeC* native) : base((AstProfType*)native)
        {
            
        }
    }
}
