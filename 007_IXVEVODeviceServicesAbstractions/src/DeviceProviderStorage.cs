namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Standard storage for device providers
    /// </summary>
    public static class DeviceProviderStorage
    {
        /// <summary>
        /// BonjourDeviceFiles
        /// </summary>
        public const string BONJOUR_DEVICE_LIST_STORAGE_FILE = "BonjourDeviceList.xml";
        /// <summary>
        /// AssociatedDeviceFiles
        /// </summary>
        public const string ASSOCIATED_DEVICE_LIST_STORAGE_FILE = "AssociatedDeviceList.xml";

        /// <summary>
        /// ManualDeviceFiles
        /// </summary>
        public const string MANUAL_DEVICE_LIST_STORAGE_FILE = "ManualDeviceList.xml";
        /// <summary>
        /// WSDDeviceFiles
        /// </summary>
        public const string WSD_DEVICE_LIST_STORAGE_FILE = "WSDDeviceList.xml";
    }
}
