/*
 * Job categories numbered in declaration order; Undefined is declared last, so it is 21 and an
 * unset field reads Print (0). Inserting a member renumbers every member after it.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum FWJobCategory
    {
        Print,
        Scan,
        ScanPreview,
        Copy,
        CopyPreview,
        FaxUpload,
        FwUpgrade,
        FaxPCSend,
        FaxTest,
        StoredJobs,
        EncryptedJobs,
        Email,
        DigitalSend,
        Folder,
        SaveToUsb,
        PhotoPrint,
        FaxDownload,
        RemoteScan,
        FaxRecieve,
        FaxSend,
        BackupRestore,
        Undefined
    }
}
