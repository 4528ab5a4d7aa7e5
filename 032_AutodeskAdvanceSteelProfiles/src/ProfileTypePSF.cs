/*
 * Wraps an existing native PSF profile without adding any members.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypePSF : ProfileType
    {
        public unsafe ProfileTypePSF(AstProfTypePSF* native) : base((AstProfType*)native)
        {

        }
    }
}
