/*
 * Update states listed alphabetically from Available (0) to NotAvailable (12), so comparing
 * numeric values says nothing about how far an update has got.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum FWUpdateStatus
    {
        Available,
        Cancelling,
        CheckFailed,
        Checking,
        DownloadFailed,
        DownloadPreparation,
        Downloading,
        Idle,
        InstallFailed,
        InstallPreparation,
        InstallReady,
        InstallSuccess,
        NotAvailable
    }
}
