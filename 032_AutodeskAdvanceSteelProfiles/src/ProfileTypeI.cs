namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeI : ProfileType
    {
        public unsafe ProfileTypeI(AstProfTypeI* native) : base((AstProfType*)native)
        {

        }

        /// <summary>
        /// A new I profile with no dimensions set; the dimensions below are kept on its native profile.
        /// </summary>
        public ProfileTypeI() : base(eProfType.I)
        {
        }

        public double B { get { return GetDimension("B"); } set { SetDimension("B", value); } }

        public double H { get { return GetDimension("H"); } set { SetDimension("H", value); } }

        public double H3 { get { return GetDimension("H3"); } set { SetDimension("H3", value); } }

        public double R1 { get { return GetDimension("R1"); } set { SetDimension("R1", value); } }

        public double R2 { get { return GetDimension("R2"); } set { SetDimension("R2", value); } }

        public double Tf { get { return GetDimension("Tf"); } set { SetDimension("Tf", value); } }

        public double Tw { get { return GetDimension("Tw"); } set { SetDimension("Tw", value); } }

        /// <summary>
        /// W1, W2 and W3 are independent keys. Setting one through this property or through
        /// this["W1"] reaches SetDimension with the same key string.
        /// </summary>
        public double W1 { get { return GetDimension("W1"); } set { SetDimension("W1", value); } }

        public double W2 { get { return GetDimension("W2"); } set { SetDimension("W2", value); } }

        public double W3 { get { return GetDimension("W3"); } set { SetDimension("W3", value); } }
    }
}
