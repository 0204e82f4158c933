using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    /// <summary>
    /// Contract for tracking, cancelling and checking the idle state of device jobs.
    /// </summary>
    public interface IJobsHelper : ILedmHelper
    {
        /// <summary>
        /// Retrieves the current state of a job from the device.
        /// </summary>
        /// <param name="jobUri">The URI of the job to monitor</param>
        /// <param name="setSessionUri">The URI of the session associated with the job. Empty string if there is no associated session.</param>
        /// <returns>The state of the specified job. Or NONE on errors, unknown job state, or invalid job URI.</returns>
        Task<FWJobState> GetJobState(string jobUri, Action<string> setSessionUri);

        /// <summary>
        /// Retrieves both the current state of a fax job, and the status of any test fax
        /// that job is performing from the device.
        /// </summary>
        /// <param name="jobUri">The URI of the job to monitor.</param>
        /// <param name="setFaxTestStatusResults">The status of the test fax.</param>
        /// <returns>The state of the specified job. Or NONE on errors, unknown job state, or invalid job URI.</returns>
        Task<FWJobState> GetFaxJobStateAndFaxTestStatus(string jobUri, Action<FaxTestStatusResults> setFaxTestStatusResults);

        /// <summary>
        /// Cancel a job.
        /// </summary>
        /// <returns>True if the job was successfully cancelled, or false on error.</returns>
        Task<bool> CancelJob(string jobUri = null);

        /// <summary>
        /// Check if all jobs of the specified job category are in the Idle state.
        /// </summary>
        /// <param name="jobCategory">The category of jobs to check</param>
        /// <param name="setIsIdle">True if all jobs in the specified job category are in the Idle state, otherwise false.</param>
        /// <returns>True if parsing the ProductStatus was successful, otherwise false.</returns>
        Task<bool> AreAllJobsInJobCategoryIdle(FWJobCategory jobCategory, Action<bool> setIsIdle);
    }
}
