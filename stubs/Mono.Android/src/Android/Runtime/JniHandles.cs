// Stand-in for the Android platform: the JVM's object references. A handle names one managed object
// (a Java object); every reference to it has the same number, and a count of the local and global
// references keeps it alive until they are deleted. A peer holds its Java object itself, so a Java
// object lives as long as a reference, its peer or a Java object holding it does.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Android.Runtime
{
    static class JniHandles
    {
        sealed class Entry
        {
            public WeakReference Target;
            public object Pinned;
            public int Refs;
        }

        /// <summary>Lives as long as its object; when the object is collected its handle goes.</summary>
        sealed class HandleBox
        {
            public IntPtr Handle;

            ~HandleBox()
            {
                lock (gate)
                    table.Remove ((long) Handle);
            }
        }

        static readonly object gate = new object ();
        static readonly Dictionary<long, Entry> table = new Dictionary<long, Entry> ();
        static readonly ConditionalWeakTable<object, HandleBox> ids = new ConditionalWeakTable<object, HandleBox> ();
        static readonly ConditionalWeakTable<object, IJavaObject> peers = new ConditionalWeakTable<object, IJavaObject> ();
        static long next = 0x10000;

        /// <summary>The object's handle, made on first use; it holds no reference.</summary>
        public static IntPtr IdOf(object value)
        {
            if (value == null)
                return IntPtr.Zero;
            lock (gate) {
                if (ids.TryGetValue (value, out var box))
                    return box.Handle;
                next += 8;
                box = new HandleBox { Handle = new IntPtr (next) };
                table [next] = new Entry { Target = new WeakReference (value) };
                ids.Add (value, box);
                return box.Handle;
            }
        }

        /// <summary>A new (local or global) reference to the object.</summary>
        public static IntPtr NewRef(object value)
        {
            var handle = IdOf (value);
            if (handle != IntPtr.Zero)
                AddRef (handle);
            return handle;
        }

        public static void AddRef(IntPtr handle)
        {
            lock (gate) {
                if (!table.TryGetValue ((long) handle, out var entry))
                    return;
                var target = entry.Target.Target;
                if (target == null)
                    return;
                entry.Pinned = target;
                entry.Refs++;
            }
        }

        public static void DeleteRef(IntPtr handle)
        {
            lock (gate) {
                if (!table.TryGetValue ((long) handle, out var entry) || entry.Refs == 0)
                    return;
                if (--entry.Refs == 0)
                    entry.Pinned = null;
            }
        }

        public static object Get(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (gate)
                return table.TryGetValue ((long) handle, out var entry) ? entry.Target.Target : null;
        }

        public static IJavaObject PeerOf(object javaObject)
        {
            if (javaObject == null)
                return null;
            lock (gate)
                return peers.TryGetValue (javaObject, out var peer) ? peer : null;
        }

        /// <summary>Makes peer the managed peer of the Java object the handle names, and releases the handle's reference as transfer says.</summary>
        public static object AttachPeer(IJavaObject peer, IntPtr handle, JniHandleOwnership transfer)
        {
            var javaObject = Get (handle);
            if (javaObject != null) {
                if (javaObject is AcwObject acw)
                    acw.Peer = peer;
                if (javaObject != peer)
                    lock (gate)
                        peers.AddOrUpdate (javaObject, peer);
            }
            Release (handle, transfer);
            return javaObject;
        }

        public static void DetachPeer(IJavaObject peer, object javaObject)
        {
            lock (gate) {
                if (peers.TryGetValue (javaObject, out var current) && current == peer)
                    peers.Remove (javaObject);
            }
        }

        public static void Release(IntPtr handle, JniHandleOwnership transfer)
        {
            if ((transfer & (JniHandleOwnership.TransferLocalRef | JniHandleOwnership.TransferGlobalRef)) != 0)
                DeleteRef (handle);
        }
    }
}
