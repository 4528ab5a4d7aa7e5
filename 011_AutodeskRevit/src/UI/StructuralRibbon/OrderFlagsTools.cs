/*
 * Packs OrderFlags into the upper 32 bits of a long and the sort order into the lower 32, with
 * helpers to split and compare them.
 */
namespace Autodesk.Revit.UI.StructuralRibbon
{
    public static class OrderFlagsTools
    {
        public static long MakeOrder(long order, OrderFlags flags)
        {
            return ((long)flags) << 32 | order;
        }

        public static int Compare(long order1, long order2)
        {
            // Flags are ignored here.
            return GetOrder(order1).CompareTo(GetOrder(order2));
        }

        public static OrderFlags GetFlags(long order)
        {
            return (OrderFlags)((int)(order >> 32));
        }

        public static long GetOrder(long order)
        {
            return (int)(order & uint.MaxValue);
        }
    }
}
