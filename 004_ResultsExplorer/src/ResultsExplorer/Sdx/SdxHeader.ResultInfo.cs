using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using Autodesk.Revit.DB;

namespace ResultsExplorer.Sdx
{
    /// <summary>
    /// Holds model items keyed by integer and decides how each result kind is drawn on them.
    /// </summary>
    public partial class SdxHeader : SdxMultiFormatItem 
    {
#if false // declared in SdxHeader.Properties.cs
        public SdxDictionary<int, SdxModelItem> Element { get; set; }
#endif

        /// <summary>
        /// Picks the display style and drawing direction for one result kind from the item's local
        /// axes. Direction is updated in place. Every case except the bar point load reads
        /// modelItem.Lcs, so Lcs must be set.
        /// </summary>
        protected void SetModelItemResultInfo(SdxModelItem modelItem, SdxResultItemInfo resultItemInfo, bool isVertElem = false)
        {
            // Only the deformation and reaction force cases set IsVector, so every other kind ends
            // with it false. IsDeformation is not cleared here and only the deformation case sets
            // it.
            resultItemInfo.IsVector = false;
            switch (resultItemInfo.Physical)
            {
                case SdxData.EPhysical.I_RES_DEFORMATION:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.IsDeformation = true;
                    resultItemInfo.IsVector = true;
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DEFORMATION;
                    break;
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FX:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FX_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FY:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FY_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FZ:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MX:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MX_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MY:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MY_TOP:
                    // MY is the only moment drawn against a local axis, along −Z.
                    resultItemInfo.Direction.Set(-modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MZ:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX:
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY:
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ:
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SFX:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX:
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM:
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY:
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM:
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ:
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RX:
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM:
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RX_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RY:
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM:
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RY_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ:
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_FX:
                case SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_FX_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisX);
                    resultItemInfo.IsVector = true;
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_FY:
                case SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_FY_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.IsVector = true;
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;
                case SdxData.EPhysical.I_LTD_POINT_LOAD_BAR_FZ:
                    // Bar point loads point along global Z whatever the member's orientation.
                    // Surface point loads below use the local Z instead.
                    resultItemInfo.Direction.Set(0, 0, 1);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;                    
                    break;
                case SdxData.EPhysical.I_LTD_POINT_LOAD_SURF_FZ:                    
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_FZ:
                case SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_FZ_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.IsVector = true;
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;
                // Reaction moments are displayed as vectors but leave IsVector false, unlike
                // reaction forces.
                case SdxData.EPhysical.I_EVT_REACTION_MX:
                case SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_MX_TOP:
                        resultItemInfo.Direction.Set(modelItem.Lcs.BasisX);
                        resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                        break;
                case SdxData.EPhysical.I_EVT_REACTION_MY:
                case SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_MY_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_MZ:
                case SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_MZ_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;
                // Opposite reinforcement faces take opposite signs: top +Z, bottom −Z, right +Y,
                // left −Y.
                case SdxData.EPhysical.I_REINF_BAR_AS_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_REINF_BAR_AS_BOTTOM:
                    resultItemInfo.Direction.Set(-modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_REINF_BAR_AS_LEFT:
                    resultItemInfo.Direction.Set(-modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_REINF_BAR_AS_RIGHT:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_RES_OTHER_BAR:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                // Any kind not listed is drawn as a diagram along local Z. A kind that needs
                // another direction or style needs its own case.
                default:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
            }
        }

        /// <summary>
        /// Builds the local axes of a straight member from its direction and its roll gamma about
        /// its own axis. Only the basis vectors are set, so the origin is always left at zero.
        /// </summary>
        internal static Transform GetLocalPlane(Curve curve, Element element, double gamma)
        {
            Transform plane = Transform.Identity;
            
            // Only a curve that tessellates to exactly two points, a straight line, gets local
            // axes. A curved member returns the identity transform.
            IList<XYZ> points = curve.Tessellate();
            if (points.Count == 2)
            {
                {
                    if (element is FamilyInstance)
                    {
                        FamilyInstance fi = element as FamilyInstance;
                        Location li = fi.Location;
                        if (li is LocationPoint)
                        {
                            // For a column placed by a point, the location's rotation replaces the
                            // gamma passed in. Every other element keeps the caller's value, in
                            // radians.
                            if (fi.StructuralType == Autodesk.Revit.DB.Structure.StructuralType.Column)
                                gamma = (li as LocationPoint).Rotation;
                        }
                    }
                }

                XYZ vx, vy, vz;
                // X runs from the first tessellated point to the last. Reversing the curve flips X
                // and, through the cross products, Z as well.
                vx = points[1] - points[0];
                vx = vx.Normalize();

                // This tests for a near-vertical member on the unit direction. Here global Z × vx
                // would be almost zero and could not be normalized, so local Y is built from gamma
                // instead.
                if (Math.Abs(vx.X) < 1e-05 && Math.Abs(vx.Y) < 1e-05)
                {
                    plane.BasisX = vx;
                    // For a vertical member, gamma is the angle of local Y from global X, measured
                    // counterclockwise seen from above. With vx = (0,0,1) and gamma = 0, Y =
                    // (1,0,0) and Z = X × Y = (0,1,0). With vx pointing down, Z = (0,-1,0).
                    plane.BasisY = new XYZ(Math.Cos(gamma), Math.Sin(gamma), 0);
                    plane.BasisZ = plane.BasisX.CrossProduct(plane.BasisY);
                }
                else
                {
                    plane.BasisX = vx;
                    // Local Y is kept horizontal, so local Z leans toward global up. For vx =
                    // (1,0,0), Y = (0,1,0) and Z = (0,0,1).
                    vy = XYZ.BasisZ.CrossProduct(vx);
                    vy = vy.Normalize();
                    plane.BasisY = vy;
                    vz = plane.BasisX.CrossProduct(plane.BasisY);
                    vz = vz.Normalize();
                    plane.BasisZ = vz.Normalize();

                    // Calculating the local coordinate system using Vx, Vy and Vz vectors. This matrix will be the local coordinate system to the element.
                    Matrix3D firstMatrix = new Matrix3D();
                    {
                        // The columns hold the axes. Only the 3×3 part is read back below.
                        firstMatrix.M11 = vx.X;
                        firstMatrix.M12 = vy.X;
                        firstMatrix.M13 = vz.X;
                        firstMatrix.M21 = vx.Y;
                        firstMatrix.M22 = vy.Y;
                        firstMatrix.M23 = vz.Y;
                        firstMatrix.M31 = vx.Z;
                        firstMatrix.M32 = vy.Z;
                        firstMatrix.M33 = vz.Z;
                    }

                    Matrix3D rotMatrix = new Matrix3D();
                    {
                        // Negating gamma here rolls the axes by minus gamma about local X. The
                        // product's columns come out as Y' = cos g·vy − sin g·vz and Z' = sin g·vy
                        // + cos g·vz. For a beam along global X with gamma = 90°, Y becomes
                        // (0,0,-1) and Z becomes (0,1,0).
                        double gammaForM = -gamma;
                        double m11 = 1, m12 = 0, m13 = 0, m21 = 0, m22 = Math.Cos(gammaForM), m23 = -Math.Sin(gammaForM), m31 = 0, m32 = Math.Sin(gammaForM), m33 = Math.Cos(gammaForM);
                        rotMatrix.M11 = m11;
                        rotMatrix.M12 = m12;
                        rotMatrix.M13 = m13;
                        rotMatrix.M21 = m21;
                        rotMatrix.M22 = m22;
                        rotMatrix.M23 = m23;
                        rotMatrix.M31 = m31;
                        rotMatrix.M32 = m32;
                        rotMatrix.M33 = m33;
                    }

                    // Column 1 of the product stays vx, so the roll never changes local X.
                    Matrix3D localCoordinateSystemForM = Matrix3D.Multiply(firstMatrix, rotMatrix);
                    plane.BasisX = new XYZ(localCoordinateSystemForM.M11, localCoordinateSystemForM.M21, localCoordinateSystemForM.M31);
                    plane.BasisY = new XYZ(localCoordinateSystemForM.M12, localCoordinateSystemForM.M22, localCoordinateSystemForM.M32);
                    plane.BasisZ = new XYZ(localCoordinateSystemForM.M13, localCoordinateSystemForM.M23, localCoordinateSystemForM.M33);
                }
            }

            return plane;

        }
    }
}
