// Stand-in for the steel host's runtime helpers: an unmanaged buffer that native calls fill or read, copied to and
// from managed bytes, and freed when the manager is disposed.
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Runtime
{
    public sealed class MarshalBufferManager : IDisposable
    {
        public MarshalBufferManager(int size)
        {
            BufferSize = size;
            Buffer = Marshal.AllocHGlobal(Math.Max(size, 1));
        }

        public MarshalBufferManager(byte[] data)
            : this(data.Length)
        {
            Marshal.Copy(data, 0, Buffer, data.Length);
        }

        public IntPtr Buffer { get; private set; }

        public int BufferSize { get; private set; }

        /// <summary>A copy of the buffer's bytes.</summary>
        public byte[] GetBytes()
        {
            byte[] bytes = new byte[BufferSize];
            Marshal.Copy(Buffer, bytes, 0, BufferSize);
            return bytes;
        }

        /// <summary>Frees a buffer that a native call allocated for its caller.</summary>
        public static void Free(IntPtr buffer)
        {
            if (buffer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public void Dispose()
        {
            Free(Buffer);
            Buffer = IntPtr.Zero;
            BufferSize = 0;
        }
    }
}
