/*
 * Exposes the native recipe's profiles, extrusion direction, world transform and kind as
 * properties that read and write named values on the native object behind m_pNative. Each getter
 * passes GetObjectValue a fallback value and casts the result. ProcessDisposing releases that
 * object and clears the pointer, so a property used afterwards passes a null pointer.
 */
namespace Autodesk.AdvanceSteel.Modelling
{
    using Autodesk.AdvanceSteel.Geometry;

    /// <summary>
    /// The other half of BodyRecipe: the profiles, extrusion direction, transform and kind kept by the native recipe.
    /// </summary>
    internal partial class BodyRecipe
    {
        public unsafe Polyline3d[] Profiles
        {
            // The empty array is the fallback. The result is cast back to Polyline3d[], so a
            // stored value of another type throws InvalidCastException.
            get { return (Polyline3d[])NativeMethods.GetObjectValue(m_pNative, "Profiles", new Polyline3d[0]); }
            set { NativeMethods.SetObjectValue(m_pNative, "Profiles", value); }
        }

        public unsafe Vector3d ExtrusionDirection
        {
            // The fallback is the Z axis (0, 0, 1). Unboxing to Vector3d throws if the stored
            // value is not a Vector3d.
            get { return (Vector3d)NativeMethods.GetObjectValue(m_pNative, "ExtrusionDirection", new Vector3d(0, 0, 1)); }
            set { NativeMethods.SetObjectValue(m_pNative, "ExtrusionDirection", value); }
        }

        public unsafe Matrix3d Mat2WCS
        {
            get { return (Matrix3d)NativeMethods.GetObjectValue(m_pNative, "Mat2WCS", new Matrix3d()); }
            set { NativeMethods.SetObjectValue(m_pNative, "Mat2WCS", value); }
        }

        public unsafe eRecipeType Type
        {
            get { return (eRecipeType)NativeMethods.GetObjectValue(m_pNative, "Type", default(eRecipeType)); }
            set { NativeMethods.SetObjectValue(m_pNative, "Type", value); }
        }

        private unsafe void ProcessDisposing()
        {
            // The null check, together with the reset below, turns a second call into a no-op, so
            // the native object is released at most once.
            if (m_pNative != null)
            {
                NativeMethods.ReleaseObject(m_pNative);
                m_pNative = null;
            }
        }
    }
}
