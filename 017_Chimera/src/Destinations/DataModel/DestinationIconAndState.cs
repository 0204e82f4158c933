/*
 * Enumerates icons and delivery states for destinations. In DestinationIcon, DefaultFolder and the
 * Folder-prefixed members after DefaultFolder are aliases that share a value with a base icon, for
 * example FolderBox equals Box (4).
 */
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
        Fax,
        File,
        FolderEvernote,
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
        DefaultFolder = Folder,
        FolderBox = Box,
        FolderDropBox = Dropbox,
        FolderGoogle = GoogleDrive,
        FolderOneDrive = OneDrive,
    }

    /// <summary>
    /// Inside this namespace, this DestinationState hides the same-named enum in
    /// Chimera.ViewModels, so code that imports both namespaces must qualify the name.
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
