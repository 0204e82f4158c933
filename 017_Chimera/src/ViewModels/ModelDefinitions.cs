using Chimera.Plugins;
using System.Net.Http.Headers;
using Chimera.Common;
using Chimera.Discovery.DataModel;
using PCLStorage;
using Chimera.Util;
using Newtonsoft.Json.Linq;
using Chimera.Util.FileManager;
using Plugin.Connectivity;
using Chimera.Scan.DataModel;
using Chimera.Destinations.DataModel;
using Chimera.ViewModels.Localization;

namespace Chimera.ViewModels
{
    public static class StatePairKnownValues
    {
        public const string CameraShortcutAdded = "CameraShortcutAdded";
    }
    /// <summary>
    /// Toggle flips the current selection; On and Off set it outright.
    /// </summary>
    public enum SelectOp
    {
        On,
        Off,
        Toggle,
    }

    public enum RDirection
    {
        Left,
        Right,
        UpsideDown
    }

    public enum TemplateType
    {
        Scanner,
        Camera
    }

    public enum DestinationState
    {
        Undefined,
        Selected,
        Configured,
    }

    public enum CaptureState
    {
        Idle,
        Processing,
        Canceled,
        ScanUnreachable,
        ScanError
    }

    /// <summary>
    /// AddnotRemove is true when the job is added and false when it is removed.
    /// </summary>
    public delegate void CurrentJobChange(DataModel.Job CurrJob, bool AddnotRemove);

    public enum DispatchEvent
    {
        LocalCopyComplete,
        Processing,
        PauseNoNetwork,
        CredentialsNeeded,
        OversizedEmail,
        OversizedFile,
        OutOfMemoryFailure,
        UnrecoverableFailure,
        DispatchError,
    }
    /// <summary>
    /// jobId identifies the job the event applies to.
    /// </summary>
    public delegate void DispatchEventDelegate(DispatchEvent DE, string jobId);

    namespace DataModel
    {
        /// <summary>
        /// HillaryAuth and TenzingAuth hold a job until that service is authorized; TenzingAuth
        /// comes last, so the existing values are unchanged.
        /// </summary>
        public enum JobDispatchState
        {
            Created,
            Uploading,
            Delivering,
            NetworkUnavailable,
            Failure,
            HillaryAuth,
            AttentionNeeded,
            CancelRequested,
            Cancelled,
            CompleteWithFailures,
            Complete,
            Error,
            TenzingAuth,
        }
        /// <summary>
        /// NoCurrentJob is the zero value, so a default JobState means no job.
        /// </summary>
        public enum JobState
        {
            NoCurrentJob,
            Created,
            Scanning,
            CaptureComplete,
            Dispatching,
            DispatchComplete,
            JobComplete,
            Error,
        }

        public delegate void JobStateDelegate(Job CurrJob);
    }
}
