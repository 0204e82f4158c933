/*
 * Two action enums: ScanServicesAction covers scan, dispatch, account and destination operations,
 * and ServiceAction repeats only its non-account entries.
 */
namespace AlroTec.Android
{
    public enum ScanServicesAction
    {
        Scan,
        Dispatch,
        RestartDispatch,
        Login,
        CreateAccount,
        ResetPassword,
        ForgotPassword,
        DestinationAuthorization,
        LoadChimeraDestination,
        DeleteAccount
    }

    public enum ServiceAction
    {
        Scan,
        Dispatch,
        RestartDispatch,
        DestinationAuthorization,
        LoadChimeraDestination
    }
}
