/*
 * Wraps an existing native Rail profile and adds no members.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeRail : ProfileType
    {
        public unsafe ProfileTypeRail(AstProfTypeRail* native) : base((AstProfType*)native)
        {

        }
    }
}
