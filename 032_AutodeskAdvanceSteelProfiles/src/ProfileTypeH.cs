namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// Managed wrapper for a native H profile type, exposed as a ProfileType.
    /// </summary>
    public class ProfileTypeH : ProfileType
    {
        public unsafe ProfileTypeH(AstProfTypeH* native) : base((AstProfType*)native)
        {
            
        }

        /// <summary>
        /// A new H profile with no dimensions set; the dimensions below are kept on its native profile.
        /// </summary>
        public ProfileTypeH() : base(eProfType.H)
        {
        }

        public double B { get { return GetDimension("B"); } set { SetDimension("B", value); } }

        public double H { get { return GetDimension("H"); } set { SetDimension("H", value); } }

        public double R1 { get { return GetDimension("R1"); } set { SetDimension("R1", value); } }

        public double R2 { get { return GetDimension("R2"); } set { SetDimension("R2", value); } }

        public double S { get { return GetDimension("S"); } set { SetDimension("S", value); } }
    }
}
