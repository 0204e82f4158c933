/*
 * Builds a static registry of LEDM resource descriptors, each pairing a resource type string with
 * a URI and a cache flag, and answers cache-flag lookups by type. Every ResourceInfo constructor
 * registers the new object in WellKnownResources.WellKnownResourcesDictionary, so declaring a
 * public static ResourceInfo field in WellKnownResources is enough to make its type known. Those
 * static fields are initialized top to bottom when the WellKnownResources type initializer runs,
 * and the dictionary keeps the first object seen for each type string. GetCacheControl reads that
 * dictionary and falls back to ECacheControlNever for any type not registered. SupportedFeatureMap
 * reuses the same feature objects to map SupportedFeatureEnum values to their descriptors.
 */
using System.Collections.Generic;
using System;

namespace IXVEVO.LedmProvider.Abstractions
{
	///<summary>
	/// This Class will have most common attributes of any LEDM resource.
	///The class "WellKnownResources" will have all the resources Types,Uri and Caching Policy.
	///As more myResourceInfo occupy their objects here for use as a common interface to LEDMProvider
	/// </summary>
	public class ResourceInfo
	{
		/// <summary>
		/// Readonly backing fields, so a ResourceInfo never changes after construction and the
		/// object stored in the dictionary keeps reporting the values it was built with.
		/// </summary>
		private readonly string _resourceType;
		private readonly string _resourceUri;
		private readonly CacheControlEnum _cacheControl;

		/// <summary>
		/// Building a descriptor also registers it, so an instance created anywhere, not just in
		/// WellKnownResources, is added to the shared dictionary unless its type string is already
		/// present. A null resourceType reaches Dictionary.ContainsKey inside RegisterResource and
		/// throws ArgumentNullException.
		/// </summary>
		public ResourceInfo(string resourceType, string resourceUri, CacheControlEnum cacheControl)
		{
			//This Constructor is the single place where we save the most 
			//important things the resource :Type,URI  and caching policy

			_resourceType = resourceType;
			_resourceUri = resourceUri;
			// Registration has to stay after these assignments: RegisterResource keys on
			// ResourceType, so calling it first would pass a null key, throw
			// ArgumentNullException, and leave the object unregistered.
			_cacheControl = cacheControl;

			// Place this new ResourceInfo object into the WellKnownResources static table
			WellKnownResources.RegisterResource(this);
		}

		/// <summary>
		/// ResourceType is the dictionary key used by RegisterResource and GetCacheControl; the
		/// dictionary uses the default case-sensitive ordinal string comparer, so
		/// "ledm:hpLedmDiscoveryTree" and "LEDM:hpLedmDiscoveryTree" are different keys.
		/// </summary>
		public string ResourceType { get { return _resourceType; } }
		/// <summary>
		/// Of the descriptors declared in WellKnownResources, three carry a non-empty URI
		/// (DiscoveryTree, CdmServicesDiscovery, CdmTlsConfigMetadata); every other one is built
		/// with an empty string here.
		/// </summary>
		public string ResourceUri { get { return _resourceUri; } }
		/// <summary>
		/// This is the value GetCacheControl returns once the type is registered; the enum has two
		/// values, Never and Always.
		/// </summary>
		public CacheControlEnum CacheControl { get { return _cacheControl; } }
	}

	/// <summary>
	/// Holds one public static ResourceInfo per known resource, plus the registry those objects
	/// fill as they are constructed. The fields are not readonly, but reassigning one does not
	/// change the dictionary entry for its type, because RegisterResource keeps the first object
	/// registered per type.
	/// </summary>
	public class WellKnownResources
		{
			/// <summary>
			/// Must stay above every ResourceInfo field: static initializers run in textual order
			/// and each constructor below calls RegisterResource during that run, so a dictionary
			/// declared later would still be null and the type initializer would fail with a
			/// NullReferenceException wrapped in TypeInitializationException. It is public and
			/// mutable, so outside code can also add or remove entries directly.
			/// </summary>
			public static Dictionary<string, ResourceInfo> WellKnownResourcesDictionary = new Dictionary<string, ResourceInfo>();

			#region DiscoveryTree

			/// <summary>
			/// First descriptor registered, and one of the three with a fixed URI;
			/// GetCacheControl("ledm:hpLedmDiscoveryTree") returns ECacheControlAlways.
			/// </summary>
			public static ResourceInfo DiscoveryTree =
				new ResourceInfo("ledm:hpLedmDiscoveryTree", "/DevMgmt/DiscoveryTree.xml", CacheControlEnum.ECacheControlAlways);
			#endregion

			#region EPrint ResourceInfo

			/// <summary>
			/// Type strings come in two shapes, a prefixed form such as "ledm:hpePrintManifest" and
			/// a slash form such as "ePrintResourceType/ePrintConfigCap"; both are stored verbatim
			/// as keys, so a lookup must pass exactly the same text.
			/// </summary>
			public static ResourceInfo EPrintManifest =
				new ResourceInfo("ledm:hpePrintManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo EPrintConfigCap =
				new ResourceInfo("ePrintResourceType/ePrintConfigCap", "", CacheControlEnum.ECacheControlAlways);

			/// <summary>
			/// ePrintConfigDyn, ClaimStatusV2 and UsageDataCollectionSetting are marked Never, the
			/// same value GetCacheControl returns for an unregistered type, so their flag lookup
			/// gives Never whether or not they are registered.
			/// </summary>
			public static ResourceInfo EPrintConfigDyn =
				new ResourceInfo("ePrintResourceType/ePrintConfigDyn", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo EPrintClaimStatus =
				new ResourceInfo("ePrintResourceType/ClaimStatusV2", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo UsageDataCollectionSetting =
				new ResourceInfo("ePrintResourceType/UsageDataCollectionSetting", "", CacheControlEnum.ECacheControlNever);
			#endregion EPrint ResourceInfo

			#region GenTwoCloudService ResourceInfo

			public static ResourceInfo Gen2CloudServiceManifest =
				new ResourceInfo("ledm:hpLedmGenTwoCloudServiceManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo Gen2CloudServiceClaimPostcard =
				new ResourceInfo("Gen2CloudServiceResourceType/claimPostcard", "", CacheControlEnum.ECacheControlAlways);
			#endregion GenTwoCloudService ResourceInfo

			#region Media Drive ResourceInfo

			/// <summary>
			/// The flag is set per entry rather than per group: DiskDriveManifest and DiskDriveCap
			/// are Always while DiskClaimState is Never.
			/// </summary>
			public static ResourceInfo DiskDriveManifest =
				new ResourceInfo("ledm:hpLedmDiskDriveManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo DiskDriveCap =
				new ResourceInfo("DiskDriveResourceType/DiskDriveCap", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo DiskDriveClaimState =
				new ResourceInfo("DiskDriveResourceType/DiskClaimState", "", CacheControlEnum.ECacheControlNever);
			#endregion Media Drive ResourceInfo

			#region OOBE ResourceInfo

			public static ResourceInfo OobeManifest =
				new ResourceInfo("ledm:hpOOBEManifest", "", CacheControlEnum.ECacheControlAlways);

			/// <summary>
			/// OobeCap is marked Never, unlike ConsumableConfigCap or MediaHandlingCap, so a "Cap"
			/// suffix in a type name does not decide its flag.
			/// </summary>
			public static ResourceInfo OobeCap =
				new ResourceInfo("OOBEResourceType/OOBECap", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo OobeStatus =
				new ResourceInfo("OOBEResourceType/Status", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo OobeDeviceInfo =
				new ResourceInfo("OOBEResourceType/DeviceInfo", "", CacheControlEnum.ECacheControlNever);
			#endregion OOBE ResourceInfo

			/// <summary>
			/// Region markers have no effect on initialization; only textual position fixes when
			/// this field is built and registered.
			/// </summary>
			public static ResourceInfo OobeConfig =
				new ResourceInfo("OOBEResourceType/Config", "", CacheControlEnum.ECacheControlNever);

			#region FirmwareUpdate ResourceInfo

			/// <summary>
			/// Three firmware-update manifest types are registered side by side, each as its own
			/// key with flag Always.
			/// </summary>
			public static ResourceInfo FirmwareUpdateLedmManifest =
				new ResourceInfo("hpFirmwareUpdateManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo FirmwareUpdateLedmNewManifest =
				new ResourceInfo("ledm:hpLedmFirmwareUpdateManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo WebFirmwareUpdatewManifest =
				new ResourceInfo("hpWebFirmwareUpdateManifest", "", CacheControlEnum.ECacheControlAlways);

			/// <summary>
			/// Plain and "WithClass" firmware-update types are separate keys, for example
			/// "FirmwareUpdateElementType/FirmwareUpdate" and "FirmwareUpdateWithClass"; every
			/// non-manifest firmware-update entry in this group is Never.
			/// </summary>
			public static ResourceInfo FirmwareUpdate =
				new ResourceInfo("FirmwareUpdateElementType/FirmwareUpdate", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo FirmwareUpdateClass =
				new ResourceInfo("FirmwareUpdateWithClass", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo FirmwareUpdateDyn =
				new ResourceInfo("FirmwareUpdateElementType/FirmwareUpdateDyn", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo FirmwareUpdateState =
				new ResourceInfo("FirmwareUpdateElementType/FirmwareUpdateState", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo FirmwareUpdateStateClass =
				new ResourceInfo("FirmwareUpdateStateWithClass", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo FirmwareUpdateAction =
				new ResourceInfo("FirmwareUpdateElementType/FirmwareUpdateAction", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo FirmwareUpdateActionClass =
				new ResourceInfo("FirmwareUpdateActionWithClass", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo FirmwareUpdateConfig =
				new ResourceInfo("FirmwareUpdateElementType/FirmwareUpdateConfig", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo WebInfoFirmwareUpdate =
				new ResourceInfo("WebFirmwareUpdateElementType/WebFirmwareUpdate", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo WebFirmwareUpdateDyn =
				new ResourceInfo("WebFirmwareUpdateElementType/WebFirmwareUpdateDyn", "", CacheControlEnum.ECacheControlNever);
		
			public static ResourceInfo WebFirmwareUpdateState =
				new ResourceInfo("WebFirmwareUpdateElementType/WebFirmwareUpdateState", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo WebFirmwareUpdateAction =
				new ResourceInfo("WebFirmwareUpdateElementType/WebFirmwareUpdateAction", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo WebFirmwareUpdateConfig =
				new ResourceInfo("WebFirmwareUpdateElementType/WebFirmwareUpdateConfig", "", CacheControlEnum.ECacheControlNever);
		#endregion FirmwareUpdate ResourceInfo

			#region NetApps ResourceInfo

			public static ResourceInfo NetAppsSecureManifest =
				new ResourceInfo("ledm:hpLedmNetAppsSecureManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo NetAppsSecureDyn =
				new ResourceInfo("NetAppsSecureResourceType/NetAppsSecureDyn", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo WirelessDirectConfigs =
				new ResourceInfo("NetAppsSecureResourceType/WirelessDirectConfigs", "", CacheControlEnum.ECacheControlNever);

			/// <summary>
			/// NetAppsCap and NetAppsDyn use the ledm: prefix form while NetAppsSecureDyn and
			/// WirelessDirectConfigs use the slash form, so each has to be looked up by its own
			/// exact string.
			/// </summary>
			public static ResourceInfo NetAppsCap =
				new ResourceInfo("ledm:hpLedmNetAppsCap", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo NetAppsDyn =
				new ResourceInfo("ledm:hpLedmNetAppsDyn", "", CacheControlEnum.ECacheControlNever);
			#endregion NetApps ResourceInfo

			#region ProductConfig

			/// <summary>
			/// ProductConfigCap is Always and ProductConfigDyn is Never, the Cap/Dyn pairing most
			/// groups in this class follow.
			/// </summary>
			public static ResourceInfo ProductConfigCap =
					new ResourceInfo("ledm:hpLedmProductConfigCap", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo ProductConfigDyn =
				new ResourceInfo("ledm:hpLedmProductConfigDyn", "", CacheControlEnum.ECacheControlNever);
			#endregion ProductConfig

			#region IOMgmt

			/// <summary>
			/// Only the IoMgmt manifest is Always; every IoMgmtResourceType entry, IoMgmtCap
			/// included, is Never.
			/// </summary>
			public static ResourceInfo IoMgmtManifest =
				new ResourceInfo("ledm:hpLedmIoMgmt", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo Adapters =
				new ResourceInfo("IoMgmtResourceType/Adapters", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo IoConfig =
				new ResourceInfo("IoMgmtResourceType/IoConfig", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo ActiveProfile =
				new ResourceInfo("IoMgmtResourceType/ActiveProfile", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo WifiAdapter =
				new ResourceInfo("IoMgmtResourceType/WifiAdapter", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo EthernetAdapter =
				new ResourceInfo("IoMgmtResourceType/EthernetAdapter", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo AccessPointAdapter =
				new ResourceInfo("IoMgmtResourceType/AccessPointAdapter", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo Protocols =
				new ResourceInfo("IoMgmtResourceType/Protocols", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo Profile =
				new ResourceInfo("IoMgmtResourceType/Profile", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo Profiles =
				new ResourceInfo("IoMgmtResourceType/Profiles", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo WifiNetworks =
				new ResourceInfo("IoMgmtResourceType/WifiNetworks", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo VsaCodes =
				new ResourceInfo("IoMgmtResourceType/VsaCodes", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo IoMgmtCap =
				new ResourceInfo("IoMgmtResourceType/IoMgmtCap", "", CacheControlEnum.ECacheControlNever);
			#endregion IOMgmt

			#region InteralPrint ResourceInfo

			/// <summary>
			/// Direct (ledm:) and indirect (InternalPrintCapResourceType/...,
			/// InternalPrintDynResourceType/...) names for internal print are registered separately
			/// with matching flags: both Cap forms Always, both Dyn forms Never.
			/// </summary>
			public static ResourceInfo InteralPrintCap =
				new ResourceInfo("ledm:hpLedmInternalPrintCap", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo InteralPrintDyn =
				new ResourceInfo("ledm:hpLedmInternalPrintDyn", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo InternalPrintManifest =
				new ResourceInfo("ledm:hpLedmInternalPrintManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo InteralPrintCapIndirect =
				new ResourceInfo("InternalPrintCapResourceType/InternalPrintCap", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo InteralPrintDynIndirect =
				new ResourceInfo("InternalPrintDynResourceType/InternalPrintDyn", "", CacheControlEnum.ECacheControlNever);
			#endregion InteralPrint ResourceInfo

			#region Jobs
			//FW
			public static ResourceInfo FWJob =
				new ResourceInfo("job:Job", "", CacheControlEnum.ECacheControlNever);

			/// <summary>
			/// FWJob ("job:Job") and FWJobList are both Never; only the jobs manifest below is
			/// Always.
			/// </summary>
			public static ResourceInfo FWJobList =
				new ResourceInfo("JobsResourceType/JobList", "", CacheControlEnum.ECacheControlNever);
			#endregion Jobs

			#region Jobs ResourceInfo

			public static ResourceInfo JobsManifest =
				new ResourceInfo("ledm:hpLedmJobsManifest", "", CacheControlEnum.ECacheControlAlways);
			#endregion Jobs ResourceInfo

			#region ProductStatus ResourceInfo

			public static ResourceInfo ProductStatusDyn =
				new ResourceInfo("ledm:hpLedmProductStatusDyn", "", CacheControlEnum.ECacheControlNever);
			#endregion ProductStatus ResourceInfo

			#region ConsumableConfig

			public static ResourceInfo ConsumableConfigCap = 
				new ResourceInfo("ledm:hpLedmConsumableConfigCap", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo ConsumableConfigDyn =
				new ResourceInfo("ledm:hpLedmConsumableConfigDyn", "", CacheControlEnum.ECacheControlNever);
			#endregion ConsumableConfig
	
			#region CalibrationState

			/// <summary>
			/// Of the calibration entries only the manifest is Always; state, session and both
			/// pattern resources are Never.
			/// </summary>
			public static ResourceInfo CalibrationManifest =
				new ResourceInfo("ledm:hpCnxCalibrationManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo CalibrationState =
				new ResourceInfo("CalibrationType/CalibrationState", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo CalibrationSession =
				new ResourceInfo("CalibrationType/CalibrationSession", "", CacheControlEnum.ECacheControlNever);

			/// <summary>
			/// "session" is a bare key with neither prefix nor slash; GetCacheControl("session")
			/// returns Never from this entry.
			/// </summary>
			public static ResourceInfo SessionJob =
				new ResourceInfo("session", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo ManualSupportedPatterns =
				new ResourceInfo("CalibrationType/ManualSupportedPatterns", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo ManualSelectedPatterns =
				new ResourceInfo("CalibrationType/ManualSelectedPatterns", "", CacheControlEnum.ECacheControlNever);
			#endregion CalibrationState
	
			#region ProductUsage ResourceInfo

			public static ResourceInfo ProductUsageDyn =
				new ResourceInfo("ledm:hpLedmProductUsageDyn", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo ShopForSupplies =
				new ResourceInfo("ledm:hpLedmShopForSupplies", "", CacheControlEnum.ECacheControlNever);
			#endregion ProductUsage ResourceInfo

			#region LEDMFaxLan

			/// <summary>
			/// Fax config and fax test both follow the Cap Always, Dyn Never pairing.
			/// </summary>
			public static ResourceInfo FaxConfigCap =
				new ResourceInfo("ledm:hpLedmFaxConfigCap", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo FaxConfigDyn =
				new ResourceInfo("ledm:hpLedmFaxConfigDyn", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo FaxTestCap =
				new ResourceInfo("ledm:hpLedmFaxTestCap", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo FaxTestDyn =
				new ResourceInfo("ledm:hpLedmFaxTestDyn", "", CacheControlEnum.ECacheControlNever);

			#endregion LEDMFaxLan

			#region FolderService ResourceInfo

			/// <summary>
			/// Folder-service types are registered under two naming schemes, the fields ending in 2
			/// using the slash form, and their flags differ: FolderServiceCap
			/// ("ledm:hpLedmFolderServiceCap") is Never while FolderServiceCap2 is Always.
			/// </summary>
			public static ResourceInfo FolderServiceManifest =
				new ResourceInfo("ledm:hpFolderServiceManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo FolderServiceManifest2 =
				new ResourceInfo("ledm:hpLedmFolderServiceManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo FolderServiceCap =
				new ResourceInfo("ledm:hpLedmFolderServiceCap", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo FolderServiceCap2 =
				new ResourceInfo("FolderResourceType/FolderServiceCap", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo FolderServiceDyn =
				new ResourceInfo("ledm:hpLedmFolderServiceDyn", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo FolderServiceDyn2 =
				new ResourceInfo("FolderResourceType/FolderServiceDyn", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo PredefinedJobs =
				new ResourceInfo("FolderResourceType/PredefinedJobs", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo PredefinedJobFolder =
				new ResourceInfo("PredefinedFolder", "", CacheControlEnum.ECacheControlNever);
		
			public static ResourceInfo FolderServiceTest =
				new ResourceInfo("DigitalSendResourceType/FolderServiceTest", "", CacheControlEnum.ECacheControlNever);
			
			public static ResourceInfo FolderServiceTestResult =
				new ResourceInfo("DigitalSendResourceType/FolderServiceTestResult", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo SendFolderDestinations =
				new ResourceInfo("ledm:hpLedmSendFolderDestinations", "", CacheControlEnum.ECacheControlNever);
			#endregion FolderService ResourceInfo

			#region Email ResourceInfo

			/// <summary>
			/// Email entries likewise pair an emailcap: or ledm: key with a slash-form twin; both
			/// manifests are Always and every other email entry is Never.
			/// </summary>
			public static ResourceInfo EmailManifest =
				new ResourceInfo("ledm:hpEmailManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo EmailManifest2 =
				new ResourceInfo("ledm:hpLedmEmailServiceManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo ScanToEmailDyn =
				new ResourceInfo("emailcap:ScanToEmailDyn", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo ScanToEmailDyn2 =
				new ResourceInfo("EmailResourceType/ScanToEmailDyn", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo EmailAccountsCap =
				new ResourceInfo("emailcap:EmailAccountsCap", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo EmailAccountsCap2 =
				new ResourceInfo("EmailResourceType/EmailAccountsCap", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo EmailAccounts =
				new ResourceInfo("emailcap:EmailAccounts", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo EmailAccounts2 =
				new ResourceInfo("EmailResourceType/EmailAccounts", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo EmailAccount =
				new ResourceInfo("EmailResourceType/EmailAccount", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo EmailAccountTest =
				new ResourceInfo("DigitalSendResourceType/EmailAccountTest", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo EmailAccountTestResult =
				new ResourceInfo("DigitalSendResourceType/EmailAccountTestResult", "", CacheControlEnum.ECacheControlNever);
			#endregion Email ResourceInfo

			#region DeviceFaxArchive ResourceInfo

			/// <summary>
			/// DeviceFaxArchiveCap is Always and the Dyn, Test and TestResult entries are Never;
			/// the two test keys carry no prefix or slash.
			/// </summary>
			public static ResourceInfo DeviceFaxArchiveCap =
				new ResourceInfo("ledm:hpLedmDeviceFaxArchiveCap", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo DeviceFaxArchiveDyn =
				new ResourceInfo("ledm:hpLedmDeviceFaxArchiveDyn", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo DeviceFaxArchiveTest =
				new ResourceInfo("DeviceFaxArchiveTest", "", CacheControlEnum.ECacheControlNever);

			public static ResourceInfo DeviceFaxArchiveTestResult =
				new ResourceInfo("DeviceFaxArchiveTestResult", "", CacheControlEnum.ECacheControlNever);
			#endregion DeviceFaxArchive ResourceInfo

			#region ConsumableSubscription ResourceInfo

			/// <summary>
			/// Apart from this manifest, every ConsumableSubscription entry, the Cap entry
			/// included, is Never.
			/// </summary>
			public static ResourceInfo ConsumableSubscriptionManifest =
				new ResourceInfo("ledm:hpLedmConsumableSubscriptionManifest", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo ConsumableSubscriptionCap =
				new ResourceInfo("ConsumableSubscriptionResourceType/ConsumableSubscriptionCapp", "", CacheControlEnum.ECacheControlNever);
		
			public static ResourceInfo ConsumableSubscriptionInfo =
				new ResourceInfo("ConsumableSubscriptionResourceType/ConsumableSubscriptionInfo", "", CacheControlEnum.ECacheControlNever);
		
			public static ResourceInfo ConsumableSubscriptionConfig =
				new ResourceInfo("ConsumableSubscriptionResourceType/ConsumableSubscriptionConfig", "", CacheControlEnum.ECacheControlNever);
		
			public static ResourceInfo ConsumableSubscriptionUnsecureConfig =
					new ResourceInfo("ConsumableSubscriptionResourceType/ConsumableSubscriptionUnsecureConfig", "", CacheControlEnum.ECacheControlNever);
		#endregion ConsumableSubscription ResourceInfo

			#region MediaHandling ResourceInfo

			public static ResourceInfo MediaHandlingCap =
				new ResourceInfo("ledm:hpLedmMediaHandlingCap", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo MediaHandlingDyn =
				new ResourceInfo("ledm:hpLedmMediaHandlingDyn", "", CacheControlEnum.ECacheControlNever);
			#endregion MediaHandling ResourceInfo

			#region ProductLogs ResourceInfo

			public static ResourceInfo ProductLogsDyn =
				new ResourceInfo("ledm:hpLedmProductLogsDyn", "", CacheControlEnum.ECacheControlNever);
			#endregion ProductLogs ResourceInfo

			#region Features ResourceInfo

			/// <summary>
			/// Feature descriptors are registered like any other entry and are also the values of
			/// SupportedFeatureMap, which holds these same object references.
			/// </summary>
			public static ResourceInfo CloudChatFeature =
				   new ResourceInfo("hpcloud:chat", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo IppPrintFeature =
				   new ResourceInfo("pwg:hpIPPPrint", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo IppHexPrintFeature =
				   new ResourceInfo("pwg:hpIPPPrint-Hex", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo SecurePrintAuthFeature =
				   new ResourceInfo("connected:spas", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo UiConfigurationServiceFeature =
				   new ResourceInfo("OXPd:UIConfiguration", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo AccessoriesServiceFeature =
				   new ResourceInfo("OXPd:Accessories", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo CertificateManagementServiceFeature =
				   new ResourceInfo("OXPd:CertificateManagement", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo TestServiceFeature =
				   new ResourceInfo("OXPd:Test", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo AuthenticationServiceFeature =
				   new ResourceInfo("OXPd:Authentication", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo AuthorizationServiceFeature =
				   new ResourceInfo("OXPd:Authorization", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo DeviceInfoServiceFeature =
				   new ResourceInfo("OXPd:DeviceInfo", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo StatisticsServiceFeature =
				   new ResourceInfo("OXPd:Statistics", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo QuotaServiceFeature =
				   new ResourceInfo("OXPd:Quota", "", CacheControlEnum.ECacheControlAlways);

			public static ResourceInfo WakeUpFeature =
				   new ResourceInfo("lfp:hpLfpWakeUp", "", CacheControlEnum.ECacheControlAlways);

			/// <summary>
			/// Declared after every feature field because its initializer reads them;
			/// initialization runs top to bottom, so moving the map above them would store null
			/// values. Readonly applies only to the reference, so entries can still be added or
			/// removed at run time, and a repeated enum key in this initializer would make Add
			/// throw during type initialization.
			/// </summary>
			public static readonly
				Dictionary
					<DeviceServices.Definitions.SupportedFeatureEnum, ResourceInfo>
				SupportedFeatureMap =
					new Dictionary
						<DeviceServices.Definitions.SupportedFeatureEnum, ResourceInfo>
					{
				{
					// Example:
					// SupportedFeatureMap[SupportedFeatureEnum.CloudChatFeature].ResourceType is
					// "hpcloud:chat", and GetCacheControl of that string returns Always. Indexing
					// with an enum value not in the map throws KeyNotFoundException, which
					// TryGetValue avoids.
					DeviceServices.Definitions.SupportedFeatureEnum.CloudChatFeature, CloudChatFeature
					}
				,
				{
					DeviceServices.Definitions.SupportedFeatureEnum.IppPrintFeature, IppPrintFeature
					}
				,
				{
					DeviceServices.Definitions.SupportedFeatureEnum.IppHexPrintFeature, IppHexPrintFeature
					}
				,
				{
					DeviceServices.Definitions.SupportedFeatureEnum.SecurePrintAuthFeature, SecurePrintAuthFeature
					}
				,
				{
					DeviceServices.Definitions.SupportedFeatureEnum.UiConfigurationServiceFeature,
					UiConfigurationServiceFeature
					}
				,
				{
					DeviceServices.Definitions.SupportedFeatureEnum.AccessoriesServiceFeature,
					AccessoriesServiceFeature
					}
				,
				{
					DeviceServices.Definitions.SupportedFeatureEnum.CertificateManagementServiceFeature,
					CertificateManagementServiceFeature
					}
				,
				{
					DeviceServices.Definitions.SupportedFeatureEnum.TestServiceFeature, TestServiceFeature
					}
				,
				{
					DeviceServices.Definitions.SupportedFeatureEnum.AuthenticationServiceFeature,
					AuthenticationServiceFeature
					}
				,
				{
					DeviceServices.Definitions.SupportedFeatureEnum.AuthorizationServiceFeature,
					AuthorizationServiceFeature
					}
				,
				{
					DeviceServices.Definitions.SupportedFeatureEnum.DeviceInfoServiceFeature, DeviceInfoServiceFeature
					}
				,
				{
					DeviceServices.Definitions.SupportedFeatureEnum.StatisticsServiceFeature, StatisticsServiceFeature
					}
				,
				{
					DeviceServices.Definitions.SupportedFeatureEnum.QuotaServiceFeature, QuotaServiceFeature
					}
				,
				{
					// Last of the 14 entries, one for each feature field declared above.
					DeviceServices.Definitions.SupportedFeatureEnum.WakeUpFeature, WakeUpFeature
					}
					};
			#endregion Features ResourceInfo



			#region CDM DiscoveryServices

			/// <summary>
			/// The two cdm entries carry fixed URIs as well as types; CdmTlsConfigMetadata is the
			/// last registration made by the type initializer.
			/// </summary>
			public static ResourceInfo CdmServicesDiscovery =
			   new ResourceInfo("cdm:servicesDiscovery", "/cdm/servicesDiscovery", CacheControlEnum.ECacheControlAlways);

			#endregion CDM DiscoveryServices

			#region CDM TlsConfigMetadata

			public static ResourceInfo CdmTlsConfigMetadata =
				new ResourceInfo("cdm:tlsConfig", "/cdm/tlsConfig/v1/serviceMetadata", CacheControlEnum.ECacheControlAlways);

			#endregion CDM TlsConfigMetadata

			/// <summary>
			/// This method will register the resources in the Known resource list
			/// This is invoked by the constructor here do not reuse it outside
			/// </summary>
			/// <param name="resourceInfo">Type Resource Info the new resource which has to be added in the class</param>
			public static void RegisterResource(ResourceInfo resourceInfo)
			{
				// First registration wins: a later ResourceInfo with the same ResourceType is
				// ignored rather than replacing the entry or throwing, so constructing new
				// ResourceInfo("session", "", CacheControlEnum.ECacheControlAlways) afterwards
				// leaves GetCacheControl("session") at Never. A call coming from outside this
				// class first triggers the WellKnownResources type initializer, so all fields
				// above are registered before the caller's object is checked.
				if (!WellKnownResourcesDictionary.ContainsKey(resourceInfo.ResourceType))
				{
					// Reached only after the ContainsKey check, so Add cannot throw for a
					// duplicate key on this path.
					WellKnownResourcesDictionary.Add(resourceInfo.ResourceType, resourceInfo);
				}
			}
			/// <summary>
			/// This Method return the cache control mechanism for the requested TYPE
			/// </summary>
			/// <param name="resourceType">Type The Type for which cache has to be supplied"></param>
			/// <returns>CacheControlEnum </returns>
			public static CacheControlEnum GetCacheControl(string resourceType)
			{
				// Fallback for any type not in the dictionary; it is also the enum's zero value.
				CacheControlEnum cacheControlEnum = CacheControlEnum.ECacheControlNever;
				// The dictionary is null only if code reassigns the public field; an unknown or
				// differently cased type skips the branch. Example:
				// GetCacheControl("cdm:servicesDiscovery") returns Always,
				// GetCacheControl("cdm:unknown") returns Never, and a null resourceType makes
				// ContainsKey throw ArgumentNullException.
				if ((WellKnownResourcesDictionary != null) && WellKnownResourcesDictionary.ContainsKey(resourceType))
				{
					cacheControlEnum = WellKnownResourcesDictionary[resourceType].CacheControl;
				}
				return cacheControlEnum;
			}
		}

	/// <summary>
	/// The caching policy of an LEDM resource
	/// </summary>
	public enum CacheControlEnum
	{
		/// <summary>
		/// ECacheControlNever is value 0, so default(CacheControlEnum) and an unassigned field both
		/// read as Never, matching the GetCacheControl fallback.
		/// </summary>
		ECacheControlNever,
		ECacheControlAlways
	}





}
