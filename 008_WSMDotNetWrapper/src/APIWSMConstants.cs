using System;
using System.Collections.Generic;
using System.Linq;
namespace WSMDotNetWrapper
{
    /// <summary>
    /// Shared tolerances, limits and type codes. Each *_TOL2 value is the square of its *_TOL
    /// partner, for comparing against squared lengths without a square root. For example, 1e-6
    /// squared gives 1e-12.
    /// </summary>
    public class APIWSMConstants
    {
        /// <summary>
        /// Distance below which two points count as coincident. Compare squared distances against
        /// APIWSM_DISTANCE_TOL2 instead.
        /// </summary>
        public static double APIWSM_DISTANCE_TOL = 1e-6;
        public static double APIWSM_DISTANCE_TOL2 = 1e-12;
        public static double APIWSM_ANGLE_TOL = 1e-10;
        public static double APIWSM_ANGLE_TOL2 = 1.0e-20;
        /// <summary>
        /// APIVector3d.normalize and getNormalized treat a vector whose length is at or below this
        /// as zero-length.
        /// </summary>
        public static double APIWSM_MACHINE_TOL = 1e-12;
        /// <summary>
        /// APIUnitVector3d.set and APIVector3d.angle compare squared lengths against this value.
        /// </summary>
        public static double APIWSM_MACHINE_TOL2 = 1.0e-24;
        public static double APIWSM_DISTANCE_BIG = 1.0e30;
        public static double APIWSM_PI = 3.14159265358979323846;
        public static double APIWSM_2PI = 2.0 * APIWSM_PI;
        public static double APIWSM_PI_2 = APIWSM_PI * 0.5;
        /// <summary>
        /// Cosine of 30 degrees. A dot product of unit normals at or above it means the angle
        /// between them is at most 30 degrees.
        /// </summary>
        public static double APIWSM_SMOOTH_COSINE_ANGLE = 0.8660254037844386;	//0.5 * sqrt(3.0)
        /// <summary>
        /// Cosine of about 0.5 degrees, which is a much stricter smoothness test than
        /// APIWSM_SMOOTH_COSINE_ANGLE.
        /// </summary>
        public static double APIWSM_TIGHT_SMOOTH_COSINE_ANGLE = 0.9999619230641713;
        public static UInt64 APIAXM_VERSION_WITH_FORWARD_COMPATIBILITY = 20;
        public static UInt64 APIAXM_VERSION_WSM_LAYER_DISPLAY = 23;
        public static UInt64 APIAXM_MAJOR_FILE_VERSION = 30;
        public static UInt64 APIAXM_FORWARD_COMPATIBILITY_VERSION = 0;
        /// <summary>
        /// All 64 bits set, which is UInt64.MaxValue. It marks a size or id as not valid.
        /// </summary>
        public static UInt64 APIINVALID_SIZE = unchecked((UInt64)(-1));
        public static UInt64 APIINVALID_ID = APIINVALID_SIZE;


        /// <summary>
        /// Values are distinct powers of two, so they can be held as bit flags.
        /// </summary>
        public enum APIConvexity
        {
            nConvexityUnset = 0,	// Not set or unknown. (Check is expensive)
            nConvexitySmooth = 1,     // Smooth and without self intersections.
            nConvexityConcave = 2,	// Concave and without self intersections.
            nConvexityConvex = 4,	// Convex.
            nConvexityMixed = 8	// Mixed but smooth, for a body: part of it could be concave or just planar.
        }

        public enum APIFileType
        {
            nFileTypeBinaryWSM = 0,
            nFileTypeSAT = 1,
            nFileTypeSTL = 2,
            nFileTypeOBJ = 3
        }

        /// <summary>
        /// Values are powers of two and can be OR-ed together. For example, Merge | PlaceOnGround
        /// is 3.
        /// </summary>
        public enum APILoadingOptions
        {
            nLoadingOptionsNoOptions = 0,				// Default load option
            nLoadingOptionsMerge = 1, 				// If there are more than one body in the file, Merge them into one.
            nLoadingOptionsPlaceOnGround = 2, 		// Modify transformation of body so that it's bbox locates on the OXY plane
            nLoadingOptionsRemoveDuplicate = 4,		// Remove duplicate that have identical faces
            nLoadingOptionsSmoothingByAngle = 8		// Smoothing when reading STL file
        }

        public enum APIModelChangeCallbackValue
        {
            nModelChangeResetHistory = -3,	// Must Clean All Stack 
            nModelChangeUndo = -1, //Undo
            nModelChangeDeltaClosed = 0, // Delta just created
            nModelChangeRedo = 1, // Redo
            nModelChangeFromCollaboration = 2,// Change come from Collaboration process
            nModelChangeCollabMultiDelta = 3
        }

        public enum APIObjectType
        {
            nUnSpecifiedType = 0,
            nBodyType = 1,
            APIBody = nBodyType,
            kAPIBody = nBodyType,
            nLumpType = 2,
            nShellType = 3,
            nFaceType = 4,
            nLoopType = 5,
            nCoedgeType = 6,
            APICoedge = nCoedgeType,
            nEdgeType = 7,
            nVertexType = 8,
            APIVertex = nVertexType,
            nMaterialAttributeType = 9,
            nMaterialType = 10,
            nCircleAttributeType = 11,
            nObjectPropertiesAttributeType = 12,
            nTextureType = 13,
            nLevelAttributeType = 14,
            nLevelType = 15,
            nSketchPropertiesType = 16,
            nSplineCurveAttributeType = 17,
            nCylinderSurfaceAttributeType = 18,
            nSphereSurfaceAttributeType = 19,
            nExtrudeSurfaceAttributeType = 20,
            nImageType = 21,
            nSatelliteDataAttributeType = 22,
            nGroupType = 23,
            nInstanceType = 24,
            APIGroupReferenceInstance = nInstanceType,
            kAPIInstance = nInstanceType,
            nLayerAttributeType = 25,
            nLayerType = 26,
            nRevitFamilyInformationType = 27,
            nFaceUVDataAttributeType = 28,
            nEdgeStyleAttributeType = 29,
            nBlendAttributeType = 30,
            nStringAttributeType = 31,
            nMeshType = 32,
            nLineMeshType = 33,
            nPointMeshType = 34,
            /// <summary>
            /// This is a count, not a type. It is one past the last valid code.
            /// </summary>
            nNumObjectTypes = 35
        }
    };


    }
