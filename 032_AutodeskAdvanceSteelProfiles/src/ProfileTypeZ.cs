/*
 * Wraps an existing native Z profile without adding members.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeZ : ProfileType
    {
        public unsafe ProfileTypeZ(AstProfTypeZ* native) : base((AstProfType*)native)
        {

        }
    }
}
