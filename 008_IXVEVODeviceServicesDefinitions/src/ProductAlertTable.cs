using System;
using System.Collections.Generic;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Which of the location fields is meaningful depends on the alert's AlertDetailsTypesList; the
    /// rest stay at their defaults.
    /// </summary>
    public sealed class ProductAlertDetails
    {
        /// <summary>
        /// List of the suggested possible consumable locations.  
        /// </summary>
        public List<UserAction> AlertDetailUserActionType { get; set; }
        // Consumable Alert Detail Location Infomation
        public AlertDetailsConsumableTypeEnum AlertDetailsConsumableType { get; set; }
        // Door Alert Detail Location Infomation
        public AlertDetailsDoorCoverLocationEnum AlertDetailsDoorCoverLocationType { get; set; }
        // Jam Alert Detail Location Infomation
        public AlertDetailsJamLocationEnum AlertDetailsJamLocationType { get; set; }
        // Jam Alert Detail Access Infomation
        public AlertDetailsJamClearAccessLocationEnum AlertDetailsJamClearAccessLocationType { get; set; }
        // OutputBin AlertDetail Location
        public AlertDetailsOutputBinEnum AlertDetailsOutputBinType { get; set; }

        // InputBin AlertDetail Location
        public AlertDetailsInputBinEnum AlertDetailsInputBinType { get; set; }

        // AlertDetailsMediaType Enum value
        public AlertDetailsMediaTypeEnum AlertDetailsMediaType { get; set; }

        // AlertDetailsMediaSize Enum value
        public AlertDetailsMediaSizeEnum AlertDetailsMediaSize { get; set; }

        // AlertDetailsLocationString value for ALERT_DETAILS_LOCATION_STRING_KEY
        public string AlertDetailLocationString { get; set; }

        // AlertDetailsMarkerColor value for DetailsMarkerColor, Populated when DETAIL_CONSUMABLE_TYPE #15 
        public string AlertDetailsMarkerColor { get; set; }

        // AlertDetailsMarkerLocation value for DetailsMarkerLocation, Populated when DETAIL_CONSUMABLE_TYPE #15
        public string AlertDetailsMarkerLocation { get; set; }
    }
    /// <summary>
    /// One entry of the product alert table.
    /// </summary>
    public sealed class ProductAlert
    {
        /// <summary>
        /// This is the identifier for the PAT entry.
        /// Each PAT entry should have a unique identifier.
        /// </summary>
        public ProductStatusAlertIDEnum ProductStatusAlertId { get; set; }
        /// <summary>
        /// StringId is kept separate from the enum ID so that text can be looked up for IDs the
        /// enum does not name.
        /// </summary>
        public string StringId { get; set; }

        /// <summary>
        /// A sequence number to be used in conjunction with
        /// the device_status_alert_id. This value will handle
        /// cases where there are two of the same alert.
        /// </summary>
        public string SequenceNumber { get; set; }
        /// <summary>
        /// Priority is kept as the raw string, unlike Severity, which is typed.
        /// </summary>
        public string Priority { get; set; }
        public AlertSeverity Severity { get; set; }
        public string ResourceURI { get; set; }
        public string ResourceType { get; set; }
        /// <summary>
        /// Indicates which members of ProductAlertDetails have been filled in.
        /// </summary>
        public List<AlertDetailTypeEnum> AlertDetailsTypesList { get; set; }
        public ProductAlertDetails ProductAlertDetails { get; set; }
    }

    public sealed class ProductAlertTable
    {
        /// <summary>
        /// The table's modification number is kept as a string. Comparing it to a stored copy shows
        /// whether the alert list has changed.
        /// </summary>
        public string StrModificationNumber { get; set; }
        public List<ProductAlert> ProductAlertsList { get; set; }
    }
}
