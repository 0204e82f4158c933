/*
 * Defines the callbacks that device authentication calls to obtain credentials and to wait on the
 * user, such as PIN entry, push-button prompts, retries and confirming a certificate error. An
 * implementation is installed through DeviceAuthenticationRegister.
 */
using IXVEVO.DeviceServices.Definitions;
using System.Threading;
using System.Threading.Tasks;

namespace IXVEVO.DeviceServices.Abstractions
{
    public interface IDeviceAuthenticationPlugin
    {
        int PushButtonTimeout { get; }
        int ConfigTimeout { get; }
        Task<string> Authenticate(DeviceDataContract device, string wwwauth, IDeviceOperation deviceOperation);
        Task<string> ObtainPin(DeviceDataContract device, SecureConfigPinLabelLocation pinLocation);
        /// <summary>
        /// These waits take a CancellationToken so the caller can abandon the prompt;
        /// WaitForRetryPushButton has no token to cancel it.
        /// </summary>
        Task WaitForPushButton(DeviceDataContract device, SecureConfigPushButtonUiType uiClass, CancellationToken ct);
        Task WaitForRetryPushButton(DeviceDataContract device, SecureConfigPushButtonUiType uiClass);
        Task WaitForClearSessionBlock(DeviceDataContract device, SecureConfigPushButtonUiType uiClass, CancellationToken ct);
        Task WaitForTryAgain(DeviceDataContract device, SecureConfigPushButtonUiType uiClass, CancellationToken ct);
        Task WaitForIgnoreValidateErrorConfirmation(DeviceDataContract device, string certSubject, CancellationToken ct);
        Task ShowFatalError(DeviceDataContract device, WifiConnectResult err);
    }
}
