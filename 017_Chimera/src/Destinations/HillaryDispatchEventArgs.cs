/*
 * Event argument types: one carries two integer upload counters, the other a job's identifier with
 * its dispatch status.
 */
using System;
using Chimera.APIHelper;
using static Chimera.Destinations.HillaryModel;
using IXVEVO.LogHelper;

namespace Chimera.Destinations
{
	public class FileUploadingEventArgs : EventArgs
	{
		public int FileUploading;
		public int FilesTotal;
	}

	public class DispatchStatusEventArgs : EventArgs
	{
		public string JobId;
		public HillaryDispatchStatus status;
	}
}
