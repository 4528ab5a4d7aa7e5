/*
 * Wraps an existing native ZK profile without adding members.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeZK : ProfileType
    {
        public unsafe ProfileTypeZK(AstProfTypeZK* native) : base((AstProfType*)native)
        {

        }
    }
}
