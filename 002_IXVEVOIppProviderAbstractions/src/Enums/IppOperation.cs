using System.Linq;

namespace IXVEVO.IppProvider.Abstractions.Enums
{
    /// <summary>
    /// An identifier for an IPP operation.
    /// </summary>
    public enum IppOperation : int
    {
        /// <summary>
        /// Reserved.
        /// </summary>
        IppReserved = 0x0000,

        /// <summary>
        /// print job.
        /// </summary>
        IppPrintJob = 0x0002,

        /// <summary>
        /// print form url.
        /// </summary>
        IppPrintUri = 0x0003,

        /// <summary>
        /// validate job.
        /// </summary>
        IppValidateJob = 0x0004,

        /// <summary>
        /// create print job.
        /// </summary>
        IppCreateJob = 0x005,

        /// <summary>
        /// send file to printer.
        /// </summary>
        IppSendDocument = 0x0006,

        /// <summary>
        /// send form url to printer.
        /// </summary>
        IppSendUri = 0x0007,

        /// <summary>
        /// cancel print job.
        /// </summary>
        IppCancelJob = 0x0008,

        /// <summary>
        /// get the status of a job from the printer.
        /// </summary>
        IppGetJobAttributes = 0x0009,

        /// <summary>
        /// get the status of all jobs from the printer.
        /// </summary>
        IppGetJobs = 0x000A,

        /// <summary>
        /// get the attributes of the printer.
        /// </summary>
        IppGetPrinterAttributes = 0x000B,

        /// <summary>
        /// hold a job.
        /// </summary>
        IppHoldJob = 0x000C,

        /// <summary>
        /// unhold a print job.
        /// </summary>
        IppReleaseJob = 0x000D,

        /// <summary>
        /// restart print job.
        /// </summary>
        IppRestartJob = 0x000E,

        /// <summary>
        /// pause the printer.
        /// </summary>
        IppPausePrinter = 0x0010,

        /// <summary>
        /// resume the printer.
        /// </summary>
        IppResumePrinter = 0x0011,

        /// <summary>
        /// purge jobs.
        /// </summary>
        IppPurgeJobs = 0x0012,

        /// <summary>
        /// set attributes of the printer.
        /// </summary>
        IppSetPrinterAttributes = 0x0013,

        /// <summary>
        /// set attributes of job.
        /// </summary>
        IppSetJobAttributes = 0x0014,

        /// <summary>
        /// gets a list of all supported values from printer.
        /// </summary>
        IppGetPrinterSupportedValues = 0x0015,

        /// <summary>
        /// Subscribe for printer notifications
        /// </summary>
        IppCreatePrinterSubscription = 0x0016,

        /// <summary>
        /// Subscribe for job notifications
        /// </summary>
        IppCreateJobSubscription = 0x0017,

        /// <summary>
        /// Get attributes for a single subscription
        /// </summary>
        IppGetSubscriptionAttributes = 0x0018,

        /// <summary>
        /// Get all subscriptions
        /// </summary>
        IppGetSubscriptions = 0x0019,

        /// <summary>
        /// Renew subscription
        /// </summary>
        IppRenewSubscription = 0x001A,

        /// <summary>
        /// Cancel subscription
        /// </summary>
        IppCancelSubscription = 0x001B,

        /// <summary>
        /// Get notification messages
        /// </summary>
        IppGetNotifications = 0x001C,

        /// <summary>
        /// Send notification messages
        /// </summary>
        IppSendNotifications = 0x001D,

        /// <summary>
        /// get a percommended configuration file from printer.
        /// </summary>
        IppGetPrintSupportFiles = 0x0021,

        /// <summary>
        /// Enable the specified printer
        /// </summary>
        IppEnablePrinter = 0x0022,

        /// <summary>
        /// Disable the specified printer
        /// </summary>
        IppDisablePrinter = 0x0023,

        /// <summary>
        /// Pause the specified printer AFTER the current job
        /// </summary>
        IppPausePrinterAfterCurrentJob = 0x0024,

        /// <summary>
        /// Hold new print jobs
        /// </summary>
        IppHoldNewJobs = 0x0025,

        /// <summary>
        /// Release print jobs that were held
        /// </summary>
        IppReleaseHeldNewJobs = 0x0026,

        /// <summary>
        /// Deactivate the specified printer
        /// </summary>
        IppDeactivatePrinter = 0x0027,

        /// <summary>
        /// Activate the specified printer
        /// </summary>
        IppActivatePrinter = 0x0028,

        /// <summary>
        /// Restart the specified printer
        /// </summary>
        IppRestartPrinter = 0x0029,

        /// <summary>
        /// Shutdown the specified printer
        /// </summary>
        IppShutdownPrinter = 0x002A,

        /// <summary>
        /// Startup the specified printer
        /// </summary>
        IppStartupPrinter = 0x002B,

        /// <summary>
        /// reserved. apply to job level
        /// </summary>
        IppReprocessJob = 0x002C,

        /// <summary>
        /// Cancel the current job
        /// </summary>
        IppCancelCurrentJob = 0x002D,

        /// <summary>
        /// Suspend the current job
        /// </summary>
        IppSuspendCurrentJob = 0x002E,

        /// <summary>
        /// Resume a suspended job
        /// </summary>
        IppResumeJob = 0x002F,

        /// <summary>
        /// Promote a job
        /// </summary>
        IppPromoteJob = 0x0030,

        /// <summary>
        /// Schedule a job after another job
        /// </summary>
        IppScheduleJobAfter = 0x0031,

        /// <summary>
        /// Cancel a document
        /// </summary>
        IppCancelDocument = 0x0033,

        /// <summary>
        /// Get the attributes of a document
        /// </summary>
        IppGetDocumentAttributes = 0x0034,

        /// <summary>
        /// Get the documents of a job
        /// </summary>
        IppGetDocuments = 0x0035,

        /// <summary>
        /// Delete a document
        /// </summary>
        IppDeleteDocument = 0x0036,

        /// <summary>
        /// Set the attributes of a document
        /// </summary>
        IppSetDocumentAttributes = 0x0037,

        /// <summary>
        /// Cancel jobs
        /// </summary>
        IppCancelJobs = 0x0038,

        /// <summary>
        /// Cancel the jobs of the requesting user
        /// </summary>
        IppCancelMyJobs = 0x0039,

        /// <summary>
        /// Resubmit a job
        /// </summary>
        IppResubmitJob = 0x003A,

        /// <summary>
        /// Close a job
        /// </summary>
        IppCloseJob = 0x003B,

        /// <summary>
        /// Start of the private operations
        /// </summary>
        IppPrivate = 0x4000,
    }
}
