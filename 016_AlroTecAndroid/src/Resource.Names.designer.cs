#pragma warning disable 1591

namespace AlroTec.Android
{
	public partial class Resource
	{

		public partial class Animation
		{

			// aapt resource value: 0x7f040000
			public const int animation_refresh = 2130968576;

			// aapt resource value: 0x7f040001
			public const int push_right_in = 2130968577;

			// aapt resource value: 0x7f040002
			public const int push_right_out = 2130968578;

			static Animation()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Animation()
			{
			}
		}

		public partial class Color
		{

			// aapt resource value: 0x7f0a0000
			public const int BackgroundBlack = 2131361792;

			// aapt resource value: 0x7f0a0001
			public const int Black = 2131361793;

			// aapt resource value: 0x7f0a0002
			public const int BlackModeBlueSetting = 2131361794;

			// aapt resource value: 0x7f0a0003
			public const int ColorGrayText = 2131361795;

			// aapt resource value: 0x7f0a0004
			public const int ColorPurple = 2131361796;

			// aapt resource value: 0x7f0a0005
			public const int HPAppMenu = 2131361797;

			// aapt resource value: 0x7f0a0006
			public const int HistoryRedColor = 2131361798;

			// aapt resource value: 0x7f0a0007
			public const int History_text_default_color = 2131361799;

			// aapt resource value: 0x7f0a0008
			public const int LightRed = 2131361800;

			// aapt resource value: 0x7f0a0009
			public const int MidnightPlum = 2131361801;

			// aapt resource value: 0x7f0a000a
			public const int RedAlert = 2131361802;

			// aapt resource value: 0x7f0a000b
			public const int accent_color = 2131361803;

			// aapt resource value: 0x7f0a000c
			public const int button_disabled_gray = 2131361804;

			// aapt resource value: 0x7f0a000d
			public const int button_submit = 2131361805;

			// aapt resource value: 0x7f0a000e
			public const int colorAccent = 2131361806;

			// aapt resource value: 0x7f0a000f
			public const int colorPrimary = 2131361807;

			// aapt resource value: 0x7f0a0010
			public const int color_error_message = 2131361808;

			// aapt resource value: 0x7f0a0011
			public const int dialogbuttontextcolor = 2131361809;

			// aapt resource value: 0x7f0a0012
			public const int errorColor = 2131361810;

			// aapt resource value: 0x7f0a0013
			public const int foldericoncolor = 2131361811;

			// aapt resource value: 0x7f0a0014
			public const int green_set_up_complete_view = 2131361812;

			// aapt resource value: 0x7f0a0015
			public const int greyOpacity = 2131361813;

			// aapt resource value: 0x7f0a0016
			public const int gv_secondary_blue = 2131361814;

			// aapt resource value: 0x7f0a0017
			public const int headertitle = 2131361815;

			// aapt resource value: 0x7f0a0018
			public const int hpSecondaryBackgroundColor = 2131361816;

			// aapt resource value: 0x7f0a0019
			public const int hp_blue_grey_700 = 2131361817;

			// aapt resource value: 0x7f0a001a
			public const int hp_scan_action_bar = 2131361818;

			// aapt resource value: 0x7f0a001b
			public const int ja_hp_blue = 2131361819;

			// aapt resource value: 0x7f0a001c
			public const int ja_hp_gray = 2131361820;

			// aapt resource value: 0x7f0a001d
			public const int ja_text_white = 2131361821;

			// aapt resource value: 0x7f0a001e
			public const int ja_title_background = 2131361822;

			// aapt resource value: 0x7f0a001f
			public const int natural_2 = 2131361823;

			// aapt resource value: 0x7f0a0020
			public const int natural_4 = 2131361824;

			// aapt resource value: 0x7f0a0021
			public const int natural_6 = 2131361825;

			// aapt resource value: 0x7f0a0022
			public const int negative_btn_color = 2131361826;

			// aapt resource value: 0x7f0a0023
			public const int negativebutton = 2131361827;

			// aapt resource value: 0x7f0a0024
			public const int opbg_white = 2131361828;

			// aapt resource value: 0x7f0a0025
			public const int outside_cropview_color = 2131361829;

			// aapt resource value: 0x7f0a0026
			public const int statusbar_transparent_bg = 2131361830;

			// aapt resource value: 0x7f0a0027
			public const int textColorEmailToXML = 2131361831;

			// aapt resource value: 0x7f0a0028
			public const int textColorEmailToXMLRed = 2131361832;

			// aapt resource value: 0x7f0a0029
			public const int textColorWhite = 2131361833;

			// aapt resource value: 0x7f0a002a
			public const int textColorWhiteTransparent = 2131361834;

			// aapt resource value: 0x7f0a002b
			public const int text_color_white = 2131361835;

			// aapt resource value: 0x7f0a002c
			public const int transparent_color = 2131361836;

			// aapt resource value: 0x7f0a002d
			public const int white = 2131361837;

			// aapt resource value: 0x7f0a002e
			public const int white_color = 2131361838;

			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Color()
			{
			}
		}

		public partial class Dimension
		{

			// aapt resource value: 0x7f0b0000
			public const int buffer = 2131427328;

			// aapt resource value: 0x7f0b0001
			public const int middle_circle_radius = 2131427329;

			// aapt resource value: 0x7f0b0002
			public const int stroke_width = 2131427330;

			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Dimension()
			{
			}
		}

		public partial class Drawable
		{

			// aapt resource value: 0x7f020000
			public const int DestEmail = 2130837504;

			// aapt resource value: 0x7f020001
			public const int DestEmailCrtShrtcut = 2130837505;

			// aapt resource value: 0x7f020002
			public const int JobListErrorIcon = 2130837506;

			// aapt resource value: 0x7f020003
			public const int JobListFailure = 2130837507;

			// aapt resource value: 0x7f020004
			public const int JobListSuccessComplete = 2130837508;

			// aapt resource value: 0x7f020005
			public const int RoundedShapeFillWhite = 2130837509;

			// aapt resource value: 0x7f020006
			public const int alert_list_checkmark = 2130837510;

			// aapt resource value: 0x7f020007
			public const int alert_list_error = 2130837511;

			// aapt resource value: 0x7f020008
			public const int alert_list_pausemark = 2130837512;

			// aapt resource value: 0x7f020009
			public const int autosnd = 2130837513;

			// aapt resource value: 0x7f02000a
			public const int back_btn_hp = 2130837514;

			// aapt resource value: 0x7f02000b
			public const int cameraGray_large = 2130837515;

			// aapt resource value: 0x7f02000c
			public const int close_x = 2130837516;

			// aapt resource value: 0x7f02000d
			public const int cloudIcon = 2130837517;

			// aapt resource value: 0x7f02000e
			public const int cloudblue_small = 2130837518;

			// aapt resource value: 0x7f02000f
			public const int defaultIcon = 2130837519;

			// aapt resource value: 0x7f020010
			public const int destination_blue_logo_44x44dp = 2130837520;

			// aapt resource value: 0x7f020011
			public const int destination_dropbox_logo_44x44dp = 2130837521;

			// aapt resource value: 0x7f020012
			public const int destination_email_send_44x44dp = 2130837522;

			// aapt resource value: 0x7f020013
			public const int destination_evernote_logo_44x44dp = 2130837523;

			// aapt resource value: 0x7f020014
			public const int destination_google_logo_44x44dp = 2130837524;

			// aapt resource value: 0x7f020015
			public const int destination_open_email_or_landscape_44x44dp = 2130837525;

			// aapt resource value: 0x7f020016
			public const int device_Icon = 2130837526;

			// aapt resource value: 0x7f020017
			public const int edittext = 2130837527;

			// aapt resource value: 0x7f020018
			public const int edittextvalidate = 2130837528;

			// aapt resource value: 0x7f020019
			public const int email_small = 2130837529;

			// aapt resource value: 0x7f02001a
			public const int fax_icon = 2130837530;

			// aapt resource value: 0x7f02001b
			public const int fax_small = 2130837531;

			// aapt resource value: 0x7f02001c
			public const int file_icon = 2130837532;

			// aapt resource value: 0x7f02001d
			public const int flatbed_camera_icon = 2130837533;

			// aapt resource value: 0x7f02001e
			public const int gv_icon_env = 2130837534;

			// aapt resource value: 0x7f02001f
			public const int gv_icon_scanner_device = 2130837535;

			// aapt resource value: 0x7f020020
			public const int home_rectangle_blue_3_up = 2130837536;

			// aapt resource value: 0x7f020021
			public const int home_rectangle_blue_4_down = 2130837537;

			// aapt resource value: 0x7f020022
			public const int home_tick_multicast = 2130837538;

			// aapt resource value: 0x7f020023
			public const int ic_back_arrow = 2130837539;

			// aapt resource value: 0x7f020024
			public const int icn_On = 2130837540;

			// aapt resource value: 0x7f020025
			public const int icn_about = 2130837541;

			// aapt resource value: 0x7f020026
			public const int icn_alt = 2130837542;

			// aapt resource value: 0x7f020027
			public const int icn_deliverystatus = 2130837543;

			// aapt resource value: 0x7f020028
			public const int icn_dest_image = 2130837544;

			// aapt resource value: 0x7f020029
			public const int icn_dest_mail = 2130837545;

			// aapt resource value: 0x7f02002a
			public const int icn_dest_pdf = 2130837546;

			// aapt resource value: 0x7f02002b
			public const int icn_dest_r_sideload = 2130837547;

			// aapt resource value: 0x7f02002c
			public const int icn_dest_r_sideload_ot = 2130837548;

			// aapt resource value: 0x7f02002d
			public const int icn_developer = 2130837549;

			// aapt resource value: 0x7f02002e
			public const int icn_genericscan = 2130837550;

			// aapt resource value: 0x7f02002f
			public const int icn_help = 2130837551;

			// aapt resource value: 0x7f020030
			public const int icn_hpcp = 2130837552;

			// aapt resource value: 0x7f020031
			public const int icn_jetadvantage = 2130837553;

			// aapt resource value: 0x7f020032
			public const int icn_notepad = 2130837554;

			// aapt resource value: 0x7f020033
			public const int icn_personalize = 2130837555;

			// aapt resource value: 0x7f020034
			public const int icn_pref = 2130837556;

			// aapt resource value: 0x7f020035
			public const int icn_welvavel = 2130837557;

			// aapt resource value: 0x7f020036
			public const int list_item_border_darkgrey = 2130837558;

			// aapt resource value: 0x7f020037
			public const int list_item_border_lightgrey = 2130837559;

			// aapt resource value: 0x7f020038
			public const int mailIcon = 2130837560;

			// aapt resource value: 0x7f020039
			public const int menu = 2130837561;

			// aapt resource value: 0x7f02003a
			public const int other_small = 2130837562;

			// aapt resource value: 0x7f02003b
			public const int printIcon = 2130837563;

			// aapt resource value: 0x7f02003c
			public const int printer_small = 2130837564;

			// aapt resource value: 0x7f02003d
			public const int review_thumb_stroke = 2130837565;

			// aapt resource value: 0x7f02003e
			public const int scannerGray_large = 2130837566;

			// aapt resource value: 0x7f02003f
			public const int shortcut_multiple = 2130837567;

			// aapt resource value: 0x7f020040
			public const int sling_small = 2130837568;

			// aapt resource value: 0x7f020041
			public const int tips_1_intoduction = 2130837569;

			// aapt resource value: 0x7f020042
			public const int tips_2_mt_auto_combined = 2130837570;

			// aapt resource value: 0x7f020043
			public const int tips_2_mt_combined = 2130837571;

			// aapt resource value: 0x7f020044
			public const int tips_2_mt_tap_auto_enhance = 2130837572;

			// aapt resource value: 0x7f020045
			public const int tips_2_multi_image = 2130837573;

			// aapt resource value: 0x7f020046
			public const int tips_3_ocr_and_barcode_intoduction = 2130837574;

			// aapt resource value: 0x7f020047
			public const int tips_4_Whatisthis = 2130837575;

			// aapt resource value: 0x7f020048
			public const int tips_5_make_smarter_scans = 2130837576;

			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Drawable()
			{
			}
		}

		public partial class Id
		{

			// aapt resource value: 0x7f0c030b
			public const int A4PageSize = 2131493643;

			// aapt resource value: 0x7f0c030c
			public const int BackTV = 2131493644;

			// aapt resource value: 0x7f0c030d
			public const int CameraSelectionListView = 2131493645;

			// aapt resource value: 0x7f0c030e
			public const int CancelTV = 2131493646;

			// aapt resource value: 0x7f0c030f
			public const int CarouselToolBar = 2131493647;

			// aapt resource value: 0x7f0c0310
			public const int ClearLogButton = 2131493648;

			// aapt resource value: 0x7f0c0311
			public const int Crop_Rect_Dimensions = 2131493649;

			// aapt resource value: 0x7f0c0312
			public const int DeliveryToolBar = 2131493650;

			// aapt resource value: 0x7f0c0313
			public const int Description = 2131493651;

			// aapt resource value: 0x7f0c0314
			public const int Destination = 2131493652;

			// aapt resource value: 0x7f0c0315
			public const int DestinationFrag = 2131493653;

			// aapt resource value: 0x7f0c0316
			public const int DestinationList = 2131493654;

			// aapt resource value: 0x7f0c0317
			public const int DestinationSettingsToolBar = 2131493655;

			// aapt resource value: 0x7f0c0318
			public const int DestinationSettings_FrameLayout = 2131493656;

			// aapt resource value: 0x7f0c0319
			public const int DeveloperFeaturesSw = 2131493657;

			// aapt resource value: 0x7f0c031a
			public const int DialogEditTextEditText = 2131493658;

			// aapt resource value: 0x7f0c031b
			public const int DialogEditTextInputLayout = 2131493659;

			// aapt resource value: 0x7f0c031c
			public const int DialogEditTextTitle = 2131493660;

			// aapt resource value: 0x7f0c031d
			public const int DialogTextViewContent = 2131493661;

			// aapt resource value: 0x7f0c031e
			public const int DialogTextviewTitle = 2131493662;

			// aapt resource value: 0x7f0c031f
			public const int GridLayout = 2131493663;

			// aapt resource value: 0x7f0c0320
			public const int JobDateTime = 2131493664;

			// aapt resource value: 0x7f0c0321
			public const int JobDetailsView = 2131493665;

			// aapt resource value: 0x7f0c0322
			public const int JobPageCount = 2131493666;

			// aapt resource value: 0x7f0c0323
			public const int JobStatus = 2131493667;

			// aapt resource value: 0x7f0c0324
			public const int JobStatusImage = 2131493668;

			// aapt resource value: 0x7f0c0325
			public const int JobStatusProgressImage = 2131493669;

			// aapt resource value: 0x7f0c0326
			public const int LegalPageSize = 2131493670;

			// aapt resource value: 0x7f0c0327
			public const int ListDialogTitle = 2131493671;

			// aapt resource value: 0x7f0c0328
			public const int LogHttpContentSw = 2131493672;

			// aapt resource value: 0x7f0c0329
			public const int LogToFileSw = 2131493673;

			// aapt resource value: 0x7f0c032a
			public const int LogToOutputWindowSw = 2131493674;

			// aapt resource value: 0x7f0c032b
			public const int MenuButton = 2131493675;

			// aapt resource value: 0x7f0c032c
			public const int NavigationList = 2131493676;

			// aapt resource value: 0x7f0c032d
			public const int Rl_banner = 2131493677;

			// aapt resource value: 0x7f0c032e
			public const int SampleImgSw = 2131493678;

			// aapt resource value: 0x7f0c032f
			public const int SampleScanSw = 2131493679;

			// aapt resource value: 0x7f0c0330
			public const int ScanOrCaptureLayout = 2131493680;

			// aapt resource value: 0x7f0c0331
			public const int ScannerAddress = 2131493681;

			// aapt resource value: 0x7f0c0332
			public const int ScannerAlias = 2131493682;

			// aapt resource value: 0x7f0c0333
			public const int ScannerEdit = 2131493683;

			// aapt resource value: 0x7f0c0334
			public const int ScannerName = 2131493684;

			// aapt resource value: 0x7f0c0335
			public const int ScannerSelect = 2131493685;

			// aapt resource value: 0x7f0c0336
			public const int ScannerSelectionsList = 2131493686;

			// aapt resource value: 0x7f0c0337
			public const int SecureScanSw = 2131493687;

			// aapt resource value: 0x7f0c0338
			public const int ShortcutName = 2131493688;

			// aapt resource value: 0x7f0c0339
			public const int ShortcutSource = 2131493689;

			// aapt resource value: 0x7f0c033a
			public const int ShortcutTemplateType = 2131493690;

			// aapt resource value: 0x7f0c033b
			public const int ShowScanProtocolsSw = 2131493691;

			// aapt resource value: 0x7f0c033c
			public const int Summary_FrameLayout = 2131493692;

			// aapt resource value: 0x7f0c033d
			public const int ThumbnailDetail = 2131493693;

			// aapt resource value: 0x7f0c033e
			public const int ViewLogButton = 2131493694;

			// aapt resource value: 0x7f0c033f
			public const int WELVAVELCreateAccount_CreateAccount = 2131493695;

			// aapt resource value: 0x7f0c0340
			public const int WELVAVELCreateAccount_ForgotPassword = 2131493696;

			// aapt resource value: 0x7f0c0341
			public const int WELVAVELCreateAccount_WELVAVELButton = 2131493697;

			// aapt resource value: 0x7f0c0342
			public const int WELVAVELCreateAccount_WhatIsThis = 2131493698;

			// aapt resource value: 0x7f0c0343
			public const int about_app_version = 2131493699;

			// aapt resource value: 0x7f0c0344
			public const int acceptButton = 2131493700;

			// aapt resource value: 0x7f0c0345
			public const int action_signOut = 2131493701;

			// aapt resource value: 0x7f0c0346
			public const int action_zoom_to_fit = 2131493702;

			// aapt resource value: 0x7f0c0347
			public const int additionalDescription = 2131493703;

			// aapt resource value: 0x7f0c0348
			public const int addscan = 2131493704;

			// aapt resource value: 0x7f0c0349
			public const int allJobs = 2131493705;

			// aapt resource value: 0x7f0c034a
			public const int angleSeekBar = 2131493706;

			// aapt resource value: 0x7f0c034b
			public const int angleTextDisplay = 2131493707;

			// aapt resource value: 0x7f0c034c
			public const int anotherscannertbtn = 2131493708;

			// aapt resource value: 0x7f0c034d
			public const int app_version = 2131493709;

			// aapt resource value: 0x7f0c034e
			public const int apply = 2131493710;

			// aapt resource value: 0x7f0c034f
			public const int arrow_scanner_name = 2131493711;

			// aapt resource value: 0x7f0c0350
			public const int autoSendDivider = 2131493712;

			// aapt resource value: 0x7f0c0351
			public const int autoSendSwitch = 2131493713;

			// aapt resource value: 0x7f0c0352
			public const int autoSendTitle = 2131493714;

			// aapt resource value: 0x7f0c0353
			public const int autodeskew_toggle = 2131493715;

			// aapt resource value: 0x7f0c0354
			public const int autoexposure_toggle = 2131493716;

			// aapt resource value: 0x7f0c0355
			public const int autoorientation_toggle = 2131493717;

			// aapt resource value: 0x7f0c0356
			public const int autosendSeparator = 2131493718;

			// aapt resource value: 0x7f0c0357
			public const int banner_msg = 2131493719;

			// aapt resource value: 0x7f0c0358
			public const int bottomButtonLayout = 2131493720;

			// aapt resource value: 0x7f0c0359
			public const int brightness = 2131493721;

			// aapt resource value: 0x7f0c035a
			public const int brightnessSeekBar = 2131493722;

			// aapt resource value: 0x7f0c035b
			public const int btnFinish = 2131493723;

			// aapt resource value: 0x7f0c035c
			public const int btnSave = 2131493724;

			// aapt resource value: 0x7f0c035d
			public const int btnSearch = 2131493725;

			// aapt resource value: 0x7f0c035e
			public const int btnSkip = 2131493726;

			// aapt resource value: 0x7f0c035f
			public const int btnreset = 2131493727;

			// aapt resource value: 0x7f0c0360
			public const int buttonAdvancedTools = 2131493728;

			// aapt resource value: 0x7f0c0361
			public const int buttondone = 2131493729;

			// aapt resource value: 0x7f0c0362
			public const int camera_captureClick = 2131493730;

			// aapt resource value: 0x7f0c0363
			public const int camera_select_name = 2131493731;

			// aapt resource value: 0x7f0c0364
			public const int camera_select_tick = 2131493732;

			// aapt resource value: 0x7f0c0365
			public const int cancel = 2131493733;

			// aapt resource value: 0x7f0c0366
			public const int cancel_crop = 2131493734;

			// aapt resource value: 0x7f0c0367
			public const int centimetersUnit = 2131493735;

			// aapt resource value: 0x7f0c0368
			public const int changePass = 2131493736;

			// aapt resource value: 0x7f0c0369
			public const int changepassword_NewPassword_inputLayout = 2131493737;

			// aapt resource value: 0x7f0c036a
			public const int changepassword_OldPassword_inputLayout = 2131493738;

			// aapt resource value: 0x7f0c036b
			public const int changepassword_PasswordRules = 2131493739;

			// aapt resource value: 0x7f0c036c
			public const int changepassword_Submit = 2131493740;

			// aapt resource value: 0x7f0c036d
			public const int changepassword_confirmPassword_inputLayout = 2131493741;

			// aapt resource value: 0x7f0c036e
			public const int checkboxButton = 2131493742;

			// aapt resource value: 0x7f0c036f
			public const int clear_completed_jobs = 2131493743;

			// aapt resource value: 0x7f0c0370
			public const int close = 2131493744;

			// aapt resource value: 0x7f0c0371
			public const int closeZoomView = 2131493745;

			// aapt resource value: 0x7f0c0372
			public const int compressionSettings_tv = 2131493746;

			// aapt resource value: 0x7f0c0373
			public const int configure_destination_textinput_message = 2131493747;

			// aapt resource value: 0x7f0c0374
			public const int confirmEmailInputLayout = 2131493748;

			// aapt resource value: 0x7f0c0375
			public const int connection_failure_head_txt = 2131493749;

			// aapt resource value: 0x7f0c0376
			public const int connection_failure_text = 2131493750;

			// aapt resource value: 0x7f0c0377
			public const int connectscanner = 2131493751;

			// aapt resource value: 0x7f0c0378
			public const int content_frame = 2131493752;

			// aapt resource value: 0x7f0c0379
			public const int contrast = 2131493753;

			// aapt resource value: 0x7f0c037a
			public const int contrastSeekBar = 2131493754;

			// aapt resource value: 0x7f0c037b
			public const int create_account_button = 2131493755;

			// aapt resource value: 0x7f0c037c
			public const int cropFrame = 2131493756;

			// aapt resource value: 0x7f0c037d
			public const int crop_layout = 2131493757;

			// aapt resource value: 0x7f0c037e
			public const int crop_save = 2131493758;

			// aapt resource value: 0x7f0c037f
			public const int cropimageview = 2131493759;

			// aapt resource value: 0x7f0c0380
			public const int currentJob = 2131493760;

			// aapt resource value: 0x7f0c0381
			public const int customImageLayoutHomegrid = 2131493761;

			// aapt resource value: 0x7f0c0382
			public const int customTextView = 2131493762;

			// aapt resource value: 0x7f0c0383
			public const int custom_toolBar = 2131493763;

			// aapt resource value: 0x7f0c0384
			public const int dataStatementScrollView = 2131493764;

			// aapt resource value: 0x7f0c0385
			public const int declineButton = 2131493765;

			// aapt resource value: 0x7f0c0386
			public const int deleteaccount = 2131493766;

			// aapt resource value: 0x7f0c0387
			public const int delivery_date = 2131493767;

			// aapt resource value: 0x7f0c0388
			public const int deliveryshortcutname = 2131493768;

			// aapt resource value: 0x7f0c0389
			public const int deliverystatus = 2131493769;

			// aapt resource value: 0x7f0c038a
			public const int deliverystatusicon = 2131493770;

			// aapt resource value: 0x7f0c038b
			public const int deliverystatusprogress = 2131493771;

			// aapt resource value: 0x7f0c038c
			public const int destFrame = 2131493772;

			// aapt resource value: 0x7f0c038d
			public const int dest_set_filetype_spinner = 2131493773;

			// aapt resource value: 0x7f0c038e
			public const int dest_settings_compression_spinner = 2131493774;

			// aapt resource value: 0x7f0c038f
			public const int destinationDescription = 2131493775;

			// aapt resource value: 0x7f0c0390
			public const int destinationIcon = 2131493776;

			// aapt resource value: 0x7f0c0391
			public const int destinationItemLayout = 2131493777;

			// aapt resource value: 0x7f0c0392
			public const int destinationMore = 2131493778;

			// aapt resource value: 0x7f0c0393
			public const int destinationName = 2131493779;

			// aapt resource value: 0x7f0c0394
			public const int destinationNonTenzingList = 2131493780;

			// aapt resource value: 0x7f0c0395
			public const int destination_list = 2131493781;

			// aapt resource value: 0x7f0c0396
			public const int destinationsettings_gmailicon = 2131493782;

			// aapt resource value: 0x7f0c0397
			public const int destinationsettings_outerlayout = 2131493783;

			// aapt resource value: 0x7f0c0398
			public const int devFeaturelayout = 2131493784;

			// aapt resource value: 0x7f0c0399
			public const int deviceName = 2131493785;

			// aapt resource value: 0x7f0c039a
			public const int device_nameTv = 2131493786;

			// aapt resource value: 0x7f0c039b
			public const int done = 2131493787;

			// aapt resource value: 0x7f0c039c
			public const int duplexSpinnerLayout = 2131493788;

			// aapt resource value: 0x7f0c039d
			public const int duplex_source_scan_type = 2131493789;

			// aapt resource value: 0x7f0c039e
			public const int edit = 2131493790;

			// aapt resource value: 0x7f0c039f
			public const int editpageBottomBar = 2131493791;

			// aapt resource value: 0x7f0c03a0
			public const int edittext_filename = 2131493792;

			// aapt resource value: 0x7f0c03a1
			public const int edtTxtsearchip = 2131493793;

			// aapt resource value: 0x7f0c03a2
			public const int eecancel = 2131493794;

			// aapt resource value: 0x7f0c03a3
			public const int eedone = 2131493795;

			// aapt resource value: 0x7f0c03a4
			public const int eeimageview = 2131493796;

			// aapt resource value: 0x7f0c03a5
			public const int eereset = 2131493797;

			// aapt resource value: 0x7f0c03a6
			public const int emailFrom = 2131493798;

			// aapt resource value: 0x7f0c03a7
			public const int emailInputLayout = 2131493799;

			// aapt resource value: 0x7f0c03a8
			public const int emailInputLayoutFROM = 2131493800;

			// aapt resource value: 0x7f0c03a9
			public const int emailInputLayoutTO = 2131493801;

			// aapt resource value: 0x7f0c03aa
			public const int emailSubjectLayout = 2131493802;

			// aapt resource value: 0x7f0c03ab
			public const int emailTo = 2131493803;

			// aapt resource value: 0x7f0c03ac
			public const int emailinputlayout = 2131493804;

			// aapt resource value: 0x7f0c03ad
			public const int error_desc = 2131493805;

			// aapt resource value: 0x7f0c03ae
			public const int error_message = 2131493806;

			// aapt resource value: 0x7f0c03af
			public const int eulaWebview = 2131493807;

			// aapt resource value: 0x7f0c03b0
			public const int filename = 2131493808;

			// aapt resource value: 0x7f0c03b1
			public const int filenameText_tv = 2131493809;

			// aapt resource value: 0x7f0c03b2
			public const int footer_space = 2131493810;

			// aapt resource value: 0x7f0c03b3
			public const int forgotPassTxtView = 2131493811;

			// aapt resource value: 0x7f0c03b4
			public const int fragmentContainer = 2131493812;

			// aapt resource value: 0x7f0c03b5
			public const int fragment_setting = 2131493813;

			// aapt resource value: 0x7f0c03b6
			public const int frame_container = 2131493814;

			// aapt resource value: 0x7f0c03b7
			public const int gettingstartedTipslayout = 2131493815;

			// aapt resource value: 0x7f0c03b8
			public const int grid_imageview = 2131493816;

			// aapt resource value: 0x7f0c03b9
			public const int grid_linearlayout = 2131493817;

			// aapt resource value: 0x7f0c03ba
			public const int grid_view = 2131493818;

			// aapt resource value: 0x7f0c03bb
			public const int gridview = 2131493819;

			// aapt resource value: 0x7f0c03bc
			public const int helpToolbar = 2131493820;

			// aapt resource value: 0x7f0c03bd
			public const int hillaryService_spinner = 2131493821;

			// aapt resource value: 0x7f0c03be
			public const int hillaryloginLayout = 2131493822;

			// aapt resource value: 0x7f0c03bf
			public const int hillaryservicelayout = 2131493823;

			// aapt resource value: 0x7f0c03c0
			public const int hillaryservicetext = 2131493824;

			// aapt resource value: 0x7f0c03c1
			public const int homescreen_content = 2131493825;

			// aapt resource value: 0x7f0c03c2
			public const int icn_More = 2131493826;

			// aapt resource value: 0x7f0c03c3
			public const int imageView = 2131493827;

			// aapt resource value: 0x7f0c03c4
			public const int image_layout = 2131493828;

			// aapt resource value: 0x7f0c03c5
			public const int img_dest_add = 2131493829;

			// aapt resource value: 0x7f0c03c6
			public const int inchesUnit = 2131493830;

			// aapt resource value: 0x7f0c03c7
			public const int internet_setup_page = 2131493831;

			// aapt resource value: 0x7f0c03c8
			public const int ipAddressEntry = 2131493832;

			// aapt resource value: 0x7f0c03c9
			public const int itemposition = 2131493833;

			// aapt resource value: 0x7f0c03ca
			public const int job_list = 2131493834;

			// aapt resource value: 0x7f0c03cb
			public const int job_list_title = 2131493835;

			// aapt resource value: 0x7f0c03cc
			public const int jobcard = 2131493836;

			// aapt resource value: 0x7f0c03cd
			public const int layoutDots = 2131493837;

			// aapt resource value: 0x7f0c03ce
			public const int left_fine_adjustment = 2131493838;

			// aapt resource value: 0x7f0c03cf
			public const int letterPageSize = 2131493839;

			// aapt resource value: 0x7f0c03d0
			public const int licenceTextView = 2131493840;

			// aapt resource value: 0x7f0c03d1
			public const int licence_text = 2131493841;

			// aapt resource value: 0x7f0c03d2
			public const int lineMomentAutoEnhance = 2131493842;

			// aapt resource value: 0x7f0c03d3
			public const int lineMomentCombined = 2131493843;

			// aapt resource value: 0x7f0c03d4
			public const int link = 2131493844;

			// aapt resource value: 0x7f0c03d5
			public const int listDialogView = 2131493845;

			// aapt resource value: 0x7f0c03d6
			public const int list_after_resource = 2131493846;

			// aapt resource value: 0x7f0c03d7
			public const int listviewCustomtextview = 2131493847;

			// aapt resource value: 0x7f0c03d8
			public const int loadMoreProgressBar = 2131493848;

			// aapt resource value: 0x7f0c03d9
			public const int locationDialogContent = 2131493849;

			// aapt resource value: 0x7f0c03da
			public const int locationDialogTitle = 2131493850;

			// aapt resource value: 0x7f0c03db
			public const int loggedInEmail = 2131493851;

			// aapt resource value: 0x7f0c03dc
			public const int loggedInSection = 2131493852;

			// aapt resource value: 0x7f0c03dd
			public const int logout = 2131493853;

			// aapt resource value: 0x7f0c03de
			public const int logtoOutputlayout = 2131493854;

			// aapt resource value: 0x7f0c03df
			public const int maincontent = 2131493855;

			// aapt resource value: 0x7f0c03e0
			public const int menu_add = 2131493856;

			// aapt resource value: 0x7f0c03e1
			public const int menu_delete = 2131493857;

			// aapt resource value: 0x7f0c03e2
			public const int menu_duplicate = 2131493858;

			// aapt resource value: 0x7f0c03e3
			public const int menu_edit_email = 2131493859;

			// aapt resource value: 0x7f0c03e4
			public const int menu_refresh = 2131493860;

			// aapt resource value: 0x7f0c03e5
			public const int menu_units_display = 2131493861;

			// aapt resource value: 0x7f0c03e6
			public const int message1 = 2131493862;

			// aapt resource value: 0x7f0c03e7
			public const int message2 = 2131493863;

			// aapt resource value: 0x7f0c03e8
			public const int message_msg = 2131493864;

			// aapt resource value: 0x7f0c03e9
			public const int millimetersUnit = 2131493865;

			// aapt resource value: 0x7f0c03ea
			public const int mtTap = 2131493866;

			// aapt resource value: 0x7f0c03eb
			public const int myhp_button_1 = 2131493867;

			// aapt resource value: 0x7f0c03ec
			public const int myhp_button_2 = 2131493868;

			// aapt resource value: 0x7f0c03ed
			public const int nameInput = 2131493869;

			// aapt resource value: 0x7f0c03ee
			public const int nameLayout = 2131493870;

			// aapt resource value: 0x7f0c03ef
			public const int nameTitle = 2131493871;

			// aapt resource value: 0x7f0c03f0
			public const int navigationIcon = 2131493872;

			// aapt resource value: 0x7f0c03f1
			public const int navigationIconText = 2131493873;

			// aapt resource value: 0x7f0c03f2
			public const int no_destination_text_fullfill = 2131493874;

			// aapt resource value: 0x7f0c03f3
			public const int no_destinations_set_normal = 2131493875;

			// aapt resource value: 0x7f0c03f4
			public const int no_jobs_text = 2131493876;

			// aapt resource value: 0x7f0c03f5
			public const int okaybutton = 2131493877;

			// aapt resource value: 0x7f0c03f6
			public const int onlineresourceslayout = 2131493878;

			// aapt resource value: 0x7f0c03f7
			public const int optiontitle = 2131493879;

			// aapt resource value: 0x7f0c03f8
			public const int originalPageSize = 2131493880;

			// aapt resource value: 0x7f0c03f9
			public const int outputSpinnerLayout = 2131493881;

			// aapt resource value: 0x7f0c03fa
			public const int output_source_setting_type = 2131493882;

			// aapt resource value: 0x7f0c03fb
			public const int overflowoption = 2131493883;

			// aapt resource value: 0x7f0c03fc
			public const int pBar = 2131493884;

			// aapt resource value: 0x7f0c03fd
			public const int pageBottomBar = 2131493885;

			// aapt resource value: 0x7f0c03fe
			public const int pageSpinnerLayout = 2131493886;

			// aapt resource value: 0x7f0c03ff
			public const int page_icon = 2131493887;

			// aapt resource value: 0x7f0c0400
			public const int passwordinputlayout = 2131493888;

			// aapt resource value: 0x7f0c0401
			public const int passwordinputsubmitbutton = 2131493889;

			// aapt resource value: 0x7f0c0402
			public const int pg_source_setting_type = 2131493890;

			// aapt resource value: 0x7f0c0403
			public const int popup_copy = 2131493891;

			// aapt resource value: 0x7f0c0404
			public const int popup_delete = 2131493892;

			// aapt resource value: 0x7f0c0405
			public const int popup_edit = 2131493893;

			// aapt resource value: 0x7f0c0406
			public const int position = 2131493894;

			// aapt resource value: 0x7f0c0407
			public const int power_offdesc = 2131493895;

			// aapt resource value: 0x7f0c0408
			public const int privacy_text = 2131493896;

			// aapt resource value: 0x7f0c0409
			public const int processingDivider = 2131493897;

			// aapt resource value: 0x7f0c040a
			public const int processingHeader = 2131493898;

			// aapt resource value: 0x7f0c040b
			public const int processingLayout = 2131493899;

			// aapt resource value: 0x7f0c040c
			public const int progressBar1 = 2131493900;

			// aapt resource value: 0x7f0c040d
			public const int progress_message = 2131493901;

			// aapt resource value: 0x7f0c040e
			public const int progress_text_version = 2131493902;

			// aapt resource value: 0x7f0c040f
			public const int radioanyDevice = 2131493903;

			// aapt resource value: 0x7f0c0410
			public const int radiocameraCapture = 2131493904;

			// aapt resource value: 0x7f0c0411
			public const int radiogroup = 2131493905;

			// aapt resource value: 0x7f0c0412
			public const int radioselectScanner = 2131493906;

			// aapt resource value: 0x7f0c0413
			public const int recyclerViewThumbnailDetail = 2131493907;

			// aapt resource value: 0x7f0c0414
			public const int refresh = 2131493908;

			// aapt resource value: 0x7f0c0415
			public const int refreshoption = 2131493909;

			// aapt resource value: 0x7f0c0416
			public const int releaseDate = 2131493910;

			// aapt resource value: 0x7f0c0417
			public const int reset = 2131493911;

			// aapt resource value: 0x7f0c0418
			public const int reset_crop = 2131493912;

			// aapt resource value: 0x7f0c0419
			public const int resolutionSpinnerLayout = 2131493913;

			// aapt resource value: 0x7f0c041a
			public const int resolution_source_scan_type = 2131493914;

			// aapt resource value: 0x7f0c041b
			public const int right_fine_adjustment = 2131493915;

			// aapt resource value: 0x7f0c041c
			public const int sampleImageslayout = 2131493916;

			// aapt resource value: 0x7f0c041d
			public const int sampleScannerlayout = 2131493917;

			// aapt resource value: 0x7f0c041e
			public const int sample_src = 2131493918;

			// aapt resource value: 0x7f0c041f
			public const int scanIcon = 2131493919;

			// aapt resource value: 0x7f0c0420
			public const int scanLayout = 2131493920;

			// aapt resource value: 0x7f0c0421
			public const int scanProcessingText = 2131493921;

			// aapt resource value: 0x7f0c0422
			public const int scanSelectionLayout = 2131493922;

			// aapt resource value: 0x7f0c0423
			public const int scanSettingsSeparatorView = 2131493923;

			// aapt resource value: 0x7f0c0424
			public const int scanSettingsText_tv = 2131493924;

			// aapt resource value: 0x7f0c0425
			public const int scan_from_hp_printer_email_hpjetadvantge = 2131493925;

			// aapt resource value: 0x7f0c0426
			public const int scanner_name = 2131493926;

			// aapt resource value: 0x7f0c0427
			public const int scanner_select = 2131493927;

			// aapt resource value: 0x7f0c0428
			public const int scanstatus = 2131493928;

			// aapt resource value: 0x7f0c0429
			public const int scrolllayout = 2131493929;

			// aapt resource value: 0x7f0c042a
			public const int searchingforscanners = 2131493930;

			// aapt resource value: 0x7f0c042b
			public const int searchview_toolbar = 2131493931;

			// aapt resource value: 0x7f0c042c
			public const int searchview_txtube = 2131493932;

			// aapt resource value: 0x7f0c042d
			public const int securescanlayout = 2131493933;

			// aapt resource value: 0x7f0c042e
			public const int selectSource = 2131493934;

			// aapt resource value: 0x7f0c042f
			public const int selectall = 2131493935;

			// aapt resource value: 0x7f0c0430
			public const int send_btn = 2131493936;

			// aapt resource value: 0x7f0c0431
			public const int setting_page_crop = 2131493937;

			// aapt resource value: 0x7f0c0432
			public const int settings = 2131493938;

			// aapt resource value: 0x7f0c0433
			public const int shNoDestLayout = 2131493939;

			// aapt resource value: 0x7f0c0434
			public const int share = 2131493940;

			// aapt resource value: 0x7f0c0435
			public const int share_thumb = 2131493941;

			// aapt resource value: 0x7f0c0436
			public const int shorctName_edit_txt = 2131493942;

			// aapt resource value: 0x7f0c0437
			public const int shortcutName_tv = 2131493943;

			// aapt resource value: 0x7f0c0438
			public const int shortcutTemplateItemName = 2131493944;

			// aapt resource value: 0x7f0c0439
			public const int shortcutTemplateTypeIcon = 2131493945;

			// aapt resource value: 0x7f0c043a
			public const int shortcutTemplateTypeListView = 2131493946;

			// aapt resource value: 0x7f0c043b
			public const int shortcut_summary_destination_list = 2131493947;

			// aapt resource value: 0x7f0c043c
			public const int shortcut_summary_destination_listview_container = 2131493948;

			// aapt resource value: 0x7f0c043d
			public const int shortcut_summary_scrollview = 2131493949;

			// aapt resource value: 0x7f0c043e
			public const int showJetAdvantageDestinations = 2131493950;

			// aapt resource value: 0x7f0c043f
			public const int showScanProtocollayout = 2131493951;

			// aapt resource value: 0x7f0c0440
			public const int showadddestinationlist = 2131493952;

			// aapt resource value: 0x7f0c0441
			public const int showhpjetadvantagedestinations = 2131493953;

			// aapt resource value: 0x7f0c0442
			public const int simpledevFeaturestext = 2131493954;

			// aapt resource value: 0x7f0c0443
			public const int simplelogtoOutputText = 2131493955;

			// aapt resource value: 0x7f0c0444
			public const int simplesampleImagestext = 2131493956;

			// aapt resource value: 0x7f0c0445
			public const int simplesampleScannerText = 2131493957;

			// aapt resource value: 0x7f0c0446
			public const int simplesecurescantext = 2131493958;

			// aapt resource value: 0x7f0c0447
			public const int simpleshowScanProtocoltext = 2131493959;

			// aapt resource value: 0x7f0c0448
			public const int slideradjustlayout = 2131493960;

			// aapt resource value: 0x7f0c0449
			public const int sourceText_tv = 2131493961;

			// aapt resource value: 0x7f0c044a
			public const int source_source_duplex = 2131493962;

			// aapt resource value: 0x7f0c044b
			public const int source_source_setting_type = 2131493963;

			// aapt resource value: 0x7f0c044c
			public const int source_source_settings = 2131493964;

			// aapt resource value: 0x7f0c044d
			public const int spinnerText = 2131493965;

			// aapt resource value: 0x7f0c044e
			public const int square_dialog_title = 2131493966;

			// aapt resource value: 0x7f0c044f
			public const int srcSpinnerLayout = 2131493967;

			// aapt resource value: 0x7f0c0450
			public const int statusText = 2131493968;

			// aapt resource value: 0x7f0c0451
			public const int statusTextContainerLayout = 2131493969;

			// aapt resource value: 0x7f0c0452
			public const int statustext = 2131493970;

			// aapt resource value: 0x7f0c0453
			public const int submit = 2131493971;

			// aapt resource value: 0x7f0c0454
			public const int summaryFragment = 2131493972;

			// aapt resource value: 0x7f0c0455
			public const int syncbutton = 2131493973;

			// aapt resource value: 0x7f0c0456
			public const int templateDestinationIcon = 2131493974;

			// aapt resource value: 0x7f0c0457
			public const int templateNameText = 2131493975;

			// aapt resource value: 0x7f0c0458
			public const int templateTypeIcon = 2131493976;

			// aapt resource value: 0x7f0c0459
			public const int template_list = 2131493977;

			// aapt resource value: 0x7f0c045a
			public const int templatesFragment = 2131493978;

			// aapt resource value: 0x7f0c045b
			public const int terms_text = 2131493979;

			// aapt resource value: 0x7f0c045c
			public const int textid4 = 2131493980;

			// aapt resource value: 0x7f0c045d
			public const int thumbnailFragContainer = 2131493981;

			// aapt resource value: 0x7f0c045e
			public const int thumbnailView = 2131493982;

			// aapt resource value: 0x7f0c045f
			public const int thumnailCardView = 2131493983;

			// aapt resource value: 0x7f0c0460
			public const int thumnailDetail = 2131493984;

			// aapt resource value: 0x7f0c0461
			public const int thumnailRotateLeft = 2131493985;

			// aapt resource value: 0x7f0c0462
			public const int thumnailRotateRight = 2131493986;

			// aapt resource value: 0x7f0c0463
			public const int thumnail_detail_Delete = 2131493987;

			// aapt resource value: 0x7f0c0464
			public const int thumnail_detail_RotateLeft = 2131493988;

			// aapt resource value: 0x7f0c0465
			public const int thumnail_detail_RotateRight = 2131493989;

			// aapt resource value: 0x7f0c0466
			public const int thumnail_detail_cropImage = 2131493990;

			// aapt resource value: 0x7f0c0467
			public const int thumnail_detail_manualExposure = 2131493991;

			// aapt resource value: 0x7f0c0468
			public const int tipsImage = 2131493992;

			// aapt resource value: 0x7f0c0469
			public const int tips_description = 2131493993;

			// aapt resource value: 0x7f0c046a
			public const int tips_title = 2131493994;

			// aapt resource value: 0x7f0c046b
			public const int title_msg = 2131493995;

			// aapt resource value: 0x7f0c046c
			public const int title_text = 2131493996;

			// aapt resource value: 0x7f0c046d
			public const int toastMessageTV = 2131493997;

			// aapt resource value: 0x7f0c046e
			public const int toolBar = 2131493998;

			// aapt resource value: 0x7f0c046f
			public const int toolbar_back = 2131493999;

			// aapt resource value: 0x7f0c0470
			public const int toolbar_delivery_status_page = 2131494000;

			// aapt resource value: 0x7f0c0471
			public const int toolbar_settings = 2131494001;

			// aapt resource value: 0x7f0c0472
			public const int toolbartitle2 = 2131494002;

			// aapt resource value: 0x7f0c0473
			public const int total_page_count_container = 2131494003;

			// aapt resource value: 0x7f0c0474
			public const int total_page_count_textview = 2131494004;

			// aapt resource value: 0x7f0c0475
			public const int tvToolbarHeader = 2131494005;

			// aapt resource value: 0x7f0c0476
			public const int tvstatus = 2131494006;

			// aapt resource value: 0x7f0c0477
			public const int under_toast_text = 2131494007;

			// aapt resource value: 0x7f0c0478
			public const int uploadSwitch = 2131494008;

			// aapt resource value: 0x7f0c0479
			public const int welvavel = 2131494009;

			// aapt resource value: 0x7f0c047a
			public const int what_is_this = 2131494010;

			// aapt resource value: 0x7f0c047b
			public const int whatisthisTxtView = 2131494011;

			// aapt resource value: 0x7f0c047c
			public const int whatsNewList = 2131494012;

			// aapt resource value: 0x7f0c047d
			public const int whatsnew = 2131494013;

			// aapt resource value: 0x7f0c047e
			public const int whatsnewlayout = 2131494014;

			// aapt resource value: 0x7f0c047f
			public const int wiFiDirectEnabled = 2131494015;

			// aapt resource value: 0x7f0c0480
			public const int wifidirect = 2131494016;

			// aapt resource value: 0x7f0c0481
			public const int wifioption = 2131494017;
		}

		public partial class Integer
		{

			// aapt resource value: 0x7f090017
			public const int HillaryLoginFragmentHomeAsUpIndicator = 2131296279;

			// aapt resource value: 0x7f090018
			public const int HomeScreenNoCompleted = 2131296280;

			// aapt resource value: 0x7f090019
			public const int Smallfont_size = 2131296281;

			// aapt resource value: 0x7f09001a
			public const int ToolBarTextSize = 2131296282;

			// aapt resource value: 0x7f09001b
			public const int customToolBarTextSize = 2131296283;

			// aapt resource value: 0x7f09001c
			public const int default_huge_larger = 2131296284;

			// aapt resource value: 0x7f09001d
			public const int grid_column_count = 2131296285;

			// aapt resource value: 0x7f09001e
			public const int logo_id = 2131296286;

			// aapt resource value: 0x7f09001f
			public const int menu_toolbar_centre_alignment = 2131296287;

			// aapt resource value: 0x7f090020
			public const int remscan_toolbar_elevation = 2131296288;

			// aapt resource value: 0x7f090021
			public const int sc_color_titlebar = 2131296289;

			// aapt resource value: 0x7f090022
			public const int scansubtitle_num = 2131296290;

			// aapt resource value: 0x7f090023
			public const int titleSize_24 = 2131296291;

			// aapt resource value: 0x7f090024
			public const int title_text_size = 2131296292;

			// aapt resource value: 0x7f090025
			public const int toolbarCentered = 2131296293;

			// aapt resource value: 0x7f090026
			public const int toolbarTitlePosition = 2131296294;

			// aapt resource value: 0x7f090027
			public const int toolbar_back_button_menu = 2131296295;

			// aapt resource value: 0x7f090028
			public const int toolbar_back_icon = 2131296296;

			// aapt resource value: 0x7f090029
			public const int toolbar_elevation = 2131296297;

			// aapt resource value: 0x7f09002a
			public const int toolbar_height = 2131296298;

			// aapt resource value: 0x7f09002b
			public const int toolbar_titlealignleft = 2131296299;
		}

		public partial class Layout
		{

			// aapt resource value: 0x7f0300a7
			public const int AboutActivity = 2130903207;

			// aapt resource value: 0x7f0300a8
			public const int ConfirmationDialog = 2130903208;

			// aapt resource value: 0x7f0300a9
			public const int CustomTextView = 2130903209;

			// aapt resource value: 0x7f0300aa
			public const int DeliveryStatus = 2130903210;

			// aapt resource value: 0x7f0300ab
			public const int DestinationSettings = 2130903211;

			// aapt resource value: 0x7f0300ac
			public const int DeveloperTools = 2130903212;

			// aapt resource value: 0x7f0300ad
			public const int GeneralErrorDialog = 2130903213;

			// aapt resource value: 0x7f0300ae
			public const int HelpAndSupportScreen = 2130903214;

			// aapt resource value: 0x7f0300af
			public const int HillaryloginLayout = 2130903215;

			// aapt resource value: 0x7f0300b0
			public const int HomeScreen_JobDetails_Layout = 2130903216;

			// aapt resource value: 0x7f0300b1
			public const int IPDialog = 2130903217;

			// aapt resource value: 0x7f0300b2
			public const int ImagePreview = 2130903218;

			// aapt resource value: 0x7f0300b3
			public const int LocationEnabled = 2130903219;

			// aapt resource value: 0x7f0300b4
			public const int RadioInputDialogue = 2130903220;

			// aapt resource value: 0x7f0300b5
			public const int Resetpassword_layout = 2130903221;

			// aapt resource value: 0x7f0300b6
			public const int ReusableToolbar = 2130903222;

			// aapt resource value: 0x7f0300b7
			public const int ReusableToolbarWithColor = 2130903223;

			// aapt resource value: 0x7f0300b8
			public const int ScanStatus = 2130903224;

			// aapt resource value: 0x7f0300b9
			public const int ScanUnreachable = 2130903225;

			// aapt resource value: 0x7f0300ba
			public const int ScannerSelectionItem = 2130903226;

			// aapt resource value: 0x7f0300bb
			public const int SettingsFragment = 2130903227;

			// aapt resource value: 0x7f0300bc
			public const int SettingsLayout = 2130903228;

			// aapt resource value: 0x7f0300bd
			public const int ShortCutTypeActivity = 2130903229;

			// aapt resource value: 0x7f0300be
			public const int ShortcutTemplateCell = 2130903230;

			// aapt resource value: 0x7f0300bf
			public const int ShowTipsLayout = 2130903231;

			// aapt resource value: 0x7f0300c0
			public const int ShowTips_1 = 2130903232;

			// aapt resource value: 0x7f0300c1
			public const int ShowTips_2 = 2130903233;

			// aapt resource value: 0x7f0300c2
			public const int SpinnerItemsDev = 2130903234;

			// aapt resource value: 0x7f0300c3
			public const int SplashScreen = 2130903235;

			// aapt resource value: 0x7f0300c4
			public const int SummaryScreenToolbar = 2130903236;

			// aapt resource value: 0x7f0300c5
			public const int TermsOfUseLayout = 2130903237;

			// aapt resource value: 0x7f0300c6
			public const int ThridPartyLicenseLayout = 2130903238;

			// aapt resource value: 0x7f0300c7
			public const int ThumbnailDetail = 2130903239;

			// aapt resource value: 0x7f0300c8
			public const int ThumbnailGridCell = 2130903240;

			// aapt resource value: 0x7f0300c9
			public const int ThumbnailZoomLayout = 2130903241;

			// aapt resource value: 0x7f0300ca
			public const int Thumbnail_Grid_Layout = 2130903242;

			// aapt resource value: 0x7f0300cb
			public const int WELVAVELAuthenticationLayout = 2130903243;

			// aapt resource value: 0x7f0300cc
			public const int WELVAVELCreateAccountFragmentLayout = 2130903244;

			// aapt resource value: 0x7f0300cd
			public const int WELVAVELCreateAccount_Layout = 2130903245;

			// aapt resource value: 0x7f0300ce
			public const int WELVAVELLoggedInPage = 2130903246;

			// aapt resource value: 0x7f0300cf
			public const int WhatIsThisScreenLayout = 2130903247;

			// aapt resource value: 0x7f0300d0
			public const int actionbar_refresh = 2130903248;

			// aapt resource value: 0x7f0300d1
			public const int activity_thumbnail = 2130903249;

			// aapt resource value: 0x7f0300d2
			public const int backdialog = 2130903250;

			// aapt resource value: 0x7f0300d3
			public const int camera_selection_list = 2130903251;

			// aapt resource value: 0x7f0300d4
			public const int capture_mode_selection = 2130903252;

			// aapt resource value: 0x7f0300d5
			public const int crop = 2130903253;

			// aapt resource value: 0x7f0300d6
			public const int cropfragment = 2130903254;

			// aapt resource value: 0x7f0300d7
			public const int custom_alert = 2130903255;

			// aapt resource value: 0x7f0300d8
			public const int custom_dialog_edittext = 2130903256;

			// aapt resource value: 0x7f0300d9
			public const int custom_dialog_textonly = 2130903257;

			// aapt resource value: 0x7f0300da
			public const int custom_progress_dialog = 2130903258;

			// aapt resource value: 0x7f0300db
			public const int custom_progress_layout = 2130903259;

			// aapt resource value: 0x7f0300dc
			public const int custom_spinner = 2130903260;

			// aapt resource value: 0x7f0300dd
			public const int delivery_status_frag = 2130903261;

			// aapt resource value: 0x7f0300de
			public const int destination_settings_frag = 2130903262;

			// aapt resource value: 0x7f0300df
			public const int editDescriptionDialogue = 2130903263;

			// aapt resource value: 0x7f0300e0
			public const int email_configuration = 2130903264;

			// aapt resource value: 0x7f0300e1
			public const int fragment_configure_destination_email = 2130903265;

			// aapt resource value: 0x7f0300e2
			public const int fragment_destination_list = 2130903266;

			// aapt resource value: 0x7f0300e3
			public const int grid_shortcuts = 2130903267;

			// aapt resource value: 0x7f0300e4
			public const int gv_summary_fragment = 2130903268;

			// aapt resource value: 0x7f0300e5
			public const int ipsearchprogress_layout = 2130903269;

			// aapt resource value: 0x7f0300e6
			public const int item_navigation_list = 2130903270;

			// aapt resource value: 0x7f0300e7
			public const int item_shortcut_destination = 2130903271;

			// aapt resource value: 0x7f0300e8
			public const int item_shortcut_template_type = 2130903272;

			// aapt resource value: 0x7f0300e9
			public const int item_thubnail_detail = 2130903273;

			// aapt resource value: 0x7f0300ea
			public const int item_whats_new = 2130903274;

			// aapt resource value: 0x7f0300eb
			public const int laser_frag = 2130903275;

			// aapt resource value: 0x7f0300ec
			public const int list_dialog = 2130903276;

			// aapt resource value: 0x7f0300ed
			public const int listview_camera_selection = 2130903277;

			// aapt resource value: 0x7f0300ee
			public const int listview_destination_settings = 2130903278;

			// aapt resource value: 0x7f0300ef
			public const int listview_job_delivery = 2130903279;

			// aapt resource value: 0x7f0300f0
			public const int loadmore = 2130903280;

			// aapt resource value: 0x7f0300f1
			public const int manualexposure = 2130903281;

			// aapt resource value: 0x7f0300f2
			public const int myhp_password_protected_dialog = 2130903282;

			// aapt resource value: 0x7f0300f3
			public const int peer = 2130903283;

			// aapt resource value: 0x7f0300f4
			public const int row_devices = 2130903284;

			// aapt resource value: 0x7f0300f5
			public const int row_simple_shortcut_settings = 2130903285;

			// aapt resource value: 0x7f0300f6
			public const int scan_unreachable = 2130903286;

			// aapt resource value: 0x7f0300f7
			public const int scan_unreachable_error = 2130903287;

			// aapt resource value: 0x7f0300f8
			public const int scanner_selection_screen = 2130903288;

			// aapt resource value: 0x7f0300f9
			public const int scannerselectionlistlayout = 2130903289;

			// aapt resource value: 0x7f0300fa
			public const int searchbyip_layout = 2130903290;

			// aapt resource value: 0x7f0300fb
			public const int shortcut_autoprocessing = 2130903291;

			// aapt resource value: 0x7f0300fc
			public const int shortcut_template_type_list = 2130903292;

			// aapt resource value: 0x7f0300fd
			public const int shortcut_templates = 2130903293;

			// aapt resource value: 0x7f0300fe
			public const int shortcutgriditem = 2130903294;

			// aapt resource value: 0x7f0300ff
			public const int spinner_dropdown_item = 2130903295;

			// aapt resource value: 0x7f030100
			public const int spinnerview = 2130903296;

			// aapt resource value: 0x7f030101
			public const int toast_layout = 2130903297;

			// aapt resource value: 0x7f030102
			public const int toolbar_help = 2130903298;

			// aapt resource value: 0x7f030103
			public const int under_toast_parent = 2130903299;

			// aapt resource value: 0x7f030104
			public const int wifi_device_list_fragment = 2130903300;
		}

		public partial class Menu
		{

			// aapt resource value: 0x7f0f000b
			public const int DoneMenu = 2131689483;

			// aapt resource value: 0x7f0f000c
			public const int PageSizeMenu = 2131689484;

			// aapt resource value: 0x7f0f000d
			public const int UnitMenu = 2131689485;

			// aapt resource value: 0x7f0f000e
			public const int Zoom = 2131689486;

			// aapt resource value: 0x7f0f000f
			public const int jobdetails_toolbar_options_menu = 2131689487;

			// aapt resource value: 0x7f0f0010
			public const int main = 2131689488;

			// aapt resource value: 0x7f0f0011
			public const int menu_destination_popup = 2131689489;

			// aapt resource value: 0x7f0f0012
			public const int menu_thumb = 2131689490;

			// aapt resource value: 0x7f0f0013
			public const int multipage_thumbnailselected_menu = 2131689491;

			// aapt resource value: 0x7f0f0014
			public const int popup_menu = 2131689492;

			// aapt resource value: 0x7f0f0015
			public const int shortcut_screen_menu = 2131689493;

			// aapt resource value: 0x7f0f0016
			public const int toolbar_delivery_status_page = 2131689494;

			// aapt resource value: 0x7f0f0017
			public const int wifi_menu = 2131689495;

			// aapt resource value: 0x7f0f0018
			public const int wifi_refresh = 2131689496;
		}

		public partial class Mipmap
		{

			// aapt resource value: 0x7f050000
			public const int hp_back_icon = 2131034112;

			static Mipmap()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Mipmap()
			{
			}
		}

		public partial class String
		{

			// aapt resource value: 0x7f08023c
			public const int ADOBE_HELP_URL = 2131231292;

			// aapt resource value: 0x7f08023d
			public const int ActionBarTitleIdle = 2131231293;

			// aapt resource value: 0x7f08023e
			public const int AddNewButtonText = 2131231294;

			// aapt resource value: 0x7f08023f
			public const int AdvancedToolsTitle = 2131231295;

			// aapt resource value: 0x7f080240
			public const int AppSettingsResetTitle = 2131231296;

			// aapt resource value: 0x7f080241
			public const int CAMERA_PAGE_TITLE = 2131231297;

			// aapt resource value: 0x7f080242
			public const int CONFIGURE_DESTINATION = 2131231298;

			// aapt resource value: 0x7f080243
			public const int CameraTwoSupportNotAvailable = 2131231299;

			// aapt resource value: 0x7f080244
			public const int CameraTwoSupportNotAvailable_Description = 2131231300;

			// aapt resource value: 0x7f080245
			public const int Camera_Permissions_not_Enabled_Message = 2131231301;

			// aapt resource value: 0x7f080246
			public const int Camera_Permissions_not_Enabled_Title = 2131231302;

			// aapt resource value: 0x7f080247
			public const int CamerasCannotBeOpened = 2131231303;

			// aapt resource value: 0x7f080248
			public const int CancelText = 2131231304;

			// aapt resource value: 0x7f080249
			public const int CentimetersDisplay = 2131231305;

			// aapt resource value: 0x7f08024a
			public const int ConfirmDeleteContent = 2131231306;

			// aapt resource value: 0x7f08024b
			public const int ConfirmDeleteTitle = 2131231307;

			// aapt resource value: 0x7f08024c
			public const int DeleteMessageScanwarning = 2131231308;

			// aapt resource value: 0x7f08024d
			public const int DeleteText = 2131231309;

			// aapt resource value: 0x7f08024e
			public const int Deletepage = 2131231310;

			// aapt resource value: 0x7f08024f
			public const int DeliveryStatus = 2131231311;

			// aapt resource value: 0x7f080250
			public const int DeliveryStatusCancelJobMessage = 2131231312;

			// aapt resource value: 0x7f080251
			public const int DeliveryStatusCancelJobTitle = 2131231313;

			// aapt resource value: 0x7f080252
			public const int DestSettingsErrorDialogMessage = 2131231314;

			// aapt resource value: 0x7f080253
			public const int DestSettingsFilenamePlaceHolder = 2131231315;

			// aapt resource value: 0x7f080254
			public const int DestSettingsQuickSetFileName = 2131231316;

			// aapt resource value: 0x7f080255
			public const int DestinationSettingsActivity = 2131231317;

			// aapt resource value: 0x7f080256
			public const int DestinationSettingsDeleteDestinationMessage = 2131231318;

			// aapt resource value: 0x7f080257
			public const int DestinationSettingsDeleteDestinationTitle = 2131231319;

			// aapt resource value: 0x7f080258
			public const int DispatchNotReachable_part1 = 2131231320;

			// aapt resource value: 0x7f080259
			public const int DispatchNotReachable_part2 = 2131231321;

			// aapt resource value: 0x7f08025a
			public const int DispatchTryLater = 2131231322;

			// aapt resource value: 0x7f08025b
			public const int DuplexLabel = 2131231323;

			// aapt resource value: 0x7f08025c
			public const int EmailSettingsErrorDialogMessage = 2131231324;

			// aapt resource value: 0x7f08025d
			public const int EmailSettingsErrorDialogTitle = 2131231325;

			// aapt resource value: 0x7f08025e
			public const int EnableLocationContent = 2131231326;

			// aapt resource value: 0x7f08025f
			public const int EnableLocationTitle = 2131231327;

			// aapt resource value: 0x7f080260
			public const int ErrorMessageTitleEmptyName = 2131231328;

			// aapt resource value: 0x7f080261
			public const int FETCH_text_save = 2131231329;

			// aapt resource value: 0x7f080262
			public const int HELP = 2131231330;

			// aapt resource value: 0x7f080263
			public const int HPJetAdvantageDescription = 2131231331;

			// aapt resource value: 0x7f080264
			public const int HPJetAdvantageDescriptionLoadanyway = 2131231332;

			// aapt resource value: 0x7f080265
			public const int HPJetAdvantageExceed30Destination = 2131231333;

			// aapt resource value: 0x7f080266
			public const int HPJetAdvantageExceed30DestinationDescription = 2131231334;

			// aapt resource value: 0x7f080267
			public const int HPJetAdvantageExceed30Shortcut = 2131231335;

			// aapt resource value: 0x7f080268
			public const int HPJetAdvantageLoadToDestinationErrorTilte = 2131231336;

			// aapt resource value: 0x7f080269
			public const int HPJetAdvantageLoadToShortcutErrorTilte = 2131231337;

			// aapt resource value: 0x7f08026a
			public const int HillaryCheckConnectErrorDescription = 2131231338;

			// aapt resource value: 0x7f08026b
			public const int HillaryCreateAccountEmailSent = 2131231339;

			// aapt resource value: 0x7f08026c
			public const int HillaryCreateAccountSuccess = 2131231340;

			// aapt resource value: 0x7f08026d
			public const int HillaryDeleteAccountDescription = 2131231341;

			// aapt resource value: 0x7f08026e
			public const int HillaryDeleteAccountTitle = 2131231342;

			// aapt resource value: 0x7f08026f
			public const int HillaryErrorNetworkTitle = 2131231343;

			// aapt resource value: 0x7f080270
			public const int HillaryErrorTitle = 2131231344;

			// aapt resource value: 0x7f080271
			public const int HillaryPasswordReset = 2131231345;

			// aapt resource value: 0x7f080272
			public const int HillaryPasswordRule1 = 2131231346;

			// aapt resource value: 0x7f080273
			public const int HillaryPasswordRule2 = 2131231347;

			// aapt resource value: 0x7f080274
			public const int HillaryPasswordRule3 = 2131231348;

			// aapt resource value: 0x7f080275
			public const int HillaryPasswordRule4 = 2131231349;

			// aapt resource value: 0x7f080276
			public const int HillaryPasswordRule5 = 2131231350;

			// aapt resource value: 0x7f080277
			public const int HillaryPasswordRules = 2131231351;

			// aapt resource value: 0x7f080278
			public const int HillaryRecoverPasswordDescription = 2131231352;

			// aapt resource value: 0x7f080279
			public const int HillaryResult_FailureAuthenticationError = 2131231353;

			// aapt resource value: 0x7f08027a
			public const int HillaryResult_FailureBadPassword = 2131231354;

			// aapt resource value: 0x7f08027b
			public const int HillaryResult_FailureGeneralError = 2131231355;

			// aapt resource value: 0x7f08027c
			public const int HillaryResult_FailureTeamCreationFailed = 2131231356;

			// aapt resource value: 0x7f08027d
			public const int HillaryResult_FailureTokenExpired = 2131231357;

			// aapt resource value: 0x7f08027e
			public const int HillaryServerError = 2131231358;

			// aapt resource value: 0x7f08027f
			public const int Hillary_LoggedIn = 2131231359;

			// aapt resource value: 0x7f080280
			public const int HpIdsignIn = 2131231360;

			// aapt resource value: 0x7f080281
			public const int InchesDisplay = 2131231361;

			// aapt resource value: 0x7f080282
			public const int InvalidName = 2131231362;

			// aapt resource value: 0x7f080283
			public const int JobDetailsPageTitle = 2131231363;

			// aapt resource value: 0x7f080284
			public const int JobsListitemFileUploading = 2131231364;

			// aapt resource value: 0x7f080285
			public const int MillimetersDisplay = 2131231365;

			// aapt resource value: 0x7f080286
			public const int OfflineNeedHelp = 2131231366;

			// aapt resource value: 0x7f080287
			public const int OutofMemoryMessage = 2131231367;

			// aapt resource value: 0x7f080288
			public const int OutofMemoryTitle = 2131231368;

			// aapt resource value: 0x7f080289
			public const int OutputLabel = 2131231369;

			// aapt resource value: 0x7f08028a
			public const int PageSizeLabel = 2131231370;

			// aapt resource value: 0x7f08028b
			public const int PowerdOffDesc = 2131231371;

			// aapt resource value: 0x7f08028c
			public const int ProceedStatus_Enhancing = 2131231372;

			// aapt resource value: 0x7f08028d
			public const int ProceedStatus_Rectifying = 2131231373;

			// aapt resource value: 0x7f08028e
			public const int ProceedStatus_Warning = 2131231374;

			// aapt resource value: 0x7f08028f
			public const int ProcessingMessageContextual = 2131231375;

			// aapt resource value: 0x7f080290
			public const int ResetPassword_invalid_password = 2131231376;

			// aapt resource value: 0x7f080291
			public const int ResetPassword_nonError = 2131231377;

			// aapt resource value: 0x7f080292
			public const int ResetPassword_oldNewPAssEqual = 2131231378;

			// aapt resource value: 0x7f080293
			public const int ResolutionLabel = 2131231379;

			// aapt resource value: 0x7f080294
			public const int ScannerDescription = 2131231380;

			// aapt resource value: 0x7f080295
			public const int ScannerNameHint = 2131231381;

			// aapt resource value: 0x7f080296
			public const int Share = 2131231382;

			// aapt resource value: 0x7f080297
			public const int ShortcutSettingsExistingName = 2131231383;

			// aapt resource value: 0x7f080298
			public const int ShortcutSettingsQuickSetName = 2131231384;

			// aapt resource value: 0x7f080299
			public const int ShortcutSettingsReplayDescription = 2131231385;

			// aapt resource value: 0x7f08029a
			public const int ShortcutSettingsReplayDescriptionFinal = 2131231386;

			// aapt resource value: 0x7f08029b
			public const int ShortcutSettingsReplayDescriptionResetAppSettings = 2131231387;

			// aapt resource value: 0x7f08029c
			public const int ShortcutSettingsReplayDescriptionResetAppSettings_Final = 2131231388;

			// aapt resource value: 0x7f08029d
			public const int ShortcutSettingsReplayDialogCancel = 2131231389;

			// aapt resource value: 0x7f08029e
			public const int ShortcutSettingsReplayDialogResendPages = 2131231390;

			// aapt resource value: 0x7f08029f
			public const int ShortcutSettingsReplayTitle = 2131231391;

			// aapt resource value: 0x7f0802a0
			public const int SpinnerDeletingAccount = 2131231392;

			// aapt resource value: 0x7f0802a1
			public const int ThumbnailAlertDestinationTooBigDescription = 2131231393;

			// aapt resource value: 0x7f0802a2
			public const int ThumbnailAlertDestinationTooBigTitle = 2131231394;

			// aapt resource value: 0x7f0802a3
			public const int ThumbnailAlertEmailTooBigDescription = 2131231395;

			// aapt resource value: 0x7f0802a4
			public const int ThumbnailAlertEmailTooBigTitle = 2131231396;

			// aapt resource value: 0x7f0802a5
			public const int ThumbnailDeleteAllAlertDescription = 2131231397;

			// aapt resource value: 0x7f0802a6
			public const int ThumbnailDeleteCurrentPageAlertDescription = 2131231398;

			// aapt resource value: 0x7f0802a7
			public const int ThumbnailJobCanceledMessage = 2131231399;

			// aapt resource value: 0x7f0802a8
			public const int ThumbnailJobCanceledTitle = 2131231400;

			// aapt resource value: 0x7f0802a9
			public const int ThumbnailSendJobErrorDescription = 2131231401;

			// aapt resource value: 0x7f0802aa
			public const int Title_HomeScreen = 2131231402;

			// aapt resource value: 0x7f0802ab
			public const int TryRestartingYourPhone = 2131231403;

			// aapt resource value: 0x7f0802ac
			public const int WELVAVELCreateAccount_Toolbar = 2131231404;

			// aapt resource value: 0x7f0802ad
			public const int WELVAVELCreateAccount_What = 2131231405;

			// aapt resource value: 0x7f0802ae
			public const int WELVAVEL_CreateAccount = 2131231406;

			// aapt resource value: 0x7f0802af
			public const int WELVAVEL_EmailIsNotRegisteredWithWELVAVEL = 2131231407;

			// aapt resource value: 0x7f0802b0
			public const int WELVAVEL_NON_HP_ERROR = 2131231408;

			// aapt resource value: 0x7f0802b1
			public const int WELVAVEL_NetWorkError = 2131231409;

			// aapt resource value: 0x7f0802b2
			public const int WELVAVEL_Retrieving = 2131231410;

			// aapt resource value: 0x7f0802b3
			public const int WELVAVEL_VERIFY_ACCOUNT = 2131231411;

			// aapt resource value: 0x7f0802b4
			public const int Welcometohpi_url = 2131231412;

			// aapt resource value: 0x7f0802b5
			public const int WelvaVelLogInMsg = 2131231413;

			// aapt resource value: 0x7f0802b6
			public const int WelvaVelLogoutMsg = 2131231414;

			// aapt resource value: 0x7f0802b7
			public const int WhatsNew_Title = 2131231415;

			// aapt resource value: 0x7f0802b8
			public const int ZoomToFit = 2131231416;

			// aapt resource value: 0x7f0802b9
			public const int about_text = 2131231417;

			// aapt resource value: 0x7f0802ba
			public const int about_version = 2131231418;

			// aapt resource value: 0x7f0802bb
			public const int about_version_number = 2131231419;

			// aapt resource value: 0x7f0802bc
			public const int allJobs = 2131231420;

			// aapt resource value: 0x7f0802bd
			public const int autoprocessing_title = 2131231421;

			// aapt resource value: 0x7f0802be
			public const int autosend_exit_tip_msg = 2131231422;

			// aapt resource value: 0x7f0802bf
			public const int autosend_exit_tip_no_btn = 2131231423;

			// aapt resource value: 0x7f0802c0
			public const int autosend_exit_tip_yes_btn = 2131231424;

			// aapt resource value: 0x7f0802c1
			public const int button_cancel = 2131231425;

			// aapt resource value: 0x7f0802c2
			public const int button_thumbnails = 2131231426;

			// aapt resource value: 0x7f0802c3
			public const int cameracapturename = 2131231427;

			// aapt resource value: 0x7f0802c4
			public const int cancel = 2131231428;

			// aapt resource value: 0x7f0802c5
			public const int cancelbutton = 2131231429;

			// aapt resource value: 0x7f0802c6
			public const int cancelling = 2131231430;

			// aapt resource value: 0x7f0802c7
			public const int closeDialog = 2131231431;

			// aapt resource value: 0x7f0802c8
			public const int closeDrawer = 2131231432;

			// aapt resource value: 0x7f0802c9
			public const int connectAnotherscanner = 2131231433;

			// aapt resource value: 0x7f0802ca
			public const int connectedoffline = 2131231434;

			// aapt resource value: 0x7f0802cb
			public const int connection_failure_contents = 2131231435;

			// aapt resource value: 0x7f0802cc
			public const int connection_failure_header_connect = 2131231436;

			// aapt resource value: 0x7f0802cd
			public const int connection_failure_header_unknown = 2131231437;

			// aapt resource value: 0x7f0802ce
			public const int currentJob = 2131231438;

			// aapt resource value: 0x7f0802cf
			public const int date = 2131231439;

			// aapt resource value: 0x7f0802d0
			public const int destination_list = 2131231440;

			// aapt resource value: 0x7f0802d1
			public const int developerSettings_title = 2131231441;

			// aapt resource value: 0x7f0802d2
			public const int dialog_cancelling_connect = 2131231442;

			// aapt resource value: 0x7f0802d3
			public const int dialog_connecting_to_named_device = 2131231443;

			// aapt resource value: 0x7f0802d4
			public const int dialog_wifi_disabled = 2131231444;

			// aapt resource value: 0x7f0802d5
			public const int dialog_wifi_disabled_header = 2131231445;

			// aapt resource value: 0x7f0802d6
			public const int dialog_wifi_disabled_try_again = 2131231446;

			// aapt resource value: 0x7f0802d7
			public const int direct = 2131231447;

			// aapt resource value: 0x7f0802d8
			public const int enteriphint = 2131231448;

			// aapt resource value: 0x7f0802d9
			public const int error_device_not_scan_capable = 2131231449;

			// aapt resource value: 0x7f0802da
			public const int hillaryAccount_link_info_text_message = 2131231450;

			// aapt resource value: 0x7f0802db
			public const int hillaryLoginActivity_title = 2131231451;

			// aapt resource value: 0x7f0802dc
			public const int hillary_errrormsg_password_valid_message = 2131231452;

			// aapt resource value: 0x7f0802dd
			public const int hillary_forgot_password_message = 2131231453;

			// aapt resource value: 0x7f0802de
			public const int hillary_loading_message = 2131231454;

			// aapt resource value: 0x7f0802df
			public const int hillary_signin_error_message = 2131231455;

			// aapt resource value: 0x7f0802e0
			public const int home_processingImages = 2131231456;

			// aapt resource value: 0x7f0802e1
			public const int hp_navigation_about = 2131231457;

			// aapt resource value: 0x7f0802e2
			public const int hp_navigation_cloud_print11 = 2131231458;

			// aapt resource value: 0x7f0802e3
			public const int hp_navigation_delivery_status = 2131231459;

			// aapt resource value: 0x7f0802e4
			public const int hp_navigation_developer_settings = 2131231460;

			// aapt resource value: 0x7f0802e5
			public const int hp_navigation_help_and_support = 2131231461;

			// aapt resource value: 0x7f0802e6
			public const int hp_navigation_jetadvantage_store = 2131231462;

			// aapt resource value: 0x7f0802e7
			public const int hp_navigation_preference = 2131231463;

			// aapt resource value: 0x7f0802e8
			public const int hp_navigation_remote_services = 2131231464;

			// aapt resource value: 0x7f0802e9
			public const int if_thumbnailview_title = 2131231465;

			// aapt resource value: 0x7f0802ea
			public const int image = 2131231466;

			// aapt resource value: 0x7f0802eb
			public const int index = 2131231467;

			// aapt resource value: 0x7f0802ec
			public const int ja_exit_square_mode_title = 2131231468;

			// aapt resource value: 0x7f0802ed
			public const int ja_exit_square_no_text = 2131231469;

			// aapt resource value: 0x7f0802ee
			public const int ja_exit_square_yes_text = 2131231470;

			// aapt resource value: 0x7f0802ef
			public const int ja_job_status = 2131231471;

			// aapt resource value: 0x7f0802f0
			public const int ja_ok = 2131231472;

			// aapt resource value: 0x7f0802f1
			public const int ja_photo_item = 2131231473;

			// aapt resource value: 0x7f0802f2
			public const int ja_photos_count = 2131231474;

			// aapt resource value: 0x7f0802f3
			public const int ja_photos_item_selected = 2131231475;

			// aapt resource value: 0x7f0802f4
			public const int ja_photos_selected = 2131231476;

			// aapt resource value: 0x7f0802f5
			public const int ja_whats_new_text_1 = 2131231477;

			// aapt resource value: 0x7f0802f6
			public const int jobNotAccepted_part1 = 2131231478;

			// aapt resource value: 0x7f0802f7
			public const int jobNotAccepted_part2 = 2131231479;

			// aapt resource value: 0x7f0802f8
			public const int job_settings = 2131231480;

			// aapt resource value: 0x7f0802f9
			public const int jobdetails_toolbar = 2131231481;

			// aapt resource value: 0x7f0802fa
			public const int lbl_search_selected_title = 2131231482;

			// aapt resource value: 0x7f0802fb
			public const int lbl_wifi_direct = 2131231483;

			// aapt resource value: 0x7f0802fc
			public const int menu_about = 2131231484;

			// aapt resource value: 0x7f0802fd
			public const int menu_help = 2131231485;

			// aapt resource value: 0x7f0802fe
			public const int menu_language = 2131231486;

			// aapt resource value: 0x7f0802ff
			public const int myaccount_change_password_text = 2131231487;

			// aapt resource value: 0x7f080300
			public const int no = 2131231488;

			// aapt resource value: 0x7f080301
			public const int nodevicefound = 2131231489;

			// aapt resource value: 0x7f080302
			public const int ok = 2131231490;

			// aapt resource value: 0x7f080303
			public const int openDrawer = 2131231491;

			// aapt resource value: 0x7f080304
			public const int openSetting = 2131231492;

			// aapt resource value: 0x7f080305
			public const int plugins = 2131231493;

			// aapt resource value: 0x7f080306
			public const int preferences = 2131231494;

			// aapt resource value: 0x7f080307
			public const int privacy_link = 2131231495;

			// aapt resource value: 0x7f080308
			public const int processingControlsSettingsAutoExpose = 2131231496;

			// aapt resource value: 0x7f080309
			public const int processingControlsSettingsAutoOrient = 2131231497;

			// aapt resource value: 0x7f08030a
			public const int processingControlsSettingsNone = 2131231498;

			// aapt resource value: 0x7f08030b
			public const int processingControlsSettingsStraighten = 2131231499;

			// aapt resource value: 0x7f08030c
			public const int retrivingData = 2131231500;

			// aapt resource value: 0x7f08030d
			public const int retry_connection = 2131231501;

			// aapt resource value: 0x7f08030e
			public const int save = 2131231502;

			// aapt resource value: 0x7f08030f
			public const int scanCancelledDialogTitle = 2131231503;

			// aapt resource value: 0x7f080310
			public const int scanStatusCancelled = 2131231504;

			// aapt resource value: 0x7f080311
			public const int scan_from_hp_printer_email_hpjetadvantage_hpiderr = 2131231505;

			// aapt resource value: 0x7f080312
			public const int scan_title = 2131231506;

			// aapt resource value: 0x7f080313
			public const int scan_unreachable_button = 2131231507;

			// aapt resource value: 0x7f080314
			public const int scan_unreachable_device = 2131231508;

			// aapt resource value: 0x7f080315
			public const int scan_unreachable_message = 2131231509;

			// aapt resource value: 0x7f080316
			public const int scannersTitle = 2131231510;

			// aapt resource value: 0x7f080317
			public const int scanning = 2131231511;

			// aapt resource value: 0x7f080318
			public const int scn_id_scanned_doc_hp_printer = 2131231512;

			// aapt resource value: 0x7f080319
			public const int searchip_devicenotfound = 2131231513;

			// aapt resource value: 0x7f08031a
			public const int searchip_searchip = 2131231514;

			// aapt resource value: 0x7f08031b
			public const int select_a_new_scanner = 2131231515;

			// aapt resource value: 0x7f08031c
			public const int select_source = 2131231516;

			// aapt resource value: 0x7f08031d
			public const int selectscanner = 2131231517;

			// aapt resource value: 0x7f08031e
			public const int sendto = 2131231518;

			// aapt resource value: 0x7f08031f
			public const int setbutton = 2131231519;

			// aapt resource value: 0x7f080320
			public const int settings = 2131231520;

			// aapt resource value: 0x7f080321
			public const int settingsDestinationsCompression__Text = 2131231521;

			// aapt resource value: 0x7f080322
			public const int settingsReplayText = 2131231522;

			// aapt resource value: 0x7f080323
			public const int settingsShortcutText = 2131231523;

			// aapt resource value: 0x7f080324
			public const int shortcut_type = 2131231524;

			// aapt resource value: 0x7f080325
			public const int statusBarCancelInProgress = 2131231525;

			// aapt resource value: 0x7f080326
			public const int str_DeletePageTitle = 2131231526;

			// aapt resource value: 0x7f080327
			public const int string_enabled_wifi = 2131231527;

			// aapt resource value: 0x7f080328
			public const int success = 2131231528;

			// aapt resource value: 0x7f080329
			public const int taptosearch = 2131231529;

			// aapt resource value: 0x7f08032a
			public const int terms_of_use = 2131231530;

			// aapt resource value: 0x7f08032b
			public const int terms_of_use_asset_name = 2131231531;

			// aapt resource value: 0x7f08032c
			public const int text_capture_searching = 2131231532;

			// aapt resource value: 0x7f08032d
			public const int text_capture_steady = 2131231533;

			// aapt resource value: 0x7f08032e
			public const int text_capture_unable = 2131231534;

			// aapt resource value: 0x7f08032f
			public const int text_captured = 2131231535;

			// aapt resource value: 0x7f080330
			public const int thirdPartyLicenseTitle = 2131231536;

			// aapt resource value: 0x7f080331
			public const int thumbnai_screen_title = 2131231537;

			// aapt resource value: 0x7f080332
			public const int tips_1_title = 2131231538;

			// aapt resource value: 0x7f080333
			public const int tips_2_section1_description = 2131231539;

			// aapt resource value: 0x7f080334
			public const int tips_2_section1_title = 2131231540;

			// aapt resource value: 0x7f080335
			public const int tips_2_section2_description = 2131231541;

			// aapt resource value: 0x7f080336
			public const int tips_2_section2_title = 2131231542;

			// aapt resource value: 0x7f080337
			public const int tips_2_section3_description = 2131231543;

			// aapt resource value: 0x7f080338
			public const int tips_2_section3_title = 2131231544;

			// aapt resource value: 0x7f080339
			public const int tips_2_title = 2131231545;

			// aapt resource value: 0x7f08033a
			public const int tips_3_section1_description = 2131231546;

			// aapt resource value: 0x7f08033b
			public const int tips_3_section1_title = 2131231547;

			// aapt resource value: 0x7f08033c
			public const int tips_3_section2_description = 2131231548;

			// aapt resource value: 0x7f08033d
			public const int tips_3_section2_title = 2131231549;

			// aapt resource value: 0x7f08033e
			public const int tips_3_title = 2131231550;

			// aapt resource value: 0x7f08033f
			public const int tips_49_title = 2131231551;

			// aapt resource value: 0x7f080340
			public const int tips_4_section1_description = 2131231552;

			// aapt resource value: 0x7f080341
			public const int tips_4_section1_title = 2131231553;

			// aapt resource value: 0x7f080342
			public const int tips_4_section2_title = 2131231554;

			// aapt resource value: 0x7f080343
			public const int tips_4_title = 2131231555;

			// aapt resource value: 0x7f080344
			public const int tips_5_additional_information = 2131231556;

			// aapt resource value: 0x7f080345
			public const int tips_5_information = 2131231557;

			// aapt resource value: 0x7f080346
			public const int title_email_send = 2131231558;

			// aapt resource value: 0x7f080347
			public const int title_scan_destination_email = 2131231559;

			// aapt resource value: 0x7f080348
			public const int toastMessageToDestination = 2131231560;

			// aapt resource value: 0x7f080349
			public const int ttl_email_from = 2131231561;

			// aapt resource value: 0x7f08034a
			public const int ttl_email_to = 2131231562;

			// aapt resource value: 0x7f08034b
			public const int ttl_email_to_text = 2131231563;

			// aapt resource value: 0x7f08034c
			public const int usephoneforprinterpowersettings = 2131231564;

			// aapt resource value: 0x7f08034d
			public const int viewwith = 2131231565;

			// aapt resource value: 0x7f08034e
			public const int welvavel_header_title = 2131231566;

			// aapt resource value: 0x7f08034f
			public const int whatsNew = 2131231567;

			// aapt resource value: 0x7f080350
			public const int wifi_p2p_disabled = 2131231568;

			// aapt resource value: 0x7f080351
			public const int wifi_p2p_disabled_header = 2131231569;

			// aapt resource value: 0x7f080352
			public const int wifidirect_activity_gps_enable = 2131231570;

			// aapt resource value: 0x7f080353
			public const int wifidirect_activity_location_message = 2131231571;

			// aapt resource value: 0x7f080354
			public const int yes = 2131231572;
		}

		public partial class Style
		{

			// aapt resource value: 0x7f0d0000
			public const int Theme_AppCompat_Light_NoActionBar = 2131558400;

			// aapt resource value: 0x7f0d0001
			public const int Theme_NoPreviewWindow = 2131558401;
		}
	}
}
#pragma warning restore 1591
