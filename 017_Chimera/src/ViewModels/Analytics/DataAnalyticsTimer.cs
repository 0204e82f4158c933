/*
 * Measures the time from construction to Dispose, for use in a using block, and sends one event
 * labelled with the elapsed whole seconds as a range.
 */
using System;
using System.Runtime.CompilerServices;
using Chimera.Common;

namespace Chimera.ViewModels.Analytics
{
    public class DataAnalyticsTimer : IDisposable
    {
        private int _startTime;
        private string _category;
        private string _action;
        private int _expectedTimeoutSeconds;

        public string ActionExtra { get; set; } = "";

        /// <summary>
        /// action defaults to the calling member's name through CallerMemberName.
        /// </summary>
        public DataAnalyticsTimer(string category, int expectedTimeoutSeconds, [CallerMemberName] string action = null)
        {
            _startTime = Environment.TickCount;
            _category = category;
            _action = action;
            _expectedTimeoutSeconds = expectedTimeoutSeconds;
        }

        public int Value { get; set; }

        public void Dispose()
        {
            // Integer division floors milliseconds to whole seconds. 3400 ms with action Load
            // gives "Load 3-4 seconds. ", with "Timed Out" added once the seconds reach the
            // expected timeout.
            int sec = (Environment.TickCount - _startTime) / 1000;
            string label = string.Format("{0} {1}-{2} seconds. {3}", _action, sec, sec + 1, sec >= _expectedTimeoutSeconds ? "Timed Out" : "");
            DataAcquisitionService.Instance.TrackEventInformation(_category, _action + ActionExtra, label, Value);
        }
    }
}
