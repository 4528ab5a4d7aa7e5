/*
 * Wraps a native IAsym profile and exposes seven dimensions as double properties, with a separate
 * key for each flange (B1/B2, Tf1/Tf2).
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeIAsym : ProfileType
    {
        public unsafe ProfileTypeIAsym(AstProfTypeIAsym* native)
            : base((AstProfType*)native)
        {
        }

        /// <summary>
        /// A new IAsym profile with no dimensions set; the dimensions below are kept on its native profile.
        /// </summary>
        public ProfileTypeIAsym() : base(eProfType.IAsym)
        {
        }

        public double B1 { get { return GetDimension("B1"); } set { SetDimension("B1", value); } }

        public double B2 { get { return GetDimension("B2"); } set { SetDimension("B2", value); } }

        public double E { get { return GetDimension("E"); } set { SetDimension("E", value); } }

        public double H { get { return GetDimension("H"); } set { SetDimension("H", value); } }

        /// <summary>
        /// Tf1 and Tf2 are distinct keys and this class has no single Tf, so this["Tf"] on it
        /// raises ArgumentException from the indexer.
        /// </summary>
        public double Tf1 { get { return GetDimension("Tf1"); } set { SetDimension("Tf1", value); } }

        public double Tf2 { get { return GetDimension("Tf2"); } set { SetDimension("Tf2", value); } }

        public double Tw { get { return GetDimension("Tw"); } set { SetDimension("Tw", value); } }
    }
}
