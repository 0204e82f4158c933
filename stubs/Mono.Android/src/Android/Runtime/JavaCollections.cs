// Stand-in for the Android platform: java.util.List and java.util.Map seen from managed code. A Java list
// or map is a managed IList / IDictionary of Java objects; these wrap one and give its elements' peers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Android.Runtime
{
    [Register ("java/util/ArrayList", DoNotGenerateAcw=true)]
    public class JavaList<T> : Java.Lang.Object, IList<T>
    {
        readonly IList items;

        /// <summary>
        /// The only constructor is private, so a JavaList&lt;T&gt; comes only from FromJniHandle,
        /// unlike Xamarin.Android, whose JavaList&lt;T&gt; also has public constructors for a new
        /// empty list and for a list filled from a collection.
        /// </summary>
        JavaList(IList items)
        {
            this.items = items;
        }

        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            var items = (IList) JniHandles.Get (handle);
            JniHandles.Release (handle, transfer);
            return new JavaList<T> (items);
        }

        public static IntPtr ToLocalJniHandle(IList<T> items)
        {
            if (items == null)
                return IntPtr.Zero;
            if (items is JavaList<T> list)
                return JniHandles.NewRef (list.items);
            return JniHandles.NewRef (items.Select (JavaObjectOf).ToList ());
        }

        internal static object JavaObjectOf(T value)
        {
            return value is IJavaObject peer ? JniHandles.Get (peer.Handle) : value;
        }

        static T PeerOf(object javaObject)
        {
            if (javaObject == null || javaObject is T)
                return (T) javaObject;
            return (T) JavaStandIns.GetObject (JniHandles.IdOf (javaObject), JniHandleOwnership.DoNotTransfer, typeof (T));
        }

        public T this [int index] {
            get => PeerOf (items [index]);
            set => items [index] = JavaObjectOf (value);
        }

        public int Count => items.Count;
        public bool IsReadOnly => items.IsReadOnly;
        public void Add(T item) => items.Add (JavaObjectOf (item));
        public void Clear() => items.Clear ();
        public bool Contains(T item) => items.Contains (JavaObjectOf (item));
        public int IndexOf(T item) => items.IndexOf (JavaObjectOf (item));
        public void Insert(int index, T item) => items.Insert (index, JavaObjectOf (item));
        public void RemoveAt(int index) => items.RemoveAt (index);

        public bool Remove(T item)
        {
            int index = IndexOf (item);
            if (index < 0)
                return false;
            items.RemoveAt (index);
            return true;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < items.Count; i++)
                array [arrayIndex + i] = this [i];
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < items.Count; i++)
                yield return this [i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator ();
    }

    [Register ("java/util/HashMap", DoNotGenerateAcw=true)]
    public class JavaDictionary<K, V> : Java.Lang.Object, IDictionary<K, V>
    {
        readonly IDictionary map;

        /// <summary>
        /// The only constructor is private, so a JavaDictionary&lt;K, V&gt; comes only from
        /// FromJniHandle, unlike Xamarin.Android, whose JavaDictionary&lt;K, V&gt; also has public
        /// constructors for a new empty map and for a map filled from a dictionary.
        /// </summary>
        JavaDictionary(IDictionary map)
        {
            this.map = map;
        }

        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            var map = (IDictionary) JniHandles.Get (handle);
            JniHandles.Release (handle, transfer);
            return new JavaDictionary<K, V> (map);
        }

        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary)
        {
            if (dictionary == null)
                return IntPtr.Zero;
            if (dictionary is JavaDictionary<K, V> d)
                return JniHandles.NewRef (d.map);
            var map = new Dictionary<object, object> ();
            foreach (var pair in dictionary)
                map [JavaList<K>.JavaObjectOf (pair.Key)] = JavaList<V>.JavaObjectOf (pair.Value);
            return JniHandles.NewRef (map);
        }

        static TValue PeerOf<TValue>(object javaObject)
        {
            if (javaObject == null || javaObject is TValue)
                return (TValue) javaObject;
            if (typeof (TValue) == typeof (string))
                return (TValue) (object) javaObject.ToString ();
            return (TValue) JavaStandIns.GetObject (JniHandles.IdOf (javaObject), JniHandleOwnership.DoNotTransfer, typeof (TValue));
        }

        public V this [K key] {
            get => map.Contains (JavaList<K>.JavaObjectOf (key)) ? PeerOf<V> (map [JavaList<K>.JavaObjectOf (key)]) : throw new KeyNotFoundException ();
            set => map [JavaList<K>.JavaObjectOf (key)] = JavaList<V>.JavaObjectOf (value);
        }

        public ICollection<K> Keys => map.Keys.Cast<object> ().Select (PeerOf<K>).ToList ();
        public ICollection<V> Values => map.Values.Cast<object> ().Select (PeerOf<V>).ToList ();
        public int Count => map.Count;
        public bool IsReadOnly => map.IsReadOnly;
        public void Add(K key, V value) => map.Add (JavaList<K>.JavaObjectOf (key), JavaList<V>.JavaObjectOf (value));
        public void Add(KeyValuePair<K, V> item) => Add (item.Key, item.Value);
        public void Clear() => map.Clear ();
        public bool Contains(KeyValuePair<K, V> item) => TryGetValue (item.Key, out var v) && Equals (v, item.Value);
        public bool ContainsKey(K key) => map.Contains (JavaList<K>.JavaObjectOf (key));

        public bool Remove(K key)
        {
            if (!ContainsKey (key))
                return false;
            map.Remove (JavaList<K>.JavaObjectOf (key));
            return true;
        }

        public bool Remove(KeyValuePair<K, V> item) => Contains (item) && Remove (item.Key);

        public bool TryGetValue(K key, out V value)
        {
            var found = ContainsKey (key);
            value = found ? this [key] : default;
            return found;
        }

        public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex)
        {
            foreach (var pair in this)
                array [arrayIndex++] = pair;
        }

        public IEnumerator<KeyValuePair<K, V>> GetEnumerator()
        {
            foreach (DictionaryEntry entry in map)
                yield return new KeyValuePair<K, V> (PeerOf<K> (entry.Key), PeerOf<V> (entry.Value));
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator ();
    }
}
