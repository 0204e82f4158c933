using System.Runtime.Serialization;
using Chimera.ViewModels;

namespace Chimera.Destinations.DataModel
{
    public enum DestinationIcon
    {
        None,
        Folder,
        Email,
        Dropbox,
        Box,
        OneDrive,
        GoogleDrive,
        Blank,
        Cloud,
        DefaultFolder,
        Fax,
        File,
        FolderBox,
        FolderDropBox,
        FolderEvernote,
        FolderGoogle,
        FolderOneDrive,
        JPEG,
        Mixed,
        NotApplicable,
        Note,
        Others,
        PDF,
        Print,
        RSideload,
        RSideloadOneTouch,
        Slingbox,
    }

    /// <summary>
    /// A separate type from Chimera.ViewModels.DestinationState, which has different members.
    /// </summary>
    [DataContract]
    public enum DestinationState
    {
        Idle,
        Delivering,
        Complete,
        Retry,
        Failure,
        DestAuth,
        Cancelled,
        Dispatched,
        Dispatching,
        ErrorAccountNotConnected,
        ErrorDestinationNotAuthorized,
        Incomplete,
        Pending,
        PendingCountExceeded,
        Success,
    }
}
