namespace Autodesk.AdvanceSteel.Modelling
{
    using System;
    using Autodesk.AdvanceSteel.CADAccess;
    using Autodesk.AdvanceSteel.CADLink.Database;
    using Autodesk.AdvanceSteel.Geometry;
    using Autodesk.AdvanceSteel.Modeler;

    /// <summary>
    /// The other half of Beam: its system line from start to end point, and its length with the start and end
    /// offsets (the physical length adds them; the other body contexts read the system line).
    /// </summary>
    public partial class Beam
    {
        public unsafe double GetLength(BodyContext.eBodyContext bodyContext)
        {
            double dStart, dEnd;
            GetLengthOffset(out dStart, out dEnd, bodyContext);
            return NativeMethods.GetPoint(m_pFilerObject, "StartPoint").DistanceTo(NativeMethods.GetPoint(m_pFilerObject, "EndPoint")) + dStart + dEnd;
        }

        /// <summary>
        /// The start point, moved back along the beam by the offset.
        /// </summary>
        public unsafe Point3d GetPointAtStart(double dOffset)
        {
            return NativeMethods.Along(NativeMethods.GetPoint(m_pFilerObject, "StartPoint"), NativeMethods.GetPoint(m_pFilerObject, "EndPoint"), -dOffset);
        }

        public unsafe Point3d GetPointAtEnd(double dOffset)
        {
            return NativeMethods.Along(NativeMethods.GetPoint(m_pFilerObject, "EndPoint"), NativeMethods.GetPoint(m_pFilerObject, "StartPoint"), -dOffset);
        }

        public unsafe void GetLengthOffset(out double dStart, out double dEnd, BodyContext.eBodyContext bodyContext)
        {
            dStart = (double)NativeMethods.GetObjectValue(m_pFilerObject, "StartOffset", 0.0);
            dEnd = (double)NativeMethods.GetObjectValue(m_pFilerObject, "EndOffset", 0.0);
        }

        public unsafe void GetSystemlineCurve(out Curve3d sysCurve, bool bInWCS, bool bConsiderGeometryTransformations)
        {
            sysCurve = new LineSeg3d().Set(NativeMethods.GetPoint(m_pFilerObject, "StartPoint"), NativeMethods.GetPoint(m_pFilerObject, "EndPoint"));
        }
    }

    /// <summary>
    /// The other half of StraightBeam: a new beam in the current drawing.
    /// </summary>
    public partial class StraightBeam
    {
        public unsafe StraightBeam(string sectionName, Point3d ptStart, Point3d ptEnd)
            : base(NativeMethods.NewObject(FilerObject.eObjectType.kStraightBeam))
        {
            NativeMethods.SetObjectValue(m_pFilerObject, "SectionName", sectionName);
            NativeMethods.SetPoint(m_pFilerObject, "StartPoint", ptStart);
            NativeMethods.SetPoint(m_pFilerObject, "EndPoint", ptEnd);
        }
    }

    /// <summary>
    /// The other half of CircleScrewBoltPattern: a new pattern of screws round a centre in the current drawing,
    /// connecting the given objects (its drivers).
    /// </summary>
    public partial class CircleScrewBoltPattern
    {
        public unsafe CircleScrewBoltPattern(Point3d center, double radius, int numberOfScrews, System.Collections.Generic.IEnumerable<FilerObject> connected)
            : base(NativeMethods.NewObject(FilerObject.eObjectType.kCircleScrewBoltPattern))
        {
            NativeMethods.SetPoint(m_pFilerObject, "Center", center);
            NativeMethods.SetObjectValue(m_pFilerObject, "Radius", radius);
            NativeMethods.SetObjectValue(m_pFilerObject, "NumberOfScrews", numberOfScrews);
            NativeMethods.Connect(m_pFilerObject, connected);
        }
    }

    /// <summary>
    /// The other half of WeldPoint: a new weld at a point in the current drawing, joining the given objects (its
    /// drivers).
    /// </summary>
    public partial class WeldPoint
    {
        public unsafe WeldPoint(Point3d point, System.Collections.Generic.IEnumerable<FilerObject> connected)
            : base(NativeMethods.NewObject(FilerObject.eObjectType.kWeldLevel))
        {
            NativeMethods.SetPoint(m_pFilerObject, "Point", point);
            NativeMethods.Connect(m_pFilerObject, connected);
        }
    }

    /// <summary>
    /// The other half of BentBeamBase: its arc (center, normal, radius from the start point).
    /// </summary>
    public partial class BentBeamBase
    {
        public unsafe void GetArcNormal(out Vector3d vNormal, bool bInWCS)
        {
            double[] n = (double[])NativeMethods.GetObjectValue(m_pFilerObject, "ArcNormal", new double[] { 0, 0, 1 });
            vNormal = new Vector3d(n[0], n[1], n[2]);
        }

        public unsafe void GetArcCenter(out Point3d ptCenter, bool bInWCS)
        {
            ptCenter = NativeMethods.GetPoint(m_pFilerObject, "ArcCenter");
        }

        public void Get3dSystemlineArc(out CircArc3d arcSys, bool bInWCS)
        {
            Point3d center;
            Vector3d normal;
            GetArcCenter(out center, bInWCS);
            GetArcNormal(out normal, bInWCS);
            arcSys = new CircArc3d().Set(center, normal, center.DistanceTo(GetPointAtStart()));
        }

        public void Get3dPhysicalArc(out CircArc3d arcPhys, BodyContext.eBodyContext bodyContext)
        {
            Get3dSystemlineArc(out arcPhys, true);
        }

        public double GetPhysLength(BodyContext.eBodyContext bodyContext)
        {
            return GetLength(bodyContext);
        }
    }

    /// <summary>
    /// The other half of PolyBeam: its polyline, continuous when no two of its segments meet at an angle.
    /// </summary>
    public partial class PolyBeam
    {
        public unsafe Polyline3d GetPolyline(bool bInWCS)
        {
            return (Polyline3d)NativeMethods.GetObjectValue(m_pFilerObject, "Polyline", new Polyline3d());
        }

        public bool IsContinuous(Tol tol)
        {
            return NativeMethods.IsTangentContinuous(GetPolyline(true), tol);
        }
    }

    public partial class Wall
    {
        public unsafe void GetLinearEnds(out Point3d ptStart, out Point3d ptEnd, bool bInWCS)
        {
            ptStart = NativeMethods.GetPoint(m_pFilerObject, "StartPoint");
            ptEnd = NativeMethods.GetPoint(m_pFilerObject, "EndPoint");
        }

        public unsafe void SetLinearEnds(Point3d ptStart, Point3d ptEnd, bool bInWCS)
        {
            NativeMethods.SetPoint(m_pFilerObject, "StartPoint", ptStart);
            NativeMethods.SetPoint(m_pFilerObject, "EndPoint", ptEnd);
        }
    }

    /// <summary>
    /// The other half of PlateBase: its area (of its contour) and its weight (steel, from area and thickness).
    /// </summary>
    public partial class PlateBase
    {
        public enum eConvFactors
        {
            kConvKg = 0
        }

        /// <summary>
        /// The contour's area in m2 (the contour in millimetres); the face index is not used, both faces having the same.
        /// </summary>
        public unsafe double GetArea(int face)
        {
            Polyline3d contour = NativeMethods.GetContour(m_pFilerObject);
            return contour == null ? 0.0 : contour.Area * 1e-6;
        }

        /// <summary>
        /// Kilograms of steel (7850 kg/m3): the area in m2 times the thickness in millimetres.
        /// </summary>
        public unsafe double GetWeight(eConvFactors factor)
        {
            return GetArea(-1) * (double)NativeMethods.GetObjectValue(m_pFilerObject, "Thickness", 0.0) * 7.85;
        }
    }

    public partial class PlateFeat
    {
        /// <summary>
        /// The plate the feature belongs to; null when it has none.
        /// </summary>
        public unsafe PlateBase GetPlate(bool bOpenForWrite)
        {
            return FilerObject.GetFilerObject(FilerObject.IdOf((long)NativeMethods.GetObjectValue(m_pFilerObject, "Plate", 0L))) as PlateBase;
        }

        public unsafe bool GetPolygon(out Polyline3d polygon, double dDeviation)
        {
            polygon = NativeMethods.GetContour(m_pFilerObject);
            return polygon != null;
        }
    }

    public partial class PlateFeatWeldPreparation
    {
        public unsafe bool GetPolygon(out Polyline3d polygon, int nSide)
        {
            polygon = NativeMethods.GetContour(m_pFilerObject);
            return polygon != null;
        }

        public unsafe void SetUseEqualisationOnLeft(bool bVal, bool bUpdate)
        {
            NativeMethods.SetObjectValue(m_pFilerObject, "UseEqualisationOnLeft", bVal);
        }

        public unsafe void SetUseEqualisationOnRight(bool bVal, bool bUpdate)
        {
            NativeMethods.SetObjectValue(m_pFilerObject, "UseEqualisationOnRight", bVal);
        }
    }

    /// <summary>
    /// The other half of FoldedPlate: folds added to it, and a folded plate made from two plates.
    /// </summary>
    public partial class FoldedPlate
    {
        /// <summary>
        /// Adds the fold to the plate; answers the number of folds it then has.
        /// </summary>
        public unsafe int ExtendBy(PlateFold pPlateFold, int nIdxFoldToConnectTo, Point3d ptRelStart, Point3d ptRelEnd, double dFactor)
        {
            var folds = NativeMethods.Handles(m_pFilerObject, "Folds");
            folds.Add((long)pPlateFold.GetObjectId().AsOldId());
            return folds.Count;
        }

        /// <summary>
        /// A new folded plate joining the two plates, which become its folds; no feature objects are made.
        /// </summary>
        unsafe public static FoldedPlate CreateFoldedPlate(Plate pPlate1, Plate pPlate2, Point3d ptPlate1, Point3d ptPlate2, int nFoldId1, int nFoldId2, out ObjectId[] featureObjectIds, int nFlags)
        {
            var plate = (FoldedPlate)FilerObject.GetFilerObject(NativeMethods.NewObject(FilerObject.eObjectType.kFoldedPlate));
            var folds = NativeMethods.Handles(plate.m_pFilerObject, "Folds");
            folds.Add((long)pPlate1.GetObjectId().AsOldId());
            folds.Add((long)pPlate2.GetObjectId().AsOldId());
            featureObjectIds = new ObjectId[0];
            return plate;
        }
    }

    public partial class Grating
    {
        public unsafe bool IsUsingStandardHatch
        {
            get { return (bool)NativeMethods.GetObjectValue(m_pFilerObject, "IsUsingStandardHatch", false); }
            set { NativeMethods.SetObjectValue(m_pFilerObject, "IsUsingStandardHatch", value); }
        }

        public unsafe bool IsTopOnUpperPlane
        {
            get { return (bool)NativeMethods.GetObjectValue(m_pFilerObject, "IsTopOnUpperPlane", false); }
            set { NativeMethods.SetObjectValue(m_pFilerObject, "IsTopOnUpperPlane", value); }
        }

        public unsafe bool IsMatCoatDbDefined
        {
            get { return (bool)NativeMethods.GetObjectValue(m_pFilerObject, "IsMatCoatDbDefined", false); }
            set { NativeMethods.SetObjectValue(m_pFilerObject, "IsMatCoatDbDefined", value); }
        }
    }

    public partial class GridElement
    {
        private unsafe void Close()
        {
            if (m_natGridElement != null)
            {
                NativeMethods.ReleaseObject(m_natGridElement);
                m_natGridElement = null;
            }
        }
    }

    public partial class AnchorPattern
    {
        public unsafe void SetNumberOfScrews(int number)
        {
            NativeMethods.SetObjectValue(m_pFilerObject, "NumberOfScrews", number);
        }
    }

    public partial class ScrewBoltPattern
    {
        public unsafe void setHoleTolerance(double value, bool bUpdate)
        {
            NativeMethods.SetObjectValue(m_pFilerObject, "HoleTolerance", value);
        }
    }

    /// <summary>
    /// The other half of UnwindedBeam: the beam's surface unwound, from its length and its section's outline.
    /// </summary>
    public partial class UnwindedBeam
    {
        public unsafe UnwindedBeam(Beam beam, BodyContext.eBodyContext bodyContext, double dUnwindFactor, bool bUnused)
        {
            m_pNative = Module1.NewUnwindedBeam(beam.GetFilerObject(), beam.GetLength(bodyContext), dUnwindFactor);
        }

        private unsafe void ReleaseNative()
        {
            if (m_pNative != null)
            {
                NativeMethods.ReleaseObject(m_pNative);
                m_pNative = null;
            }
        }
    }
}
