/*
 * Holds a flat table of named integer constants inside the nested partial classes Resource and Id,
 * with no methods, no shared state and no required call order: callers read a value only by its
 * name. Because every member is a const, its number is copied into any calling code at compile
 * time, so changing a value here has no effect on assemblies built earlier until they are
 * recompiled. The entries are listed by name in ordinal order, where uppercase letters and digits
 * rank below lowercase, so CTRL comes before Cancel; the numbers follow a different order, and a
 * constant's place in the list says nothing about its numeric rank. Both classes are partial, so
 * other declarations of Resource.Id in the same namespace and assembly can add members, and a name
 * there that matches one here stops compilation. Compiler warning CS1591, which is raised for
 * public members without XML documentation comments, is turned off before the table and restored
 * after it.
 */
#pragma warning disable 1591

namespace AlroTec.Android {
	public partial class Resource {
		public partial class Id {
			/// <summary>
			/// ALT through SYM take consecutive values in name order, from 2131492929 up to
			/// 2131492934, so ALT + 5 equals SYM; that arithmetic holds only inside this run. Being
			/// compile-time constants, these values can serve as case labels in a switch. Two
			/// constants that happened to share a number would still compile, but placing both as
			/// labels in one switch would be rejected as a duplicate case.
			/// </summary>
			public const int ALT = 2131492929;
			
			public const int CTRL = 2131492930;
			
			/// <summary>
			/// Cancel (2131493591) is a separate constant from cancel_action, conn_dlg_cancel,
			/// capture_cancel, crop_cancel, me_cancel and preview_cancel. Names are matched with
			/// exact case, and Cancel is the only member here spelled with a capital C.
			/// </summary>
			public const int Cancel = 2131493591;
			
			/// <summary>
			/// ConnectionFailureTitle, ConnectionFailuremessage1, OkRetry, SelectDifferentScanner
			/// and Cancel hold the consecutive values 2131493587 to 2131493591, even though the
			/// alphabetical layout scatters them through the table. ConnectionFailureTitle sorts
			/// first because uppercase T ranks below lowercase m.
			/// </summary>
			public const int ConnectionFailureTitle = 2131493587;
			
			public const int ConnectionFailuremessage1 = 2131493588;
			
			public const int FUNCTION = 2131492931;
			
			/// <summary>
			/// IpTitle, IpDesc, IpAddress and IpStatus are numbered 2131493433, 2131493434,
			/// 2131493435 and 2131493436 in that order. The table lists them as Address, Desc,
			/// Status, Title, so their numeric order and their listed order differ.
			/// </summary>
			public const int IpAddress = 2131493435;
			
			public const int IpDesc = 2131493434;
			
			public const int IpStatus = 2131493436;
			
			public const int IpTitle = 2131493433;
			
			public const int META = 2131492932;
			
			public const int OkRetry = 2131493589;
			
			public const int OutputType = 2131493465;
			
			public const int SHIFT = 2131492933;
			
			public const int SYM = 2131492934;
			
			/// <summary>
			/// Scannernot_avail_tv (2131493415) and selectedScanner_not_avail (2131493416) are
			/// adjacent in value and similar in wording, but they are distinct members;
			/// scanner_not_found (2131493427) is a third, separate value.
			/// </summary>
			public const int Scannernot_avail_tv = 2131493415;
			
			public const int SelectDifferentScanner = 2131493590;
			
			/// <summary>
			/// a4sheet comes after every uppercase-led name because lowercase a ranks above all
			/// uppercase letters in ordinal order. It comes before about_appname_textview because
			/// the digit 4 ranks below the letter b. Numerically it sits in the run original
			/// 2131493630, letter 2131493631, a4sheet 2131493632, legal 2131493633.
			/// </summary>
			public const int a4sheet = 2131493632;
			
			public const int about_appname_textview = 2131493030;
			
			public const int about_copyright_textview = 2131493032;
			
			public const int about_icon_imageview = 2131493029;
			
			public const int about_versionname_textview = 2131493031;
			
			public const int accept_licence = 2131493306;
			
			public const int action0 = 2131493384;
			
			public const int action_bar = 2131493012;
			
			public const int action_bar_activity_content = 2131492865;
			
			public const int action_bar_container = 2131493011;
			
			public const int action_bar_root = 2131493007;
			
			public const int action_bar_spinner = 2131492866;
			
			public const int action_bar_subtitle = 2131492977;
			
			public const int action_bar_title = 2131492976;
			
			public const int action_container = 2131493381;
			
			public const int action_context_bar = 2131493013;
			
			public const int action_divider = 2131493388;
			
			public const int action_image = 2131493382;
			
			public const int action_menu_divider = 2131492867;
			
			public const int action_menu_presenter = 2131492868;
			
			public const int action_mode_bar = 2131493009;
			
			public const int action_mode_bar_stub = 2131493008;
			
			public const int action_mode_close_button = 2131492978;
			
			public const int action_text = 2131493383;
			
			public const int actions = 2131493397;
			
			public const int activity_chooser_view_content = 2131492979;
			
			public const int add = 2131492918;
			
			public const int add_modify = 2131493558;
			
			public const int add_thumnail = 2131493561;
			
			public const int adjust_height = 2131492900;
			
			public const int adjust_width = 2131492901;
			
			public const int advancedTools = 2131493223;
			
			public const int advancedTools_layout = 2131493222;
			
			public const int alertTextViewTitle = 2131493044;
			
			public const int alertTitle = 2131492998;
			
			public const int all = 2131492971;
			
			/// <summary>
			/// always, collapseActionView, ifRoom, never and withText continue straight on from SYM
			/// with the values 2131492935 to 2131492939.
			/// </summary>
			public const int always = 2131492935;
			
			public const int angle_seekbar = 2131493097;
			
			public const int angle_text = 2131493094;
			
			public const int animated_refresh = 2131493408;
			
			public const int animation_preview = 2131493075;
			
			public const int anout_company_name = 2131493033;
			
			public const int appbar_about = 2131493028;
			
			public const int appbar_camera_selection = 2131493077;
			
			public const int appbar_delivery_status = 2131493120;
			
			public const int appbar_destination = 2131493148;
			
			public const int appbar_devTools = 2131493183;
			
			public const int appbar_help_support = 2131493245;
			
			public const int appbar_hillary_login = 2131493256;
			
			public const int appbar_homescreen = 2131493291;
			
			public const int appbar_preferences = 2131493401;
			
			public const int appbar_scanner_selection = 2131493428;
			
			public const int appbar_settings = 2131493482;
			
			public const int appbar_summary = 2131493437;
			
			public const int appbar_template = 2131493516;
			
			public const int appbar_template_type = 2131493042;
			
			public const int appbar_termsofuse = 2131493302;
			
			public const int appbar_thirspartyLicence = 2131493537;
			
			public const int appbar_thumbnail = 2131493570;
			
			public const int appbar_thumbnail_detail = 2131493545;
			
			public const int appbar_webview = 2131493141;
			
			public const int appbar_whatisthis = 2131493594;
			
			public const int appbar_whats_new = 2131493603;
			
			public const int appbar_wifi_discovery = 2131493613;
			
			public const int async = 2131492972;
			
			public const int auto = 2131492906;
			
			public const int auto_deskew_switch = 2131493442;
			
			public const int auto_exposure_switch = 2131493440;
			
			public const int auto_orientaion_switch = 2131493441;
			
			/// <summary>
			/// beginning, end and middle are 2131492926, 2131492927 and 2131492928. In this run end
			/// lies between the other two numerically, while in the table it is listed elsewhere.
			/// </summary>
			public const int beginning = 2131492926;
			
			public const int blocking = 2131492973;
			
			/// <summary>
			/// bottom (2131492940) is one below top (2131492941), so any comparison between these
			/// two values has to use the numbers rather than assume an order from the names.
			/// </summary>
			public const int bottom = 2131492940;
			
			public const int bottomLayout = 2131493578;
			
			public const int bottom_button_rowlayout = 2131493305;
			
			public const int btn_finish = 2131493581;
			
			public const int btn_skip = 2131493579;
			
			public const int btn_submit_PasswordReset = 2131493289;
			
			public const int bullet_view = 2131493611;
			
			public const int buttonPanel = 2131492985;
			
			public const int camera_list_cell = 2131493079;
			
			public const int camera_list_name = 2131493080;
			
			public const int camera_preview = 2131493046;
			
			public const int camera_selection_container = 2131493078;
			
			public const int camera_selection_list = 2131493076;
			
			public const int camera_tick_icon = 2131493081;
			
			public const int cancel_action = 2131493385;
			
			public const int capture_bottom_bar = 2131493069;
			
			public const int capture_cancel = 2131493072;
			
			public const int capture_done = 2131493074;
			
			/// <summary>
			/// capture_mode, capture_mode_auto and capture_mode_manual are 2131493066, 2131493067
			/// and 2131493068, so each variant is the base value plus 1 or 2. capture_bottom_bar
			/// (2131493069) follows immediately, which shows that the run is not limited to the
			/// capture_mode names.
			/// </summary>
			public const int capture_mode = 2131493066;
			
			public const int capture_mode_auto = 2131493067;
			
			public const int capture_mode_manual = 2131493068;
			
			public const int capture_top_bar = 2131493051;
			
			public const int captured_image_preview = 2131493310;
			
			public const int captured_images = 2131493071;
			
			public const int captured_images_scrollview = 2131493070;
			
			public const int captured_preview = 2131493050;
			
			/// <summary>
			/// card_view (2131493235) and cardview (2131493567) differ only by the underscore yet
			/// hold different numbers. Using one in place of the other still compiles, but it reads
			/// a different value.
			/// </summary>
			public const int card_view = 2131493235;
			
			public const int cardview = 2131493567;
			
			public const int cardview_thumbnail_detail = 2131493543;
			
			/// <summary>
			/// center, center_horizontal and center_vertical are 2131492948, 2131492952 and
			/// 2131492953. labeled, selected and unlabeled (2131492949 to 2131492951) sit between
			/// them, so center_horizontal is not center + 1.
			/// </summary>
			public const int center = 2131492948;
			
			public const int center_horizontal = 2131492952;
			
			public const int center_vertical = 2131492953;
			
			public const int change_text = 2131493612;
			
			public const int checkbox = 2131493005;
			
			public const int chronometer = 2131493393;
			
			public const int clip_horizontal = 2131492968;
			
			public const int clip_vertical = 2131492969;
			
			public const int close_zoom = 2131493617;
			
			public const int collapseActionView = 2131492936;
			
			public const int conn_dlg_cancel = 2131493586;
			
			public const int container = 2131493131;
			
			public const int container_top = 2131493237;
			
			public const int content = 2131493001;
			
			public const int contentPanel = 2131492988;
			
			public const int continue_option = 2131493637;
			
			public const int coordinator = 2131493132;
			
			public const int copy_dialog_new_name = 2131493084;
			
			public const int copy_dialog_tag = 2131493083;
			
			public const int copy_dialog_title = 2131493082;
			
			public const int copy_option = 2131493623;
			
			public const int create_shortcut_list_layout = 2131493535;
			
			public const int create_shortcut_showJetAdvantage = 2131493156;
			
			public const int create_shortcut_showJetAdvantage_destination = 2131493157;
			
			public const int create_shortcut_showJetAdvantage_teaser_layout = 2131493155;
			
			public const int crop_bottemlayout = 2131493093;
			
			public const int crop_cancel = 2131493099;
			
			public const int crop_dimension_layout = 2131493086;
			
			public const int crop_done = 2131493102;
			
			public const int crop_fragment_container = 2131493085;
			
			public const int crop_image_layout = 2131493090;
			
			public const int crop_reset = 2131493101;
			
			public const int custom = 2131492995;
			
			public const int customPanel = 2131492994;
			
			public const int dark = 2131492907;
			
			public const int decline_licence = 2131493307;
			
			public const int decor_content_parent = 2131493010;
			
			public const int default_activity_button = 2131492982;
			
			public const int delete_dialog_tag = 2131493104;
			
			public const int delete_dialog_title = 2131493103;
			
			public const int delete_option = 2131493624;
			
			public const int delete_shortcut_name = 2131493105;
			
			public const int delivery_datetime_tv = 2131493111;
			
			public const int delivery_fragment_container = 2131493121;
			
			public const int delivery_list_row_text_container = 2131493109;
			
			public const int delivery_listrow_cancel_container = 2131493112;
			
			public const int delivery_listrow_cancel_tv = 2131493114;
			
			public const int delivery_listrow_destination_iv = 2131493115;
			
			public const int delivery_listrow_filename_tv = 2131493116;
			
			public const int delivery_listrow_image_container = 2131493106;
			
			public const int delivery_listrow_name_tv = 2131493110;
			
			public const int delivery_listrow_pagecount_container = 2131493117;
			
			public const int delivery_listrow_pageicon_iv = 2131493119;
			
			public const int delivery_listrow_status_iv = 2131493107;
			
			public const int delivery_listrow_status_tv = 2131493113;
			
			public const int delivery_pagecount_tv = 2131493118;
			
			public const int delivery_refresh = 2131493620;
			
			public const int deliverystatus_clearjob_btn = 2131493127;
			
			public const int deliverystatus_list = 2131493125;
			
			public const int deliverystatus_nojobs_tv = 2131493128;
			
			public const int deliverystatus_title_tv = 2131493123;
			
			public const int description = 2131493243;
			
			public const int design_bottom_sheet = 2131493134;
			
			public const int design_menu_item_action_area = 2131493139;
			
			public const int design_menu_item_action_area_stub = 2131493138;
			
			public const int design_menu_item_text = 2131493137;
			
			public const int design_navigation_view = 2131493136;
			
			public const int destSettingsFilenameEdit_imgview = 2131493163;
			
			public const int destSettingsfileNameEdit = 2131493161;
			
			public const int dest_sett_DestAsk = 2131493174;
			
			public const int dest_sett_compression_spinner = 2131493168;
			
			public const int dest_sett_compression_title_tv = 2131493167;
			
			public const int dest_sett_container = 2131493159;
			
			public const int dest_sett_dest_list_fragment = 2131493172;
			
			public const int dest_sett_destination_list = 2131493173;
			
			public const int dest_sett_destination_title_tv = 2131493170;
			
			public const int dest_sett_file_name_title_tv = 2131493160;
			
			public const int dest_sett_file_name_value_tv = 2131493162;
			
			public const int dest_sett_file_type_spinner = 2131493165;
			
			public const int dest_sett_file_type_title_tv = 2131493164;
			
			public const int dest_sett_img_add = 2131493171;
			
			public const int dest_sett_list_dest_type_iv = 2131493177;
			
			public const int dest_sett_list_row_edit = 2131493178;
			
			public const int dest_sett_list_row_from_tv = 2131493181;
			
			public const int dest_sett_list_row_name_tv = 2131493180;
			
			public const int dest_sett_list_row_title_tv = 2131493179;
			
			public const int dest_sett_list_to_tv = 2131493182;
			
			public const int dest_sett_no_dest_text = 2131493175;
			
			public const int dest_sett_scrollView = 2131493158;
			
			public const int dest_sett_send_button = 2131493176;
			
			public const int destination_fragment_container = 2131493149;
			
			public const int destination_icon = 2131493151;
			
			public const int destination_item = 2131493150;
			
			public const int destination_item_name = 2131493152;
			
			public const int destination_listView = 2131493154;
			
			public const int destination_list_layout = 2131493153;
			
			public const int destination_webView = 2131493142;
			
			public const int destsettings_compression_arrow = 2131493169;
			
			public const int devClearLog = 2131493212;
			
			public const int devClearLog_layout = 2131493211;
			
			public const int devDeveloperFeatures = 2131493205;
			
			public const int devDeveloperFeaturesSwitch = 2131493206;
			
			public const int devDeveloperFeatures_layout = 2131493204;
			
			public const int devLogHttpContentSwitch = 2131493188;
			
			public const int devLogHttpContent_layout = 2131493187;
			
			public const int devLogToFile = 2131493185;
			
			public const int devLogToFileSwitch = 2131493186;
			
			public const int devLogToFile_layout = 2131493184;
			
			public const int devLogToOutputWindow = 2131493190;
			
			public const int devLogToOutputWindowSwitch = 2131493191;
			
			public const int devLogToOutputWindow_layout = 2131493189;
			
			public const int devReset = 2131493219;
			
			public const int devReset_layout = 2131493218;
			
			public const int devSampleImg = 2131493199;
			
			public const int devSampleImgSwitch = 2131493200;
			
			public const int devSampleImg_layout = 2131493198;
			
			/// <summary>
			/// devSampleScanner_layout, devSampleScanner and devSampleScanSwitch take 2131493195,
			/// 2131493196 and 2131493197. The switch member's name stops at SampleScan rather than
			/// SampleScanner. Most other dev groups follow the same layout, name, Switch sequence,
			/// for example devLogToFile_layout, devLogToFile and devLogToFileSwitch at 2131493184
			/// to 2131493186.
			/// </summary>
			public const int devSampleScanSwitch = 2131493197;
			
			public const int devSampleScanner = 2131493196;
			
			public const int devSampleScanner_layout = 2131493195;
			
			public const int devSearchIP = 2131493208;
			
			public const int devSearchIP_layout = 2131493207;
			
			public const int devSecureScan = 2131493202;
			
			public const int devSecureScanSwitch = 2131493203;
			
			public const int devSecureScan_layout = 2131493201;
			
			public const int devShowScanProtocol = 2131493193;
			
			public const int devShowScanProtocolSwitch = 2131493194;
			
			public const int devShowScanProtocol_layout = 2131493192;
			
			public const int devUploadShortcuts = 2131493214;
			
			public const int devUploadShortcuts_layout = 2131493213;
			
			public const int devViewLog = 2131493210;
			
			public const int devViewLog_layout = 2131493209;
			
			public const int device_name = 2131493582;
			
			public const int dialogDesc = 2131493413;
			
			public const int dialogDeviceName = 2131493410;
			
			public const int dialog_content = 2131493532;
			
			public const int dialog_listview = 2131493045;
			
			public const int dialog_title = 2131493417;
			
			public const int disableHome = 2131492912;
			
			public const int divider = 2131493241;
			
			/// <summary>
			/// divider1, divider2 and divider3 are 2131493122, 2131493124 and 2131493126, a step of
			/// two rather than one. deliverystatus_title_tv (2131493123) and deliverystatus_list
			/// (2131493125) fill the gaps, so a loop over divider1 + n would land on other members.
			/// </summary>
			public const int divider1 = 2131493122;
			
			public const int divider2 = 2131493124;
			
			public const int divider3 = 2131493126;
			
			public const int drawer_layout = 2131493292;
			
			public const int duplex_container = 2131493477;
			
			public const int edit_option = 2131493622;
			
			public const int edit_query = 2131493014;
			
			public const int edit_thumbnail = 2131493559;
			
			public const int editbar_bottommeulayout = 2131493562;
			
			public const int editbar_thumbnail = 2131493555;
			
			public const int email_config_info_tv = 2131493224;
			
			public const int email_config_input_from_et = 2131493226;
			
			public const int email_config_input_from_layout = 2131493225;
			
			public const int email_config_input_message_et = 2131493232;
			
			public const int email_config_input_message_layout = 2131493231;
			
			public const int email_config_input_subject_et = 2131493230;
			
			public const int email_config_input_subject_layout = 2131493229;
			
			public const int email_config_input_to_et = 2131493228;
			
			public const int email_config_input_to_layout = 2131493227;
			
			public const int email_config_pages_send_tv = 2131493233;
			
			public const int email_config_save_btn = 2131493234;
			
			public const int end = 2131492927;
			
			public const int end_padder = 2131493399;
			
			public const int enterAlways = 2131492942;
			
			public const int enterAlwaysCollapsed = 2131492943;
			
			public const int error_dialog_tag = 2131493409;
			
			public const int et_dialog_content = 2131493447;
			
			public const int et_dialog_title = 2131493445;
			
			public const int eula_textview = 2131493304;
			
			public const int exitUntilCollapsed = 2131492944;
			
			public const int expand_activities_button = 2131492980;
			
			public const int expanded_menu = 2131493004;
			
			public const int fill = 2131492965;
			
			public const int fill_horizontal = 2131492970;
			
			public const int fill_vertical = 2131492954;
			
			public const int filled = 2131492966;
			
			/// <summary>
			/// The @ prefix lets the C# keyword fixed be used as a member name. Callers refer to it
			/// as Id.@fixed, and the value is 2131492963.
			/// </summary>
			public const int @fixed = 2131492963;
			
			/// <summary>
			/// The flash members run flash_mode_layout 2131493059, flash_mode_image 2131493060,
			/// flash_modes 2131493061, flash_mode_auto 2131493062, flash_mode_on 2131493063,
			/// flash_mode_off 2131493064 and flash_mode_torch 2131493065. So on is numbered below
			/// off, the opposite of their alphabetical order in this table.
			/// </summary>
			public const int flash_mode_auto = 2131493062;
			
			public const int flash_mode_image = 2131493060;
			
			public const int flash_mode_layout = 2131493059;
			
			public const int flash_mode_off = 2131493064;
			
			public const int flash_mode_on = 2131493063;
			
			public const int flash_mode_torch = 2131493065;
			
			public const int flash_modes = 2131493061;
			
			public const int footer = 2131493449;
			
			public const int forever = 2131492974;
			
			public const int frag_list = 2131493615;
			
			public const int ghost_view = 2131492874;
			
			public const int grid_container = 2131493443;
			
			public const int group_divider = 2131493000;
			
			public const int help_supp_header = 2131493246;
			
			public const int help_supp_online_help_layout = 2131493247;
			
			public const int help_supp_online_help_subtitle = 2131493249;
			
			public const int help_supp_online_help_title = 2131493248;
			
			public const int help_supp_show_tips_layout = 2131493250;
			
			public const int help_supp_show_tips_subtitle = 2131493252;
			
			public const int help_supp_show_tips_title = 2131493251;
			
			public const int help_supp_whats_new_layout = 2131493253;
			
			public const int help_supp_whats_new_subtitle = 2131493255;
			
			public const int help_supp_whats_new_title = 2131493254;
			
			public const int hideDevTools = 2131493221;
			
			public const int hideDevTools_layout = 2131493220;
			
			public const int hillaryService = 2131493216;
			
			public const int hillaryServiceSpinner = 2131493217;
			
			public const int hillaryService_layout = 2131493215;
			
			public const int hillary_create_acc_input_confirm_email_et = 2131493261;
			
			public const int hillary_create_acc_input_confirm_email_layout = 2131493260;
			
			public const int hillary_create_acc_input_email_et = 2131493259;
			
			public const int hillary_create_acc_input_email_layout = 2131493258;
			
			public const int hillary_create_acc_submit_btn = 2131493262;
			
			public const int hillary_fragment_container = 2131493257;
			
			public const int hillary_layout_create_acc = 2131493279;
			
			public const int hillary_layout_create_acc_temp = 2131493143;
			
			public const int hillary_logged_in_change_pass_btn = 2131493266;
			
			public const int hillary_logged_in_delete_acc_btn = 2131493267;
			
			public const int hillary_logged_in_email_tv = 2131493264;
			
			public const int hillary_logged_in_logout_btn = 2131493265;
			
			public const int hillary_logged_in_tag_tv = 2131493263;
			
			public const int hillary_login_btn = 2131493276;
			
			public const int hillary_login_container = 2131493269;
			
			public const int hillary_login_create_acc_btn = 2131493280;
			
			public const int hillary_login_create_acc_btn_temp = 2131493146;
			
			public const int hillary_login_expired_tv = 2131493270;
			
			public const int hillary_login_forgot_pass_tv = 2131493277;
			
			public const int hillary_login_forgot_password_btn = 2131493301;
			
			public const int hillary_login_forgot_password_btn_temp = 2131493145;
			
			public const int hillary_login_input_email_et = 2131493273;
			
			public const int hillary_login_input_email_layout = 2131493272;
			
			public const int hillary_login_input_password_et = 2131493275;
			
			public const int hillary_login_input_password_layout = 2131493274;
			
			public const int hillary_login_remember_cred_switch = 2131493278;
			
			public const int hillary_login_scrollView = 2131493268;
			
			public const int hillary_login_title_tv = 2131493271;
			
			public const int hillary_login_to_account_btn = 2131493300;
			
			public const int hillary_login_to_account_btn_temp = 2131493144;
			
			public const int hillary_login_whatisthis_tv = 2131493281;
			
			public const int hillary_login_whatisthis_tv_temp = 2131493147;
			
			public const int hillary_password_change_tv = 2131493282;
			
			public const int home = 2131492869;
			
			public const int homeAsUp = 2131492913;
			
			public const int home_add_option = 2131493625;
			
			public const int home_screen_menu = 2131493621;
			
			public const int hp_jetadvantage_capture_menu = 2131493296;
			
			public const int icon = 2131492984;
			
			public const int icon_group = 2131493398;
			
			public const int icon_only = 2131492903;
			
			public const int ifRoom = 2131492937;
			
			public const int image = 2131492981;
			
			public const int imageMeZoomPreview = 2131493321;
			
			public const int imageZoomPreview = 2131493616;
			
			public const int image_crop = 2131493092;
			
			public const int imgView_bottomLeft = 2131493054;
			
			public const int imgView_bottomRight = 2131493055;
			
			public const int imgView_toLeft = 2131493052;
			
			public const int imgView_toRight = 2131493053;
			
			public const int img_preview_status_text = 2131493312;
			
			public const int img_preview_statustext_container = 2131493311;
			
			public const int info = 2131493394;
			
			public const int italic = 2131492975;
			
			public const int item_touch_helper_previous_elevation = 2131492864;
			
			public const int jobdetails_destination_title_tv = 2131493319;
			
			public const int jobdetails_emptyheader_tv = 2131493317;
			
			public const int jobdetails_list = 2131493320;
			
			public const int jobdetils_currentjob_layout = 2131493318;
			
			public const int labeled = 2131492949;
			
			public const int largeLabel = 2131493130;
			
			public const int layoutPanel = 2131493580;
			
			public const int left = 2131492955;
			
			public const int left_drawer = 2131493294;
			
			public const int left_drawer_list = 2131493297;
			
			public const int left_drawer_list_afterresource = 2131493299;
			
			public const int left_seek = 2131493096;
			
			public const int legal = 2131493633;
			
			public const int letter = 2131493631;
			
			public const int light = 2131492908;
			
			/// <summary>
			/// line1 is 2131492892 and line3 is 2131492893, so the digits in these names do not
			/// predict their values; line3 equals line1 + 1.
			/// </summary>
			public const int line1 = 2131492892;
			
			public const int line3 = 2131492893;
			
			public const int linearLayout = 2131493556;
			
			/// <summary>
			/// linearLayout1 (2131493614) is not linearLayout (2131493556) + 1. The numeric suffix
			/// is part of the name only.
			/// </summary>
			public const int linearLayout1 = 2131493614;
			
			public const int listMode = 2131492909;
			
			public const int list_item = 2131492983;
			
			public const int manual_capture = 2131493073;
			
			public const int masked = 2131493619;
			
			public const int me_bottem_layout = 2131493323;
			
			/// <summary>
			/// me_brightness_seekbar_layout, me_brightness_seekbar and me_brightness_text take
			/// 2131493324 to 2131493326. The matching me_contrast members take the next three
			/// values, 2131493327 to 2131493329.
			/// </summary>
			public const int me_brightness_seekbar = 2131493325;
			
			public const int me_brightness_seekbar_layout = 2131493324;
			
			public const int me_brightness_text = 2131493326;
			
			public const int me_cancel = 2131493330;
			
			public const int me_contrast_seekbar = 2131493328;
			
			public const int me_contrast_seekbar_layout = 2131493327;
			
			public const int me_contrast_text = 2131493329;
			
			public const int me_done = 2131493333;
			
			public const int me_reset = 2131493332;
			
			public const int me_reset_container = 2131493331;
			
			public const int me_seekbar_layout = 2131493322;
			
			public const int media_actions = 2131493387;
			
			/// <summary>
			/// unitsmenu, menuInches, menuCentimeters and menuMillimeters take 2131493638 to
			/// 2131493641 in that order, which differs from the alphabetical order of these four
			/// names in the table.
			/// </summary>
			public const int menuCentimeters = 2131493640;
			
			public const int menuInches = 2131493639;
			
			public const int menuMillimeters = 2131493641;
			
			public const int message = 2131493027;
			
			public const int message_text = 2131493039;
			
			public const int middle = 2131492928;
			
			public const int mini = 2131492960;
			
			public const int mr_art = 2131493362;
			
			public const int mr_cast_checkbox = 2131493347;
			
			public const int mr_cast_close_button = 2131493340;
			
			public const int mr_cast_group_icon = 2131493335;
			
			public const int mr_cast_group_name = 2131493336;
			
			public const int mr_cast_list = 2131493334;
			
			public const int mr_cast_meta = 2131493339;
			
			public const int mr_cast_meta_art = 2131493341;
			
			public const int mr_cast_meta_subtitle = 2131493343;
			
			public const int mr_cast_meta_title = 2131493342;
			
			public const int mr_cast_route_icon = 2131493345;
			
			public const int mr_cast_route_name = 2131493346;
			
			public const int mr_cast_stop_button = 2131493344;
			
			public const int mr_cast_volume_layout = 2131493348;
			
			public const int mr_cast_volume_slider = 2131493349;
			
			public const int mr_chooser_list = 2131493351;
			
			public const int mr_chooser_route_desc = 2131493354;
			
			public const int mr_chooser_route_icon = 2131493352;
			
			public const int mr_chooser_route_name = 2131493353;
			
			public const int mr_chooser_title = 2131493350;
			
			public const int mr_close = 2131493359;
			
			public const int mr_control_divider = 2131493365;
			
			public const int mr_control_playback_ctrl = 2131493376;
			
			public const int mr_control_subtitle = 2131493379;
			
			public const int mr_control_title = 2131493378;
			
			public const int mr_control_title_container = 2131493377;
			
			public const int mr_custom_control = 2131493360;
			
			public const int mr_default_control = 2131493361;
			
			public const int mr_dialog_area = 2131493356;
			
			public const int mr_dialog_header_name = 2131493371;
			
			public const int mr_expandable_area = 2131493355;
			
			public const int mr_group_expand_collapse = 2131493380;
			
			public const int mr_group_volume_route_name = 2131493337;
			
			public const int mr_group_volume_slider = 2131493338;
			
			public const int mr_media_main_control = 2131493363;
			
			public const int mr_name = 2131493358;
			
			public const int mr_picker_close_button = 2131493372;
			
			public const int mr_picker_list = 2131493373;
			
			public const int mr_picker_route_icon = 2131493374;
			
			public const int mr_picker_route_name = 2131493375;
			
			public const int mr_playback_control = 2131493364;
			
			public const int mr_title_bar = 2131493357;
			
			public const int mr_volume_control = 2131493366;
			
			public const int mr_volume_group_list = 2131493367;
			
			public const int mr_volume_item_icon = 2131493369;
			
			public const int mr_volume_slider = 2131493370;
			
			public const int mtrl_child_content_container = 2131492884;
			
			public const int mtrl_internal_children_alpha_tag = 2131492885;
			
			public const int multiply = 2131492919;
			
			public const int navigation_header_container = 2131493135;
			
			public const int never = 2131492938;
			
			public const int none = 2131492902;
			
			public const int normal = 2131492910;
			
			public const int notification_background = 2131493396;
			
			public const int notification_main_column = 2131493390;
			
			public const int notification_main_column_container = 2131493389;
			
			public const int online_privacy_statement_link = 2131493034;
			
			public const int original = 2131493630;
			
			public const int outline = 2131492967;
			
			public const int output_container = 2131493464;
			
			public const int overflow = 2131493628;
			
			public const int page_bottommenu_layout = 2131493557;
			
			public const int pageguide_view = 2131493049;
			
			public const int pagesize_menu = 2131493629;
			
			public const int pagesize_settings = 2131493087;
			
			public const int parallax = 2131492958;
			
			public const int parentPanel = 2131492987;
			
			public const int parent_matrix = 2131492875;
			
			public const int pgsize_container = 2131493470;
			
			public const int pin = 2131492959;
			
			public const int popup_button = 2131493244;
			
			public const int pref_layout = 2131493400;
			
			public const int pref_layout_uploadwifi = 2131493403;
			
			public const int pref_switch_upload = 2131493404;
			
			public const int pref_tv_upload = 2131493402;
			
			public const int pref_tv_uploadwifidesc = 2131493405;
			
			public const int preview_bottom_bar = 2131493309;
			
			public const int preview_cancel = 2131493313;
			
			public const int preview_done = 2131493316;
			
			public const int preview_reset = 2131493315;
			
			public const int preview_reset_container = 2131493314;
			
			public const int preview_texture_view = 2131493047;
			
			public const int preview_top_bar = 2131493308;
			
			public const int progressBar = 2131493038;
			
			public const int progressBar_listBottom = 2131493406;
			
			public const int progressImageview = 2131493108;
			
			public const int progress_circular = 2131492870;
			
			public const int progress_horizontal = 2131492871;
			
			public const int quads_draw_view = 2131493048;
			
			/// <summary>
			/// radio (2131493006) and radiogroup1 (2131493462) are unrelated numbers despite the
			/// shared prefix.
			/// </summary>
			public const int radio = 2131493006;
			
			public const int radiogroup1 = 2131493462;
			
			public const int rect_dimensions = 2131493088;
			
			public const int recycler_view = 2131493548;
			
			public const int refreshProgressBar = 2131493576;
			
			public const int refresh_icon = 2131493635;
			
			public const int resetWifi = 2131493593;
			
			public const int reset_container = 2131493100;
			
			public const int resol_container = 2131493467;
			
			public const int resource_menu = 2131493298;
			
			/// <summary>
			/// left, right and start are 2131492955, 2131492956 and 2131492957. end (2131492927) is
			/// far from start, so the two cannot be paired by an offset.
			/// </summary>
			public const int right = 2131492956;
			
			public const int right_icon = 2131493395;
			
			public const int right_seek = 2131493098;
			
			public const int right_side = 2131493391;
			
			/// <summary>
			/// rotate_left and rotate_right (2131493563, 2131493564) are separate from
			/// thumbnail_detail_rotate_left and thumbnail_detail_rotate_right (2131493551,
			/// 2131493552). Code has to name the one it needs.
			/// </summary>
			public const int rotate_left = 2131493563;
			
			public const int rotate_right = 2131493564;
			
			public const int save_image_matrix = 2131492876;
			
			public const int save_non_transition_alpha = 2131492877;
			
			public const int save_scale_type = 2131492878;
			
			public const int scan_list_address = 2131493422;
			
			public const int scan_list_cell = 2131493420;
			
			public const int scan_list_edit = 2131493424;
			
			public const int scan_list_fav = 2131493423;
			
			public const int scan_list_fav_icon = 2131493425;
			
			public const int scan_list_name = 2131493421;
			
			public const int scan_list_tick = 2131493583;
			
			public const int scan_status = 2131493407;
			
			/// <summary>
			/// scannerOption1 (2131493432) is numerically higher than scannerOption2 (2131493419),
			/// so the suffixes do not give a numeric order.
			/// </summary>
			public const int scannerOption1 = 2131493432;
			
			public const int scannerOption2 = 2131493419;
			
			public const int scannerSelection_container = 2131493429;
			
			public const int scanner_not_found = 2131493427;
			
			public const int scanner_scrollView = 2131493414;
			
			public const int scanner_selection_list = 2131493426;
			
			public const int scannernamelayout = 2131493242;
			
			public const int screen = 2131492920;
			
			public const int scroll = 2131492945;
			
			public const int scrollIndicatorDown = 2131492993;
			
			public const int scrollIndicatorUp = 2131492989;
			
			/// <summary>
			/// scrollView (2131492990), scroll_view (2131493604), scroll (2131492945) and
			/// scrollable (2131492964) are four distinct values. A wrong choice among these
			/// near-identical names compiles without any warning.
			/// </summary>
			public const int scrollView = 2131492990;
			
			public const int scrollViewCustomDialog = 2131493531;
			
			public const int scrollViewHpTermsofUse = 2131493303;
			
			public const int scrollViewShortcutSettings = 2131493448;
			
			public const int scrollViewShortcutSummary = 2131493481;
			
			public const int scrollViewThirdPartyLicence = 2131493538;
			
			public const int scrollViewWhatIsThis = 2131493595;
			
			public const int scrollView_menu = 2131493295;
			
			public const int scroll_view = 2131493604;
			
			public const int scrollable = 2131492964;
			
			public const int search_badge = 2131493016;
			
			public const int search_bar = 2131493015;
			
			public const int search_button = 2131493017;
			
			public const int search_by_ip_host = 2131493626;
			
			public const int search_close_btn = 2131493022;
			
			public const int search_edit_frame = 2131493018;
			
			public const int search_go_btn = 2131493024;
			
			public const int search_mag_icon = 2131493019;
			
			public const int search_plate = 2131493020;
			
			public const int search_src_text = 2131493021;
			
			public const int search_voice_btn = 2131493025;
			
			public const int seek_bottemlayout = 2131493091;
			
			public const int seek_bottemlayout1 = 2131493095;
			
			public const int select_dialog_listview = 2131493026;
			
			public const int select_scanner_button = 2131493418;
			
			public const int select_scanopt_tag = 2131493461;
			
			public const int selected = 2131492950;
			
			public const int selectedScanner = 2131493430;
			
			public const int selectedScannerName = 2131493431;
			
			public const int selectedScanner_not_avail = 2131493416;
			
			public const int setselectedCameraLayout = 2131493457;
			
			public const int setselectedScannerLayout = 2131493453;
			
			public const int settRadioAny = 2131493452;
			
			public const int settRadioCam = 2131493458;
			
			public const int settRadioSelect = 2131493454;
			
			public const int settSelectedCamera = 2131493459;
			
			public const int settSelectedCameraImgbutton = 2131493460;
			
			public const int settSelectedScanner = 2131493455;
			
			public const int settSelectedScannerImgbutton = 2131493456;
			
			/// <summary>
			/// The settSpinner members are Output 2131493466, Resolution 2131493469, PgSz
			/// 2131493473, Source 2131493476 and Duplex 2131493479, each three apart.
			/// source_spinner (2131493472) is a different member from settSpinnerSource.
			/// </summary>
			public const int settSpinnerDuplex = 2131493479;
			
			public const int settSpinnerOutput = 2131493466;
			
			public const int settSpinnerPgSz = 2131493473;
			
			public const int settSpinnerResolution = 2131493469;
			
			public const int settSpinnerSource = 2131493476;
			
			public const int settings_container = 2131493438;
			
			public const int shGrid_destination_icon = 2131493240;
			
			public const int shGrid_source_icon = 2131493238;
			
			public const int shSettingsRadGrp = 2131493451;
			
			public const int shSummaryAutoProcess = 2131493494;
			
			public const int shSummaryAutoProcessDescSepe = 2131493495;
			
			public const int shSummaryAutoProcessEditBtn = 2131493500;
			
			public const int shSummaryAutoProcessHeadSepe = 2131493493;
			
			public const int shSummaryAutoProcessImg = 2131493497;
			
			public const int shSummaryAutoProcessLayout = 2131493496;
			
			public const int shSummaryAutoProcessLineralayout = 2131493498;
			
			public const int shSummaryAutoProcessVal = 2131493499;
			
			public const int shSummaryAutoSend = 2131493509;
			
			public const int shSummaryAutoSendDesc = 2131493511;
			
			public const int shSummaryAutoSendDescLine = 2131493512;
			
			public const int shSummaryAutoSendLine = 2131493510;
			
			public const int shSummaryCompressionSettings = 2131493503;
			
			public const int shSummaryDest = 2131493501;
			
			public const int shSummaryDestAsk = 2131493505;
			
			public const int shSummaryDestFileName = 2131493502;
			
			public const int shSummaryLineralayout = 2131493490;
			
			public const int shSummaryName = 2131493483;
			
			public const int shSummaryNameEdit = 2131493484;
			
			public const int shSummaryNameEditBtn = 2131493486;
			
			public const int shSummaryNameVal = 2131493485;
			
			public const int shSummaryNoDestBtn = 2131493506;
			
			public const int shSummaryNoDestinationLayout = 2131493504;
			
			public const int shSummaryPrcs = 2131493439;
			
			public const int shSummaryScanVal = 2131493492;
			
			public const int shSummarySrc = 2131493487;
			
			public const int shSummarySrcEditBtn = 2131493166;
			
			public const int shSummarySrcImg = 2131493489;
			
			public const int shSummarySrcLayout = 2131493488;
			
			public const int shSummarySrcVal = 2131493491;
			
			public const int share_thumnail = 2131493560;
			
			public const int shname_textinputdialog = 2131493446;
			
			public const int shortcut = 2131493002;
			
			public const int shortcut_container = 2131493293;
			
			public const int shortcut_grid = 2131493444;
			
			public const int shortcut_layout = 2131493236;
			
			public const int shortcut_name = 2131493239;
			
			public const int shortcut_summary_dest_list_fragment = 2131493507;
			
			public const int shortcut_summary_dest_listview = 2131493508;
			
			public const int showCustom = 2131492914;
			
			public const int showHome = 2131492915;
			
			public const int showTitle = 2131492916;
			
			public const int show_tips_description_tv = 2131493529;
			
			public const int show_tips_imageview = 2131493524;
			
			public const int show_tips_listrow_description_tv = 2131493520;
			
			public const int show_tips_listrow_imageview = 2131493518;
			
			public const int show_tips_listrow_link_layout = 2131493521;
			
			public const int show_tips_listrow_link_statictext_tv = 2131493522;
			
			public const int show_tips_listrow_link_tv = 2131493523;
			
			public const int show_tips_listrow_title_tv = 2131493519;
			
			public const int show_tips_sub_description_tv = 2131493530;
			
			public const int show_tips_title_tv = 2131493525;
			
			/// <summary>
			/// showtips_second_screen_row1 to row3 are 2131493526 to 2131493528, so here the suffix
			/// does line up with value minus 2131493525.
			/// </summary>
			public const int showtips_second_screen_row1 = 2131493526;
			
			public const int showtips_second_screen_row2 = 2131493527;
			
			public const int showtips_second_screen_row3 = 2131493528;
			
			public const int shs_select_source = 2131493450;
			
			public const int smallLabel = 2131493129;
			
			public const int snackbar_action = 2131492886;
			
			public const int snackbar_text = 2131492887;
			
			public const int snap = 2131492946;
			
			public const int snapMargins = 2131492947;
			
			public const int source_container = 2131493474;
			
			public const int source_spinner = 2131493472;
			
			public const int space1 = 2131493411;
			
			public const int spacer = 2131492986;
			
			public const int spinnerLayout = 2131493463;
			
			public const int spinner_text_row = 2131493533;
			
			public const int splash_icon = 2131493534;
			
			public const int split_action_bar = 2131492872;
			
			/// <summary>
			/// add, multiply, screen, src_atop, src_in and src_over hold 2131492918 to 2131492923
			/// in listed order, which makes this a run in which name order and numeric order agree.
			/// </summary>
			public const int src_atop = 2131492921;
			
			public const int src_in = 2131492922;
			
			public const int src_over = 2131492923;
			
			public const int standard = 2131492904;
			
			public const int start = 2131492957;
			
			public const int status_bar_latest_event_content = 2131493386;
			
			public const int status_progressbar = 2131493057;
			
			public const int status_textview = 2131493058;
			
			public const int statustext_container_layout = 2131493056;
			
			public const int stretch = 2131492962;
			
			public const int submenuarrow = 2131493003;
			
			public const int submit_area = 2131493023;
			
			public const int subtitle = 2131493575;
			
			public const int tabMode = 2131492911;
			
			public const int tag_transition_group = 2131492894;
			
			public const int tag_unhandled_key_event_manager = 2131492895;
			
			public const int tag_unhandled_key_listeners = 2131492896;
			
			public const int tempalte_destination_icon = 2131493513;
			
			public const int template_container = 2131493517;
			
			public const int template_listView = 2131493536;
			
			public const int template_name = 2131493515;
			
			public const int template_shortcut_type_icon = 2131493040;
			
			public const int template_shortcut_type_name = 2131493041;
			
			public const int template_source_icon = 2131493514;
			
			public const int template_type_container = 2131493043;
			
			public const int terms_of_use_linktext = 2131493035;
			
			/// <summary>
			/// text (2131492897), text2 (2131492898) and title (2131492899) are consecutive.
			/// textView (2131493412) is far from them.
			/// </summary>
			public const int text = 2131492897;
			
			public const int text2 = 2131492898;
			
			public const int textSpacerNoButtons = 2131492992;
			
			public const int textSpacerNoTitle = 2131492991;
			
			public const int textStart = 2131492961;
			
			public const int textView = 2131493412;
			
			public const int text_connecting = 2131493584;
			
			public const int text_dev_name = 2131493585;
			
			public const int text_input_password_toggle = 2131493140;
			
			public const int textinput_counter = 2131492888;
			
			public const int textinput_error = 2131492889;
			
			public const int textinput_helper_text = 2131492890;
			
			public const int thirdpartyLicence_linktext = 2131493036;
			
			public const int thirdpartyLicence_textview = 2131493539;
			
			public const int thumbnailEditLayout = 2131493480;
			
			public const int thumbnail_back_cancel = 2131493542;
			
			public const int thumbnail_back_continue = 2131493541;
			
			public const int thumbnail_back_message = 2131493540;
			
			public const int thumbnail_cell = 2131493566;
			
			public const int thumbnail_checkbox = 2131493569;
			
			public const int thumbnail_detail = 2131493544;
			
			/// <summary>
			/// thumbnail_detail__delete (2131493553, with two underscores) and thumnail_delete
			/// (2131493565) are different members. Each name must be written exactly as declared.
			/// </summary>
			public const int thumbnail_detail__delete = 2131493553;
			
			public const int thumbnail_detail_bottemlayout = 2131493547;
			
			public const int thumbnail_detail_crop = 2131493549;
			
			public const int thumbnail_detail_layout = 2131493546;
			
			public const int thumbnail_detail_manual_exposure = 2131493550;
			
			public const int thumbnail_detail_rotate_left = 2131493551;
			
			public const int thumbnail_detail_rotate_right = 2131493552;
			
			public const int thumbnail_fragment_container = 2131493571;
			
			public const int thumbnail_grid = 2131493554;
			
			public const int thumbnail_grid_image = 2131493568;
			
			public const int thumnail_delete = 2131493565;
			
			public const int thumnail_send = 2131493636;
			
			/// <summary>
			/// thumnail_zoom is 2131493642, which is 15990005 below int.MaxValue (2147483647). In
			/// an unchecked context, adding 15990006 or more to it would wrap to a negative int.
			/// </summary>
			public const int thumnail_zoom = 2131493642;
			
			public const int time = 2131493392;
			
			public const int title = 2131492899;
			
			public const int titleDividerNoCustom = 2131492999;
			
			public const int title_template = 2131492997;
			
			public const int toast_layout_root = 2131493572;
			
			public const int toast_message = 2131493573;
			
			public const int toolbar = 2131493574;
			
			public const int top = 2131492941;
			
			public const int topPanel = 2131492996;
			
			public const int touch_outside = 2131493133;
			
			public const int transition_current_scene = 2131492879;
			
			public const int transition_layout_save = 2131492880;
			
			public const int transition_position = 2131492881;
			
			public const int transition_scene_layoutid_cache = 2131492882;
			
			public const int transition_transform = 2131492883;
			
			public const int tvDuplex = 2131493478;
			
			public const int tvPasswordRules = 2131493290;
			
			public const int tvPgSz = 2131493471;
			
			public const int tvRes = 2131493468;
			
			public const int tvSource = 2131493475;
			
			public const int txtConfirmpassword = 2131493288;
			
			public const int txtNewPassword = 2131493286;
			
			public const int txtOldPassword = 2131493284;
			
			public const int txtlayout_ConfirmPassword = 2131493287;
			
			public const int txtlayout_NewPassword = 2131493285;
			
			public const int txtlayout_OldPassword = 2131493283;
			
			public const int uniform = 2131492924;
			
			public const int unit_text = 2131493089;
			
			public const int unitsmenu = 2131493638;
			
			public const int unlabeled = 2131492951;
			
			public const int up = 2131492873;
			
			public const int useLogo = 2131492917;
			
			public const int viewPager = 2131493577;
			
			public const int view_offset_helper = 2131492891;
			
			public const int visible = 2131493618;
			
			public const int volume_item_container = 2131493368;
			
			/// <summary>
			/// webview (2131493037) and destination_webView (2131493142) are separate values, and
			/// names differing only in case, such as webview and webView, would count as separate
			/// identifiers.
			/// </summary>
			public const int webview = 2131493037;
			
			public const int wfdConnState = 2131493592;
			
			public const int wfd_discovery = 2131493634;
			
			public const int wfd_discovery_main = 2131493627;
			
			/// <summary>
			/// whatisthis_description_1 to whatisthis_description_7 occupy 2131493596 to
			/// 2131493602, so description_n equals 2131493595 + n. scrollViewWhatIsThis is
			/// 2131493595, the value just below the first.
			/// </summary>
			public const int whatisthis_description_1 = 2131493596;
			
			public const int whatisthis_description_2 = 2131493597;
			
			public const int whatisthis_description_3 = 2131493598;
			
			public const int whatisthis_description_4 = 2131493599;
			
			public const int whatisthis_description_5 = 2131493600;
			
			public const int whatisthis_description_6 = 2131493601;
			
			public const int whatisthis_description_7 = 2131493602;
			
			/// <summary>
			/// The whats_new members are numbered header 2131493605, icon_imageview 2131493606,
			/// appname_textview 2131493607, date_textview 2131493608, versionname_textview
			/// 2131493609 and changes_listview 2131493610, an order different from their
			/// alphabetical one.
			/// </summary>
			public const int whats_new_appname_textview = 2131493607;
			
			public const int whats_new_changes_listview = 2131493610;
			
			public const int whats_new_date_textview = 2131493608;
			
			public const int whats_new_header = 2131493605;
			
			public const int whats_new_icon_imageview = 2131493606;
			
			public const int whats_new_versionname_textview = 2131493609;
			
			public const int wide = 2131492905;
			
			public const int withText = 2131492939;
			
			/// <summary>
			/// Every value is written out explicitly rather than derived from its position, so
			/// inserting, removing or reordering members leaves the numbers of the others
			/// unchanged.
			/// </summary>
			public const int wrap_content = 2131492925;
		}
	}
}
#pragma warning restore 1591
