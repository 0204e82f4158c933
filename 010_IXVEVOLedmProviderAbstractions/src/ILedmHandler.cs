using System;
using System.Threading.Tasks;
using System.Xml.Serialization;
using IXVEVO.DeviceServices.Definitions;
using IXVEVO.HttpProvider.Abstractions;
using IXVEVO.LogHelper.Abstractions;

namespace IXVEVO.LedmProvider.Abstractions
{
    /// <summary>
    /// Defines an interface for IXVEVO.LedmProvider Handlers.
    /// Provides methods for scheduling HTTP requests.
    /// </summary>
    public interface ILedmHandler
    {
        /// <summary>
        /// The HTTP Provider used for building HTTP requests.
        /// This is cached and reused by all Helpers.
        /// </summary>
        IHttpProvider HttpProvider { get; set; }

        /// <summary>
        /// The logger to use for logging.
        /// </summary>
        ILogHelper Logger { get; }
        
        /// <summary>
        /// Get data that was previously cached.
        /// </summary>
        /// <returns>The cached object, or null if no cached object exists.</returns>
        object GetCacheEntry(string resourceType);

        /// <summary>
        /// Cache the data for the specified resource type.
        /// </summary>
        void AddCacheEntry(string resourceType, object data);

        /// <summary>
        /// Delete the cached data for the specified resource type.
        /// </summary>
        /// <returns>True if there was a cached entry, otherwise false if there was no existing cached data.</returns>
        bool DeleteCacheEntry(string resourceType);

        /// <summary>
        /// Helper that performs a GET operation.
        /// The device is contacted to retrieve the requested data, it is not retrieved from a cache.
        /// </summary>
        /// <typeparam name="T">Type of the LEDM Element. Used to deserialize XML data from device.</typeparam>
        /// <param name="wellknownResourceType">resource type of the requested item</param>
        /// <param name="setContentString">The callback that will be called to forward the response.</param>
        /// <param name="privacyMode">The object type is not logged or tracked (privacy reasons).</param>
        /// <param name="resourceUriIndex">For cases where there are possibly resource URIs, this parameter selects which resource URI from the resource array list should be used for the request. Default is the first resource URI in the list.</param>
        /// <returns>Returns the deserialized response object, or null if deserialization failed.</returns>
        Task<object> PerformGet<T>(string wellknownResourceType, Action<string> setContentString = null, bool privacyMode = false, int resourceUriIndex = 0);

        /// <summary>
        /// Helper that performs a PUT operation.
        /// </summary>
        /// <typeparam name="T">Type of the LEDM Element. Used to serialize/deserialize XML data.</typeparam>
        /// <param name="wellKnownResourceType">The POST URI of the resource; the location for storing the new element.</param>
        /// <param name="ledmObject">XML representation of the Element to store.</param>
        /// <param name="serializerNamespaces">Defines all applicable XML namespaces for the data, used by the serializer.</param>
        /// <param name="contentType">The contentType, i.e. (application/vnd.hp-oxp+xml;charset=utf-8).</param>
        /// <param name="resourceUriIndex">For cases where there are possibly resource URIs, this parameter selects which resource URI from the resource array list should be used for the request. Default is the first resource URI in the list.</param>
        /// <param name="setLocationHeader">The callback to forward the 'Location' header in the PUT response (see RFC 7231). Is null if the device doesn't provide this header.</param>
        /// <returns>True if HTTP response status code is a 2xx class value, otherwise false.</returns>
        Task<bool> PerformPut<T>(string wellKnownResourceType, object ledmObject, XmlSerializerNamespaces serializerNamespaces, string contentType, int resourceUriIndex = 0, Action<Uri> setLocationHeader = null);

        /// <summary>
        /// Helper that performs a POST operation.
        /// </summary>
        /// <typeparam name="T">Type of the LEDM Element.</typeparam>
        /// <param name="wellKnownResourceType">The POST URI of the resource; the location for storing the new element.</param>
        /// <param name="ledmObject">XML representation of the Element to store.</param>
        /// <param name="serializerNamespaces">Defines all applicable XML namespaces for the data, used by the serializer.</param>
        /// <param name="contentType">The contentType, i.e. (application/vnd.hp-oxp+xml;charset=utf-8).</param>
        /// <param name="resourceUriIndex">For cases where there are possibly resource URIs, this parameter selects which resource URI from the resource array list should be used for the request. Default is the first resource URI in the list.</param>
        /// <param name="setLocationHeader">The callback to forward the 'Location' header in the POST response (see RFC 7231). Is null if the device doesn't provide this header.</param>
        /// <returns>True if HTTP response status code is a 2xx class value, otherwise false.</returns>
        Task<bool> PerformPost<T>(string wellKnownResourceType, object ledmObject, XmlSerializerNamespaces serializerNamespaces, string contentType, int resourceUriIndex = 0, Action<Uri> setLocationHeader = null);

        /// <summary>
        /// Helper that performs a HTTP DELETE operation.
        /// </summary>
        /// <param name="resourceUri">The URI of the item to delete.</param>
        /// <returns>True if the delete operation was successful, otherwise false.</returns>
        Task<bool> PerformDelete(string resourceUri);

        /// <summary>
        /// Initiate a LEDM Discover Resource Tree request.
        /// </summary>
        /// <param name="setLedmSupportState">The callback to forward the LEDM support status.</param>
        /// <param name="setIppSupportState">The callback to forward the IPP support status.</param>
        /// <returns>True on success, otherwise false.</returns>
        Task<bool> GetDiscoveryTree(Action<SupportState> setLedmSupportState, Action<SupportState> setIppSupportState);

        /// <summary>
        /// Trigger retrieval of the manifest for the specified resource type string.
        /// </summary>
        /// <param name="wellKnownResourceType">The resource type for the manifest to get.</param>
        /// <returns>True on success, otherwise false.</returns>
        Task<bool> ProcessManifest(string wellKnownResourceType);

        /// <summary>
        /// Check it the specified feature is supported on the device.
        /// </summary>
        /// <param name="featureEnum">The feature to check.</param>
        /// <returns>True if the feature is supported, otherwise false.</returns>
        bool IsFeatureSupported(SupportedFeatureEnum featureEnum);

        /// <summary>
        /// Retrieves the cached URI for the specified resource type.
        /// </summary>
        /// <param name="wellKnownResourceType">The resource type to get the cached URI for.</param>
        /// <returns>The cached URI for the specified resource type.</returns>
        string GetCachedUri(string wellKnownResourceType);
    }
}
