/*
 * LEDM contract for out-of-box setup: disk drive state, a cloud claim postcard, a generation
 * check, setup stage, and completion flags.
 */
using IXVEVO.DeviceServices.Definitions;
using System.Threading.Tasks;


namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ILedmOobeConfig : ILedmService
    {
        Task<bool> GetDiskDriveStateInfo(System.Action<DiskDriveStateInfoContainer> setDiskDriveStateInfo);

        Task<bool> GetGen2CloudServiceClaimPostcard(System.Action<string> setPostcard);

        Task<bool> IsGen2Device();

        Task<string> GetOobeStatusAsText();

        Task<bool> GetOobeLiveUIVersion(System.Action<string> setOobeLiveUIVersion);

        Task<bool> SetSetupOobeStage(OobeNameEnum oobeName);

        Task<bool> SetOobeConfigAppInfo();

        /// <summary>
        /// The flag written here is the one read back through GetOwsOobeCompleted's callback.
        /// </summary>
        Task<bool> SetOwsOobeCompleted(bool owsOobeCompleted);

        Task<bool> GetOwsOobeCompleted(System.Action<bool> setPwsOobeCompleted);
    }
}
