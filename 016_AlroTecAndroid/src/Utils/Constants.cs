/*
 * Gathers the string keys and numbers that several screens must agree on. Dialog tags name
 * fragments shown through a FragmentManager. For example, the shortcut grid shows its delete
 * confirmation under HomeScreenpagedeleteDialog. Intent keys name the extras one activity puts and
 * the next one reads. Changing a value on only one side breaks that lookup.
 */
namespace AlroTec.Android.Utils
{
    public static class Constants
    {
        #region Dialog flags

        /// <summary>
        /// Each tag must be unique among the dialogs on one screen, so that a fragment looked up by
        /// tag is the intended one.
        /// </summary>
        public const string ForgotPasswordDialogTag = "HillaryForgotPassword";
        public const string CreateAccountSuccessDialogTag = "HillaryCreateAccountSuccess";
        public const string DeleteAccountDialogTag = "HillaryDeleteAccount";
        public const string PasswordRulesDialogTag = "HillaryPasswordRules";
        public const string ResetPasswordDialogTag = "HillaryResetPassword";
        public const string LogInServerErrorDialogTag = "LogInServerError";
        public const string LogInNetworkErrorDialogTag = "LogInNetworkError";
        public const string DestinationAuthNetworkErrorDialogTag = "DestinationAuthNetworkError";
        public const string ShortcutSettingsNameDialogTag = "ShortcutSettingsNameDialog";
        public const string ShortcutSettingsErrorDialogTag = "ShortcutSettingsErrorDialogTag";
        public const string ShortcutSettingsReplayDialogTag = "ShortcutSettingsReplayDialogTag";
        public const string SourceSettingOutputTypeDialog = "SourceSettingOutputTypeDialog";
        public const string SourceSettingResolutionDialog = "SourceSettingResolutionDialog";
        public const string SourceSettingPagesizeDialog = "SourceSettingPagesizeDialog";
        public const string SourceSettingSourceDialog = "SourceSettingSourceDialog";
        public const string SourceSettingDuplexDialog = "SourceSettingDuplexDialog";
        public const string EmailSettingDialog = "EmailSettingDialog";
        public const string DeleteDestinationDialog = "DeleteDestinationDialog";
        public const string ThumbnailEmailTooBigDialogTag = "ThumbnailEmailTooBigDialogTag";
        public const string ThumbnailDestinationTooBigDialogTag = "ThumbnailDestinationTooBigDialogTag";
        public const string DeliveryStatusCancelJobTag = "DeliveryStatusCancelJobTag";
        public const string ShortcutSettingsRenameErrorDialogTag = "ShortcutSettingsRenameErrorDialogTag";
        /// <summary>
        /// Internal, so this tag is visible only inside this assembly, unlike the other tags.
        /// </summary>
        internal const string ShortcutSettingsRenameNameDialogTag = "ShortcutSettingsRenameNameDialogTag";
        public const string ShowHPJetAdvantageTemplateDialogTag = "ShowHPJetAdvantageTemplateDialogTag";
        public const string ShowHPJetAdvantageDestinationDialogTag = "ShowHPJetAdvantageDestinationDialogTag";
        public const string ShowHPJetAdvantageTemplateNoInternetDialogTag = "ShowHPJetAdvantageTemplateNoInternetDialogTag";        
        public const string ThumbnailJobCancelledTag = "ThumbnailJobCancelledTag";
        public const string ThumbnaildeletepageDialog = "ThumbnaildeletepageDialog";
        public const string ThumbnaildeletepageofScreenDialog = "ThumbnaildeletepageofScreenDialog";        
        public const string DeveloperToolsAdded = "DeveloperToolsAdded";
        /// <summary>
        /// The shortcut grid passes this tag when it shows the delete confirmation dialog from the
        /// card menu.
        /// </summary>
        public const string HomeScreenpagedeleteDialog = "HomeScreenpagedeleteDialog";
        public const string ResetAppSettingsDialogTag = "ResetAppSettingsDialogTag";        
        public const string AdvancedToolDialog = "AdvancedToolDialog";
        public const string DestSettingsFileNameDialog = "DestSettingsFileNameDialog";
        public const string DestinationSettingsErrorDialogTag = "DestinationSettingsErrorDialogTag";
        public const string OutOfMemmoryDialogTag = "OutOfMemmoryDialogTag";
        public const string WhatsNewDialog="WhatsNewDialog";
        public const string CameraPermissionDenied = "CameraPermissionDenied";
        public const string CameraNotAvailable = "CameraNotAvailable";
        public const string CameraTwoSupportNotAvailable = "CameraTwoSupportNotAvailable";
        public const string PageBackConfirmationFialog = "PageBackConfirmationFialog";
        public const string ThumbnailJobErrorTag = "ThumbnailJobErrorTag";
        
        
        #endregion

        #region Intent Constants

        /// <summary>
        /// Read-only properties rather than consts. Callers read them at run time instead of having
        /// the value compiled into them. The shortcut grid puts a boolean true under CopyIntent and
        /// under NavFromShortcutTag, and an int under TransitionIntentTag.
        /// </summary>
        public static string CopyIntent { get { return "isCopyIntent"; } }
        public static string TransitionIntentTag { get { return "TransitionValue"; } }
        public static string NavFromShortcutTag { get { return "isNavFromShortcut"; } }

        #endregion
        /// <summary>
        /// Layout sizes shared by screens that position their views. Their units are not set here.
        /// </summary>
        public const int CropDimLayoutHeight = 39;
        public const int ButtomLayoutHeight = 44;
        public const int SliderLayoutHeight = 78;
        public const int MarginLR = 4;
        public const int MarginTotal = 10;

        /// <summary>
        /// A plain integer constant. Its value differs from the camera request code of 1 defined in
        /// the shortcut grid.
        /// </summary>
        public const int PERMISSIONNOTGRANTED = 11;
    }
}
