/*
 * Wraps a native LA profile, exposing nine named dimensions as double properties read and written
 * through GetDimension and SetDimension.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeLA : ProfileType
    {
        /// <summary>
        /// Accepts an existing native LA profile and passes it up as the base pointer.
        /// </summary>
        public unsafe ProfileTypeLA(AstProfTypeLA* native) : base((AstProfType*)native)
        {

        }

        /// <summary>
        /// A new LA profile with no dimensions set; the dimensions below are kept on its native profile.
        /// </summary>
        public ProfileTypeLA() : base(eProfType.LA)
        {
        }

        public double B { get { return GetDimension("B"); } set { SetDimension("B", value); } }

        /// <summary>
        /// Ex and Ey are mixed-case keys. The key string must match exactly, and so must the
        /// property name for the case-sensitive indexer lookup.
        /// </summary>
        public double Ex { get { return GetDimension("Ex"); } set { SetDimension("Ex", value); } }

        public double Ey { get { return GetDimension("Ey"); } set { SetDimension("Ey", value); } }

        public double H { get { return GetDimension("H"); } set { SetDimension("H", value); } }

        public double H1 { get { return GetDimension("H1"); } set { SetDimension("H1", value); } }

        public double H2 { get { return GetDimension("H2"); } set { SetDimension("H2", value); } }

        public double R { get { return GetDimension("R"); } set { SetDimension("R", value); } }

        public double Tf { get { return GetDimension("Tf"); } set { SetDimension("Tf", value); } }

        public double Tw { get { return GetDimension("Tw"); } set { SetDimension("Tw", value); } }
    }
}
