/*
 * Turns native profile-type pointers into managed wrappers. It chooses the wrapper class from the
 * kind number that Module1.GetProfKind reads off the native object. It also passes two catalogue
 * calls straight through to Module1: one gives the default name of a dynamic profile class, the
 * other resets the native profile-type cache. A null pointer gives null, and any non-null pointer
 * always gives an object, so callers never see an error for an unlisted kind.
 */
namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// The other half of ProfilesManager: native profiles wrapped by their kind, and the catalogue's default names
    /// of dynamic profiles.
    /// </summary>
    public partial class ProfilesManager
    {
        /// <summary>
        /// Each branch reinterprets the pointer as the subtype pointer its kind names. The cast is
        /// unchecked, so the kind read from the native object must match the object's real layout.
        /// </summary>
        internal static unsafe ProfileType GetInternalProfType(AstProfType* native)
        {
            if (native == null)
                return null;

            // The integer kind is cast to eProfType without a range check. A number that is not
            // one of the listed members falls through to the default branch.
            switch ((ProfileType.eProfType)Module1.GetProfKind(native))
            {
                case ProfileType.eProfType.C: return new ProfileTypeC((AstProfTypeC*)native);
                case ProfileType.eProfType.CEx: return new ProfileTypeCEx((AstProfTypeCEx*)native);
                case ProfileType.eProfType.F: return new ProfileTypeF((AstProfTypeF*)native);
                case ProfileType.eProfType.H: return new ProfileTypeH((AstProfTypeH*)native);
                case ProfileType.eProfType.I: return new ProfileTypeI((AstProfTypeI*)native);
                case ProfileType.eProfType.IAsym: return new ProfileTypeIAsym((AstProfTypeIAsym*)native);
                case ProfileType.eProfType.KTR: return new ProfileTypeKTR((AstProfTypeKTR*)native);
                case ProfileType.eProfType.LA: return new ProfileTypeLA((AstProfTypeLA*)native);
                case ProfileType.eProfType.LZ: return new ProfileTypeLZ((AstProfTypeLZ*)native);
                case ProfileType.eProfType.PSF: return new ProfileTypePSF((AstProfTypePSF*)native);
                case ProfileType.eProfType.PSFAsym: return new ProfileTypePSFAsym((AstProfTypePSFAsym*)native);
                case ProfileType.eProfType.R: return new ProfileTypeR((AstProfTypeR*)native);
                case ProfileType.eProfType.Rail: return new ProfileTypeRail((AstProfTypeRail*)native);
                case ProfileType.eProfType.S: return new ProfileTypeS((AstProfTypeS*)native);
                case ProfileType.eProfType.Sigma: return new ProfileTypeSigma((AstProfTypeSigma*)native);
                case ProfileType.eProfType.T: return new ProfileTypeT((AstProfTypeT*)native);
                case ProfileType.eProfType.TR: return new ProfileTypeTR((AstProfTypeTR*)native);
                case ProfileType.eProfType.U: return new ProfileTypeU((AstProfTypeU*)native);
                case ProfileType.eProfType.UltraBeam: return new ProfileTypeUltraBeam((AstProfTypeUltraBeam*)native);
                case ProfileType.eProfType.UltraZED: return new ProfileTypeUltraZED((AstProfTypeUltraZED*)native);
                case ProfileType.eProfType.W: return new ProfileTypeW((AstProfTypeW*)native);
                case ProfileType.eProfType.Z: return new ProfileTypeZ((AstProfTypeZ*)native);
                case ProfileType.eProfType.ZG: return new ProfileTypeZG((AstProfTypeZG*)native);
                case ProfileType.eProfType.ZK: return new ProfileTypeZK((AstProfTypeZK*)native);
                case ProfileType.eProfType.ZP: return new ProfileTypeZP((AstProfTypeZP*)native);
                case ProfileType.eProfType.ZRH: return new ProfileTypeZRH((AstProfTypeZRH*)native);
                case ProfileType.eProfType.ZTG: return new ProfileTypeZTG((AstProfTypeZTG*)native);
                case ProfileType.eProfType.ZTH: return new ProfileTypeZTH((AstProfTypeZTH*)native);
                case ProfileType.eProfType.ZUni: return new ProfileTypeZUni((AstProfTypeZUni*)native);
                // Kinds not listed above get the base ProfileType wrapper over the same pointer
                // rather than an exception.
                default: return new ProfileType(native);
            }
        }

        /// <summary>
        /// Wraps the native name that Module1 builds from the class name, the unit system and run.
        /// ProfileName's ReleaseNative destroys and frees the native block it holds.
        /// </summary>
        public static unsafe ProfileName GetDynProfTypeAsDefault(string className, bool isMetric, uint run)
        {
            return new ProfileName(Module1.GetDynProfTypeAsDefault(className, isMetric, run));
        }

        internal static bool ResetNativeProfTypeCache()
        {
            // Module1's success flag is returned unchanged. Nothing is cleared on the managed side
            // here.
            return Module1.ResetProfTypeCache();
        }
    }
}
