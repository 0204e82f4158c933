namespace Chimera.Common.DataModel
{
    /// <summary>
    /// Why a screen was opened; screens pass it on to the next as the int extra "TransitionIntent". Names
    /// the senders use for a transition the receiving screen knows by another name stand for that value.
    /// </summary>
    public enum TransitionIntent
    {
        Unknown,
        NoOp,
        ADD_DESTINATION_AUTOSEND_AUTH,
        AddDestination,
        ConfigSetting,
        CreateShortcut,
        EditJob,
        FromModify,
        FromThumbnail,
        Hillary,
        HillaryAuth,
        HomeScreentoWifiDirect,
        Local,
        ModifyConnectionSettings,
        ModifyFromPrinter,
        NAVIGATE_FROM_MAIN_SETTINGS,
        NAVIGATIATE_FROM_REVIEW_SCREEN,
        OpenDestinationSettingsFromAppSettings,
        OpenWELVAVELAuthentication,
        PP_SS_U,
        SSA_SS,
        SSA_SS_F,
        SS_A,
        SelectNewDevice,
        SendToTenzingDestinationIncompleteUserHasAccess,
        ShortcutRefresh,
        ToRetake,
        WifiDirectSetup,
        default_share,
        ScanFullfilmentSelection = SSA_SS_F,
        ScanUnrichable = PP_SS_U,
        FromThumbnailUnreachable = PP_SS_U,
        FromThumbnailSettings = ModifyConnectionSettings,
        DefaultScanWizard = SSA_SS_F,
    }
}
