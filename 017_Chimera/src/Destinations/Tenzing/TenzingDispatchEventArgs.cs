/*
 * Event-argument types that carry upload progress (a file number and a total) and a job's dispatch
 * status.
 */
using System;

namespace Chimera.Destinations.Tenzing
{
    public class FileUploadingEventArgs : EventArgs
    {
        public int FileUploading;
        public int FilesTotal;
    }

    public class DispatchStatusEventArgs : EventArgs
    {
        public string JobId;
        public TenzingDispatchStatus status;
    }
}
