/*
 * IPP print-job operations built on IIppService, where a job is described by an IIppJobInfo from
 * CreateJobInfo and passed to the validate, create, send, close, cancel and query members.
 */
using IXVEVO.IppProvider.Abstractions;
using System.Threading.Tasks;


namespace IXVEVO.DeviceServices.Abstractions
{
    public interface IIppPrintJobConfig : IIppService
    {
        /// <summary>
        /// Values such as the accepting state, job id and status reach the caller through Action
        /// callbacks rather than the Task value, and isRemote defaults to false when omitted.
        /// </summary>
        Task<bool> IsPrinterAcceptingJobs(System.Action<bool> setIsAcceptingJobs, bool isRemote = false);
        IIppJobInfo CreateJobInfo();
        Task<bool> GetJobId(System.Action<int> setJobId, bool isRemote = false);
        Task<bool> CancelPrintJob(IIppJobInfo job, bool isRemote = false);
        Task<bool> ValidateJob(IIppJobInfo job, bool isRemote = false);
        Task<bool> CreateJob(IIppJobInfo job, bool isRemote = false);
        Task<bool> CloseJob(IIppJobInfo job, bool isRemote = false);
        Task<bool> SendJob(IIppJobInfo job, bool isRemote = false);
        Task<bool> SendGetJobs(IIppJobInfo job, bool isRemote = false);
        Task<bool> GetJobAttributes(IIppJobInfo job, bool isRemote = false);
        Task<bool> GetPrintJobStatus(
            System.Action<IIppStatus> setStatus,
            IIppJobInfo job, bool isRemote = false);
    }
}
