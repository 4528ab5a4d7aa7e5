namespace Autodesk.AdvanceSteel.Modelling
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.AdvanceSteel.CADAccess;
    using Autodesk.AdvanceSteel.Geometry;

    /// <summary>
    /// The other half of FoldedPlate, as part 018 calls it: the fold relations of the plate (those that name it as
    /// their parent).
    /// </summary>
    public partial class FoldedPlate
    {
        public unsafe IEnumerable<PlateFoldRelation> GetAllFoldRelations()
        {
            List<PlateFoldRelation> relations = m_pFilerObject != null
                ? NativeMethods.Referencing(m_pFilerObject, "Parent", eObjectType.kPlateFoldRelation)
                    .Select(h => (PlateFoldRelation)GetFilerObject(NativeMethods.OpenObject(h))).ToList()
                : new List<PlateFoldRelation>();
            GC.KeepAlive(this);
            return relations;
        }
    }

    /// <summary>
    /// The other half of PlateFoldRelation: the folded plate it belongs to.
    /// </summary>
    public partial class PlateFoldRelation
    {
        public unsafe FoldedPlate FoldedPlateParent
        {
            get
            {
                var parent = m_pFilerObject != null ? GetFilerObject(NativeMethods.OpenRelated(m_pFilerObject, "Parent")) as FoldedPlate : null;
                GC.KeepAlive(this);
                return parent;
            }
        }
    }

    /// <summary>
    /// The other half of UserDefinedPoint: where the point is.
    /// </summary>
    public partial class UserDefinedPoint
    {
        public unsafe Point3d Point
        {
            get { return NativeMethods.GetPoint(m_pFilerObject, "Point"); }
        }
    }
}

namespace Autodesk.AdvanceSteel.Modelling
{
    using System;
    using Autodesk.AdvanceSteel.Geometry;
    using Autodesk.AdvanceSteel.Profiles;

    /// <summary>
    /// The other half of Beam, as part 018 calls it: the name of its profile section and the section's profile type.
    /// </summary>
    public partial class Beam
    {
        /// <summary>
        /// The point of the beam's system line (the line through its start and end) closest to the point.
        /// </summary>
        public unsafe Point3d GetClosestPointToSystemline(Point3d point)
        {
            Point3d start = NativeMethods.GetPoint(m_pFilerObject, "StartPoint");
            Point3d end = NativeMethods.GetPoint(m_pFilerObject, "EndPoint");
            Vector3d axis = end.Subtract(start);
            double length2 = axis.GetLengthSqrd();
            double t = length2 > 0 ? point.Subtract(start).DotProduct(axis) / length2 : 0;
            GC.KeepAlive(this);
            return new Point3d(start.x + t * axis.x, start.y + t * axis.y, start.z + t * axis.z);
        }

        public unsafe string ProfSectionName
        {
            get { return (string)NativeMethods.GetObjectValue(m_pFilerObject, "SectionName", ""); }
        }

        public unsafe ProfileType GetProfType()
        {
            AstProfType* native = Module1.ProfTypeOfSection((string)NativeMethods.GetObjectValue(m_pFilerObject, "SectionName", ""));
            ProfileType profile = ProfilesManager.GetInternalProfType(native);
            Module1.DeleteProfType(native);
            GC.KeepAlive(this);
            return profile;
        }
    }
}

namespace Autodesk.AdvanceSteel.Modelling
{
    /// <summary>
    /// The other half of Beam, as part 018's profile families call it: its role ("" until one is given) and its
    /// section's type (the kind of the section's profile).
    /// </summary>
    public partial class Beam
    {
        public unsafe string Role
        {
            get { return (string)NativeMethods.GetObjectValue(m_pFilerObject, "Role", ""); }
        }

        public string ProfSectionType
        {
            get { return GetProfType().GetSectionShape(); }
        }
    }

    /// <summary>
    /// The other half of UnfoldedStraightBeam: the thickness of its unfolded plate.
    /// </summary>
    public partial class UnfoldedStraightBeam
    {
        public unsafe double Thickness
        {
            get { return (double)NativeMethods.GetObjectValue(m_pFilerObject, "Thickness", 0.0); }
        }
    }
}
