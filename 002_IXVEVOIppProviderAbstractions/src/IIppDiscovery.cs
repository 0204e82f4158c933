/*
 * Declares the data a print job carries and the status read back for it. IIppJobInfo holds the
 * request's operation and job attribute dictionaries, the document as bytes or as a URI, the job
 * template settings, and the job's id, state and URI. IIppStatus holds a job's state, its sheet
 * and progress counters, and its reasons.
 */
using System.Collections.Generic;
using IXVEVO.HttpProvider.Abstractions;
using IXVEVO.LogHelper.Abstractions;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.IppProvider.Abstractions
{
    public interface IIppJobInfo
    {
        Dictionary<string, object> OperationAttributes { get; }
        Dictionary<string, object> JobAttributes { get; }
        int StatusCode { get; set; }
        string UserName { get; set; }
        byte[] PrintData { get; set; }
        string PrintJobRetrieval { get; set; }

        string DocumentUri { get; set; }

        string DocumentName { get; set; }

        string DocFormat { get; set; }

        string JobName { get; set; }

        int Copies { get; set; }

        string Media { get; set; }

        string MediaType { get; set; }

        string MediaSource { get; set; }

        string Sides { get; set; }

        int OrientationRequested { get; set; }

        uint PrintQuality { get; set; }

        string PrintColorMode { get; set; }

        /// <summary>
        /// A standard CancellationTokenSource, which lets a caller signal cancellation for work
        /// tied to this job.
        /// </summary>
        System.Threading.CancellationTokenSource cts { get; set; }

        int jobID { get; set; }

        /// <summary>
        /// Stored as a plain int; PrintJobStates lists the values the protocol defines for it.
        /// </summary>
        int jobState { get; set; }

        StatusType jobStateReasons { get; set; }

        string jobStateString { get; set; }

        string jobUri { get; set; }
    }

    public interface IIppStatus
    {
        int State { get; set; }

        StatusType GetStateReasons();

        int JobMediaSheetsCompleted { get; set; }

        int JobMediaProgress { get; set; }

        string StateString { get; set; }

        void SetStateReasons(IIppStatus value);

    }
}
