/*
 * Wraps a native Sigma profile and exposes seven dimensions as double properties, with Up and Down
 * variants for B1 and H1.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeSigma : ProfileType
    {
        /// <summary>
        /// Wraps an existing native Sigma profile as the base pointer.
        /// </summary>
        public unsafe ProfileTypeSigma(AstProfTypeSigma* native) : base((AstProfType*)native)
        {

        }

        /// <summary>
        /// A new Sigma profile with no dimensions set; the dimensions below are kept on its native profile.
        /// </summary>
        public ProfileTypeSigma() : base(eProfType.Sigma)
        {
        }

        /// <summary>
        /// The Up and Down suffixes are part of the key, so B1Down and B1Up are separate strings
        /// passed to GetDimension and SetDimension.
        /// </summary>
        public double B1Down { get { return GetDimension("B1Down"); } set { SetDimension("B1Down", value); } }

        public double B1Up { get { return GetDimension("B1Up"); } set { SetDimension("B1Up", value); } }

        public double H { get { return GetDimension("H"); } set { SetDimension("H", value); } }

        public double H1Down { get { return GetDimension("H1Down"); } set { SetDimension("H1Down", value); } }

        public double H1Up { get { return GetDimension("H1Up"); } set { SetDimension("H1Up", value); } }

        public double Tf { get { return GetDimension("Tf"); } set { SetDimension("Tf", value); } }

        public double Tw { get { return GetDimension("Tw"); } set { SetDimension("Tw", value); } }
    }
}
