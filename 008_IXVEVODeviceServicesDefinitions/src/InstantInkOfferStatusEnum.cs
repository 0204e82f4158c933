namespace IXVEVO.DeviceServices.Definitions
{
    public enum InstantInkOfferStatusEnum
    {
        /// <summary>
        /// Undefined is 0 and is separate from Undeclared, which is a state the device actually
        /// reported.
        /// </summary>
        Undefined,
        InActive = Undefined,

        // enrollment state is not known
        Undeclared,

        // overridden by millDrv or fw
        Overridden,

        // user must take some action
        DeclaredToEnroll,

        // user declined service
        DeclaredToOptOut,

        // user has enrolled
        Enrolled
    }
}
