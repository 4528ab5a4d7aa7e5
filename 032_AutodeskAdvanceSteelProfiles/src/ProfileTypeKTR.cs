/*
 * Wraps an existing native KTR profile; it adds no dimension properties.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeKTR : ProfileType
    {
        public unsafe ProfileTypeKTR(AstProfTypeKTR* native) : base((AstProfType*)native)
        {

        }
    }
}
