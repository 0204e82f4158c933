/*
 * Manages scan-to-network-folder profiles on the device in the same shape as the email service
 * contract: feature check, listing, storing, testing and deleting. The test and delete calls name
 * a profile by a URI string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IFolderServiceDynHelper : ILedmHelper
    {
        Task<bool> HasScanToFolderFeature(Action<bool> setHasScanToFolder, Action<bool> setHasFolderTest);
        Task<bool> GetScanToNetworkFolderProfilesFromDevice(Action<List<ScanToNetworkFolderProfile>> setScanToNetworFolderProfilesList);
        /// <summary>
        /// Takes the FolderServiceCapabilities object as well as the profile, which is the type
        /// IFolderServiceCapHelper.GetFolderServiceCapabilities delivers.
        /// </summary>
        Task<bool> SetScanToNetworkFolderProfilesInDevice(FolderServiceCapabilities folderServiceCapabilities, ScanToNetworkFolderProfile scanToNetworFolderProfile);
        Task<bool> InitiateScanToNetworkFolderProfileTestInDevice(string profileUri);
        Task<bool> GetScanToNetworkFolderTestStatusFromDevice(string profileUri, Action<DigitalSendStatusCodesType> setTestStatus);
        Task<bool> DeleteFolderProfileFromDevice(string resourceUri);
    }
}
