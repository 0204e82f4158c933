/*
 * Reads and writes the fax setup wizard data as one FaxSetupWizardInfo object, and starts a fax
 * test whose job URI comes back through a callback.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IFaxConfigDynHelper : ILedmHelper
    {
        Task<bool> GetFaxSetupWizardInfoFromDevice(Action<FaxSetupWizardInfo> setFaxSetupWizardInfo);
        Task<bool> SetFaxSetupWizardInfoToDevice(FaxSetupWizardInfo faxSetupWizardInfo);
        Task<bool> InitiateFaxSetupTestInDevice(Action<string> setFaxTestJobUri);
    }
}
