namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Unknown is zero and therefore the default detail type. Each member names the enum or value
    /// kind that the detail's value should be read as, for example JamLocation with
    /// AlertDetailsJamLocationEnum.
    /// </summary>
    public enum AlertDetailTypeEnum
    {
        /// <summary>
        /// Detail associated to alert can not be identified
        /// </summary>
        Unknown,
        /// <summary>
        /// Detail associated to alert represents a marker color assocated to alert 
        /// </summary>
        MarkerColor,
        /// <summary>
        /// Detail associated to alert represents a marker location associated to alert 
        /// </summary>
        MarkerLocation,
        /// <summary>
        /// Detail associated to alert represents an Output Bin type associated to alert 
        /// </summary>
        OutputBin,
        /// <summary>
        /// Detail associated to alert represents an Input Bin type associated to alert 
        /// </summary>
        InputBin,
        /// <summary>
        /// Detail associated to alert represents the Media Type associated to alert 
        /// </summary>
        MediaType,
        /// <summary>
        /// Detail associated to alert represents the Meida Szie associated to alert 
        /// </summary>
        MediaSize,
        /// <summary>
        /// Detail associated to alert represents the device specific Error code associated to alert
        /// </summary>
        ErrorCode,
        /// <summary>
        /// Detail associated to alert represents location of a ADF, front, rear, or generic cover door
        /// </summary>
        DetailLocation,
        /// <summary>
        /// Detail associated to alert represents the location of a paper path cover door
        /// </summary>
        DoorCoverLocation,
        /// <summary>
        /// Detail associated to alert represents the conditions under which a paper jam occured
        /// </summary>
        JamLocation,
        /// <summary>
        /// Detail associated to alert represents the immediate DLA for a paper jam
        /// </summary>
        JamClearAccessLocation,
        /// <summary>
        /// Detail associated to alert represents the next action the user should perform as defined by the device
        /// </summary>
        UserAction,
        /// <summary>
        /// Detail associated to alert represents the consumable that caused the alert.
        /// </summary>
        ConsumableType
    }
}
