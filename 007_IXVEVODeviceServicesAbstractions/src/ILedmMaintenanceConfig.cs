/*
 * LEDM maintenance operations for internal print pages, job state and cancellation, job-category
 * idleness, and pen alignment and calibration.
 */
using IXVEVO.DeviceServices.Definitions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ILedmMaintenanceConfig : ILedmService
    {
        Task<List<InternalPrintPageType>> GetInternalPrintCapabilities();

        Task<bool> InitiateInternalPrintJob(InternalPrintPageType pageType, 
            System.Action<string> setJobUri);

        Task<FWJobState> GetJobState(string printJobId, System.Action<string> setSessionUri);

        Task<bool> CancelPrintJob(string printJobUri);

        Task<bool> AreAllJobsInJobCategoryIdle(FWJobCategory jobCategory, 
            System.Action<bool> setIsIdle);

        Task<PenAlignmentMode> GetPenAlignmentMode();

        Task<PenCalibrationState> GetCalibrationState();

        /// <summary>
        /// Returns a string and accepts an optional session URI, while the two manual-pattern
        /// members below both require a currentSessionUri.
        /// </summary>
        Task<string> SetCalibrationState(PenCalibrationState state, string currentSessionUri = null);

        Task<bool> GetManualSupportedPatterns(string currentSessionUri,
            System.Action<List<RowPatterns>> setSupportedManualPatterns);

        Task<bool> SetManualSelectedPatterns(string currentSessionUri,
            List<RowPatterns> selectedManualPatterns);
    }
}
