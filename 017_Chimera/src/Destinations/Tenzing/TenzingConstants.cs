/*
 * Holds string constants in four groups: identifiers for upload destinations, their display names,
 * the states a destination can report, and the states of a job. Some values, such as "processing",
 * "cancelled" and "error", appear in both state groups.
 */
namespace Destinations.Tenzing
{
    public class TenzingConstants
    {
        public const string OriginatorDetailType = @"com.hp.personalization.service.smarttask.resource.originatorDetail.type.desktop.platform.windows.version.1";
        public const string RepositoryFailedReason = @"repository:failed";
        public const string RepositoryUnauthErrorCode = @"JWF100003";

        /// <summary>
        /// Lower-case identifiers; each has a matching display string below whose name adds
        /// Display.
        /// </summary>
        public const string DestinationEmail = @"email";
        public const string DestinationBox = @"box";
        public const string DestinationDropBox = @"dropbox";
        public const string DestinationOneDrive = @"onedrive";
        public const string DestinationGoogleDrive = @"googledrive";
        public const string DestinationEvernote = @"evernote";
        public const string DestinationQuickBooks = @"quickbooks";

        public const string DestinationEmailDisplay = @"Email";
        public const string DestinationBoxDisplay = @"Box";
        public const string DestinationDropBoxDisplay = @"Dropbox";
        public const string DestinationOneDriveDisplay = @"One Drive";
        public const string DestinationGoogleDriveDisplay = @"Google Drive";
        public const string DestinationEvernoteDisplay = @"Evernote";
        public const string DestinationQuickBooksDisplay = @"QuickBooks";

        /// <summary>
        /// Destination state strings mix styles, as in waitForInput and need_authz, so each must be
        /// used exactly as spelled.
        /// </summary>
        public const string DestinationStateNone = @"none";
        public const string DestinationStateWaitForInput = @"waitForInput";
        public const string DestinationStateProcessing = @"processing";
        public const string DestinationStatePaused = @"paused";
        public const string DestinationStateCompleted = @"completed";
        public const string DestinationStateError = @"error";
        public const string DestinationStateNeedAuthz = @"need_authz";
        public const string DestinationStateancelled = @"cancelled";

        /// <summary>
        /// Job states; processing, cancelled and error share their text with destination states, so
        /// a value alone does not show which group it came from.
        /// </summary>
        public const string JobStateAddPages = @"add_pages";
        public const string JobStateSubmitted = @"submitted";
        public const string JobStateProcessing = @"processing";
        public const string JobStateComplete = @"complete";
        public const string JobStateRetry = @"retry";
        public const string JobStateCheckDestinations = @"check_destinations";
        public const string JobStateCancelled = @"cancelled";
        public const string JobStateError = @"error";
    }
}
