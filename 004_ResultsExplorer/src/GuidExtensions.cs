/*
 * Treats Guid.Empty as the null-or-empty Guid value.
 */
using System;

static class GuidExtensions
{
    public static bool IsNullOrEmpty(this Guid guid)
    {
        return guid == Guid.Empty;
    }
}
