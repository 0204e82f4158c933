// Stand-in for the Android platform: java.nio direct byte buffers, as pinned managed memory.
using System;
using System.Runtime.InteropServices;

namespace Java.Nio
{
    public abstract class Buffer : Java.Lang.Object
    {
        /// <summary>The buffer's bytes, pinned so their address stays valid while the buffer lives.</summary>
        internal readonly byte[] Bytes;
        /// <summary>The buffer's position: where the next bulk copy reads or writes.</summary>
        internal int Offset;

        internal Buffer(int capacity)
        {
            Bytes = GC.AllocateArray<byte>(capacity, pinned: true);
        }

        /// <summary>The address of the buffer's first byte.</summary>
        public IntPtr GetDirectBufferAddress()
        {
            return Marshal.UnsafeAddrOfPinnedArrayElement(Bytes, 0);
        }
    }

    public abstract class ByteBuffer : Buffer
    {
        ByteBuffer(int capacity) : base(capacity)
        {
        }

        public static ByteBuffer AllocateDirect(int capacity)
        {
            return new DirectByteBuffer(capacity);
        }

        sealed class DirectByteBuffer : ByteBuffer
        {
            public DirectByteBuffer(int capacity) : base(capacity)
            {
            }
        }
    }
}
