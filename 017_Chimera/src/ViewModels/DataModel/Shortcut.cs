/*
 * Holds one reusable capture configuration: a name, which device captures (with separate scanner
 * and camera slots), three settings objects for scanning, image processing and dispatch, and an
 * ordered list of destinations. Most properties pass straight through to those settings objects,
 * and a few write the same value into two of them to keep them in step. Copy and the copy
 * constructor rebuild a shortcut from another with cloned destinations, and IsEqual compares
 * nearly the same parts, so a new field usually has to be handled in both. Job stores its Shortcut
 * through the copy constructor.
 */
using Chimera.Common;
using Chimera.Destinations.DataModel;
using Chimera.Discovery.DataModel;
using Chimera.ImageProcessing.DataModel;
using Chimera.Scan.DataModel;
using IXVEVO.LogHelper;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Chimera.ViewModels.DataModel
{
    [DataContract()]
    public class Shortcut : BindableBase
    {
        /// <summary>
        /// Neither copied by Copy nor compared by IsEqual.
        /// </summary>
        public int Index { get; set; }

        private void OPC([CallerMemberName] string propertyName = null)
        {
            this.OnPropertyChanged(propertyName);
        }

        private string _name = "";
        /// <summary>
        /// Like the other simple settings here, the setter raises PropertyChanged on every
        /// assignment, changed or not.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OPC();
            }
        }

        private bool _replay = false;
        public bool Replay
        {
            get
            {
                return _replay;
            }
            set
            {
                _replay = value;
                OPC();
            }
        }

        private bool _selected = false;
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                OPC();
            }
        }

        /// <summary>
        /// Copy writes this backing field directly, so copying a shortcut raises no change
        /// notification for TenzingAccount.
        /// </summary>
        private string _tenzingAccount = "";
        public string TenzingAccount
        {
            get
            {
                return _tenzingAccount;
            }
            set
            {
                _tenzingAccount = value;
                OPC();
            }
        }

        private bool _autoSend = false;
        public bool AutoSend
        {
            get
            {
                return _autoSend;
            }
            set
            {
                _autoSend = value;
                OPC();
            }
        }

        /// <summary>
        /// Starts true and is changed only by ValidateDevice; ScannerAvailable reads it.
        /// </summary>
        bool _scannerAvailable = true;
        /// <summary>
        /// Checks only the scanner slot, matching by ID against the devices now found, and never
        /// looks at the camera. A match sets the flag, refreshes a changed description and returns
        /// true; no match clears the flag and returns false. With no scanner stored, it returns
        /// false and leaves the flag as it was.
        /// </summary>
        public bool ValidateDevice(ObservableCollection<DiscoveredDevice> AvailableDeviceCollection)
        {
            // find the device in the devices that are currently on the network.
            if (_scannerDevice != null)
            {
                foreach (DiscoveredDevice availableDevice in AvailableDeviceCollection)
                {
                    if (_scannerDevice.ID == availableDevice.ID)
                    {
                        _scannerAvailable = true;
                        // if the description has changed then update it
                        if (_scannerDevice.Description != availableDevice.Description)
                        {
                            _scannerDevice.Description = availableDevice.Description;
                            // The displayed scanner name can come from Description, so
                            // CaptureDeviceName is announced again.
                            OnPropertyChanged(nameof(CaptureDeviceName));
                        }
                        return true;
                    }
                }
                _scannerAvailable = false;
            }
            return false;
        }

        /// <summary>
        /// Starts as Any, which hides the scanner name in CaptureDeviceName.
        /// </summary>
        DeviceAssignments _deviceAssignment = DeviceAssignments.Any;
        public DeviceAssignments DeviceAssignment
        {
            get
            {
                return _deviceAssignment;
            }
            set
            {
                if (_deviceAssignment != value)
                {
                    _deviceAssignment = value;
                    OPC();
                    // CaptureDeviceName depends on the assignment, so it is announced as well.
                    OPC(nameof(CaptureDeviceName));
                }
            }
        }

        /// <summary>
        /// Routes to the camera slot only for Camera; every other assignment, Any included, reads
        /// and writes the scanner slot. The assignment must therefore be set before the device, as
        /// Copy does.
        /// </summary>
        [DataMember()]
        public DiscoveredDevice CaptureDevice
        {
            get
            {
                return _deviceAssignment == DeviceAssignments.Camera ? _cameraDevice : _scannerDevice;
            }
            set
            {
                if (_deviceAssignment == DeviceAssignments.Camera)
                {
                    _cameraDevice = value;
                }
                else
                {
                    _scannerDevice = value;
                }

                OPC(nameof(CaptureDeviceName));
            }
        }

        private DiscoveredDevice _scannerDevice;
        /// <summary>
        /// Announces CaptureDeviceName only when a different device is assigned; CameraDevice below
        /// follows the same rule.
        /// </summary>
        [DataMember()]
        public DiscoveredDevice ScannerDevice
        {
            get
            {
                return _scannerDevice;
            }
            set
            {
                if (_scannerDevice != value)
                {
                    _scannerDevice = value;
                    OPC(nameof(CaptureDeviceName));
                }
            }
        }

        private DiscoveredDevice _cameraDevice;
        [DataMember()]
        public DiscoveredDevice CameraDevice
        {
            get
            {
                return _cameraDevice;
            }

            set
            {
                if (_cameraDevice != value)
                {
                    _cameraDevice = value;
                    OPC(nameof(CaptureDeviceName));
                }
            }
        }

        /// <summary>
        /// Both report whether a device is stored, not whether it can be reached.
        /// </summary>
        public bool ScannerValid { get => _scannerDevice != null; }
        public bool CameraValid { get => _cameraDevice != null; }
        /// <summary>
        /// True only for the Any assignment, and only while the last ValidateDevice call has not
        /// failed to find the scanner.
        /// </summary>
        public bool ScannerAvailable { get => _deviceAssignment == DeviceAssignments.Any && _scannerAvailable; }

        /// <summary>
        /// Falls back to Name when Description is empty; it needs a stored scanner, which
        /// CaptureDeviceName checks for before calling it.
        /// </summary>
        [XmlIgnore]
        public string ScannerName
        {
            get
            {
                if (_scannerDevice.Description.Length == 0)
                {
                    return _scannerDevice.Name;
                }
                else
                {
                    return _scannerDevice.Description;
                }
            }
        }

        /// <summary>
        /// Empty when no camera is stored.
        /// </summary>
        [XmlIgnore]
        public string CameraName
        {
            get
            {
                return _cameraDevice == null ? "" : _cameraDevice.Name;
            }
        }

        /// <summary>
        /// Camera gives the camera name; Any gives the empty string even with a scanner stored; any
        /// other assignment gives the scanner name, or empty when no scanner is stored.
        /// </summary>
        [XmlIgnore]
        public string CaptureDeviceName
        {
            get
            {
                if (DeviceAssignments.Camera == _deviceAssignment)
                {
                    return CameraName;
                }

                //  if either there is no name or the we are "Any Device"
                //  return the empty string.
                return
                    //  return the name of the scanner
                    (_scannerDevice == null) || (this.DeviceAssignment == DeviceAssignments.Any) ? "" : this.ScannerName;
            }
        }

        /// <summary>
        /// Set by the constructor or by Copy; the pass-through properties below read and write it
        /// without a null check.
        /// </summary>
        private ScanSettings _scanSettings;
        [XmlIgnore]
        public ScanSettings ScanSettings
        {
            get
            {
                return _scanSettings;
            }
        }

        /// <summary>
        /// The setter clamps to the range 75 through 9600, so 50 becomes 75, 12000 becomes 9600,
        /// and 300 is kept.
        /// </summary>
        public int Resolution
        {
            get
            {
                return _scanSettings.Resolution;
            }
            set
            {
                if (value <= 75)
                    value = 75;

                if (value >= 9600)
                    value = 9600;

                _scanSettings.Resolution = value;
            }
        }
        /// <summary>
        /// The setter writes both the scan and the process settings so the two color modes match;
        /// the getter reads the scan side.
        /// </summary>
        public ColorMode ColorMode
        {
            get
            {
                return _scanSettings.ScanColorMode;
            }
            set
            {
                _scanSettings.ScanColorMode = value;
                _processSettings.ColorMode = value;
            }
        }
        public ScanPageSize PageSize
        {
            get
            {
                return _scanSettings.PageSize;
            }
            set
            {
                _scanSettings.PageSize = value;
            }
        }
        public InputPaperSource PaperSource
        {
            get
            {
                return _scanSettings.PaperSource;
            }
            set
            {
                _scanSettings.PaperSource = value;
            }
        }
        public ScanAdfFace ScanAdfFace
        {
            get
            {
                return _scanSettings.ScanAdfFace;
            }
            set
            {
                _scanSettings.ScanAdfFace = value;
            }
        }
        public PageContent Content
        {
            get
            {
                return _scanSettings.Content;
            }
            set
            {
                _scanSettings.Content = value;
            }
        }
        /// <summary>
        /// Scan-side compression; OutputCompression is the separate value in the process settings.
        /// </summary>
        public ScanCompression ScanCompression
        {
            get
            {
                return _scanSettings.Compression;
            }
            set
            {
                _scanSettings.Compression = value;
            }
        }

        /// <summary>
        /// The setter replaces the whole object, and the pass-through properties below then work on
        /// the new one.
        /// </summary>
        private ImageProcessSettings _processSettings;
        public ImageProcessSettings ProcessSettings
        {
            get
            {
                return _processSettings;
            }
            set
            {
                _processSettings = value;
            }
        }
        public AutoColorMaps AutoColorMap
        {
            get
            {
                return _processSettings.AutoColorMap;
            }
            set
            {
                _processSettings.AutoColorMap = value;
            }
        }
        public CropMethods CropMethod
        {
            get
            {
                return _processSettings.CropMethod;
            }
            set
            {
                _processSettings.CropMethod = value;
            }
        }
        /// <summary>
        /// AutoOrient, AutoExpose and Straighten write both the process settings and the
        /// ProcessSettings inside the scan settings, while their getters read only the former;
        /// BlankPageDetection and PageLift write only the process settings.
        /// </summary>
        public bool AutoOrient
        {
            get
            {
                return _processSettings.AutoOrient;
            }
            set
            {
                _processSettings.AutoOrient = value;
                _scanSettings.ProcessSettings.AutoOrient = value;
            }
        }
        public bool AutoExpose
        {
            get
            {
                return _processSettings.AutoExpose;
            }
            set
            {
                _processSettings.AutoExpose = value;
                _scanSettings.ProcessSettings.AutoExpose = value;
            }
        }
        public bool Straighten
        {
            get
            {
                return _processSettings.Straighten;
            }
            set
            {
                _processSettings.Straighten = value;
                _scanSettings.ProcessSettings.Straighten = value;
            }
        }
        public bool BlankPageDetection
        {
            get
            {
                return _processSettings.BlankPageDetection;
            }
            set
            {
                _processSettings.BlankPageDetection = value;
            }
        }
        public bool PageLift
        {
            get
            {
                return _processSettings.PageLift;
            }
            set
            {
                _processSettings.PageLift = value;
            }
        }
        public ScanCompression OutputCompression
        {
            get
            {
                return _processSettings.Compression;
            }
            set
            {
                _processSettings.Compression = value;
            }
        }

        /// <summary>
        /// Backs Filename, FileType and AskFileWhenSending.
        /// </summary>
        private DispatchSettings _dispatchSettings;
        public string Filename
        {
            get
            {
                return _dispatchSettings.Filename;
            }
            set
            {
                _dispatchSettings.Filename = value;
            }
        }
        public FileTypes FileType
        {
            get
            {
                return _dispatchSettings.FileType;
            }
            set
            {
                _dispatchSettings.FileType = value;
            }
        }
        /// <summary>
        /// Joins Filename and the FileType enum name with a dot; a Filename of Doc with a FileType
        /// named PDF gives Doc.PDF.
        /// </summary>
        [XmlIgnore]
        public string BaseFileName
        {
            get
            {
                return $"{Filename}.{FileType}";
            }
        }
        public bool AskFileWhenSending
        {
            get
            {
                return _dispatchSettings.AskFileWhenSending;
            }
            set
            {
                _dispatchSettings.AskFileWhenSending = value;
            }
        }

        /// <summary>
        /// Carried over by Copy but left out of IsEqual.
        /// </summary>
        public bool Edited { get; set; }
        public bool Copied { get; set; }

        /// <summary>
        /// Each settings object is filled by its own model's init method through ref.
        /// </summary>
        public Shortcut()
        {
            ScanSettingsModel.InitScanSettings(ref _scanSettings);
            ImageProcessSettingsModel.InitImageProcessSettings(ref _processSettings);
            Destination.InitDispatchSettings(ref _dispatchSettings);
        }
        /// <summary>
        /// Runs no initializers of its own; Copy takes every settings field from SC, so SC must not
        /// be null.
        /// </summary>
        public Shortcut(Shortcut SC)
        {
            Copy(SC);
        }

        /// <summary>
        /// DeviceAssignment is set before CaptureDevice so the device lands in the slot that
        /// matches the copied assignment; only that one slot is copied, and the other keeps its
        /// current value. The settings fields are assigned directly, and destinations are cleared
        /// and then re-added as new Destination objects. Index, Selected and the two fulfillment
        /// flags are not copied.
        /// </summary>
        public void Copy(Shortcut SC)
        {
            Name = SC.Name;
            Replay = SC.Replay;
            DeviceAssignment = SC.DeviceAssignment;
            CaptureDevice = SC.CaptureDevice;
            _tenzingAccount = SC._tenzingAccount;

            _scanSettings = SC._scanSettings;
            _processSettings = SC._processSettings;
            _dispatchSettings = SC._dispatchSettings;

            _destinationList.Clear();

            foreach (Destination D in SC._destinationList)
            {
                AddDestination(D);
            }

            AutoSend = SC.AutoSend;
            Edited = SC.Edited;
            Copied = SC.Copied;
        }

        //full comparison (minus index)
        public bool IsEqual(Shortcut SC)
        {
            // Starts true and ANDs in each comparison, so any single difference gives false.
            // Settings use object.Equals and CaptureDevice uses ==. Destinations are compared
            // pairwise in order, so the same destinations in a different order are unequal.
            // AutoSend, Edited and Copied are not compared.
            bool IsEqual_Value = true;

            IsEqual_Value &= (Name == SC.Name);
            IsEqual_Value &= (Replay == SC.Replay);
            IsEqual_Value &= (DeviceAssignment == SC.DeviceAssignment);
            IsEqual_Value &= (CaptureDevice == SC.CaptureDevice);

            IsEqual_Value &= object.Equals(_scanSettings, SC._scanSettings);
            IsEqual_Value &= object.Equals(_processSettings, SC._processSettings);
            IsEqual_Value &= object.Equals(_dispatchSettings, SC._dispatchSettings);

            IsEqual_Value &= _tenzingAccount == SC._tenzingAccount;

            if (DestinationList.Count != SC.DestinationList.Count)
            {
                IsEqual_Value = false;
            }
            else
            {
                for (int i = 0; i < DestinationList.Count; i++)
                {
                    if (!this.DestinationList[i].IsEqual(SC.DestinationList[i]))
                    {
                        IsEqual_Value = false;
                        break;
                    }
                }
            }
            return IsEqual_Value;
        }


        //this is a submit destination checker.
        public bool ScannerFulfillment { get; set; }
        public bool DestinationFulfillment { get; set; }


        /// <summary>
        /// The first destination's icon, or None when the list is empty.
        /// </summary>
        public DestinationIcon PrimaryDestinationIcon
        {
            get
            {
                if (_destinationList.Count == 0)
                {
                    return DestinationIcon.None;
                }
                else
                {
                    return _destinationList[0].Icon;
                }
            }
        }

        /// <summary>
        /// Stores a new Destination object built from D, rather than D itself.
        /// </summary>
        public void AddDestination(Destination D)
        {
            Destination DD = new Destination(D);
            _destinationList.Add(DD);
        }

        /// <summary>
        /// Out-of-range indexes are ignored, without logging or error.
        /// </summary>
        public void RemoveDestination(int Index)
        {
            if ((Index >= 0) && (Index < _destinationList.Count))
            {
                Logging.Write("Removing Destination {0}", DestinationList[Index].Name);
                _destinationList.RemoveAt(Index);
            }
        }

        /// <summary>
        /// Appends a clone of the destination at Index to the end of the list only when its name is
        /// Email; other destinations and out-of-range indexes leave the list unchanged.
        /// </summary>
        public void CopyDestination(int Index)
        {
            if ((Index >= 0) && (Index < _destinationList.Count))
            {
                Destination dest = new Destination(_destinationList[Index]);
                if (dest.Name == "Email")
                {
                    _destinationList.Add(dest);
                }
            }
        }

        /// <summary>
        /// DestinationList's setter replaces this collection without a change notification, so
        /// bindings to the old collection are not told.
        /// </summary>
        private ObservableCollection<Destination> _destinationList = new ObservableCollection<Destination>();
        [DataMember()]
        public ObservableCollection<Destination> DestinationList
        {
            get
            {
                return _destinationList;
            }
            set
            {
                _destinationList = value;
            }
        }

        /// <summary>
        /// True whenever at least one destination exists, without looking at configuration state;
        /// Job.IsConfigured makes that check.
        /// </summary>
        public bool ConfigurationNeeded
        {
            get
            {
                if (_destinationList.Count > 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True if any destination is Tenzing, and false for an empty list.
        /// </summary>
        public bool UsesTenzing
        {
            get
            {
                bool UsesTenzing = false;
                foreach (Destination D in _destinationList)
                {
                    if (D.IsTenzing)
                    {
                        UsesTenzing = true;
                    }
                }
                return UsesTenzing;
            }
        }

        /// <summary>
        /// Matches the destination name Email exactly, the same test CopyDestination uses.
        /// </summary>
        public bool UsesEmail
        {
            get
            {
                bool UsesEmail = false;
                foreach (Destination D in _destinationList)
                {
                    if (D.Name == "Email")
                    {
                        UsesEmail = true;
                    }
                }
                return UsesEmail;
            }
        }

        /// <summary>
        /// Returns true at the first system-share destination, and false for an empty list.
        /// </summary>
        public bool IsSystemShare
        {
            get
            {
                foreach(Destination d in _destinationList)
                {
                    if(d.IsSystemShare)
                    { 
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
