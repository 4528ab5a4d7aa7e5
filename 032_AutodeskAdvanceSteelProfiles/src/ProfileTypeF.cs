namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native F profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeF : ProfileType
    {
        public unsafe ProfileTypeF(AstProfTypeF* native) : base((AstProfType*)native)
        {

        }

        /// <summary>
        /// A new F profile with no dimensions set; the dimensions below are kept on its native profile.
        /// </summary>
        public ProfileTypeF() : base(eProfType.F)
        {
        }

        public double B { get { return GetDimension("B"); } set { SetDimension("B", value); } }

        public double H { get { return GetDimension("H"); } set { SetDimension("H", value); } }
    }
}
