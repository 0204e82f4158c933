/*
 * Contract for a device discovery watcher: Start and Stop control it, five events report added,
 * updated, removed, stopped and completed changes, and IsEnumerationComplete exposes whether
 * enumeration finished.
 */
using System;

namespace IXVEVO.DeviceServices.Abstractions
{
    public interface IDeviceWatcher
    {
        event EventHandler<object> DeviceWatcherAddedEvent;
        event EventHandler<object> DeviceWatcherUpdatedEvent; 
        event EventHandler<object> DeviceWatcherRemovedEvent;
        event EventHandler<object> DeviceWatcherStoppedEvent; 
        event EventHandler<object> DeviceWatcherCompletedEvent;

        bool IsEnumerationComplete
        {
            get;
        }

        void Start();
        void Stop();
    }
}
