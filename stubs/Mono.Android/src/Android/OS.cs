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

        volatile bool _cancelled;

        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);

        /// <summary>Runs on the UI thread with the background result, unless the task was cancelled.</summary>
        protected virtual void OnPostExecute(Java.Lang.Object result)
        {
        }

        /// <summary>
        /// Runs DoInBackground on a worker thread, then OnPostExecute on the UI thread (the main
        /// looper's; with none, on the worker).
        /// </summary>
        public AsyncTask Execute(params Java.Lang.Object[] @params)
        {
            _task = Task.Run(() => Background(@params));
            return this;
        }

        /// <summary>As Execute, with DoInBackground run by the executor.</summary>
        public AsyncTask ExecuteOnExecutor(Java.Util.Concurrent.IExecutor exec, params Java.Lang.Object[] @params)
        {
            var work = new Work(() => Background(@params));
            _task = work.Result.Task;
            exec.Execute(work);
            return this;
        }

        Java.Lang.Object Background(Java.Lang.Object[] @params)
        {
            var result = DoInBackground(@params);
            var looper = Looper.MainLooper;
            if (looper != null)
                new Handler(looper).Post(() => Finish(result));
            else
                Finish(result);
            return result;
        }

        sealed class Work : Java.Lang.Object, Java.Lang.IRunnable
        {
            readonly Func<Java.Lang.Object> _background;
            public readonly TaskCompletionSource<Java.Lang.Object> Result = new TaskCompletionSource<Java.Lang.Object>();

            public Work(Func<Java.Lang.Object> background)
            {
                _background = background;
            }

            public void Run()
            {
                try
                {
                    Result.SetResult(_background());
                }
                catch (Exception e)
                {
                    Result.SetException(e);
                }
            }
        }

        void Finish(Java.Lang.Object result)
        {
            if (!_cancelled)
                OnPostExecute(result);
        }

        /// <summary>Marks the task cancelled: DoInBackground is not stopped, but OnPostExecute will not run.</summary>
        public bool Cancel(bool mayInterruptIfRunning)
        {
            if (_cancelled || (_task != null && _task.IsCompleted))
                return false;
            _cancelled = true;
            return true;
        }

        /// <summary>True once Cancel has marked the task.</summary>
        public bool IsCancelled => _cancelled;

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
