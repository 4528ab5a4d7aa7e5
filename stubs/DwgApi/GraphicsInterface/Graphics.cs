// Stand-in for the DWG host API's graphics interface: the drawing context an object draws in and the traits of
// what it draws (colour, layer, line type, fill, ...), set by the drawing object and read back by the display.
using System;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public abstract class Context
    {
        public abstract Database Database { get; }

        public abstract bool IsBoundaryClipping { get; }

        public abstract bool IsPlotGeneration { get; }

        public abstract bool IsPostScriptOut { get; }
    }

    public enum FillType
    {
        FillNever
    }

    public enum ShadowFlags
    {
        ShadowsIgnore
    }

    public class Fill
    {
    }

    public class Mapper
    {
    }

    public abstract class SubEntityTraits
    {
        public abstract short Color { get; set; }

        public abstract int DrawFlags { get; set; }

        public abstract Fill Fill { get; set; }

        public abstract FillType FillType { get; set; }

        public abstract ObjectId Layer { get; set; }

        public abstract ObjectId LineType { get; set; }

        public abstract double LineTypeScale { get; set; }

        public abstract LineWeight LineWeight { get; set; }

        public abstract Mapper Mapper { get; set; }

        public abstract ObjectId Material { get; set; }

        public abstract PlotStyleDescriptor PlotStyleDescriptor { get; set; }

        public abstract bool Sectionable { get; set; }

        public abstract bool SelectionOnlyGeometry { get; set; }

        public abstract ShadowFlags ShadowFlags { get; set; }

        public abstract double Thickness { get; set; }

        public abstract Transparency Transparency { get; set; }

        public abstract EntityColor TrueColor { get; set; }

        public abstract ObjectId VisualStyle { get; set; }

        public abstract void SetSelectionMarker(IntPtr markerId);
    }
}
