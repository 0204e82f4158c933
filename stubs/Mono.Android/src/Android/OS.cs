// Stand-in for the Android platform: android.os.AsyncTask and Environment.
using System;
using System.IO;
using System.Threading.Tasks;
using Java.Util.Concurrent;

namespace Android.OS
{
    public abstract class AsyncTask : Java.Lang.Object
    {
        Task<Java.Lang.Object> _task;

        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);

        public AsyncTask Execute(params Java.Lang.Object[] @params)
        {
            _task = Task.Run(() => DoInBackground(@params));
            return this;
        }

        /// <summary>Waits for the background work; an exception it threw comes out here, as Java's ExecutionException would.</summary>
        public Java.Lang.Object Get(long timeout, TimeUnit unit)
        {
            if (!_task.Wait(unit.ToTimeSpan(timeout)))
                throw new Java.Util.Concurrent.TimeoutException();
            return _task.Result;
        }
    }

    public static class Environment
    {
        public static readonly string DirectoryDcim = "DCIM";
        public static readonly string DirectoryPictures = "Pictures";

        /// <summary>External storage is the folder "external" in the app's data folder.</summary>
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var path = Path.Combine(Android.Runtime.HostData.DataFolder, "external", type);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}
