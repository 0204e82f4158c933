/*
 * Carries a device id and two flags. The constructor starts DeviceId empty and ClaimStatus false,
 * but ScanToNc true, so that flag defaults on.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public class DiskDriveStateInfoContainer
    {
        public string DeviceId { get; set; }
        public bool ClaimStatus { get; set; }
        public bool ScanToNc { get; set; }

        public DiskDriveStateInfoContainer()
        {
            DeviceId = "";
            ClaimStatus = false;
            ScanToNc = true;
        }
    }
}
