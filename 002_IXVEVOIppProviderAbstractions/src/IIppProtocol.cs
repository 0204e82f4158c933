/*
 * Declares the client side of IPP: queries for printer state, supplies, identity and capabilities,
 * plus the job calls to validate, create, send, close, cancel and query status. Each query returns
 * a Task<bool> and passes its parsed values to a callback supplied by the caller, so results come
 * back through the Action rather than the return value. The isRemote flag, together with the
 * remote HTTP provider and authorization header, selects between a direct printer and a remote
 * one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IXVEVO.HttpProvider.Abstractions;
using IXVEVO.LogHelper.Abstractions;

namespace IXVEVO.IppProvider.Abstractions
{
    public interface IIppProtocol
    {
        IHttpProvider HttpProvider { get; set;}

        IHttpProvider RemoteHttpProvider { get; set; }

        ILogHelper Logger { get; }

        string IppPrintResourcePath { get; set;}

        bool IsRemotePrinter { get; set; }

        KeyValuePair<string, string> RemoteHttpAuthorizationHeader { get; set; }

        /// <summary>
        /// GetStates hands its callback one object list and one string list; GetSupplies hands
        /// three string lists and one object list, the same shape as the four parallel marker
        /// attributes.
        /// </summary>
        Task<bool> GetStates(Action<List<object>, List<string>> setStates, bool isRemote);

        Task<bool> GetSupplies(Action<List<string>, List<string>, List<string>, List<object>> setSupplies, bool isRemote);

        Task<bool>  GetMakeAndModel(Action<string> setMakeAndModel, bool isRemote);

        Task<bool> GetTrayLevelInfo(Action<string> setTrayLevel, bool isRemote);

        Task<bool> GetDeviceId(Action<string> setDeviceId, bool isRemote);

        Task<bool> GetUuid(Action<string> setUuid, bool isRemote);

        //If IsRemote(by calling IPP proxy) or IPPS(IPP Secure connection with SSL) is enabled on printer, Uri should be as following, 
        //ipp://proxy-address.example:631/printer/<printerURI>?target=IPP_URL, 
        //ipp://proxy-address.example:631/printer/<printerURI>?ssl=true&target=IPP_URL
        //where IPP_Url is the URL of IPP endpoint, printerURI is the endpoint of the printer virtual queue
        Task<bool> GetPrinterCapabilities(Action<List<String>, List<string>, List<string>, List<string>, List<string>, List<IMediaCollection>, List<string>, List<string>, List<string>, List<string>, List<string>, List<object>> setPrinterCapabilities, bool isRemote);
        /// <summary>
        /// Returns only media-col collections, and isRemote defaults to false here, unlike
        /// GetPrinterCapabilities, whose callback takes twelve positional lists with the sixth
        /// typed as media collections.
        /// </summary>
        Task<bool> GetPrinterReadyCapabilities(Action<List<IMediaCollection>> setMediaColReadyAttributes, bool isRemote = false);

        //Check whether printer is accepting jobs. 
        Task<bool> IsPrinterAcceptingJobs(Action<bool> setIsAcceptingJobs, bool isRemote);

        /// <summary>
        /// Supplies the IIppJobInfo object that the job methods below take as input.
        /// </summary>
        IIppJobInfo CreateJobInfo();

        Task<bool> GetJobId(Action<int> setJobId, bool isRemote = false);

        Task<bool> ValidateJob(IIppJobInfo job, bool isRemote = false);

        Task<bool> CreateJob(IIppJobInfo job, bool isRemote = false);

        Task<bool> CloseJob(IIppJobInfo job, bool isRemote = false);

        Task<bool> CancelPrintJob(IIppJobInfo job, bool isRemote);

        Task<bool> SendJob(IIppJobInfo job, bool isRemote);

        Task<bool> SendGetJobs(IIppJobInfo job, bool isRemote);


        Task<bool> GetJobAttributes(IIppJobInfo job, bool isRemote);

        /// <summary>
        /// Unlike GetJobAttributes, which takes only the job, this delivers the result as an
        /// IIppStatus through the callback.
        /// </summary>
        Task<bool> GetPrintJobStatus(Action<IIppStatus> setStatus, IIppJobInfo job, bool isRemote);


    }
}
