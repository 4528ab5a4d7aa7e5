using System;
using System.IO;

namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// The other half of ProfileType, as part 018 calls it: its name in the catalogue, whether it is dynamic, and the
    /// profile written to and read from a stream.
    /// </summary>
    public partial class ProfileType
    {
        public unsafe string InternalName
        {
            get { return Module1.GetProfInternalName(m_pNative); }
        }

        public unsafe bool IsDynamic
        {
            get { return Module1.IsProfDynamic(m_pNative); }
        }

        public unsafe void SaveTo(Stream stream)
        {
            Module1.SaveProfType(m_pNative, stream);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The profile written at the stream's position (a wrapper of its kind); the bytes it took in usedBytes.
        /// </summary>
        public static unsafe ProfileType LoadFrom(Stream stream, out int usedBytes)
        {
            AstProfType* native = Module1.LoadProfType(stream, out usedBytes);
            ProfileType profile = ProfilesManager.GetInternalProfType(native);
            Module1.DeleteProfType(native);
            return profile;
        }
    }

    /// <summary>
    /// The other half of ProfilesManager, as part 018 calls it: a dynamic profile registered in the catalogue.
    /// </summary>
    public partial class ProfilesManager
    {
        public static unsafe void RegisterDynamic(ProfileType profile)
        {
            Module1.RegisterDynamicProfType(profile.Native);
            GC.KeepAlive(profile);
        }
    }
}
