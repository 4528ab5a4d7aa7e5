namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native R profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeR : ProfileType
    {
        public unsafe ProfileTypeR(AstProfTypeR* native) : base((AstProfType*)native)
        {

        }

        /// <summary>
        /// A new R profile with no dimensions set; the dimensions below are kept on its native profile.
        /// </summary>
        public ProfileTypeR() : base(eProfType.R)
        {
        }

        public double D { get { return GetDimension("D"); } set { SetDimension("D", value); } }

        public double T { get { return GetDimension("T"); } set { SetDimension("T", value); } }
    }
}
