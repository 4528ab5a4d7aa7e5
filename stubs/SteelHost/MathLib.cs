// Stand-in for the steel host's math library: the generic class that part 018 names in an alias (no member of it is
// called).
namespace Autodesk.AdvanceSteel.Geometry
{
    public static class MathLib<T>
    {
    }
}
