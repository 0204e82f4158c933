// Stand-in for Crashlytics and Fabric for Android (CrashlyticsKit, FabricSdk): records the exceptions and keys it is given.
using System;
using System.Collections.Generic;
using Android.Content;

namespace CrashlyticsKit
{
    public sealed class Crashlytics : Java.Lang.Object
    {
        static readonly Crashlytics _instance = new Crashlytics();
        readonly List<Exception> _exceptions = new List<Exception>();
        readonly Dictionary<string, object> _keys = new Dictionary<string, object>();

        Crashlytics()
        {
        }

        public static Crashlytics Instance => _instance;

        public bool IsInitialized { get; internal set; }
        public IReadOnlyList<Exception> RecordedExceptions => _exceptions;
        public IReadOnlyDictionary<string, object> Keys => _keys;

        /// <summary>
        /// Only adds the exception to RecordedExceptions; nothing is reported, unlike Crashlytics,
        /// which logs it as a non-fatal report to upload.
        /// </summary>
        public void RecordException(Exception exception) => _exceptions.Add(exception);

        public void SetBoolValue(string key, bool value) => _keys[key] = value;
    }

    public static class Initializer
    {
        public static void Initialize(Crashlytics crashlytics) => crashlytics.IsInitialized = true;
    }
}

namespace FabricSdk
{
    public sealed class Fabric : Java.Lang.Object
    {
        static readonly Fabric _instance = new Fabric();

        Fabric()
        {
        }

        public static Fabric Instance => _instance;

        public Context Context { get; internal set; }
        public bool IsInitialized => Context != null;
    }

    public static class Initializer
    {
        public static void Initialize(Fabric fabric, Context context) => fabric.Context = context;
    }
}
