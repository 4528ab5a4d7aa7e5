/*
 * Wraps a native CEx profile and maps twelve named dimensions to double properties that read and
 * write through GetDimension and SetDimension.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeCEx : ProfileType
    {
        /// <summary>
        /// Takes an existing native CEx profile and passes it up as the base AstProfType pointer.
        /// </summary>
        public unsafe ProfileTypeCEx(AstProfTypeCEx* native) : base((AstProfType*)native)
        {
            
        }

        /// <summary>
        /// A new CEx profile with no dimensions set; the dimensions below are kept on its native profile.
        /// </summary>
        public ProfileTypeCEx() : base(eProfType.CEx)
        {
        }

        public double B { get { return GetDimension("B"); } set { SetDimension("B", value); } }

        public double B1 { get { return GetDimension("B1"); } set { SetDimension("B1", value); } }

        public double E { get { return GetDimension("E"); } set { SetDimension("E", value); } }

        public double H { get { return GetDimension("H"); } set { SetDimension("H", value); } }

        public double H1 { get { return GetDimension("H1"); } set { SetDimension("H1", value); } }

        public double H2 { get { return GetDimension("H2"); } set { SetDimension("H2", value); } }

        public double H3 { get { return GetDimension("H3"); } set { SetDimension("H3", value); } }

        /// <summary>
        /// R1 to R3 and H1 to H3 are separate keys. Each property names only its own key, so
        /// this["R2"] ends in GetDimension("R2").
        /// </summary>
        public double R1 { get { return GetDimension("R1"); } set { SetDimension("R1", value); } }

        public double R2 { get { return GetDimension("R2"); } set { SetDimension("R2", value); } }

        public double R3 { get { return GetDimension("R3"); } set { SetDimension("R3", value); } }

        public double Tf { get { return GetDimension("Tf"); } set { SetDimension("Tf", value); } }

        public double Tw { get { return GetDimension("Tw"); } set { SetDimension("Tw", value); } }
    }
}
