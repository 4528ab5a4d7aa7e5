// Stand-in for the host API: a colour (red, green, blue). It stands in the analysis namespace here, where its
// callers (004's display styles) import it, so that it does not clash with System.Drawing.Color in the parts
// that import both the host's DB namespace and System.Drawing.
namespace Autodesk.Revit.DB.Analysis
{
    public class Color
    {
        public Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
    }
}
