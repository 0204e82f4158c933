// Stand-in for the capture SDK's Java side: com.hp.mobile.capture.sdk.debug.CaptureLogger. While started,
// it passes the session's errors (at the error log level or above) to its error listener and, when its
// configuration asks for it, writes each captured image to the output directory and tells its dump listener.
using System.Collections.Generic;
using System.IO;
using Android.Graphics;
using Android.Runtime;
using CaptureSdk.Model;

namespace CaptureSdk.Debug
{
    [JavaStandIn ("com/hp/mobile/capture/sdk/debug/CaptureLogger")]
    public class CaptureLogger
    {
        static readonly CaptureLogger logger = new CaptureLogger ();

        Configuration configuration = new Configuration ();
        object dumpListener, errorListener;
        bool started;
        int dumps;

        CaptureLogger()
        {
        }

        public static CaptureLogger getLogger() => logger;

        public Configuration getConfiguration() => configuration;
        public void setConfiguration(Configuration value) => configuration = value ?? new Configuration ();
        public object getDumpListener() => dumpListener;
        public void setDumpListener(object value) => dumpListener = value;
        public object getErrorListener() => errorListener;
        public void setErrorListener(object value) => errorListener = value;
        public bool isStarted() => started;
        public void start() => started = true;
        public void stop() => started = false;

        internal void Report(Java.Lang.Exception error)
        {
            if (started && errorListener != null && configuration.getLogLevel () >= Configuration.LOG_LEVEL_ERROR)
                JavaStandIns.Call (errorListener, "onError", "(Ljava/lang/Exception;)V", error);
        }

        internal void Dump(Image image)
        {
            var directory = configuration.getOutputDirectoryPath ();
            if (!started || !configuration.isCapturedImageDump () || directory == null)
                return;
            Directory.CreateDirectory (directory);
            var path = System.IO.Path.Combine (directory, "capture_" + (++dumps) + ".jpg");
            using (var stream = File.Create (path))
                image.getBitmap ().Compress (Bitmap.CompressFormat.Jpeg, 90, stream);
            if (dumpListener != null) {
                var details = new Dictionary<object, object> {
                    ["width"] = new Java.Lang.Integer (image.getBitmap ().Width),
                    ["height"] = new Java.Lang.Integer (image.getBitmap ().Height),
                };
                JavaStandIns.Call (dumpListener, "onCapturedImageDump", "(Lcom/hp/mobile/capture/sdk/debug/CaptureLogger;Ljava/lang/String;Ljava/util/Map;)V", this, path, details);
            }
        }

        [JavaStandIn ("com/hp/mobile/capture/sdk/debug/CaptureLogger$Configuration")]
        public class Configuration
        {
            public const int LOG_LEVEL_NONE = 0;
            public const int LOG_LEVEL_ERROR = 1;
            public const int LOG_LEVEL_WARNING = 2;
            public const int LOG_LEVEL_INFO = 3;

            bool capturedImageDump;
            int logLevel = LOG_LEVEL_ERROR;
            string outputDirectory;

            public bool isCapturedImageDump() => capturedImageDump;
            public void setCapturedImageDump(bool value) => capturedImageDump = value;
            public int getLogLevel() => logLevel;
            public void setLogLevel(int value) => logLevel = value;
            public string getOutputDirectoryPath() => outputDirectory;
            public void setOutputDirectory(string path) => outputDirectory = path;
        }
    }
}
