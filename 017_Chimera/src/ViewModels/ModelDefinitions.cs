/*
 * Shared view-model enumerations and delegates for selection, rotation, capture, destination and
 * job state, plus the DataModel job enums. Several enums declare alias members that reuse another
 * member's value. Aliases therefore compare equal, cannot both be case labels in one switch, and
 * ToString on such a value may print either name. DestinationState here is distinct from the
 * imported Chimera.Destinations.DataModel.DestinationState.
 */
using System.Net.Http.Headers;
using Chimera.Common;
using Chimera.Discovery.DataModel;
using PCLStorage;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Chimera.Scan.DataModel;
using Chimera.Destinations.DataModel;

namespace Chimera.ViewModels
{
    public static class StatePairKnownValues
    {
        /// <summary>
        /// As a const, the text is copied into callers at compile time, so changing it requires
        /// recompiling them.
        /// </summary>
        public const string CameraShortcutAdded = "CameraShortcutAdded";
    }
    /// <summary>
    /// SelectAll aliases On (0) and Unselect aliases Off (1); Toggle (2) has no alias.
    /// </summary>
    public enum SelectOp
    {
        On,
        Off,
        Toggle,
        SelectAll = On,
        Unselect = Off,
    }

    /// <summary>
    /// Clockwise aliases Right (1) and CounterclockWise aliases Left (0).
    /// </summary>
    public enum RDirection
    {
        Left,
        Right,
        UpsideDown,
        Clockwise = Right,
        CounterclockWise = Left,
    }

    /// <summary>
    /// Generic aliases Scanner, so both are value 0 and the default TemplateType.
    /// </summary>
    public enum TemplateType
    {
        Scanner,
        Camera,
        Generic = Scanner,
    }

    public enum DestinationState
    {
        Undefined,
        Selected,
        Configured,
        Created,
        Waiting,
        TimedOut,
        MissingCredentials,
        LimitOfCreditsReached,
    }

    /// <summary>
    /// Capturing and Scanning both alias Processing (1), Error aliases ScanError (4) and
    /// Unreachable aliases ScanUnreachable (3).
    /// </summary>
    public enum CaptureState
    {
        Idle,
        Processing,
        Canceled,
        ScanUnreachable,
        ScanError,
        Cancelled = Canceled,
        Capturing = Processing,
        Error = ScanError,
        Neutral = Idle,
        Scanning = Processing,
        Unreachable = ScanUnreachable,
    }

    public delegate void CurrentJobChange(DataModel.Job CurrJob, bool AddnotRemove);

    /// <summary>
    /// The default is LocalCopyComplete (0) and Success is 30; OutOfMemory (27) is a different
    /// value from OutOfMemoryFailure (6).
    /// </summary>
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
        AddShortcutFrdHomePageLoginResult,
        AddShortcutTaskAbout2Return,
        AddShortcutTaskStacked,
        AuthorizationRequired,
        Copy,
        CopyTooBig,
        DestinationNotReachable,
        DestinationRejectedFiles,
        DetailViewDestinationLaunchedEvent,
        DetailViewDestinationSelectedEvent,
        EmailAndCopy,
        EmailAndThumbnailTooBig,
        EmailTooBig,
        JobCancelled,
        JobError,
        LaunchedShortcutSetup,
        LaunchedShortcutSetupFromHomePageEvent,
        NoDestinationReached,
        OutOfMemory,
        Share,
        ShareTooBig,
        Success,
        ThumbnailDestinationTooBig,
    }
    public delegate void DispatchEventDelegate(DispatchEvent DE, string jobId);

    namespace DataModel
    {
        /// <summary>
        /// Dispatching aliases Delivering (2), Failed aliases Failure (4) and Submitted aliases
        /// Uploading (1); a zeroed value reads Created.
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
            NotRequired,
            SendingImages,
            Default,
            CancelledUserFull,
            CountingDispatched,
            Dispatched,
            InternalClientError,
            LargeFiles,
            None,
            OneDestinationError,
            PendingFailure,
            PendingFull,
            Printed,
            Registered,
            SignInToSend,
            UploadError,
            UploadSuccess,
            Dispatching = Delivering,
            Failed = Failure,
            Submitted = Uploading,
        }
        /// <summary>
        /// NoCurrentJob is 0, so an unassigned JobState reads as NoCurrentJob.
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
    }
}
