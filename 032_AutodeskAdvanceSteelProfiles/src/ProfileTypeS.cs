namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native S profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeS : ProfileType
    {
        public unsafe ProfileTypeS(AstProfTypeS* native) : base((AstProfType*)native)
        {

        }

        /// <summary>
        /// A new S profile with no dimensions set; the dimensions below are kept on its native profile.
        /// </summary>
        public ProfileTypeS() : base(eProfType.S)
        {
        }

        public double H { get { return GetDimension("H"); } set { SetDimension("H", value); } }
    }
}
