/*
 * Stands in where no real device watcher exists: Start and Stop do nothing, and
 * IsEnumerationComplete only holds what callers set.
 */
using System;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Dummy device watching mechanism. 
    /// This is defined to avoid null object.
    /// </summary>
    public class NullDeviceWatcher : IDeviceWatcher
    {
        #region Custom_Events
        /// <summary>
        /// Field-like events can only be raised inside this class, and nothing here raises them, so
        /// subscribers are never called.
        /// </summary>
        public event EventHandler<object> DeviceWatcherAddedEvent;

        public event EventHandler<object> DeviceWatcherUpdatedEvent;

        public event EventHandler<object> DeviceWatcherRemovedEvent;

        public event EventHandler<object> DeviceWatcherStoppedEvent;

        public event EventHandler<object> DeviceWatcherCompletedEvent;
        #endregion Custom_Events

        public bool IsEnumerationComplete { get; set; }

        public void Start()
        {

        }

        public void Stop()
        {

        }
    }
}
