/*
 * Static entry points that forward to native helpers: wrapping a native profile, fetching a
 * default dynamic profile name, and resetting the profile type cache.
 */
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Profiles
{
    public partial class ProfilesManager
    {
		public unsafe static ProfileType GetProfileType(AstProfType* native)
		{
			return GetInternalProfType(native);
		}

		public static ProfileName GetDynProfTypeAsDefault(string className)
		{
			// Defaults isMetric to true and the last argument to 0.
			return GetDynProfTypeAsDefault(className, true, 0u);
		}

		public static ProfileName GetDynProfTypeAsDefault(string className, [MarshalAs(UnmanagedType.U1)] bool isMetric)
		{
			return GetDynProfTypeAsDefault(className, isMetric, 0u);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool ResetProfTypeCache()
		{
			return ResetNativeProfTypeCache();
		}
    }
}
