namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// This is the remote authentication session status enum.
    /// </summary>
    public enum RemoteAuthSessionStatus
    {
        /// <summary>
        /// To be used when session status is unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Session has been initiated, but status is not known yet
        /// </summary>
        Started,

        /// <summary>
        /// Pairing session initialization failed due to an invalid pushbutton ID being provided
        /// </summary>
        InvalidPushbuttonSessionId,

        /// <summary>
        /// UX ID is not allowed to start pairing in pushbutton mode
        /// </summary>
        PushbuttonDisabled,

        /// <summary>
        /// UX ID is already trying to perform pairing in pushbutton mode
        /// </summary>
        PushbuttonSessionAlreadyInProgress,

        /// <summary>
        /// Pairing finished and was accepted, which is the only success member; every later member
        /// describes a timeout, wait or rejection.
        /// </summary>
        PushbuttonSuccessful,

        /// <summary>
        /// Pairing failed to be finished in time (time allocated to do this has expired)
        /// </summary>
        PushbuttonTimeout,

        /// <summary>
        /// To be used in case code is waiting for the user to do what's needed to progress in the pairing process
        /// </summary>
        WaitingForPushbutton,

        /// <summary>
        /// Pairing was rejected by the user
        /// </summary>
        PushbuttonSessionRejectedByUser
    }
}
