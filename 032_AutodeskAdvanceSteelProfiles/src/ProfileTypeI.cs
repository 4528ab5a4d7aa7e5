namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeI : ProfileType
    {
        public unsafe ProfileTypeI(AstProfTypeI* native) : base((AstProfType*)native)
        {

        }
    }
}
