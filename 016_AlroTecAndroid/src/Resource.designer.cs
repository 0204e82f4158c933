#pragma warning disable 1591

namespace AlroTec.Android
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{

		public partial class Id
		{

			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id()
			{
			}
		}

		public partial class Integer
		{

			// aapt resource value: 0x7f090005
			public const int abc_config_activityDefaultDur = 2131296261;

			// aapt resource value: 0x7f090006
			public const int abc_config_activityShortDur = 2131296262;

			// aapt resource value: 0x7f09000a
			public const int app_bar_elevation_anim_duration = 2131296266;

			// aapt resource value: 0x7f09000b
			public const int bottom_sheet_slide_duration = 2131296267;

			// aapt resource value: 0x7f090007
			public const int cancel_button_image_alpha = 2131296263;

			// aapt resource value: 0x7f090008
			public const int config_tooltipAnimTime = 2131296264;

			// aapt resource value: 0x7f090009
			public const int design_snackbar_text_max_lines = 2131296265;

			// aapt resource value: 0x7f09000c
			public const int design_tab_indicator_anim_duration_ms = 2131296268;

			// aapt resource value: 0x7f090000
			public const int google_play_services_version = 2131296256;

			// aapt resource value: 0x7f09000d
			public const int hide_password_duration = 2131296269;

			// aapt resource value: 0x7f090001
			public const int mr_controller_volume_group_list_animation_duration_ms = 2131296257;

			// aapt resource value: 0x7f090002
			public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131296258;

			// aapt resource value: 0x7f090003
			public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131296259;

			// aapt resource value: 0x7f090004
			public const int mr_update_routes_delay_ms = 2131296260;

			// aapt resource value: 0x7f09000e
			public const int mtrl_btn_anim_delay_ms = 2131296270;

			// aapt resource value: 0x7f09000f
			public const int mtrl_btn_anim_duration_ms = 2131296271;

			// aapt resource value: 0x7f090010
			public const int mtrl_chip_anim_duration = 2131296272;

			// aapt resource value: 0x7f090011
			public const int mtrl_tab_indicator_anim_duration_ms = 2131296273;

			// aapt resource value: 0x7f090015
			public const int shortcut_col_modifier = 2131296277;

			// aapt resource value: 0x7f090012
			public const int show_password_duration = 2131296274;

			// aapt resource value: 0x7f090013
			public const int status_bar_notification_info_maxnum = 2131296275;

			// aapt resource value: 0x7f090016
			public const int thumbnail_col_modifier = 2131296278;

			// aapt resource value: 0x7f090014
			public const int toolbar_no_icon = 2131296276;

			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Integer()
			{
			}
		}

		public partial class Interpolator
		{

			// aapt resource value: 0x7f060000
			public const int mr_fast_out_slow_in = 2131099648;

			// aapt resource value: 0x7f060001
			public const int mr_linear_out_slow_in = 2131099649;

			// aapt resource value: 0x7f060002
			public const int mtrl_fast_out_linear_in = 2131099650;

			// aapt resource value: 0x7f060003
			public const int mtrl_fast_out_slow_in = 2131099651;

			// aapt resource value: 0x7f060004
			public const int mtrl_linear = 2131099652;

			// aapt resource value: 0x7f060005
			public const int mtrl_linear_out_slow_in = 2131099653;

			static Interpolator()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Interpolator()
			{
			}
		}

		public partial class Layout
		{

			// aapt resource value: 0x7f030000
			public const int abc_action_bar_title_item = 2130903040;

			// aapt resource value: 0x7f030001
			public const int abc_action_bar_up_container = 2130903041;

			// aapt resource value: 0x7f030002
			public const int abc_action_menu_item_layout = 2130903042;

			// aapt resource value: 0x7f030003
			public const int abc_action_menu_layout = 2130903043;

			// aapt resource value: 0x7f030004
			public const int abc_action_mode_bar = 2130903044;

			// aapt resource value: 0x7f030005
			public const int abc_action_mode_close_item_material = 2130903045;

			// aapt resource value: 0x7f030006
			public const int abc_activity_chooser_view = 2130903046;

			// aapt resource value: 0x7f030007
			public const int abc_activity_chooser_view_list_item = 2130903047;

			// aapt resource value: 0x7f030008
			public const int abc_alert_dialog_button_bar_material = 2130903048;

			// aapt resource value: 0x7f030009
			public const int abc_alert_dialog_material = 2130903049;

			// aapt resource value: 0x7f03000a
			public const int abc_alert_dialog_title_material = 2130903050;

			// aapt resource value: 0x7f03000b
			public const int abc_cascading_menu_item_layout = 2130903051;

			// aapt resource value: 0x7f03000c
			public const int abc_dialog_title_material = 2130903052;

			// aapt resource value: 0x7f03000d
			public const int abc_expanded_menu_layout = 2130903053;

			// aapt resource value: 0x7f03000e
			public const int abc_list_menu_item_checkbox = 2130903054;

			// aapt resource value: 0x7f03000f
			public const int abc_list_menu_item_icon = 2130903055;

			// aapt resource value: 0x7f030010
			public const int abc_list_menu_item_layout = 2130903056;

			// aapt resource value: 0x7f030011
			public const int abc_list_menu_item_radio = 2130903057;

			// aapt resource value: 0x7f030012
			public const int abc_popup_menu_header_item_layout = 2130903058;

			// aapt resource value: 0x7f030013
			public const int abc_popup_menu_item_layout = 2130903059;

			// aapt resource value: 0x7f030014
			public const int abc_screen_content_include = 2130903060;

			// aapt resource value: 0x7f030015
			public const int abc_screen_simple = 2130903061;

			// aapt resource value: 0x7f030016
			public const int abc_screen_simple_overlay_action_mode = 2130903062;

			// aapt resource value: 0x7f030017
			public const int abc_screen_toolbar = 2130903063;

			// aapt resource value: 0x7f030018
			public const int abc_search_dropdown_item_icons_2line = 2130903064;

			// aapt resource value: 0x7f030019
			public const int abc_search_view = 2130903065;

			// aapt resource value: 0x7f03001a
			public const int abc_select_dialog_material = 2130903066;

			// aapt resource value: 0x7f03001b
			public const int abc_tooltip = 2130903067;

			// aapt resource value: 0x7f03001c
			public const int AboutLayout = 2130903068;

			// aapt resource value: 0x7f03001d
			public const int activity_webview = 2130903069;

			// aapt resource value: 0x7f03001e
			public const int ActivitySpinner = 2130903070;

			// aapt resource value: 0x7f03001f
			public const int AddNewShortcutType = 2130903071;

			// aapt resource value: 0x7f030020
			public const int AddNewShortcutTypeTemplateLayout = 2130903072;

			// aapt resource value: 0x7f030021
			public const int AlertDialogCustomListview = 2130903073;

			// aapt resource value: 0x7f030022
			public const int CameraLayout = 2130903074;

			// aapt resource value: 0x7f030023
			public const int CameraSelectionFragment = 2130903075;

			// aapt resource value: 0x7f030024
			public const int CameraSelectionLayout = 2130903076;

			// aapt resource value: 0x7f030025
			public const int CameraSelectRow = 2130903077;

			// aapt resource value: 0x7f030026
			public const int ConfigureDestinationLayout = 2130903078;

			// aapt resource value: 0x7f030027
			public const int CopyDialogLayout = 2130903079;

			// aapt resource value: 0x7f030028
			public const int CropActivityLayout = 2130903080;

			// aapt resource value: 0x7f030029
			public const int CropFragmentLayout = 2130903081;

			// aapt resource value: 0x7f03002a
			public const int DeleteDialogLayout = 2130903082;

			// aapt resource value: 0x7f03002b
			public const int DeliveryRowLayout = 2130903083;

			// aapt resource value: 0x7f03002c
			public const int DeliveryStatusFragmentLayout = 2130903084;

			// aapt resource value: 0x7f03002d
			public const int DeliveryStatusLayout = 2130903085;

			// aapt resource value: 0x7f03002e
			public const int design_bottom_navigation_item = 2130903086;

			// aapt resource value: 0x7f03002f
			public const int design_bottom_sheet_dialog = 2130903087;

			// aapt resource value: 0x7f030030
			public const int design_layout_snackbar = 2130903088;

			// aapt resource value: 0x7f030031
			public const int design_layout_snackbar_include = 2130903089;

			// aapt resource value: 0x7f030032
			public const int design_layout_tab_icon = 2130903090;

			// aapt resource value: 0x7f030033
			public const int design_layout_tab_text = 2130903091;

			// aapt resource value: 0x7f030034
			public const int design_menu_item_action_area = 2130903092;

			// aapt resource value: 0x7f030035
			public const int design_navigation_item = 2130903093;

			// aapt resource value: 0x7f030036
			public const int design_navigation_item_header = 2130903094;

			// aapt resource value: 0x7f030037
			public const int design_navigation_item_separator = 2130903095;

			// aapt resource value: 0x7f030038
			public const int design_navigation_item_subheader = 2130903096;

			// aapt resource value: 0x7f030039
			public const int design_navigation_menu = 2130903097;

			// aapt resource value: 0x7f03003a
			public const int design_navigation_menu_item = 2130903098;

			// aapt resource value: 0x7f03003b
			public const int design_text_input_password_icon = 2130903099;

			// aapt resource value: 0x7f03003c
			public const int DestinationAuthWebview = 2130903100;

			// aapt resource value: 0x7f03003d
			public const int DestinationFragmentLayout = 2130903101;

			// aapt resource value: 0x7f03003e
			public const int DestinationListItem = 2130903102;

			// aapt resource value: 0x7f03003f
			public const int DestinationListLayout = 2130903103;

			// aapt resource value: 0x7f030040
			public const int DestinationSettingsLayout = 2130903104;

			// aapt resource value: 0x7f030041
			public const int DestinationSettingsList = 2130903105;

			// aapt resource value: 0x7f030042
			public const int DestSettRowLayout = 2130903106;

			// aapt resource value: 0x7f030043
			public const int DestSpinnerItem = 2130903107;

			// aapt resource value: 0x7f030044
			public const int DeveloperToolsLayout = 2130903108;

			// aapt resource value: 0x7f030045
			public const int EmailSettingsLayout = 2130903109;

			// aapt resource value: 0x7f030046
			public const int GridShortcutItem = 2130903110;

			// aapt resource value: 0x7f030047
			public const int HelpSupportLayout = 2130903111;

			// aapt resource value: 0x7f030048
			public const int HillaryAuthenticationFragmetLayout = 2130903112;

			// aapt resource value: 0x7f030049
			public const int HillaryCreateAccountLayout = 2130903113;

			// aapt resource value: 0x7f03004a
			public const int HillaryLoggedInLayout = 2130903114;

			// aapt resource value: 0x7f03004b
			public const int HillaryLoginLayout = 2130903115;

			// aapt resource value: 0x7f03004c
			public const int HillaryPasswordResetLayout = 2130903116;

			// aapt resource value: 0x7f03004d
			public const int HomeScreen = 2130903117;

			// aapt resource value: 0x7f03004e
			public const int WELVAVELCaptureAccountLayout = 2130903118;

			// aapt resource value: 0x7f03004f
			public const int HpTermsofUse = 2130903119;

			// aapt resource value: 0x7f030050
			public const int ImagePreviewLayout = 2130903120;

			// aapt resource value: 0x7f030051
			public const int JobDetailLayout = 2130903121;

			// aapt resource value: 0x7f030052
			public const int ManualExposureLayout = 2130903122;

			// aapt resource value: 0x7f030053
			public const int mr_cast_dialog = 2130903123;

			// aapt resource value: 0x7f030054
			public const int mr_cast_group_item = 2130903124;

			// aapt resource value: 0x7f030055
			public const int mr_cast_group_volume_item = 2130903125;

			// aapt resource value: 0x7f030056
			public const int mr_cast_media_metadata = 2130903126;

			// aapt resource value: 0x7f030057
			public const int mr_cast_route_item = 2130903127;

			// aapt resource value: 0x7f030058
			public const int mr_chooser_dialog = 2130903128;

			// aapt resource value: 0x7f030059
			public const int mr_chooser_list_item = 2130903129;

			// aapt resource value: 0x7f03005a
			public const int mr_controller_material_dialog_b = 2130903130;

			// aapt resource value: 0x7f03005b
			public const int mr_controller_volume_item = 2130903131;

			// aapt resource value: 0x7f03005c
			public const int mr_dialog_header_item = 2130903132;

			// aapt resource value: 0x7f03005d
			public const int mr_picker_dialog = 2130903133;

			// aapt resource value: 0x7f03005e
			public const int mr_picker_route_item = 2130903134;

			// aapt resource value: 0x7f03005f
			public const int mr_playback_control = 2130903135;

			// aapt resource value: 0x7f030060
			public const int mr_volume_control = 2130903136;

			// aapt resource value: 0x7f030061
			public const int mtrl_layout_snackbar = 2130903137;

			// aapt resource value: 0x7f030062
			public const int mtrl_layout_snackbar_include = 2130903138;

			// aapt resource value: 0x7f030063
			public const int notification_action = 2130903139;

			// aapt resource value: 0x7f030064
			public const int notification_action_tombstone = 2130903140;

			// aapt resource value: 0x7f030065
			public const int notification_media_action = 2130903141;

			// aapt resource value: 0x7f030066
			public const int notification_media_cancel_action = 2130903142;

			// aapt resource value: 0x7f030067
			public const int notification_template_big_media = 2130903143;

			// aapt resource value: 0x7f030068
			public const int notification_template_big_media_custom = 2130903144;

			// aapt resource value: 0x7f030069
			public const int notification_template_big_media_narrow = 2130903145;

			// aapt resource value: 0x7f03006a
			public const int notification_template_big_media_narrow_custom = 2130903146;

			// aapt resource value: 0x7f03006b
			public const int notification_template_custom_big = 2130903147;

			// aapt resource value: 0x7f03006c
			public const int notification_template_icon_group = 2130903148;

			// aapt resource value: 0x7f03006d
			public const int notification_template_lines_media = 2130903149;

			// aapt resource value: 0x7f03006e
			public const int notification_template_media = 2130903150;

			// aapt resource value: 0x7f03006f
			public const int notification_template_media_custom = 2130903151;

			// aapt resource value: 0x7f030070
			public const int notification_template_part_chronometer = 2130903152;

			// aapt resource value: 0x7f030071
			public const int notification_template_part_time = 2130903153;

			// aapt resource value: 0x7f030072
			public const int PreferencesLayout = 2130903154;

			// aapt resource value: 0x7f030073
			public const int progress_bottom_listview = 2130903155;

			// aapt resource value: 0x7f030074
			public const int ProgressDialogLayout = 2130903156;

			// aapt resource value: 0x7f030075
			public const int RefreshLayout = 2130903157;

			// aapt resource value: 0x7f030076
			public const int ScanErrorDialog = 2130903158;

			// aapt resource value: 0x7f030077
			public const int ScannerEditDialog = 2130903159;

			// aapt resource value: 0x7f030078
			public const int ScannerNotReachableDialogLayout = 2130903160;

			// aapt resource value: 0x7f030079
			public const int ScannerSelect = 2130903161;

			// aapt resource value: 0x7f03007a
			public const int ScannerSelectionFragment = 2130903162;

			// aapt resource value: 0x7f03007b
			public const int ScannerSelectionLayout = 2130903163;

			// aapt resource value: 0x7f03007c
			public const int ScannerSelectRadio = 2130903164;

			// aapt resource value: 0x7f03007d
			public const int ScanProgressDialog = 2130903165;

			// aapt resource value: 0x7f03007e
			public const int SearchIPDialog = 2130903166;

			// aapt resource value: 0x7f03007f
			public const int SearchIPHostDialog = 2130903167;

			// aapt resource value: 0x7f030080
			public const int select_dialog_item_material = 2130903168;

			// aapt resource value: 0x7f030081
			public const int select_dialog_multichoice_material = 2130903169;

			// aapt resource value: 0x7f030082
			public const int select_dialog_singlechoice_material = 2130903170;

			// aapt resource value: 0x7f030083
			public const int SettingsFragmentLayout = 2130903171;

			// aapt resource value: 0x7f030084
			public const int ShortcutAutoProcessingLayout = 2130903172;

			// aapt resource value: 0x7f030085
			public const int ShortcutGridFragment = 2130903173;

			// aapt resource value: 0x7f030086
			public const int ShortcutNameDialog = 2130903174;

			// aapt resource value: 0x7f030087
			public const int ShortcutSettings = 2130903175;

			// aapt resource value: 0x7f030088
			public const int ShortcutSummary = 2130903176;

			// aapt resource value: 0x7f030089
			public const int ShortcutTemplateItem = 2130903177;

			// aapt resource value: 0x7f03008a
			public const int ShortcutTemplateLayout = 2130903178;

			// aapt resource value: 0x7f03008b
			public const int ShowTipsListRow = 2130903179;

			// aapt resource value: 0x7f03008c
			public const int ShowTipsScreenList = 2130903180;

			// aapt resource value: 0x7f03008d
			public const int ShowTipsScreenNormal = 2130903181;

			// aapt resource value: 0x7f03008e
			public const int SimpleCustomDialog = 2130903182;

			// aapt resource value: 0x7f03008f
			public const int SpinnerItem = 2130903183;

			// aapt resource value: 0x7f030090
			public const int SplashScreenLayout = 2130903184;

			// aapt resource value: 0x7f030091
			public const int support_simple_spinner_dropdown_item = 2130903185;

			// aapt resource value: 0x7f030092
			public const int TemplateFragmentLayout = 2130903186;

			// aapt resource value: 0x7f030093
			public const int ThirdPartyLicence = 2130903187;

			// aapt resource value: 0x7f030094
			public const int ThumbnailBackDialog = 2130903188;

			// aapt resource value: 0x7f030095
			public const int ThumbnailDetailCardLayout = 2130903189;

			// aapt resource value: 0x7f030096
			public const int ThumbnailDetailLayout = 2130903190;

			// aapt resource value: 0x7f030097
			public const int ThumbnailDialogLayout = 2130903191;

			// aapt resource value: 0x7f030098
			public const int ThumbnailFragmentLayout = 2130903192;

			// aapt resource value: 0x7f030099
			public const int ThumbnailItem = 2130903193;

			// aapt resource value: 0x7f03009a
			public const int ThumbnalViewerLayout = 2130903194;

			// aapt resource value: 0x7f03009b
			public const int ToastLayout = 2130903195;

			// aapt resource value: 0x7f03009c
			public const int ToolBar = 2130903196;

			// aapt resource value: 0x7f03009d
			public const int WelcomeMain = 2130903197;

			// aapt resource value: 0x7f03009e
			public const int WFD_list_item = 2130903198;

			// aapt resource value: 0x7f03009f
			public const int WFDConnectionDialog = 2130903199;

			// aapt resource value: 0x7f0300a0
			public const int WFDConnectionFailure = 2130903200;

			// aapt resource value: 0x7f0300a1
			public const int WFDDevicesLayout = 2130903201;

			// aapt resource value: 0x7f0300a2
			public const int whatIsThis = 2130903202;

			// aapt resource value: 0x7f0300a3
			public const int WhatsNewLayout = 2130903203;

			// aapt resource value: 0x7f0300a4
			public const int WhatsNewListViewItemLayout = 2130903204;

			// aapt resource value: 0x7f0300a5
			public const int WifiDirectScreen = 2130903205;

			// aapt resource value: 0x7f0300a6
			public const int ZoomView = 2130903206;

			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout()
			{
			}
		}

		public partial class Menu
		{

			// aapt resource value: 0x7f0f0000
			public const int delivery_status_menu = 2131689472;

			// aapt resource value: 0x7f0f0001
			public const int home_screen_menu = 2131689473;

			// aapt resource value: 0x7f0f0002
			public const int homescreen_menu = 2131689474;

			// aapt resource value: 0x7f0f0003
			public const int menu = 2131689475;

			// aapt resource value: 0x7f0f0004
			public const int menu_pagesize = 2131689476;

			// aapt resource value: 0x7f0f0005
			public const int select_scanner_submenu = 2131689477;

			// aapt resource value: 0x7f0f0006
			public const int send_menu = 2131689478;

			// aapt resource value: 0x7f0f0007
			public const int source_settings = 2131689479;

			// aapt resource value: 0x7f0f0008
			public const int units_menu = 2131689480;

			// aapt resource value: 0x7f0f0009
			public const int wfd_menu = 2131689481;

			// aapt resource value: 0x7f0f000a
			public const int zoommenu = 2131689482;

			static Menu()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Menu()
			{
			}
		}
	}
}
#pragma warning restore 1591
