/*
 * Wraps a native U profile and exposes ten named dimensions as double properties backed by
 * GetDimension and SetDimension.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeU : ProfileType
    {
        /// <summary>
        /// Wraps an existing native U profile, passed up as the base AstProfType pointer.
        /// </summary>
        public unsafe ProfileTypeU(AstProfTypeU* native) : base((AstProfType*)native)
        {

        }

        /// <summary>
        /// A new U profile with no dimensions set; the dimensions below are kept on its native profile.
        /// </summary>
        public ProfileTypeU() : base(eProfType.U)
        {
        }

        public double B { get { return GetDimension("B"); } set { SetDimension("B", value); } }

        public double E { get { return GetDimension("E"); } set { SetDimension("E", value); } }

        public double H { get { return GetDimension("H"); } set { SetDimension("H", value); } }

        public double H3 { get { return GetDimension("H3"); } set { SetDimension("H3", value); } }

        public double H4 { get { return GetDimension("H4"); } set { SetDimension("H4", value); } }

        public double R1 { get { return GetDimension("R1"); } set { SetDimension("R1", value); } }

        public double R2 { get { return GetDimension("R2"); } set { SetDimension("R2", value); } }

        public double Tf { get { return GetDimension("Tf"); } set { SetDimension("Tf", value); } }

        public double Tw { get { return GetDimension("Tw"); } set { SetDimension("Tw", value); } }

        public double W1 { get { return GetDimension("W1"); } set { SetDimension("W1", value); } }
    }
}
