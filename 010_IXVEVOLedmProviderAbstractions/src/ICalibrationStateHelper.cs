using IXVEVO.DeviceServices.Definitions;
using System;
using System.Collections.Generic;

namespace IXVEVO.LedmProvider.Abstractions
{
    /// <summary>
    /// Calibration calls pass a session URI between them. SetCalibrationState returns it, and the
    /// pattern methods take it as currentSessionUri.
    /// </summary>
    public interface ICalibrationStateHelper : ILedmHelper
    {
        /// <summary>
		/// Set the Calibration state
        /// to either the firmware to start calibration process
        /// </summary>
        /// <param name="state">Type: CalibrationState to be set to firmware only start and None allowed</param>
        /// <param name="currentSessionUri">Type:string</param>
        /// <returns>The session uri</returns>
        System.Threading.Tasks.Task<string> SetCalibrationState(PenCalibrationState state, string currentSessionUri = null);

        /// <summary>
        /// Get the calibration state
        /// </summary>
        /// <returns>Type:CalibrationState</returns>
        System.Threading.Tasks.Task<PenCalibrationState> GetCalibrationState();

        /// <summary>
        /// Get the Manual Supported Patterns
        /// </summary>
        /// <param name="currentSessionUri">Type:string</param>
        /// <param name="setSupportedManualPatterns">Type:action<List<RowPatterns>></param>
        System.Threading.Tasks.Task<bool> GetManualSupportedPatterns(string currentSessionUri, Action<List<RowPatterns>> setSupportedManualPatterns);

        /// <summary>
        /// Set the Manual Selected Patterns
        /// </summary>
        /// <param name="currentSessionUri">Type:string</param>
        /// <param name="selectedManualPatterns">Type:List<RowPatterns></param>
        System.Threading.Tasks.Task<bool> SetManualSelectedPatterns(string currentSessionUri, List<RowPatterns> selectedManualPatterns);
		}
}
