/*
 * Base class for profile wrappers. It holds a pointer to a native profile and forwards calculated
 * values, static values and specific gravity to it. GetParameters and the Parameter indexer find
 * public properties by reflection on the runtime type, so a dimension property declared on a
 * subclass becomes a named parameter without further code. The nested enums list common dimension
 * keys, profile kinds and reference-axis positions, and Dispose hands the native profile to
 * ReleaseNative.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Profiles
{
    public partial class ProfileType : IDisposable
    {
        /// <summary>
        /// Numbering starts at kProfHeight = 1 and runs to kWidthBottom = 17. No member is 0, so
        /// default(eCommonData) names none of them.
        /// </summary>
        public enum eCommonData
        {
            kProfHeight = 1,
            kWidth,
            kWeb,
            kFlange,
            kRadiusWeb,
            kRadiusFlange,
            kFlangeWx1,
            kFlangeWx2,
            kFlangeWy1,
            kFlangeWy2,
            kFlangeWy3,
            kEx,
            kEy,
            kExWeb,
            kRadiusInner,
            kFlangeBottom,
            kWidthBottom,
        }

        /// <summary>
        /// Every member carries an explicit number, so reordering lines does not change any value.
        /// 0 to 94 are contiguous, 95 to 99 are unused, and the later kinds run from 100 to 162.
        /// </summary>
        public enum eProfType
        {
            C = 0,
            CEx = 1,
            F = 2,
            H = 3,
            I = 4,
            IAsym = 5,
            KTR = 6,
            LA = 7,
            LZ = 8,
            PSF = 9,
            PSFAsym = 10,
            R = 11,
            Rail = 12,
            S = 13,
            Sigma = 14,
            T = 15,
            TR = 16,
            U = 17,
            UltraBeam = 18,
            UltraZED = 19,
            W = 20,
            Z = 21,
            ZG = 22,
            ZK = 23,
            ZP = 24,
            ZRH = 25,
            ZTG = 26,
            ZTH = 27,
            ZUni = 28,
            User = 29,
            /// <summary>
            /// UNDEFINED, declared further down, shares this value 30, so ToString or Enum.GetName
            /// on 30 may give either name; compare values, not names.
            /// </summary>
            Unknown = 30,
            Unfolded = 31,
            Dummy = 32,
            Compound = 33,
            Tapered = 34,
            Precast_PF1 = 35,
            Precast_PF2 = 36,
            Precast_PF3 = 37,
            Precast_PF4 = 38,
            Precast_PF5 = 39,
            Precast_PF6 = 40,
            Precast_PF7 = 41,
            Precast_PF8 = 42,
            Precast_PF9 = 43,
            Precast_PF10 = 44,
            Precast_PF11 = 45,
            Precast_PF12 = 46,
            Precast_PF13 = 47,
            Precast_PF14 = 48,
            Precast_PF15 = 49,
            Precast_PF16 = 50,
            Precast_PF17 = 51,
            Precast_PF18 = 52,
            Precast_PF19 = 53,
            Precast_PF20 = 54,
            Precast_PF21 = 55,
            Precast_PF22 = 56,
            Precast_PF23 = 57,
            Precast_PF24 = 58,
            Precast_PF25 = 59,
            Precast_PF26 = 60,
            Precast_PF27 = 61,
            Precast_PF28 = 62,
            Precast_PF29 = 63,
            Precast_PF30 = 64,
            Precast_PF31 = 65,
            Precast_PF32 = 66,
            Precast_PF33 = 67,
            Precast_PF34 = 68,
            Precast_PF35 = 69,
            Precast_PF36 = 70,
            Precast_PF37 = 71,
            Precast_PF38 = 72,
            Precast_PF39 = 73,
            Precast_PF40 = 74,
            Precast_PF41 = 75,
            Precast_PF42 = 76,
            Precast_PF43 = 77,
            Concrete_A = 78,
            Concrete_C = 79,
            Concrete_CTube = 80,
            Concrete_D = 81,
            Concrete_DTube = 82,
            Concrete_E = 83,
            Concrete_I = 84,
            Concrete_IAsym = 85,
            Concrete_L = 86,
            Concrete_LAsym = 87,
            Concrete_O = 88,
            Concrete_P = 89,
            Concrete_R = 90,
            Concrete_RChamfer = 91,
            Concrete_RTube = 92,
            Concrete_T = 93,
            Concrete_U = 94,
            // Names that part 018 uses: an undefined profile is one of unknown kind; the other kinds have codes of
            // their own, after the ones above.
            UNDEFINED = Unknown,
            AccTTube = 100,
            BuiltUpBeam = 101,
            BuiltUpColumn = 102,
            CFCH = 103,
            CFCZ = 104,
            CFRR = 105,
            CHS = 106,
            CP = 107,
            CT = 108,
            CZ = 109,
            ConcBox = 110,
            ConcC = 111,
            ConcCI = 112,
            ConcCI1 = 113,
            ConcCII = 114,
            ConcCIT = 115,
            ConcCIU = 116,
            ConcCIU1 = 117,
            ConcCIUsh = 118,
            ConcCL = 119,
            ConcCL_4 = 120,
            ConcCR = 121,
            ConcCRot = 122,
            ConcCS = 123,
            ConcCT = 124,
            ConcCTU = 125,
            ConcCU = 126,
            ConcCUU1 = 127,
            ConcCircle = 128,
            ConcHRot = 129,
            ConcHexagon = 130,
            ConcHexumbrella = 131,
            ConcLAc = 132,
            ConcLAe = 133,
            ConcLZ = 134,
            ConcOctagon = 135,
            ConcOctumbrella = 136,
            ConcOrot = 137,
            ConcR = 138,
            ConcS = 139,
            ConcT = 140,
            ConcTL = 141,
            ConcTR = 142,
            ConcTRot = 143,
            ConcU = 144,
            ConcUE = 145,
            ConcZL = 146,
            ConcZR = 147,
            ConcZRot = 148,
            DiamondSection = 149,
            DynamicProfile = 150,
            EA = 151,
            FI = 152,
            GrpSymTaperFlange = 153,
            HPCross = 154,
            HisTTube = 155,
            IQ = 156,
            MacPherson = 157,
            P = 158,
            PSc = 159,
            PSr = 160,
            SHS = 161,
            Trapezium = 162,
        }

        /// <summary>
        /// The first nine values form a 3 by 3 grid numbered row by row, value = 3 × row + column,
        /// e.g. kMidRight = 3 × 1 + 2 = 5. The web positions add 100 to the centre column: kSysWeb
        /// = 100 + kSysSys (4) = 104.
        /// </summary>
        public enum eRefAxis
        {
            kUpperLeft = 0,
            kUpperSys = 1,
            kUpperRight = 2,
            kMidLeft = 3,
            kSysSys = 4,
            kMidRight = 5,
            kLowerLeft = 6,
            kLowerSys = 7,
            kLowerRight = 8,
            kContourCenter = 9,
            kUpperWeb = 101,
            kSysWeb = 104,
            kLowerWeb = 107,
        }

        /// <summary>
        /// Null until a constructor sets it. The forwarding methods dereference it, so it must be
        /// set before they are used.
        /// </summary>
        protected unsafe AstProfType* m_pNative = null;

        /// <summary>
        /// Leaves m_pNative null.
        /// </summary>
        protected unsafe ProfileType() { }

        private void DisposeNative()
        {
            ReleaseNative();
        }

        public unsafe ProfileType GetCopy()
        {
            // The copy comes from the ProfileType constructor that takes a native pointer, so its
            // runtime type is ProfileType even when this object is a subclass such as
            // ProfileTypeC. The subclass's dimension properties are therefore not reachable on the
            // copy.
            return new ProfileType(m_pNative);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(ProfileType first, ProfileType second)
        {
            // Defined as the negation of ==, so the two operators cannot disagree.
            return !(first == second);
        }

        public unsafe void SetCalcValues(ProfileCalcValues values)
        {
            // values.Native is read first, so a null values throws NullReferenceException before
            // the native profile is touched.
            m_pNative->SetCalcValues(*values.Native);
            GC.KeepAlive(this);
        }

        public unsafe void SetStaticValues(ProfileStaticValues values)
        {
            m_pNative->SetStaticValues(*values.Native);
            GC.KeepAlive(this);
        }

        public unsafe void SetSpecificGravity(double gravity)
        {
            m_pNative->SetSpecificGravity(gravity);
            GC.KeepAlive(this);
        }

        public unsafe Dictionary<string, object> GetParameters()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // GetType() returns the runtime subclass, so the dimension properties of, say,
            // ProfileTypeI are listed alongside the public ones declared here.
            PropertyInfo[] properties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo info = properties[i];
                try
                {
                    // A getter that throws is skipped and left out of the result. The Parameter
                    // indexer is skipped the same way, because GetValue without index arguments
                    // throws for it. Key order follows GetProperties, which does not guarantee
                    // one.
                    var value = info.GetValue(this, null);
                    parameters.Add(info.Name, value);
                }
                catch (Exception)
                {
                    // do nothing;
                }
            }

            return parameters;
        }

        [IndexerName("Parameter")]
        public object this[string name]
        {
            get
            {
                // A null or empty name raises ArgumentNullException and an unknown one raises
                // ArgumentException. GetProperty matches case-sensitively, so on a ProfileTypeI
                // this["Tf"] works and this["tf"] fails.
                if (string.IsNullOrEmpty(name))
                    throw new ArgumentNullException("The parameter name is null!");

                PropertyInfo p = this.GetType().GetProperty(name);
                if (p == null)
                    throw new ArgumentException("Property [" + name + "] does not exist!");

                object value = null;
                try
                {
                    // Reflection wraps an exception from the property getter in a
                    // TargetInvocationException, and the catch block rethrows it unchanged.
                    value = p.GetValue(this, null);
                }
                catch (Exception)
                {
                    throw;
                }
                
                return value;
            }
            set
            {
                if (!string.IsNullOrEmpty(name) && value != null)
                {
                    PropertyInfo p = this.GetType().GetProperty(name);
                    try
                    {
                        // Convert.ChangeType turns the value into the property's type using the
                        // current culture, so this["H"] = 300 stores 300.0 and the string "300" is
                        // parsed. A value that cannot convert, or a property with no setter,
                        // throws and is rethrown.
                        p.SetValue(this, Convert.ChangeType(value, p.PropertyType), null);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                else
                {
                    throw new ArgumentNullException("The parameter name or value is null!");
                }
            }
        }

        public unsafe AstProfType* Native
        {
            get {
                return m_pNative;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in ReleaseNative: disposing goes through DisposeNative, and the
            // other branch calls it directly.
            if (disposing)
            {
                DisposeNative();
            }
            else
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
