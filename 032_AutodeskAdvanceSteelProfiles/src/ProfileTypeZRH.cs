/*
 * Wraps an existing native ZRH profile without adding members.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeZRH : ProfileType
    {
        public unsafe ProfileTypeZRH(AstProfTypeZRH* native) : base((AstProfType*)native)
        {

        }
    }
}
