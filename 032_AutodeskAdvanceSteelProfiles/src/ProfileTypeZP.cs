/*
 * Wraps an existing native ZP profile without adding members.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeZP : ProfileType
    {
        public unsafe ProfileTypeZP(AstProfTypeZP* native) : base((AstProfType*)native)
        {

        }
    }
}
