using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Chimera.Common;
using Chimera.ViewModels;
using IXVEVO.LogHelper;

namespace AlroTec.Android
{
    /// <summary>
    /// Runs the home screen's auto-send work queued with EnqueueWork: a ServiceAction.Scan starts
    /// the scan (progress comes through CaptureVM's events), a ServiceAction.Dispatch sends the
    /// current job. The dispatch result is kept in IsDispatch and DispatchEvent for a home screen
    /// that was paused, and broadcast under the DispatchEvent name.
    /// </summary>
    [Service(Permission = "android.permission.BIND_JOB_SERVICE")]
    public class ScanJAJobsService : Service
    {
        public static bool IsDispatch;
        public static DispatchEvent DispatchEvent;

        public static void EnqueueWork(Context context, Intent work)
        {
            context.StartService(work);
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            ServiceAction action;
            if (intent?.Action != null && Enum.TryParse(intent.Action, out action))
            {
                HandleWork(action).Forget();
            }
            return StartCommandResult.NotSticky;
        }

        private async Task HandleWork(ServiceAction action)
        {
            using (new Logging(this))
            {
                var vmMaster = ViewModelMaster.Instance;
                switch (action)
                {
                    case ServiceAction.Scan:
                        await vmMaster.CaptureVM.StartAsyncScan();
                        break;
                    case ServiceAction.Dispatch:
                    case ServiceAction.RestartDispatch:
                        IsDispatch = false;
                        try
                        {
                            DispatchEvent = await ScanJAServices.DispatchCurrentJob(true);
                        }
                        catch (Exception e)
                        {
                            Logging.WriteException(e);
                            DispatchEvent = DispatchEvent.JobError;
                        }
                        IsDispatch = true;
                        Intent resultIntent = new Intent(DispatchEvent.ToString());
                        resultIntent.PutExtra("resultfrom", "dispatch");
                        SendBroadcast(resultIntent);
                        break;
                }
            }
        }
    }
}
