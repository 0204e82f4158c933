/*
 * Product usage counters read from the device, each passed as a string to a callback. The first
 * method also yields the document text, the page count and the device type.
 */
using System.Threading.Tasks;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IProductUsageDynHelper : ILedmHelper
    {
        Task<bool> GetProductUsageDynAsText(System.Action<string> setXmlDocumentString, System.Action<string> devicePageCount, System.Action<string> deviceType);
        /// <summary>
        /// Looks up the counter for the peid string passed in.
        /// </summary>
        Task<bool> GetProductUsagePonyExpressIdCounter(string peid, System.Action<string> SetPeidCounter);
        Task<bool> GetProductUsageTrailUnenrolledImpressions(System.Action<string> setUnenrolledPages);
        Task<bool> GetProductUsagePrinterSubunitTotalImpressionsCounter(System.Action<string> setTotalImpressionsCounter);
    }
}
