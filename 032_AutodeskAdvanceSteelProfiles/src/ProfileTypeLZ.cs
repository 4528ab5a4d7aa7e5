/*
 * Wraps a native LZ profile and exposes nine named dimensions as double properties backed by
 * GetDimension and SetDimension.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeLZ : ProfileType
    {
        /// <summary>
        /// Wraps an existing native LZ profile, handed to the base class as an AstProfType pointer.
        /// </summary>
        public unsafe ProfileTypeLZ(AstProfTypeLZ* native) : base((AstProfType*)native)
        {

        }

        /// <summary>
        /// A new LZ profile with no dimensions set; the dimensions below are kept on its native profile.
        /// </summary>
        public ProfileTypeLZ() : base(eProfType.LZ)
        {
        }

        public double B1 { get { return GetDimension("B1"); } set { SetDimension("B1", value); } }

        public double B2 { get { return GetDimension("B2"); } set { SetDimension("B2", value); } }

        /// <summary>
        /// Bf1 and Bf2 are keys distinct from B1 and B2. The indexer finds them only with this
        /// exact casing, e.g. this["Bf1"].
        /// </summary>
        public double Bf1 { get { return GetDimension("Bf1"); } set { SetDimension("Bf1", value); } }

        public double Bf2 { get { return GetDimension("Bf2"); } set { SetDimension("Bf2", value); } }

        public double Dy { get { return GetDimension("Dy"); } set { SetDimension("Dy", value); } }

        public double H { get { return GetDimension("H"); } set { SetDimension("H", value); } }

        public double R { get { return GetDimension("R"); } set { SetDimension("R", value); } }

        public double Tf { get { return GetDimension("Tf"); } set { SetDimension("Tf", value); } }

        public double Tw { get { return GetDimension("Tw"); } set { SetDimension("Tw", value); } }
    }
}
