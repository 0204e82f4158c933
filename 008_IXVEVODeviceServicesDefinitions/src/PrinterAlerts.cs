namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// The values a device's Status holds before the device has reported one: an IPP printer-state
    /// is 3 (idle), 4 (processing) or 5 (stopped), so 0 marks an unreported state.
    /// </summary>
    public static class PrinterAlerts
    {
        public const int VALUE_STATE_UNKNOWN = 0;

        public const StatusType MASK_ANY_UNAVAILABLE = StatusType.eStatusCategory_Unknown;
    }
}
