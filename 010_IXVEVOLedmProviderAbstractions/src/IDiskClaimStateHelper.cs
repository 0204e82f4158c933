/*
 * Single read that passes the disk drive state to a callback as a DiskDriveStateInfoContainer.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IDiskClaimStateHelper : ILedmHelper
    {
        Task<bool> GetDiskDriveStateInfo(Action<DiskDriveStateInfoContainer> setDiskDriveStateInfo);
    }
}
