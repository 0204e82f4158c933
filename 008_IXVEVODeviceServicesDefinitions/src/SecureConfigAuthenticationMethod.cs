namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Unknown is pinned to 0, so an unset field is never read as None, which would mean open
    /// access.
    /// </summary>
    public enum SecureConfigAuthenticationMethod
    {
        /// <summary>
        /// Unknown. 
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// None, i.e. disabled (open) remote UI, no authentication needed.
        /// </summary>
        None,

        /// <summary>
        /// Push-Button authentication  (SELF service print/configuration).
        /// </summary>
        PushButton,

        /// <summary>
        /// Sticker label PIN authentication (ESS printer).
        /// </summary>
        PinLabel,

        /// <summary>
        /// Password authentication (Admin password, WS password etc.).
        /// </summary>
        Password,
    }
}
