/// <summary>
/// Null-or-empty test for object arrays that can be called on a null reference.
/// </summary>
static class ArrayExtensions
{
    public static bool IsNullOrEmpty(this object[] array)
    {
        return array == null || array.Length == 0;
    }
}
