/*
 * Exposes a camera's settings as properties kept in its native object and reached through
 * NativeMethods, with a fixed default for each value that is not stored. GeomExtents turns the
 * camera's sizes and Z clipping into a box, places it with the camera coordinate system and
 * expresses it in the caller's system. The detailing filter is stored as object handles: Set and
 * Reset write or clear it, Mark switches its enabled flag on, and the getters map the handles back
 * to ids, either all of them or split by whether they are steel objects.
 */
namespace Autodesk.AdvanceSteel.ConstructionHelper
{
    using System.Collections.Generic;
    using Autodesk.AdvanceSteel.CADLink.Database;
    using Autodesk.AdvanceSteel.Geometry;

    /// <summary>
    /// The other half of Camera: the camera's coordinate system, clipping, sizes, detail style and the objects its
    /// detailing is filtered to, kept with the native object.
    /// </summary>
    public partial class Camera
    {
        public unsafe Matrix3d CameraCS
        {
            // The stored matrix, or a new Matrix3d when none is stored, is wrapped in a new
            // Matrix3d before it is returned.
            get { return new Matrix3d((Matrix3d)NativeMethods.GetObjectValue(m_pFilerObject, "CameraCS", new Matrix3d())); }
        }

        public unsafe string CameraType
        {
            get { return (string)NativeMethods.GetObjectValue(m_pFilerObject, "CameraType", ""); }
            set { NativeMethods.SetObjectValue(m_pFilerObject, "CameraType", value); }
        }

        public unsafe string Description
        {
            get { return (string)NativeMethods.GetObjectValue(m_pFilerObject, "Description", ""); }
            set { NativeMethods.SetObjectValue(m_pFilerObject, "Description", value); }
        }

        public unsafe void getZClipping(out ConstructionHelper.eZClip eSide, out double upper, out double lower)
        {
            // Unstored parts come back as the enum's default value and 0.0 for both limits.
            eSide = (ConstructionHelper.eZClip)NativeMethods.GetObjectValue(m_pFilerObject, "ZClip", default(ConstructionHelper.eZClip));
            upper = (double)NativeMethods.GetObjectValue(m_pFilerObject, "ZClipUpper", 0.0);
            lower = (double)NativeMethods.GetObjectValue(m_pFilerObject, "ZClipLower", 0.0);
        }

        public unsafe double Scale
        {
            // A camera without a stored scale reads 1.0.
            get { return (double)NativeMethods.GetObjectValue(m_pFilerObject, "Scale", 1.0); }
            set { NativeMethods.SetObjectValue(m_pFilerObject, "Scale", value); }
        }

        public unsafe int DetailStyle
        {
            get { return (int)NativeMethods.GetObjectValue(m_pFilerObject, "DetailStyle", 0); }
            set { NativeMethods.SetObjectValue(m_pFilerObject, "DetailStyle", value); }
        }

        public unsafe int DetailStyleLocation
        {
            get { return (int)NativeMethods.GetObjectValue(m_pFilerObject, "DetailStyleLocation", 0); }
            set { NativeMethods.SetObjectValue(m_pFilerObject, "DetailStyleLocation", value); }
        }

        /// <summary>
        /// False when the camera has no fixed size in that direction.
        /// </summary>
        public unsafe bool hasXSize(out double dSize)
        {
            dSize = (double)NativeMethods.GetObjectValue(m_pFilerObject, "XSize", 0.0);
            // Zero or negative values, stored or defaulted, mean the camera has no size in that
            // direction.
            return dSize > 0.0;
        }

        public unsafe bool hasYSize(out double dSize)
        {
            dSize = (double)NativeMethods.GetObjectValue(m_pFilerObject, "YSize", 0.0);
            return dSize > 0.0;
        }

        public bool SupportsDetailingDisable
        {
            // Always true for a camera; the flag itself is kept by DisableDetailing.
            get { return true; }
        }

        public unsafe bool DisableDetailing
        {
            get { return (bool)NativeMethods.GetObjectValue(m_pFilerObject, "DisableDetailing", false); }
            set { NativeMethods.SetObjectValue(m_pFilerObject, "DisableDetailing", value); }
        }

        public string TypeDescription
        {
            get { return "Camera"; }
        }

        /// <summary>
        /// The camera's box (its sizes, from the lower to the upper clipping) seen in the given coordinate system;
        /// empty when the camera has no sizes.
        /// </summary>
        public Extents GeomExtents(Matrix3d curCS)
        {
            Extents extents = new Extents();
            double x, y, side, upper, lower;
            ConstructionHelper.eZClip clip;
            // Without both sizes there is no box, so the extents stay empty.
            if (!hasXSize(out x) || !hasYSize(out y))
                return extents;
            getZClipping(out clip, out upper, out lower);
            // The box in the camera's own frame runs from (0, 0, lower) to (x, y, upper); for
            // example sizes 4 and 3 with clipping from 0 to 2 give (0, 0, 0) to (4, 3, 2).
            extents.Set(0, 0, lower, x, y, upper);
            // First into world coordinates through CameraCS, then into the caller's system through
            // the inverse of curCS; swapping the steps gives a different box.
            extents.TransformBy(CameraCS);
            extents.TransformBy(new Matrix3d(curCS).Invert());
            return extents;
        }

        public unsafe void SetObjectsFilteredForDetailing(IEnumerable<ObjectId> objIds)
        {
            List<long> handles = new List<long>();
            foreach (ObjectId id in objIds)
                handles.Add((long)id.AsOldId());
            NativeMethods.SetObjectValue(m_pFilerObject, "DetailingFilter", handles);
        }

        public unsafe void ResetObjectsFilteredForDetailing()
        {
            // Storing null means the filter getters report false until a new list is set.
            NativeMethods.SetObjectValue(m_pFilerObject, "DetailingFilter", null);
        }

        /// <summary>
        /// Turns the detailing filter on once objects are set for it.
        /// </summary>
        public unsafe void MarkObjectsFilteredForDetailing()
        {
            // Sets the flag only when a list is stored, and never clears it.
            if (NativeMethods.GetObjectValue(m_pFilerObject, "DetailingFilter", null) != null)
                DetailingFilterEnabled = true;
        }

        public bool GetObjectsFilteredForDetailing(out IEnumerable<ObjectId> objIds)
        {
            return FilteredForDetailing(out objIds, 0);
        }

        /// <summary>
        /// The filtered objects that are not steel objects of the drawing.
        /// </summary>
        public bool GetCADObjectsFilteredForDetailing(out IEnumerable<ObjectId> objIds)
        {
            return FilteredForDetailing(out objIds, -1);
        }

        public bool GetASAndDrivenObjectsFilteredForDetailing(out IEnumerable<ObjectId> objIds)
        {
            return FilteredForDetailing(out objIds, 1);
        }

        private unsafe bool FilteredForDetailing(out IEnumerable<ObjectId> objIds, int steel)
        {
            // steel selects the handles: 0 keeps all of them, 1 keeps steel objects and -1 keeps
            // non-steel objects.
            List<long> handles = (List<long>)NativeMethods.GetObjectValue(m_pFilerObject, "DetailingFilter", null);
            List<ObjectId> ids = new List<ObjectId>();
            objIds = ids;
            if (handles == null)
                return false;
            foreach (long handle in handles)
            {
                // steel > 0 is compared with IsSteelObject, so -1 keeps a handle only when
                // IsSteelObject is false and 1 only when it is true.
                if (steel == 0 || (steel > 0) == NativeMethods.IsSteelObject(handle))
                    ids.Add(CADAccess.FilerObject.IdOf(handle));
            }
            return true;
        }

        public unsafe bool DetailingFilterEnabled
        {
            get { return (bool)NativeMethods.GetObjectValue(m_pFilerObject, "DetailingFilterEnabled", false); }
            set { NativeMethods.SetObjectValue(m_pFilerObject, "DetailingFilterEnabled", value); }
        }
    }
}
