/*
 * Cuts a string of at least count characters back to whole words and appends end_string.
 */
using System;
using System.Text.RegularExpressions;

static class StringExtensions
{
    public static string Truncate(this string @this, int count, string end_string = "...")
    {
        if (@this.Length >= count)
        {
            // "hello big world" at 10 splits into hello, big and an empty piece; dropping the last
            // piece gives "hello big...".
            var s = Regex.Split(@this.Substring(0, count), @"\W+");
            int s_length = s.Length;
            if (s_length > 1) s_length--;
            return string.Join(" ", s, 0, s_length) + end_string;
        }
        return @this;
    }
}
