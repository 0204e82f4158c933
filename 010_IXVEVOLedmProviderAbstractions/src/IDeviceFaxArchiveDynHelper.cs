/*
 * Fax archive operations a helper exposes for the device. Each method returns Task<bool>, and any
 * value it reads comes back through an Action callback.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IDeviceFaxArchiveDynHelper : ILedmHelper
    {
        Task<bool> IsDeviceFaxArchiveEnabled(Action<bool> setDeviceFaxArchiveEnabled);
        Task<bool> GetDigitalFaxSettingsFromDevice(Action<DigitalFaxSettings> setDigitalFaxSettings);
        Task<bool> ChangeFaxArchiveDestinationToDevice(ArchiveDesinationType archiveDestinationType);
        Task<bool> ConfigureFaxToEmail(DigitalFaxSettings digitalFaxSettings);
        Task<bool> ConfigureFaxToNetworkFolder(DigitalFaxSettings digitalFaxSettings);
        Task<bool> InitiateDigitalFaxTestInDevice();
        /// <summary>
        /// The test status comes back as a DigitalSendStatusCodesType, the same type the email and
        /// folder test-status reads use.
        /// </summary>
        Task<bool> GetDigitalFaxTestStatusFromDevice(Action<DigitalSendStatusCodesType> setTestStatus);
    }
}
