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
        GoogleDrive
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
    }
}
