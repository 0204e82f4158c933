/*
 * Awaits a supplied task and then reports true; no background time limit is tracked here, so
 * remaining time is reported as -1.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Java.Net;

namespace Chimera.APIHelper
{
	public class BackgroundTaskHelperImpl : IBackgroundTaskHelper
	{
		public int BackgroundTimeRemaining()
		{
			return -1;
		}

		int taskId = 0;

		public async Task<bool> RunWhileAppIsBackgrounded(Func<Task> taskFunc)
		{
			taskId++;

			await taskFunc();

			return backgroundTaskCompleted;
		}


		bool backgroundTaskCompleted = true;
	}
}
