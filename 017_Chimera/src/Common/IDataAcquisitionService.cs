namespace Chimera.Common
{
    /// <summary>The analytics sink DataAcquisitionService.Instance holds: pages, events and exceptions.</summary>
    public interface IDataAcquisitionService
    {
        void TrackPageInformation(string pageNameToTrack);

        /// <summary>An event without a value counts as 0.</summary>
        void TrackEventInformation(string eventCategory, string eventAction, string eventLabel, long eventValue = 0);

        void TrackExceptionInformation(string exceptionMessageToTrack, bool isFatalException);
    }
}
