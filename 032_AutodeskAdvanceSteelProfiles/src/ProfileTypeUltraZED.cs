/*
 * Wraps an existing native UltraZED profile; it adds no members.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeUltraZED : ProfileType
    {
        public unsafe ProfileTypeUltraZED(AstProfTypeUltraZED* native) : base((AstProfType*)native)
        {

        }
    }
}
