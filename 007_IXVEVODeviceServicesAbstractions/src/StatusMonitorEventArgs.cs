using System;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Event Args for Status Monitor Event.
    /// </summary>
    public class StatusMonitorEventArgs : EventArgs
    {
        /// <summary>
        /// This is a string that represents the IO Reference for this status,
        /// such as a cartridge color
        /// For example this could be "CyanCartridge" or "UpperDrawer".
        /// </summary>
        private string _ioRef = null;

        /// <summary>
        /// Boolean value to indicate whether this status should 
        /// be considered an error state.
        /// </summary>
        private bool _isError = false;

        /// <summary>
        /// StatusType value indicating the supported status that has changed
        /// </summary>
        private StatusType _supportedStatus = StatusType.StatusNotFound;

        /// <summary>
        /// StatusType value indicating the ledm supported status that has changed
        /// </summary>
        private StatusType _ledmStatusCategory = StatusType.StatusNotFound;

        /// <summary>
        /// The ProductAlertDetails taken from the ResettableAlert if and only if that device supports
        /// that in the EWS
        /// </summary>
        private ProductAlertDetails _alertDetails = new ProductAlertDetails
        {
            AlertDetailsConsumableType = AlertDetailsConsumableTypeEnum.unknown,
            AlertDetailsDoorCoverLocationType = AlertDetailsDoorCoverLocationEnum.unknown,
            AlertDetailsJamLocationType = AlertDetailsJamLocationEnum.unknown
        };

        /// <summary>
        /// Constructor for the device status monitor event
        /// </summary>
        /// <param name="supportedStatus">supported status</param>
        /// <param name="ledmStatusCategory">ledmStatus category</param>
        /// <param name="isError">error value</param>
        /// <param name="ioRef">ioRef value</param>
        /// <param name="alertDetails">LEDM product alert details value</param>
        public StatusMonitorEventArgs(StatusType supportedStatus, StatusType ledmStatusCategory, bool isError, 
            string ioRef = null, ProductAlertDetails alertDetails = null)
        {              
            // These field initialisers are always overwritten here, so the defaults never survive
            // construction.
            _supportedStatus = supportedStatus;
            _ledmStatusCategory = ledmStatusCategory;
            _isError = isError;
            _ioRef = ioRef;
            // Passing no alert details leaves this null, replacing the initialiser's
            // unknown-valued default, so readers must null-check AlertDetails.
            _alertDetails = alertDetails;
        }
        /// <summary>
        /// Returns whether this event was an error state message. 
        /// </summary>
        public bool IsErrorStatus
        {
            get { return _isError; }
        }

        /// <summary>
        /// The LEDM status category, kept apart from the supported status in Status.
        /// </summary>
        public StatusType LedmStatus
        {
            get { return _ledmStatusCategory; }
        }

        /// <summary>
        /// Returns the supported LedmStatus value.
        /// </summary>
        public StatusType Status
        {
            get { return _supportedStatus; }
        }

        /// <summary>
        /// Returns the IO Reference associated with this status.
        /// Example if this is a status associated with an event such as a 
        /// a cartridge change occurring then this ioRef is the cartridge color
        /// where ioRef is a text string unqiely identifying the location of the
        /// cartridge.
        /// </summary>
        public string IoRef
        {
            get { return _ioRef; }
        }

        /// <summary>
        /// Non-null only when the device reports resettable alert details; otherwise null.
        /// </summary>
        public ProductAlertDetails AlertDetails
        {
            get { return _alertDetails; }
        }
    }
}
