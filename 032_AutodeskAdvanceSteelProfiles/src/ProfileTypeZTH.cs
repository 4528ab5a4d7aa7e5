/*
 * Wraps an existing native ZTH profile without adding members.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeZTH : ProfileType
    {
        public unsafe ProfileTypeZTH(AstProfTypeZTH* native)
            : base((AstProfType*)native)
        {
        }
    }
}
