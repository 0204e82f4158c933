/*
 * Exposes a replaceable analytics tracker: Instance returns whatever was assigned, or on first
 * read creates a DefaultDataAcquisitionService whose tracking methods do nothing.
 */
namespace Chimera.Common
{
    public class DataAcquisitionService
    {
        private static IDataAcquisitionService _instance;
        public static IDataAcquisitionService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DefaultDataAcquisitionService();
                }
                return _instance;
            }
            // Assigning null makes the next read create a fresh default.
            set
            {
                _instance = value;
            }
        }
    }

    public class DefaultDataAcquisitionService : IDataAcquisitionService
    {
        #region IDataAcquisitionService implementation

        /// <summary>
        /// Each tracking call is accepted and discarded, so callers work when no real tracker is
        /// set.
        /// </summary>
        public void TrackPageInformation(string pageNameToTrack)
        {
        }

        public void TrackEventInformation(string eventCategory, string eventAction, string eventLabel, long eventValue)
        {
        }

        public void TrackExceptionInformation(string exceptionMessageToTrack, bool isFatalException)
        {
        }
        #endregion
    }
}
