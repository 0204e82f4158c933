/*
 * Contract for device capability queries: installed printers, battery presence, camera
 * availability, the phone form factor, and picking a contact filtered by contact types. Each
 * installed printer comes back as a dictionary from PrinterInfo keys to string values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IXVEVO.SystemUtilities.Abstractions
{
    /// <summary>
    /// Numbering starts at 1, so default(PrinterInfo), which is 0, matches no member.
    /// </summary>
    public enum PrinterInfo
    {
        ModelName = 1,
        Manufacturer,
        Enumerator,
        DriverVersion,
        CoInstaller,
        Count,
        Connected,
        Uuid,
        AppPackageFamilyName,
        Name,
        Address,
        HostName,
        Kind,
        SerialNumber,
        IsNetwork
    }

    public interface IDeviceInfo
    {
        Task<IList<IDictionary<PrinterInfo, string>>> GetInstalledPrintersAsync();
        Task<bool> IsBatteryOnSystemAsync();

        bool IsPhone();

        Task<bool> IsCameraAvailable();

        Task<bool> IsCameraEnabled();

        bool IsPhoneMode { get; set; }

        Task<ContactInfo> PickContact(IEnumerable<ContactInfoType> types = null);

    }
}
