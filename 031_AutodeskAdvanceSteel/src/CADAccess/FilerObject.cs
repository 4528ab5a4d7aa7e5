/*
 * Wraps a native object pointer in a managed, disposable class whose identity is its object id.
 * The constructors store the pointer and GetFilerObject exposes it. ReleaseNativeObject passes the
 * pointer to Module1.evu and clears it, and both branches of Dispose(bool) reach it. Equals, the
 * equality operators and GetHashCode compare or hash the result of GetObjectId, not the pointer,
 * so two wrappers with equal ids count as equal. Nested enums give numeric codes for object kinds,
 * open modes, contour shapes and fillet shapes.
 */
namespace Autodesk.AdvanceSteel.CADAccess
{
    using System;
    using System.Runtime.ExceptionServices;
    using Autodesk.AdvanceSteel.CADLink.Database;
    using Autodesk.AdvanceSteel.Modelling;

    public partial class FilerObject : IDisposable
    {
        /// <summary>
        /// Codes are listed by name, not by value, and mix decimal and hexadecimal literals.
        /// </summary>
        public enum eObjectType
        {
            kActConstructionElem = 3,
            kAnchorPattern = 407,
            kAtomicElem = 4,
            kAutoConstructionObject = 18,
            kBeam = 200,
            kBeamFeatEdge = 0xe2,
            kBeamMultiContourNotch = 0xd5,
            kBeamNotch = 0xd0,
            kBeamNotch2Ortho = 210,
            kBeamNotchEx = 0xdb,
            kBeamShortening = 0xce,
            kBeamTapered = 0xe1,
            kBentBeam = 0xd6,
            kBentBeamBase = 0xff,
            kBoltPattern = 400,
            kBuildingStructureItem = 1404,
            kBuildingStructureManager = 0x57a,
            kBuildingStructureManagerListObject = 0x583,
            kBuildingStructureObject = 0x57b,
            kBuildingStructureTreeObject = 0x57e,
            kCamera = 90,
            kCircleScrewBoltPattern = 0x192,
            kCompoundBaseConstructionObject = 0x37,
            kCompoundBeam = 0xd8,
            kCompoundConstructionObject = 0x18,
            kCompoundStraightBeam = 0xd9,
            kConcreteBeam = 220,
            kConcreteBentBeam = 0xdf,
            kConnection = 15,
            kConnectionConstructionObject = 0x11,
            kConnectionFeature = 0x10,
            kConnectionHoleBeam = 0x3e9,
            kConnectionHoleFeature = 0x3e8,
            kConnectionHolePlate = 0x3ea,
            kConnector = 1070,
            kConstructionElem = 2,
            kConstructionFeatureRule = 14,
            kConstructionRule = 10,
            kCountableScrewBoltPattern = 0x193,
            kExternalConElement = 0x178,
            kFeatureObject = 5,
            kFilerObject = 1,
            kFinitRectScrewBoltPattern = 0x194,
            kFoldedPlate = 0x13a,
            kFootingIsolated = 0x151,
            kGrating = 0x13b,
            kGrid = 0x41a,
            kGrid1D = 0x41b,
            kGridCircle = 0x41e,
            kGridRadial = 0x41d,
            kInfinitMidScrewBoltPattern = 0x196,
            kInfinitRectScrewBoltPattern = 0x195,
            kLevelObject = 1407,
            kMainAlias = 750,
            kModelViewObject = 0x57d,
            kNode = 0x1a,
            kObjectsGroup = 1408,
            kObjectsQuery = 1410,
            kPassiveConstructionObject = 6,
            kPlate = 300,
            kPlateBase = 250,
            kPlateContourNotch = 0x132,
            kPlateFeat = 0x12d,
            kPlateFeatContour = 0x131,
            kPlateFeatEdge = 0x133,
            kPlateFeatShortening = 0x13c,
            kPlateFeatVertFillet = 0x130,
            kPlateFeatVertex = 0x12e,
            kPlateFeatWeldFillet = 310,
            kPlateFeatWeldPreparation = 0x134,
            kPlateFold = 0x138,
            kPlateFoldRelation = 0x139,
            kPolyBeam = 0xda,
            kRuleApplicabilitySet = 0x25b,
            kRuleParameterSet = 7,
            kScrewBoltPattern = 0x191,
            kSlab = 336,
            kSpecialPart = 0x44c,
            kStraightBeam = 0xcb,
            kTaperedConstructionObject = 56,
            kTimberBeam = 0xdd,
            kUnfoldedStraightBeam = 0xd7,
            kUnknown = 0,
            kUserAutoConstructionObject = 0x13,
            kUserDefinedConnection = 0x1b,
            kUserDefinedConnectionInstance = 0xc7,
            kUserDefinedPoint = 0x4b5,
            kWall = 0x14f,
            kWeldLevel = 0x321,
            kWeldPattern = 800,
            kWeldStraight = 0x323,
            kWorkArea = 1220,
            kWorkingPlane = 1409,
            // Names that part 018 uses: other names of the kinds above, and kinds that no wrapper class here stands
            // for, with codes of their own above all others.
            kAtomicElement = kAtomicElem,
            kUserDefinedConnectionInstanceObject = kUserDefinedConnectionInstance,
            /// <summary>
            /// Several names here share one value: kUnknown, kNullObj and eInvalid are all 0.
            /// ToString or Enum.GetName on such a value may return any of the shared names, and a
            /// switch cannot list two of them as separate cases.
            /// </summary>
            kNullObj = kUnknown,
            eInvalid = kUnknown,
            eConElement = kConstructionElem,
            kMultiSectionObject = 0x1771,
            eSupport = 0x1772,
            eUserPieceSC = 0x1773,
            eLine3d2d = 0x1774,
            eAnnotationBase = 0x1775,
            eSymbol = 0x1776,
            eAnnotationHolder = 0x1777,
            eLinkAnnotation = 0x1778,
            eDimObject = 0x1779,
            eDimText = 0x177a,
            ePrinterInfoExtraData = 0x177b,
            ePrinterInfo = 0x177c,
            ePrinterFile = 0x177d,
            ePrinterInfoProvider = 0x177e,
            eCuttingPlane = 0x177f,
            eDimDataObject = 0x1780,
            eViewport = 0x1781,
            eDctTextInfo = 0x1782,
            eViewPage = 0x1783,
            ePlotSettings = 0x1784,
            eDimensionStyle = 0x1785,
            ePgObject = 0x1786,
            eTextStyle = 0x1787,
            eExtradimension = 0x1788
        }

        /// <summary>
        /// kNotOpened is 0, so a default eOpenMode value reads as not opened.
        /// </summary>
        public enum eOpenMode
        {
            kNormal = 1,
            kNotOpened = 0,
            kToShadow = 2
        }

        /// <summary>
        /// RECTANGLE is 0, so an uninitialised eContourTypes reads as RECTANGLE, not
        /// CONTOUR_UNDEFINED.
        /// </summary>
        public enum eContourTypes
        {
            CIRCLE = 1,
            CONTOUR_UNDEFINED = 3,
            POLYGONE = 2,
            RECTANGLE = 0
        }

        /// <summary>
        /// kFilletConvex is 0 and is therefore the default value.
        /// </summary>
        public enum eFilletTypes
        {
            kFilletConcav = 1,
            kFilletConvex = 0,
            kFilletStraight = 2
        }
        /// <summary>
        /// Raw native pointer. It is null when the parameterless constructor is used and after
        /// ReleaseNativeObject runs.
        /// </summary>
        protected unsafe ASObjectsAPI.FilerObject* m_pFilerObject;

        /// <summary>
        /// Stores the pointer as given, without checking it for null.
        /// </summary>
        protected unsafe FilerObject(ASObjectsAPI.FilerObject* filerObj)
        {
            m_pFilerObject = filerObj;
        }

        protected unsafe FilerObject()
        {
            m_pFilerObject = null;
        }

        /// <summary>
        /// Copies the field to a local and passes it to Module1.evu only if it is non-null, then
        /// clears the field. A second call therefore finds null and skips the native call.
        /// GC.KeepAlive keeps this wrapper reachable until after that call.
        /// </summary>
        private unsafe void ReleaseNativeObject()
        {
            ASObjectsAPI.FilerObject* ptr = m_pFilerObject;
            if (ptr != null)
            {
                Module1.evu(ptr);
            }
            m_pFilerObject = null;
            GC.KeepAlive(this);
        }

        private void DisposeManaged()
        {
            ReleaseNativeObject();
        }

        /// <summary>
        /// Two distinct wrapper instances with equal ids are equal; null and any object that is not
        /// a FilerObject give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(obj, null))
            {
                return false;
            }
            FilerObject filerObject = obj as FilerObject;
            if ((filerObject is not null))
            {
                return (GetObjectId() == filerObject.GetObjectId());
            }
            return false;
        }

        public virtual bool Equals(FilerObject obj)
        {
            if (object.ReferenceEquals(obj, null))
            {
                return false;
            }
            return (GetObjectId() == obj.GetObjectId());
        }

        /// <summary>
        /// null == null is true through ReferenceEquals, and a null left operand gives false. A
        /// null right operand reaches Equals(FilerObject), which returns false. Because that method
        /// is virtual, overrides in derived classes decide the result.
        /// </summary>
        public static bool operator ==(FilerObject obj1, FilerObject obj2)
        {
            if (object.ReferenceEquals(obj1, obj2))
            {
                return true;
            }
            if (object.ReferenceEquals(obj1, null))
            {
                return false;
            }
            return obj1.Equals(obj2);
        }

        public static bool operator !=(FilerObject obj1, FilerObject obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Hashes the id, so wrappers that are equal under Equals hash alike as far as ObjectId
        /// hashing agrees with its equality. A null id hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            ObjectId objectId = GetObjectId();
            if (((object)objectId is not null))
            {
                return objectId.GetHashCode();
            }
            return 0;
        }

        /// <summary>
        /// Write-only; an assignment forwards the value to SetLayer with true as the second
        /// argument.
        /// </summary>
        public string Layer { set => SetLayer(value, true); }

        /// <summary>
        /// Returns the stored pointer, which is null once the object is disposed, so callers must
        /// not keep it past Dispose.
        /// </summary>
        public unsafe ASObjectsAPI.FilerObject* GetFilerObject()
        {
            return m_pFilerObject;
        }

        /// <summary>
        /// Double dispatch: this calls the visitor's FilerObject method, and derived classes can
        /// override Accept to call a more specific one.
        /// </summary>
        public virtual void Accept(IVisitor visitor)
        {
            visitor.visit_FilerObject(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool A_0)
        {
            if (A_0)
            {
                DisposeManaged();
            }
            else
            {
                ReleaseNativeObject();
            }
        }

        public void Dispose()
        {
            // SuppressFinalize follows the release so the runtime runs no finalizer for this
            // object. Calling Dispose again passes no pointer a second time, since the field is
            // already null.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
