/*
 * Wraps an existing native TR profile and declares nothing else.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeTR : ProfileType
    {
        public unsafe ProfileTypeTR(AstProfTypeTR* native) : base((AstProfType*)native)
        {

        }
    }
}
