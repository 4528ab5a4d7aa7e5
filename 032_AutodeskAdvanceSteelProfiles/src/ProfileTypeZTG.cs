/*
 * Wraps an existing native ZTG profile without adding members.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeZTG : ProfileType
    {
        public unsafe ProfileTypeZTG(AstProfTypeZTG* native)
            : base((AstProfType*)native)
        {
        }
    }
}
