/*
 * Lists, stores, tests and deletes send-email accounts on the device. Accounts are passed as
 * SendEmailAccount objects, while the test and delete calls name an account by a URI string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IEmailServiceDynHelper : ILedmHelper
    {
        Task<bool> HasScanToEmailFeature(Action<bool> setScanToEmailFeature);
        Task<bool> GetSendEmailAccountsFromDevice(Action<List<SendEmailAccount>> setSendEmailAccountsList);
        Task<bool> SetSendEmailAccountInDevice(SendEmailAccount sendEmailAccountToSet);
        Task<bool> InitiateSendEmailAccountTestInDevice(string profileUri);
        /// <summary>
        /// Takes the same profile URI string as InitiateSendEmailAccountTestInDevice, so a test on
        /// one account can be started and then polled.
        /// </summary>
        Task<bool> GetSendEmailAccountTestStatusFromDevice(string profileUri, Action<DigitalSendStatusCodesType> setTestStatus);
        Task<bool> DeleteSendEmailAccountFromDevice(string resourceUri);
    }
}
