/*
 * Carries one FormIt camera pose (eye, forward and up) into a Revit 3D view.
 */
using Autodesk.Revit.DB;

namespace LaunchFormIt
{
    public class CameraData
    {
        public XYZ m_eye;
        public XYZ m_forward;
        public XYZ m_upProj;
    }
}
