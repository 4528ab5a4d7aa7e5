/*
 * Gives the floored milliseconds since the Unix epoch; the DateTime Kind is ignored.
 */
using System;

static class DateTimeExtension {
    public static double ToUnixTimestamp(this DateTime datetime) {
        var origin = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        return Math.Floor((datetime - origin).TotalMilliseconds);
    }
}
