#pragma warning disable 1591

namespace AlroTec.Android
{
	public partial class Resource
	{
		public partial class String
		{
			public const int About = 2131230945;

			public const int Accept = 2131231163;

			public const int AccountCreationError = 2131231058;

			public const int Accounts = 2131230946;

			public const int AcntCreationCompltn = 2131231009;

			public const int AcntCreationCompltnMsg = 2131231010;

			public const int AddDestination = 2131230983;

			public const int AddNewShortcut = 2131230852;

			public const int AddressNotValid = 2131231283;

			public const int AdvancedTools = 2131231157;

			public const int ApplicationName = 2131230721;

			public const int AreYouWantCancelThisJob = 2131231118;

			public const int AskWhenSending = 2131230984;

			public const int Authenticate = 2131230985;

			public const int Auto = 2131231244;

			public const int AutoColorMaps_BB = 2131230853;

			public const int AutoColorMaps_CB = 2131230854;

			public const int AutoColorMaps_CC = 2131230855;

			public const int AutoColorMaps_CG = 2131230856;

			public const int AutoColorMaps_CH = 2131230857;

			public const int AutoColorMaps_GB = 2131230858;

			public const int AutoColorMaps_GG = 2131230859;

			public const int AutoColorMaps_GH = 2131230860;

			public const int AutoDeskew = 2131231266;

			public const int AutoDeskewProcess = 2131231273;

			public const int AutoDeskewSummary = 2131231269;

			public const int AutoExposure = 2131231264;

			public const int AutoExposureProcess = 2131231271;

			public const int AutoExposureSummary = 2131231267;

			public const int AutoOrientaion = 2131231265;

			public const int AutoOrientaionProcess = 2131231272;

			public const int AutoOrientaionSummary = 2131231268;

			public const int AutoProcessing = 2131231262;

			public const int AutoProcessingNote = 2131231274;

			public const int AutoProcessingPage = 2131231270;

			public const int AutoProcessingPageTitle = 2131231263;

			public const int AutoProcessingStoreInfo = 2131231275;

			public const int AutoSend = 2131231276;

			public const int AutoSendDescription = 2131231277;

			public const int BugFixesStoreInfo = 2131231233;

			public const int BuildAsYouGo = 2131231199;

			public const int BuildAsYouGoDescription = 2131231200;

			public const int BuildDocumentDescription1 = 2131231202;

			public const int BuildDocumentDescription2 = 2131231203;

			public const int BuildDocumentDescription3 = 2131231204;

			public const int BuildDocumentDescription4 = 2131231205;

			public const int BuildDocumentHeading = 2131231201;

			public const int Camera = 2131230837;

			public const int CameraSupportStoreInfo = 2131231260;

			public const int Cancel = 2131230829;

			public const int CancelJob = 2131231117;

			public const int Cancelling = 2131230944;

			public const int Centimeters = 2131231221;

			public const int ChangePassword = 2131231006;

			public const int ChangePermissionSettings = 2131231252;

			public const int ChangesToReplyShortcut = 2131230926;

			public const int ChangingPassword = 2131231087;

			public const int CheckConnection = 2131231055;

			public const int Chooser = 2131230947;

			public const int ClearCompletedJobs = 2131231105;

			public const int ClearLog = 2131230948;

			public const int ColorMode_AutoColor = 2131230861;

			public const int ColorMode_BlackWhite = 2131230862;

			public const int ColorMode_Color = 2131230863;

			public const int ColorMode_Gray = 2131230864;

			public const int ColorMode_Halftone = 2131230865;

			public const int CompanyName = 2131231151;

			public const int CompanyOnlinePrivacyStatement = 2131231152;

			public const int Compression = 2131231226;

			public const int CompressionStoreInfo = 2131231230;

			public const int Compression_iOSHeading = 2131231227;

			public const int ConfigureDestination = 2131230980;

			public const int ConfirmEmail = 2131231045;

			public const int ConfirmPaswd = 2131231011;

			public const int ConnectCamera = 2131231248;

			public const int ContactingServer = 2131231088;

			public const int Continue = 2131230932;

			public const int Copy = 2131231084;

			public const int CopyRightYear = 2131231150;

			public const int CreateAcc = 2131231012;

			public const int CreateHpJetAdvantageAccount = 2131231007;

			public const int CreatingAccout = 2131231089;

			public const int CropAndEnhance = 2131231259;

			public const int CropMethods_Content = 2131230866;

			public const int CropMethods_None = 2131230867;

			public const int CropMethods_PageEdge = 2131230868;

			public const int DateLastUpdated = 2131231237;

			public const int Decline = 2131231162;

			public const int DelAccConfrmtion = 2131231013;

			public const int Delete = 2131231046;

			public const int DeleteAcc = 2131231014;

			public const int DeleteConfirmation = 2131230845;

			public const int DeleteDestination = 2131231000;

			public const int DeleteDestinationText = 2131231001;

			public const int DeletePersistData = 2131230923;

			public const int DeletingAccount = 2131231090;

			public const int Delivery_AttentionNeeded = 2131231116;

			public const int Delivery_CancelRequested = 2131231112;

			public const int Delivery_Cancelled = 2131231114;

			public const int Delivery_Complete = 2131231115;

			public const int Delivery_Created = 2131231107;

			public const int Delivery_Delivering = 2131231109;

			public const int Delivery_Failure = 2131231111;

			public const int Delivery_NetworkUnavailable = 2131231110;

			public const int Delivery_TenzingAuth = 2131231113;

			public const int Delivery_Uploading = 2131231108;

			public const int Description = 2131230950;

			public const int DescriptionHint = 2131231080;

			public const int Destination = 2131230831;

			public const int DestinationAuthorization = 2131231106;

			public const int DestinationJobTooBig = 2131231217;

			public const int DestinationJobTooBigMessage = 2131231218;

			public const int DestinationRequired = 2131231099;

			public const int DestinationSettings = 2131230982;

			public const int Destination_Cancelled = 2131231123;

			public const int Destination_Complete = 2131231122;

			public const int Destination_Delivering = 2131231121;

			public const int Destination_DestAuth = 2131231124;

			public const int Destination_Failure = 2131231126;

			public const int Destination_Retry = 2131231125;

			public const int DevAddedToList = 2131230937;

			public const int DeveloperTools = 2131230918;

			public const int DeveloperToolsAdded = 2131231153;

			public const int DeviceAssignment_Any = 2131230869;

			public const int DeviceDescriptionValidation = 2131230966;

			public const int DeviceNotFound = 2131231281;

			public const int DeviceUpdateRequired = 2131231249;

			public const int Direct = 2131230965;

			public const int DirectedDiscoveryStoreInfo = 2131231284;

			public const int DiscardChanges = 2131231066;

			public const int DiscardChangesMessage = 2131231067;

			public const int Done = 2131231015;

			public const int Duplex = 2131230838;

			public const int Edit = 2131231068;

			public const int Email = 2131231016;

			public const int EmailAttachmentsSizeLimitMessage = 2131231069;

			public const int EmailFailureText = 2131231285;

			public const int EmailJobTooBig = 2131231070;

			public const int EmailJobTooBigMessage = 2131231071;

			public const int EmailMessageHint = 2131231072;

			public const int EmailSettings = 2131231073;

			public const int EmailSubjectHint = 2131231074;

			public const int Enable = 2131230971;

			public const int EnableWifi = 2131230976;

			public const int Enabling = 2131230973;

			public const int EnhancingDocument = 2131231258;

			public const int EulaFileName = 2131231165;

			public const int ExistingAccount = 2131231047;

			public const int FailedAccountCreation = 2131231048;

			public const int FailedToConnectWith = 2131230968;

			public const int FileNameCheck = 2131231180;

			public const int FileNameTitle = 2131231181;

			public const int FileType = 2131230988;

			public const int FileTypePageTitle = 2131231097;

			public const int FileTypes_BMP = 2131230870;

			public const int FileTypes_JPG = 2131230871;

			public const int FileTypes_MTIFF = 2131230872;

			public const int FileTypes_PDF = 2131230873;

			public const int FileTypes_TIFF = 2131230874;

			public const int FileTypes_TXT = 2131230875;

			public const int Filename = 2131230987;

			public const int FindDocCorners = 2131231253;

			public const int Finish = 2131231215;

			public const int FlashTorch = 2131231246;

			public const int ForgotPaswd = 2131231017;

			public const int From = 2131230989;

			public const int HPCaptureCloudDestinations = 2131231135;

			public const int HPCaptureCloudDestinationsMsg = 2131231131;

			public const int HPCaptureCloudDialogMsgFooter = 2131231169;

			public const int HPCaptureCloudShortcuts = 2131231130;

			public const int HPCaptureCloudTemplatesMsg = 2131231168;

			public const int HPJetAdvantageCapture = 2131231155;

			public const int HPJetAdvantageOnDemand = 2131231160;

			public const int HPJetAdvantageServerError = 2131231132;

			public const int HPTermsOfUse = 2131231164;

			public const int HPePrint = 2131231159;

			public const int HavingProblems = 2131231255;

			public const int Hello = 2131230720;

			public const int Help = 2131231190;

			public const int HelpAndSupport = 2131231184;

			public const int HelpAndTips = 2131231216;

			public const int HideDeveloperTools = 2131231156;

			public const int HillaryAuthenication = 2131230981;

			public const int HillaryReset = 2131230990;

			public const int HillaryServiceLabel = 2131231065;

			public const int HintPassword = 2131231054;

			public const int Home = 2131230825;

			public const int HpCaptureAccount = 2131231008;

			public const int IPScannerFound = 2131230942;

			public const int IPScannerNotFound = 2131230943;

			public const int ImageCaptured = 2131231256;

			public const int Inches = 2131231220;

			public const int IncorrectLogin = 2131231018;

			public const int IncorrectOldPassword = 2131231050;

			public const int InputPaperSource_AdfIfLoaded = 2131230876;

			public const int InputPaperSource_Flatbed = 2131230877;

			public const int InvalidCharacterInFileName = 2131231173;

			public const int InvalidCharacters = 2131231172;

			public const int InvalidNewPassword = 2131231049;

			public const int JetAdvantageDestinations = 2131231129;

			public const int JobDetails = 2131231120;

			public const int JobFailed = 2131231094;

			public const int JobList = 2131231104;

			public const int JobSentWhenNetworkAvailable = 2131231098;

			public const int JobSettings = 2131231005;

			public const int JobStatus_Processing = 2131231278;

			public const int JobStatus_Uploading = 2131231141;

			public const int JobSucess = 2131231095;

			public const int JobfailureMessageDescription = 2131231140;

			public const int JobfailureMessageHeading = 2131231139;

			public const int LicenseFileName = 2131231171;

			public const int LocallyInstalled = 2131231289;

			public const int LocationServicesMessage = 2131231288;

			public const int LocationServicesTitle = 2131231287;

			public const int LogFile = 2131231003;

			public const int LogInInvalidEmail = 2131231051;

			public const int LogInInvalidEmailErrorMessage = 2131231060;

			public const int LogInNetworkError = 2131231052;

			public const int LogInServerError = 2131231053;

			public const int LoggedinAs = 2131231019;

			public const int LoggingIn = 2131231091;

			public const int LoggingOut = 2131231092;

			public const int Login = 2131231020;

			public const int LoginfailedErrorMessage = 2131231059;

			public const int LogintoAcc = 2131231021;

			public const int LogoutMyAcc = 2131231022;

			public const int Manual = 2131231245;

			public const int ManualExposureStoreInfo = 2131231286;

			public const int Message = 2131231075;

			public const int Millimeters = 2131231222;

			public const int More = 2131231086;

			public const int Name = 2131230832;

			public const int NeedCredentials = 2131231096;

			public const int NewPaswd = 2131231023;

			public const int No = 2131230847;

			public const int NoAvailableDestinations = 2131231076;

			public const int NoCamera = 2131231247;

			public const int None = 2131230836;

			public const int NotCapableForScanningMessage = 2131231279;

			public const int NotCurrentlyAvailable = 2131230929;

			public const int OKtoDeletePage = 2131231146;

			public const int OKtoDeletePages = 2131231145;

			public const int Of = 2131231127;

			public const int Off = 2131230952;

			public const int Ok = 2131230851;

			public const int OktoDelete = 2131230846;

			public const int OldPaswd = 2131231024;

			public const int On = 2131230953;

			public const int OnlineHelp = 2131231185;

			public const int OnlineHelpDescription = 2131231186;

			public const int OnlineHelpUri = 2131231191;

			public const int Original = 2131231219;

			public const int OutOfMemoryDialogContent = 2131231183;

			public const int OutOfMemoryDialogTitle = 2131231182;

			public const int OutputType = 2131230839;

			public const int OutputTypeDialogTitle = 2131231081;

			public const int Page = 2131231142;

			public const int PageContent_Document = 2131230878;

			public const int PageContent_Photo = 2131230879;

			public const int PageDeleteConfirmation = 2131231144;

			public const int PageSelected = 2131231143;

			public const int PageSentFromJetAdvantage = 2131231100;

			public const int PageSize = 2131230840;

			public const int PageSizeDialogTitle = 2131231082;

			public const int PageViewerTitle = 2131231148;

			public const int Pages = 2131230941;

			public const int PagesNotSaved = 2131230849;

			public const int PagesSelected = 2131230936;

			public const int PagesSentFromJetAdvantage = 2131231077;

			public const int PagesTitle = 2131231147;

			public const int PairingTo = 2131230961;

			public const int PassRuleLine0 = 2131231025;

			public const int PassRuleLine1 = 2131231026;

			public const int PassRuleLine2 = 2131231027;

			public const int PassRuleLine3 = 2131231028;

			public const int PassRuleLine4 = 2131231029;

			public const int Password = 2131231030;

			public const int PasswordMatchesCurrent = 2131231063;

			public const int PaswdChangeSuces = 2131231031;

			public const int PaswdMatchCnfrmtion = 2131231032;

			public const int PaswdMatched = 2131231033;

			public const int PaswdMismatch = 2131231034;

			public const int PaswdModfd = 2131231035;

			public const int PaswdRules = 2131231036;

			public const int PeerSearchFailed = 2131230970;

			public const int PermissionDenied = 2131230995;

			public const int PermissionsNeeded = 2131231251;

			public const int PhotoAccessMessage = 2131230996;

			public const int Preferences = 2131230954;

			public const int Preview = 2131230830;

			public const int PrivacyStatementUri = 2131231158;

			public const int Processing = 2131230833;

			public const int RectifyingDocument = 2131231257;

			public const int Refresh = 2131231002;

			public const int RembCredential = 2131231037;

			public const int RememberCredential = 2131231038;

			public const int ReplayShortcut = 2131231195;

			public const int ReplayShortcutDescription = 2131231196;

			public const int ReplyModifiedAfterScan = 2131230927;

			public const int Reset = 2131231004;

			public const int ResetConfirmation = 2131230924;

			public const int ResetPassDlgMsg = 2131231039;

			public const int ResetPaswd = 2131231040;

			public const int ResetWiFi = 2131230974;

			public const int Resolution = 2131230841;

			public const int ResolutionEnum_Dpi100 = 2131230880;

			public const int ResolutionEnum_Dpi150 = 2131230881;

			public const int ResolutionEnum_Dpi200 = 2131230882;

			public const int ResolutionEnum_Dpi240 = 2131230883;

			public const int ResolutionEnum_Dpi300 = 2131230884;

			public const int ResolutionEnum_Dpi400 = 2131230885;

			public const int ResolutionEnum_Dpi500 = 2131230886;

			public const int ResolutionEnum_Dpi600 = 2131230887;

			public const int ResolutionEnum_Dpi75 = 2131230959;

			public const int Resources = 2131231161;

			public const int Retry = 2131230972;

			public const int ReturnsToOrgState = 2131230925;

			public const int RichdeliveryStatusStoreInfo = 2131231231;

			public const int SampleEmailAdd = 2131231041;

			public const int Save = 2131231078;

			public const int SaveACopyInNewShortcut = 2131230928;

			public const int SaveToFolderDialogText = 2131231228;

			public const int Scan = 2131231085;

			public const int ScanAdfFace_DuplexBook = 2131230888;

			public const int ScanAdfFace_DuplexTablet = 2131230889;

			public const int ScanAdfFace_Simplex = 2131230890;

			public const int ScanCompression_High = 2131230891;

			public const int ScanCompression_Low = 2131230892;

			public const int ScanCompression_Medium = 2131230893;

			public const int ScanPageSize_A4 = 2131230894;

			public const int ScanPageSize_EntireAvailable = 2131230895;

			public const int ScanPageSize_FiveBySeven = 2131230896;

			public const int ScanPageSize_FourBySix = 2131230897;

			public const int ScanPageSize_Legal = 2131230898;

			public const int ScanPageSize_Letter = 2131230899;

			public const int ScanStatus_AdfCoverOpen = 2131230900;

			public const int ScanStatus_AdfEmpty = 2131230901;

			public const int ScanStatus_AdfJammed = 2131230902;

			public const int ScanStatus_AdfPickFailure = 2131230903;

			public const int ScanStatus_Canceled = 2131230904;

			public const int ScanStatus_Connecting = 2131230905;

			public const int ScanStatus_GeneralFailure = 2131230906;

			public const int ScanStatus_InvalidParameter = 2131230907;

			public const int ScanStatus_MorePagesAvailable = 2131230908;

			public const int ScanStatus_OK = 2131230909;

			public const int ScanStatus_OutOfMemoryError = 2131230910;

			public const int ScanStatus_PagesScanned = 2131230911;

			public const int ScanStatus_ScanCommunicationFailed = 2131230912;

			public const int ScanStatus_ScanInUse = 2131230913;

			public const int ScanStatus_ScanUnreachable = 2131230915;

			public const int ScanStatus_Scanning = 2131230914;

			public const int ScanStatus_SecureScanning = 2131231062;

			public const int ScannerNotFound = 2131230930;

			public const int Scanning = 2131231254;

			public const int Search = 2131230938;

			public const int SearchByAddress = 2131230939;

			public const int SearchByIpAddressOrHostname = 2131231280;

			public const int SearchIPHint = 2131231166;

			public const int Searching = 2131230940;

			public const int SearchingForDevice = 2131231282;

			public const int SearchingScanner = 2131230960;

			public const int SeeDeliveryStatusForDetails = 2131231101;

			public const int SelectASource = 2131231242;

			public const int SelectCamera = 2131231243;

			public const int SelectDifferentScanner = 2131230931;

			public const int SelectScanOptions = 2131230842;

			public const int SelectScanner = 2131230955;

			public const int SelectSource = 2131230826;

			public const int SelectTask = 2131231194;

			public const int SelectTemplate = 2131230958;

			public const int Send = 2131231079;

			public const int SendDocumentDescription1 = 2131231207;

			public const int SendDocumentDescription2 = 2131231208;

			public const int SendDocumentDescription3 = 2131231209;

			public const int SendDocumentHeading = 2131231206;

			public const int SendImages = 2131230997;

			public const int SendStatus = 2131230956;

			public const int SendingForgotPasswordRequest = 2131231093;

			public const int SessionExprd = 2131231042;

			public const int ShareImages = 2131231167;

			public const int ShareToApps = 2131231210;

			public const int ShareVia = 2131231149;

			public const int ShortcutName = 2131230843;

			public const int ShortcutNameCheck = 2131230962;

			public const int ShortcutNamePlaceholder = 2131231064;

			public const int ShortcutName_CaptureTo = 2131231238;

			public const int ShortcutName_Copy = 2131230916;

			public const int ShortcutName_Replay = 2131230917;

			public const int ShortcutName_ScanTo = 2131230998;

			public const int ShortcutName_SimpleCapture = 2131231239;

			public const int ShortcutName_SimpleScan = 2131230999;

			public const int ShortcutSameNameValidation = 2131230967;

			public const int ShortcutSettings = 2131230834;

			public const int ShortcutTemplate_Camera = 2131231240;

			public const int ShortcutTemplate_Scan = 2131231241;

			public const int ShowCloudDestinations = 2131231134;

			public const int ShowCloudShortcuts = 2131231128;

			public const int ShowTips = 2131231187;

			public const int ShowTipsDescription = 2131231188;

			public const int ShowViewer = 2131230844;

			public const int Skip = 2131231214;

			public const int Source = 2131230835;

			public const int SourceLabel = 2131231083;

			public const int SourceSettings = 2131230850;

			public const int Subject = 2131230991;

			public const int Submit = 2131231043;

			public const int SystemReset = 2131230922;

			public const int TermsofUse = 2131231154;

			public const int ThirdPartyLicense = 2131231170;

			public const int Tips = 2131231189;

			public const int TipsWelcome = 2131231192;

			public const int To = 2131230992;

			public const int TryAgain = 2131231056;

			public const int TryAgainLater = 2131231133;

			public const int TryLater = 2131231057;

			public const int TutorialsNextTaskDescription1 = 2131231212;

			public const int TutorialsNextTaskDescription2 = 2131231213;

			public const int TutorialsNextTaskHeading = 2131231211;

			public const int UWPFileSaveStoreInfo = 2131231232;

			public const int UnauthorizedAccessDialogText = 2131231229;

			public const int Unit_Centimeters = 2131231224;

			public const int Unit_Inches = 2131231223;

			public const int Unit_Millimeters = 2131231225;

			public const int UpdateDeviceSoftware = 2131231250;

			public const int Upload = 2131231136;

			public const int UploadShortcuts = 2131230949;

			public const int UploadWifiDescription = 2131231138;

			public const int UploadWifiHeading = 2131231137;

			public const int UsbSupportAdded = 2131231290;

			public const int UseScannerForOneScan = 2131230827;

			public const int UseScannerForShortcut = 2131230828;

			public const int UseShortcutToCreateJob = 2131231119;

			public const int UsenameValidation = 2131230993;

			public const int Username = 2131230994;

			public const int Version = 2131230963;

			public const int ViewLog = 2131230957;

			public const int WFDConnectionFailureDescription = 2131230969;

			public const int WFDDiscovery = 2131230964;

			public const int WelcomeDescription = 2131231193;

			public const int WhatisThis = 2131231044;

			public const int WhatisthisDescription1 = 2131231174;

			public const int WhatisthisDescription2 = 2131231175;

			public const int WhatisthisDescription3 = 2131231176;

			public const int WhatisthisDescription4 = 2131231177;

			public const int WhatisthisDescription5 = 2131231178;

			public const int WhatisthisDescription7 = 2131231179;

			public const int WhatsNewDescription = 2131231236;

			public const int WhatsNewHeading = 2131231234;

			public const int WhatsNewHeading_iOS = 2131231235;

			public const int WiFiConnectionTitle = 2131230975;

			public const int WifiIsDisabled = 2131230977;

			public const int WifiP2PIsDisabled = 2131230978;

			public const int WifiP2PIsDisabledDetail = 2131230979;

			public const int Yes = 2131230848;

			public const int YourOwnCustomShortcut = 2131231197;

			public const int YourOwnCustomShortcutDesc = 2131231198;

			public const int ZoomSupportStoreInfo = 2131231261;

			public const int abc_action_bar_home_description = 2131230764;

			public const int abc_action_bar_up_description = 2131230765;

			public const int abc_action_menu_overflow_description = 2131230766;

			public const int abc_action_mode_done = 2131230767;

			public const int abc_activity_chooser_view_see_all = 2131230768;

			public const int abc_activitychooserview_choose_application = 2131230769;

			public const int abc_capital_off = 2131230770;

			public const int abc_capital_on = 2131230771;

			public const int abc_font_family_body_1_material = 2131230792;

			public const int abc_font_family_body_2_material = 2131230793;

			public const int abc_font_family_button_material = 2131230794;

			public const int abc_font_family_caption_material = 2131230795;

			public const int abc_font_family_display_1_material = 2131230796;

			public const int abc_font_family_display_2_material = 2131230797;

			public const int abc_font_family_display_3_material = 2131230798;

			public const int abc_font_family_display_4_material = 2131230799;

			public const int abc_font_family_headline_material = 2131230800;

			public const int abc_font_family_menu_material = 2131230801;

			public const int abc_font_family_subhead_material = 2131230802;

			public const int abc_font_family_title_material = 2131230803;

			public const int abc_menu_alt_shortcut_label = 2131230772;

			public const int abc_menu_ctrl_shortcut_label = 2131230773;

			public const int abc_menu_delete_shortcut_label = 2131230774;

			public const int abc_menu_enter_shortcut_label = 2131230775;

			public const int abc_menu_function_shortcut_label = 2131230776;

			public const int abc_menu_meta_shortcut_label = 2131230777;

			public const int abc_menu_shift_shortcut_label = 2131230778;

			public const int abc_menu_space_shortcut_label = 2131230779;

			public const int abc_menu_sym_shortcut_label = 2131230780;

			public const int abc_prepend_shortcut_label = 2131230781;

			public const int abc_search_hint = 2131230782;

			public const int abc_searchview_description_clear = 2131230783;

			public const int abc_searchview_description_query = 2131230784;

			public const int abc_searchview_description_search = 2131230785;

			public const int abc_searchview_description_submit = 2131230786;

			public const int abc_searchview_description_voice = 2131230787;

			public const int abc_shareactionprovider_share_with = 2131230788;

			public const int abc_shareactionprovider_share_with_application = 2131230789;

			public const int abc_toolbar_collapse_description = 2131230790;

			public const int appbar_scrolling_view_behavior = 2131230804;

			public const int bottom_sheet_behavior = 2131230805;

			public const int character_counter_content_description = 2131230806;

			public const int character_counter_pattern = 2131230807;

			public const int com_crashlytics_android_build_id = 2131231291;

			public const int common_google_play_services_enable_button = 2131230724;

			public const int common_google_play_services_enable_text = 2131230725;

			public const int common_google_play_services_enable_title = 2131230726;

			public const int common_google_play_services_install_button = 2131230727;

			public const int common_google_play_services_install_text = 2131230728;

			public const int common_google_play_services_install_title = 2131230729;

			public const int common_google_play_services_notification_ticker = 2131230730;

			public const int common_google_play_services_unknown_issue = 2131230723;

			public const int common_google_play_services_unsupported_text = 2131230731;

			public const int common_google_play_services_update_button = 2131230732;

			public const int common_google_play_services_update_text = 2131230733;

			public const int common_google_play_services_update_title = 2131230734;

			public const int common_google_play_services_updating_text = 2131230735;

			public const int common_google_play_services_wear_update_text = 2131230736;

			public const int common_open_on_phone = 2131230737;

			public const int common_signin_button_text = 2131230738;

			public const int common_signin_button_text_long = 2131230739;

			public const int default_web_client_id = 2131230820;

			public const int devDeveloperFeatures = 2131230986;

			public const int devLogHttpContent = 2131230933;

			public const int devLogToFile = 2131230919;

			public const int devLogToOutputWindow = 2131230934;

			public const int devSampleImages = 2131230920;

			public const int devSampleScanners = 2131230921;

			public const int devSecureScan = 2131231061;

			public const int devShowScanProtocols = 2131230935;

			public const int fab_transformation_scrim_behavior = 2131230808;

			public const int fab_transformation_sheet_behavior = 2131230809;

			public const int firebase_database_url = 2131230821;

			public const int gcm_defaultSenderId = 2131230818;

			public const int google_api_key = 2131230822;

			public const int google_app_id = 2131230819;

			public const int google_crash_reporting_api_key = 2131230823;

			public const int google_storage_bucket = 2131230824;

			public const int hide_bottom_view_on_scroll_behavior = 2131230810;

			public const int keyval = 2131230951;

			public const int mr_button_content_description = 2131230740;

			public const int mr_cast_button_connected = 2131230741;

			public const int mr_cast_button_connecting = 2131230742;

			public const int mr_cast_button_disconnected = 2131230743;

			public const int mr_cast_dialog_title_view_placeholder = 2131230761;

			public const int mr_chooser_searching = 2131230744;

			public const int mr_chooser_title = 2131230745;

			public const int mr_controller_album_art = 2131230746;

			public const int mr_controller_casting_screen = 2131230747;

			public const int mr_controller_close_description = 2131230748;

			public const int mr_controller_collapse_group = 2131230749;

			public const int mr_controller_disconnect = 2131230750;

			public const int mr_controller_expand_group = 2131230751;

			public const int mr_controller_no_info_available = 2131230752;

			public const int mr_controller_no_media_selected = 2131230753;

			public const int mr_controller_pause = 2131230754;

			public const int mr_controller_play = 2131230755;

			public const int mr_controller_stop = 2131230756;

			public const int mr_controller_stop_casting = 2131230757;

			public const int mr_controller_volume_slider = 2131230758;

			public const int mr_dialog_device_header = 2131230762;

			public const int mr_dialog_route_header = 2131230763;

			public const int mr_system_route_name = 2131230759;

			public const int mr_user_route_category_name = 2131230760;

			public const int mtrl_chip_close_icon_content_description = 2131230811;

			public const int navigation_drawer_close = 2131231103;

			public const int navigation_drawer_open = 2131231102;

			public const int password_toggle_content_description = 2131230812;

			public const int path_password_eye = 2131230813;

			public const int path_password_eye_mask_strike_through = 2131230814;

			public const int path_password_eye_mask_visible = 2131230815;

			public const int path_password_strike_through = 2131230816;

			public const int search_menu_title = 2131230791;

			public const int status_bar_notification_info_overflow = 2131230817;

			public const int title_activity_webview = 2131230722;

			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
