/*
 * Lists the optional features that DevSettingsMisc keeps in its MiscFeatures array and
 * IDeveloperSettings checks and updates.
 */
namespace IXVEVO.DeveloperSettings.Abstractions
{
    public enum MiscFeature
    {
        DeviceHttpThroughProxy,
        DoNotAutoInstallPrinterDriver,
        DoNotRegisterDeviceRootCerts
    }
}
