/*
 * Single read that passes folder service capabilities to a FolderServiceCapabilities callback.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IFolderServiceCapHelper : ILedmHelper
    {
        Task<bool> GetFolderServiceCapabilities(Action<FolderServiceCapabilities> setFolderServiceCapabilities);
    }
}
