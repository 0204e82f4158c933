/*
 * Callbacks for a captured-image task: completion with file and mode, status updates, errors, and
 * cancellation.
 */
namespace AlroTec.Android.interfaces
{
    interface CapturedImageTaskCallback
    {
        void OnTaskComplete(string file, int captureMode);

        void OnStatusUpdate(int resid);

        void OnError(string file);

        bool IsCancelled();

        void OnCancel(string file);
    }
}
