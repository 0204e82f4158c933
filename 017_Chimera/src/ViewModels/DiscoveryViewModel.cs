using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Discovery;
using Chimera.Discovery.DataModel;
using IXVEVO.DeviceServices.Abstractions;
using IXVEVO.LogHelper;

namespace Chimera.ViewModels
{
    /// <summary>
    /// The scanners found on the network and the one the user selects; the screens that list and pick
    /// scanners bind to it. It holds the state of a discovery run and of a search by address.
    /// </summary>
    public class DiscoveryViewModel : BindableBase
    {
        /// <summary>
        /// The mDNS service types of network scanners: eSCL, eSCL over TLS and the scanner service
        /// (LEDM or LaserJet SOAP).
        /// </summary>
        static readonly string[] ScanServiceTypes = { "_uscan._tcp", "_uscans._tcp", "_scanner._tcp" };

        static IAPIHelper _apiHelper = APIHelperInstance.Instance;
        public static IAPIHelper ApiHelper
        {
            get { return _apiHelper; }
            set { _apiHelper = value; }
        }

        IDiscoveryServer _wsDiscovery;
        IDiscoveryServer _bonjour;
        int _discoveryRun;

        public DiscoveryViewModel()
        {
            DiscoverybyIPCommand = new RelayCommandExt(parameter => DiscoverByAddress(parameter as CancellationTokenSource).Forget());
            CancelDiscoveryCommand = new RelayCommandExt(parameter => CancelDiscovery().Forget());
        }

        public ObservableCollection<DiscoveredDevice> AvailableDevicesCollection { get; } = new ObservableCollection<DiscoveredDevice>();

        DiscoveredDevice _selectedDevice;
        public DiscoveredDevice SelectedDevice
        {
            get { return _selectedDevice; }
            set { SetProperty(ref _selectedDevice, value); }
        }

        /// <summary>The row of AvailableDevicesCollection that is selected; -1 (or a row that is not there) selects none.</summary>
        public int SelectedDeviceIndex
        {
            get { return SelectedDevice == null ? -1 : AvailableDevicesCollection.IndexOf(SelectedDevice); }
            set
            {
                SelectedDevice = value >= 0 && value < AvailableDevicesCollection.Count ? AvailableDevicesCollection[value] : null;
                OnPropertyChanged();
            }
        }

        bool _inDiscovery;
        public bool InDiscovery
        {
            get { return _inDiscovery; }
            private set { SetProperty(ref _inDiscovery, value); }
        }

        bool _isCancelledDiscovery;
        public bool IsCancelledDiscovery
        {
            get { return _isCancelledDiscovery; }
            private set { SetProperty(ref _isCancelledDiscovery, value); }
        }

        /// <summary>The address the user typed for a search by address.</summary>
        string _address = "";
        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }

        bool _isValidAddress;
        public bool IsValidAddress
        {
            get { return _isValidAddress; }
            private set { _isValidAddress = value; OnPropertyChanged(); }
        }

        bool _isDeviceAdded;
        public bool IsDeviceAdded
        {
            get { return _isDeviceAdded; }
            protected set { _isDeviceAdded = value; OnPropertyChanged(); }
        }

        bool _isDeviceNotScanCapable;
        public bool IsDeviceNotScanCapable
        {
            get { return _isDeviceNotScanCapable; }
            protected set { _isDeviceNotScanCapable = value; OnPropertyChanged(); }
        }

        bool _isDeviceNotFound;
        public bool IsDeviceNotFound
        {
            get { return _isDeviceNotFound; }
            protected set { _isDeviceNotFound = value; OnPropertyChanged(); }
        }

        /// <summary>Whether device names show the protocols they scan with.</summary>
        public bool ShowScanProtocols
        {
            get { return DiscoveredDevice.ShowScanProtocols; }
            set
            {
                DiscoveredDevice.ShowScanProtocols = value;
                OnPropertyChanged();
            }
        }

        bool _useSamples;
        /// <summary>Whether discovery lists the sample scanners.</summary>
        public bool UseSamples
        {
            get { return _useSamples; }
            set { SetProperty(ref _useSamples, value); }
        }

        /// <summary>Execute(CancellationTokenSource or null) searches for the scanner at Address.</summary>
        public ICommand DiscoverybyIPCommand { get; }

        public ICommand CancelDiscoveryCommand { get; }

        /// <summary>
        /// Searches the network with WS-Discovery and mDNS at once for ShortTimeout, adding each
        /// scanner found to AvailableDevicesCollection; InDiscovery is true until both are done or
        /// StopDiscovery is called.
        /// </summary>
        public async Task StartDiscovery()
        {
            using (new Logging(this))
            {
                IsCancelledDiscovery = false;
                if (InDiscovery)
                {
                    return;
                }

                InDiscovery = true;
                if (UseSamples)
                {
                    AddDevice(new DiscoveredDevice { Name = "Sample Scanner", Address = "sample" });
                }
                int run = ++_discoveryRun;
                var factory = ApiHelper.DiscoveryServerFactory();
                _wsDiscovery = factory.CreateWSDiscoveryServer(false);
                _bonjour = factory.CreateBonjourServer(ScanServiceTypes);
                _wsDiscovery.Received += DeviceFound;
                _bonjour.Received += DeviceFound;

                var discoveryTime = TimeSpan.FromMilliseconds(Timeouts.ShortTimeout);
                try
                {
                    await Task.WhenAll(_bonjour.Start(discoveryTime), _wsDiscovery.Start(discoveryTime), Task.Delay(discoveryTime));
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

                // A run stopped or restarted in the meantime is not stopped again here.
                if (run == _discoveryRun && InDiscovery)
                {
                    await StopDiscovery();
                }
            }
        }

        public Task StopDiscovery()
        {
            using (new Logging(this))
            {
                _discoveryRun++;
                foreach (var server in new[] { _wsDiscovery, _bonjour })
                {
                    if (server != null)
                    {
                        server.Received -= DeviceFound;
                        server.Stop();
                    }
                }

                _wsDiscovery = _bonjour = null;
                InDiscovery = false;
                return Task.CompletedTask;
            }
        }

        void DeviceFound(object sender, DeviceFoundEventArgs e)
        {
            ApiHelper.RunOnUIThread(() => AddDevice(e.FoundDevice));
        }

        /// <summary>
        /// Lists a device, or adds its protocols to the listed device at the same address.
        /// </summary>
        DiscoveredDevice AddDevice(DiscoveredDevice device)
        {
            var listed = AvailableDevicesCollection.FirstOrDefault(d => d.Address == device.Address);
            if (listed == null)
            {
                AvailableDevicesCollection.Add(device);
                return device;
            }

            foreach (var type in device.DeviceTypes.Where(t => !listed.DeviceTypes.Contains(t)).ToList())
            {
                listed.DeviceTypes.Add(type);
            }

            if (string.IsNullOrEmpty(listed.ServiceEndpoint))
            {
                listed.ServiceEndpoint = device.ServiceEndpoint;
            }

            return listed;
        }

        async Task CancelDiscovery()
        {
            await StopDiscovery();
            IsCancelledDiscovery = true;
        }

        /// <summary>Forgets the devices found so far and starts a new run.</summary>
        public async Task ClearAndRestartDiscovery()
        {
            await StopDiscovery();
            AvailableDevicesCollection.Clear();
            SelectedDevice = null;
            await StartDiscovery();
        }

        /// <summary>Back to the state before any discovery: nothing found, selected or searched for.</summary>
        public async Task Reset()
        {
            await StopDiscovery();
            AvailableDevicesCollection.Clear();
            SelectedDevice = null;
            Address = "";
            IsCancelledDiscovery = false;
            _isValidAddress = _isDeviceAdded = _isDeviceNotScanCapable = _isDeviceNotFound = false;
        }

        /// <summary>
        /// Checks Address; a valid one is searched for and the outcome reported by IsDeviceAdded
        /// (the device is listed and selected), IsDeviceNotScanCapable or IsDeviceNotFound.
        /// </summary>
        async Task DiscoverByAddress(CancellationTokenSource cts)
        {
            using (new Logging(this))
            {
                _isDeviceAdded = _isDeviceNotScanCapable = _isDeviceNotFound = false;
                IsValidAddress = !string.IsNullOrWhiteSpace(Address) && Uri.CheckHostName(Address.Trim()) != UriHostNameType.Unknown;
                if (!IsValidAddress)
                {
                    return;
                }

                InDiscovery = true;
                var device = await SearchByAddress(Address.Trim());
                if (cts?.IsCancellationRequested == true || IsCancelledDiscovery)
                {
                    InDiscovery = false;
                    return;
                }

                if (device == null)
                {
                    IsDeviceNotFound = true;
                }
                else if (!device.DeviceTypes.Any(t => t != DiscoveredDevice.DeviceType.Invalid))
                {
                    IsDeviceNotScanCapable = true;
                }
                else
                {
                    SelectedDevice = AddDevice(device);
                    IsDeviceAdded = true;
                }
                // Last, so a screen that reports when the search ends sees its outcome.
                InDiscovery = false;
            }
        }

        /// <summary>
        /// Directed WS-Discovery to address, then, if that finds nothing, probing it for eSCL, LEDM
        /// and LaserJet SOAP scanning. Null when nothing answers.
        /// </summary>
        async Task<DiscoveredDevice> SearchByAddress(string address)
        {
            try
            {
                var device = await ApiHelper.DiscoveryServerFactory().CreateWSDiscoveryServer(false).SearchByAddress(address);
                if (device == null)
                {
                    device = await DiscoveredDevice.CreateDevice(new DeviceDataContract { IpAddress = address, DisplayName = address });
                    if (device != null && device.DeviceTypes.Count == 0)
                    {
                        device = null;
                    }
                }

                return device;
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
                return null;
            }
        }

        /// <summary>
        /// Adds the scanner reached over a Wi-Fi Direct connection, at hostAddress, as the selected device
        /// and reports whether it is in the list.
        /// </summary>
        public async Task<bool> AddConnectedWFDDevice(string hostAddress, string deviceAddress, CancellationTokenSource cts)
        {
            using (new Logging(this))
            {
                var device = AvailableDevicesCollection.FirstOrDefault(d => d.Address == hostAddress);
                if (device == null)
                {
                    device = await SearchByAddress(hostAddress) ?? new DiscoveredDevice { Address = hostAddress, Name = hostAddress };
                    device = AddDevice(device);
                }
                device.WFD = true;
                device.WFD_ID = deviceAddress;
                SelectedDevice = device;
                IsDeviceAdded = true;
                return true;
            }
        }
    }
}
