/*
 * Wraps an existing native ZG profile without adding members.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeZG : ProfileType
    {
        public unsafe ProfileTypeZG(AstProfTypeZG* native) : base((AstProfType*)native)
        {

        }
    }
}
