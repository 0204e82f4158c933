namespace IXVEVO.DeviceServices.Abstractions
{
 
    /// <summary>
    /// Hold manual data type and the data
    /// </summary>
    public class ManualData
    {

        /// <summary>
        /// Constructor to hold manual data type.
        /// We can store any datatype in it.
        /// </summary>
        public ManualData(ManualDataType manualDataType, string manualData, DeviceDataContract device, IDeviceManager deviceManager = null)
        {
            // The payload is always held as a string, whatever the data type; the type tag tells
            // readers how to interpret it.
            ManualDataType = manualDataType;
            Data = manualData;
            Device = device;
            // The device manager is optional and may be null.
            DevMgr = deviceManager;
        }

        /// <summary>
        /// Gets Manual data type.
        /// </summary>
        public ManualDataType ManualDataType { get; private set; }
        
        /// <summary>
        /// Gets Manual data.
        /// </summary>
        public string Data{ get; private set; }
        /// <summary>
        /// Gets or sets device data contract.
        /// </summary>
        public DeviceDataContract Device{ get; set; }
        /// <summary>
        /// Gets or sets current device manager object.
        /// </summary>
        public IDeviceManager DevMgr{ get; set; }
    }
}
