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

namespace Autodesk.AdvanceSteel.Profiles
{
    using System;
    using Autodesk.AdvanceSteel.Geometry;

    /// <summary>
    /// The other half of ProfileType, as part 018's profile families call it: its kind, its run name (its name in the
    /// catalogue), its class and shape (named for its kind: the catalogue keeps no section tables), its DSTV values,
    /// its structural data (area, weight and surface per length: its static values) and its outline (the catalogue
    /// keeps no section outlines: the rectangle of its width B and height H about its centre).
    /// </summary>
    public partial class ProfileType
    {
        public unsafe eProfType Type
        {
            get { return (eProfType)Module1.GetProfKind(m_pNative); }
        }

        public string RunName
        {
            get { return InternalName; }
        }

        public void GetSectionClass(out string category, out string subCategory)
        {
            category = Type.ToString();
            subCategory = Type.ToString();
        }

        public string GetSectionShape()
        {
            return Type.ToString();
        }

        /// <summary>
        /// The DSTV values the catalogue holds for the profile: of undefined type, all 0, as it holds no sections.
        /// </summary>
        public ProfileDSTVValues GetDSTVValues()
        {
            return new ProfileDSTVValues();
        }

        public unsafe ProfileSectionValues GetStructuralData()
        {
            ProfileSectionValues values = new ProfileSectionValues();
            ProfileStaticValues statics = new ProfileStaticValues();
            Module1.GetProfStaticValues(m_pNative, statics.Native);
            values.A = statics.A;
            values.G = statics.G;
            values.U = statics.U;
            GC.KeepAlive(this);
            return values;
        }

        /// <summary>
        /// The profile's outer outline, closed (its last vertex is its first).
        /// </summary>
        public unsafe void GetOuterAugPolygon(bool bAugmented, double tolerance, bool bCCW, out Polyline3d polyline)
        {
            double h = Module1.GetProfDimension(m_pNative, "H") / 2, b = Module1.GetProfDimension(m_pNative, "B") / 2;
            polyline = new Polyline3d();
            foreach (double[] corner in new[] { new[] { -b, -h }, new[] { b, -h }, new[] { b, h }, new[] { -b, h }, new[] { -b, -h } })
            {
                polyline.Append(new Point3d(corner[0], corner[1], 0), null, false);
            }
            polyline.Reinitialize();
            GC.KeepAlive(this);
        }
    }

    /// <summary>The calc values that part 018 reads after those of Values.cs, in the native block's next places.</summary>
    public partial class ProfileCalcValues
    {
        public unsafe double Iz { get { return ((double*)m_pNative)[7]; } set { ((double*)m_pNative)[7] = value; } }
        public unsafe double Wz { get { return ((double*)m_pNative)[8]; } set { ((double*)m_pNative)[8] = value; } }
    }

    /// <summary>The section values by their place in the native block: area, weight and surface per length.</summary>
    public partial class ProfileSectionValues
    {
        public unsafe double A { get { return ((double*)m_pNative)[0]; } set { ((double*)m_pNative)[0] = value; } }
        public unsafe double G { get { return ((double*)m_pNative)[1]; } set { ((double*)m_pNative)[1] = value; } }
        public unsafe double U { get { return ((double*)m_pNative)[2]; } set { ((double*)m_pNative)[2] = value; } }
    }

    /// <summary>The section thickness under the DSTV name part 018 uses.</summary>
    public partial class ProfileDSTVValues
    {
        public double TS { get { return SectionThickness; } }
    }
}
