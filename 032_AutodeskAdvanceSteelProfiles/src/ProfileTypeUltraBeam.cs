/*
 * Wraps an existing native UltraBeam profile; it adds no members.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeUltraBeam : ProfileType
    {
        public unsafe ProfileTypeUltraBeam(AstProfTypeUltraBeam* native) : base((AstProfType*)native)
        {

        }
    }
}
