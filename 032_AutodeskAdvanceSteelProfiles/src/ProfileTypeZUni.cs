/*
 * Wraps an existing native ZUni profile without adding members.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeZUni : ProfileType
    {
        public unsafe ProfileTypeZUni(AstProfTypeZUni* native) : base((AstProfType*)native)
        {

        }
    }
}
