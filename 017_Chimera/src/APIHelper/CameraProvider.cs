using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Java.Lang;
using Chimera.Discovery.DataModel;

namespace Chimera.APIHelper
{
	/// <summary>
	/// This class provides information about the phone camera.
	/// </summary>
    public class CameraProvider : ICameraProvider
    {
        public event EventHandler AvailableCamerasChanged;

        /// <summary>
        /// Gets the list of available phone cameras.  Each camera will be represented by
        /// a discovered device object.
        /// </summary>
        /// <returns>Available phone cameras</returns>
        public System.Threading.Tasks.Task<System.Collections.Generic.List<DiscoveredDevice>> GetAvailableCameras()
        {
            // The list always holds exactly one entry, with empty identity fields and IsOnline
            // set, so callers always see one camera.
            var devices = new System.Collections.Generic.List<Discovery.DataModel.DiscoveredDevice>();
            devices.Add(
            new Discovery.DataModel.DiscoveredDevice()
            {
                Address = "",
                Description = "",
                DeviceImageUriString = "",
                DeviceModelName = "",
                DeviceTypes = new System.Collections.Generic.List<Discovery.DataModel.DiscoveredDevice.DeviceType>(),
                Favorite = false,
                HasADF = false,
                HasDuplex = false,
                HasFlatbed = false,
                ID = "",
                IsOnline = true,
                Name = "",
                NetworkName = "",
                SerialNumber = "",
                ServiceEndpoint = "",
                WFD = false,
                WFD_ID = "",
            });

            // The event fires synchronously on every call, before the result is returned, with
            // null event args. A handler that calls GetAvailableCameras again re-enters this
            // method.
            AvailableCamerasChanged?.Invoke(this, null);
            // Returns an already completed task, because no asynchronous work happens.
            return System.Threading.Tasks.Task.FromResult(devices);
        }

        /// <summary>
        /// Called prior to changing the available cameras.
        /// </summary>
        public void BeginCameraUpdate()
        {
        }

        /// <summary>
        /// Called after changing the available cameras.
        /// </summary>
        public void EndCameraUpdate()
        {
        }
    }
}
