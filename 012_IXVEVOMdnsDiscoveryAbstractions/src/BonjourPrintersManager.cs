using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IXVEVO.MdnsDiscovery.Abstractions
{
    /// <summary>
    /// The delegate for discovery completed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Arguments to use.</param>
    public delegate void BonjourDiscoveryCompletedHandler(object sender, EventArgs e);

    /// <summary>
    /// The delegate for device found.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Arguments to use.</param>
    public delegate void DeviceFoundEventHandler(object sender, DeviceFoundEventArgs e);

    /// <summary>
    /// Raised through FinalBrowseRequestIssued when the manager issues its final browse request.
    /// </summary>
    public delegate void FinalBrowseRequestEventHandler(object sender, EventArgs e);

    /// <summary>
    /// BonjourPrintersManager provides the functionality to manage search
    /// using DNS - Service discovery service.
    /// </summary>
    public interface IBonjourPrintersManager : IDisposable
    {
        /// <summary>
        /// If a device is found it fires this event.
        /// </summary>
        event DeviceFoundEventHandler DeviceFound;

        /// <summary>
        /// Subscribe before StartSearch so the notification is not missed.
        /// </summary>
        event FinalBrowseRequestEventHandler FinalBrowseRequestIssued;

        /// <summary>
        /// Starts mDNS discovery
        /// </summary>
        /// <param name="elapsedTime">
        /// The amount of time the search will be active before timeout.
        /// </param>
        /// <param name="searchTypes">
        /// A list of the Service Types to be searched.
        /// </param>
        bool StartSearch(TimeSpan elapsedTime, List<string> searchTypes = null);

        /// <summary>
        /// Stops the current search
        /// </summary>
        Task StopSearch();

        /// <summary>
        /// Searches for the device at the given address.
        /// </summary>
        Task<IDnsDevice> SearchByAddress(string address, int timeout=5000);

        /// <summary>
        /// Returns true is a search has been initiated or is ongoing.
        /// </summary>
        bool SearchIsActive();

        /// <summary>
        /// Raised when a search finishes; SearchIsActive reports whether a search is still
        /// initiated or ongoing.
        /// </summary>
        event BonjourDiscoveryCompletedHandler DiscoveryCompleted;
    }
}
