/*
 * Copies a stream through a 64 KB buffer, to the end when size is negative and otherwise at most
 * size bytes, then flushes the destination.
 */
using System;
using System.IO;

static class StreamExtension
{
    public static void Copy(this Stream source, Stream destination, long size = -1)
    {
        if (destination == null)
        {
            throw new System.ArgumentNullException("destination");
        }

        int reded = 0;
        var bytes = new byte[65536];
        if (size < 0)
        {
            while ((reded = source.Read(bytes, 0, bytes.Length)) > 0)
            {
                destination.Write(bytes, 0, reded);
            }
        }
        else
        {
            long all = 0;
            while (all < size)
            {
                // Each read is capped by the bytes left: a size of 100000 reads 65536, then 34464,
                // and a zero-byte read ends the copy early.
                reded = source.Read(bytes, 0, (int)Math.Min(bytes.Length, size - all));
                if (reded <= 0) break;
                destination.Write(bytes, 0, reded);
                all += reded;
            }
        }

        destination.Flush();
    }
}
