namespace AlroTec.Android.Utils
{
    /// <summary>
    /// Names of the intent extras one screen passes to another.
    /// </summary>
    public static class ActivityParameterKeys
    {
        /// <summary>
        /// Read by WELVAVELAuthenticationActivity: the sign-in screen opens marked as an incorrect
        /// login.
        /// </summary>
        public const string HillaryIncorrectLoginKey = "HillaryIncorrectLogin";
    }
}
