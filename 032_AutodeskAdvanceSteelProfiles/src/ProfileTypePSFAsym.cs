/*
 * Wraps an existing native PSFAsym profile; it declares no dimension properties.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypePSFAsym : ProfileType
    {
        public unsafe ProfileTypePSFAsym(AstProfTypePSFAsym* native)
            : base((AstProfType*)native)
        {
        }
    }
}
