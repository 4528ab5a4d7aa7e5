/*
 * Treats a null collection or one with a Count of zero as empty.
 */
using System.Collections;

static class CollectionExtensions
{
    public static bool IsNullOrEmpty(this ICollection collection)
    {
        return collection == null || collection.Count == 0;
    }
}
