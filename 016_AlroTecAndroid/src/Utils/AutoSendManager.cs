/*
 * Keeps one lazily created instance that holds the auto-send status and the fulfillment stage as
 * public fields, so any screen can read or change them. The shortcut grid sets the status to
 * StartScan when auto-send is on, before navigating.
 */
namespace AlroTec.Android.Utils
{
    internal class AutoSendManager
    {
        static AutoSendManager instance;
        public AutoSendStatus status;
        public FulfillmentStages fulfillmentStage;
        public enum AutoSendStatus
        {
            None = 0,
            Started,
            StartScan,
            Scanning,
            CaptureCompleted,
            StartDispatch,
            Dispatching
        }
        public enum FulfillmentStages
        {
            None = 0,
            DestSettings,
            DestSettingsNA,
            FileName,
            Login,
            EmailSettings,
            Dispatch,
        }
        public static AutoSendManager Instance
        {
            get
            {
                // The instance is made on first read and then reused by every caller.
                if (instance == null)
                {
                    instance = new AutoSendManager();
                }
                return instance;
            }

        }
    }
}
