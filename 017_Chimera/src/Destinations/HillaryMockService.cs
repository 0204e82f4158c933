/*
 * Simulates the account and send-job service in memory for testing, saving the account list to
 * local app storage under the "MockHillaryServer" key. InitAsync restores the accounts, picks the
 * one flagged Current, and fills a fixed list of five destinations. Login, CreateAccount and
 * DeleteAccount move _currentAccountIndex, and every job and authorization call works on that
 * account's SendJobs, throwing InvalidOperationException when no account is current. Most calls
 * first take one entry from _errorQueue, so a test can make a chosen call fail. SubmitSendJob
 * advances a job's state in a background task after a delay and raises JobStatusStateChanged as it
 * goes.
 */
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Destinations.HillaryApi;
using IXVEVO.LogHelper;
using Plugin.HPAppSettings;
using Plugin.HPAppSettings.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


using Destination = Chimera.Destinations.HillaryApi.Destination;

namespace Chimera.Destinations
{
	public class HillaryMockService : IHillaryService
	{
		#region Variable

		/// <summary>
		/// Static, so every instance shares it; it serializes the restore in InitAsync with each
		/// save in SaveMockToStorage.
		/// </summary>
		private static AsyncLock _hillaryLock = new Plugin.HPAppSettings.AsyncLock();
		static IAPIHelper _apiHelper = APIHelperInstance.Instance;
		private List<MockHillaryServer> _mockHilaryServerList = new List<MockHillaryServer>();
		/// <summary>
		/// Index into _mockHilaryServerList of the logged-in account, or -1 for none; it is reset
		/// to -1 whenever that entry is removed, so it never points past the list.
		/// </summary>
		private int _currentAccountIndex = -1;

		private List<Destination> _availableDestinations = new List<Destination>();
		/// <summary>
		/// Each consuming call dequeues one entry. A Success entry lets that call run normally, so
		/// a test can queue Success values to let calls pass before the one that should fail.
		/// </summary>
		private Queue<HillaryResult> _errorQueue = new Queue<HillaryResult>();
		public int JobProcessingDelayTime { get; set; }

		public int FileUploadDelayTime { get; set; }

		public event StateChangedHelperEvent JobStatusStateChanged;
		public delegate void StateChangedHelperEvent(object sender, string state);

		public bool UseDestinationAuthTest { get; set; } = false;


		public void AddOverrideError(HillaryResult res)
		{
			_errorQueue.Enqueue(res);
		}

		public void ClearOverrideErrors()
		{
			_errorQueue.Clear();
		}

		/// <summary>
		/// Keys match the lowercase type strings InitAsync gives the destinations. All start false,
		/// and the static DestinationAutorization property hands out this same dictionary so tests
		/// can set entries to true.
		/// </summary>
		static Dictionary<string, bool> _destinationAuthorization = new Dictionary<string, bool>()
		{
			{ "googledrive", false },
			{ "box", false },
			{ "onedrive", false },
			{ "dropbox", false },
			{ "email", false },
		};

		public static Dictionary<string, bool> DestinationAutorization
		{
			get { return _destinationAuthorization; }
		}

		/// <summary>
		/// One-shot flag read by SubmitSendJob's background task, which clears it after holding one
		/// job at "check_destinations".
		/// </summary>
		public bool CheckAuthState { get; set; } = false;

		#endregion


		#region Constructors

		public HillaryMockService()
		{

		}
		#endregion

		#region Method

		/// <summary>
		/// Changes only the first account with that email, in memory; it is written to storage only
		/// with the next call that saves.
		/// </summary>
		public void OverrideAccountPassword(string email, string pass)
		{
			var result = _mockHilaryServerList.FirstOrDefault(x => x.Email == email);
			if (result != null)
				result.Password = pass;
		}

		/// <summary>
		/// Storage is created from this helper on each restore and save, so replacing it redirects
		/// storage for every instance.
		/// </summary>
		public static IAPIHelper ApiHelper
		{
			get { return _apiHelper; }
			set { _apiHelper = value; }
		}

		public async Task<HillaryResult> InitAsync(CancellationTokenSource cts)
		{
			using (new Logging(this))
			{
				// Delays are in milliseconds: GetSendJobs and SubmitSendJob wait 10000 ms, while
				// file uploads do not wait.
				JobProcessingDelayTime = 10000;
				FileUploadDelayTime = 0;
				var storage = _apiHelper.CreateAppStorage();
				try
				{
					using (await _hillaryLock.LockAsync())
					{
						_mockHilaryServerList = await storage.Restore<MockHillaryServer>("MockHillaryServer", AppStorageType.Local);
					}
				}
				catch (Exception)
				{
					// A failed restore starts with no accounts rather than failing the init.
					_mockHilaryServerList = new List<MockHillaryServer>();
				}


				// The first account flagged Current becomes the logged-in one. If none is flagged,
				// the index keeps its previous value, -1 on a new instance.
				for (int i = 0; i < _mockHilaryServerList.Count; i++)
				{
					if (_mockHilaryServerList[i].Current)
					{
						_currentAccountIndex = i;
						break;
					}
				}

				// Appended on each call, so calling InitAsync twice lists ten destinations.
				_availableDestinations.Add(new Destination("Email", null, "uri", "uri", "uri", "sending", "msg", null,
					"sending to destination", null, null,
					"email", null));
				_availableDestinations.Add(new Destination("Dropbox", null, "uri", "uri", "uri", "sending", "msg", null,
					"sending to destination", null, null,
					"dropbox", null));
				_availableDestinations.Add(new Destination("Box", null, "uri", "uri", "uri", "sending", "msg", null,
					"sending to destination", null, null,
					"box", null));
				_availableDestinations.Add(new Destination("OneDrive", null, "uri", "uri", "uri", "sending", "msg", null,
					"sending to destination", null, null,
					"onedrive", null));
				_availableDestinations.Add(new Destination("Google Drive", null, "uri", "uri", "uri", "sending", "msg", null,
					"sending to destination", null, null,
					"googledrive", null));




				return HillaryResult.Success;

			}
		}

		public Task<HillaryResponse<List<Destination>>> GetAvailableDestinations()
		{
			// Unlike the other calls, a dequeued error is returned together with the full
			// destination list, not in place of it.
			return
				Task.FromResult(new HillaryResponse<List<Destination>>(
					_errorQueue.Count > 0 ? _errorQueue.Dequeue() : HillaryResult.Success,
					_availableDestinations));
		}

		public async Task<HillaryResult> Login(string user, string pass)
		{
			using (new Logging(this))
			{
				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return errorres;
				}
				// A failed login leaves the current account unchanged.
				HillaryResult res = HillaryResult.IncorrectLogin;
				// The loop does not stop at a match, so if several accounts share this email and
				// password, the last one becomes current and storage is saved once per match.
				for (int i = 0; i < _mockHilaryServerList.Count; ++i)
				{
					if (_mockHilaryServerList[i].Email == user && pass == _mockHilaryServerList[i].Password)
					{
						if (_currentAccountIndex != -1)
						{
							_mockHilaryServerList[_currentAccountIndex].Current = false;
						}
						_currentAccountIndex = i;
						_mockHilaryServerList[_currentAccountIndex].Current = true;
						res = HillaryResult.Success;
						await SaveMockToStorage();
					}
				}

				return res;
			}
		}

		public async Task<HillaryResult> CreateAccount(string email, string confirmEmail)
		{
			using (new Logging(this))
			{
				// The queued error is taken before the emails are compared, so a mismatched call
				// still uses up one entry.
				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return errorres;
				}
				if (email == confirmEmail)
				{
					if (_mockHilaryServerList.Any(acct => acct.Email == email)) return HillaryResult.ExistingAccount;
					else
					{
						if (_currentAccountIndex != -1)
						{
							_mockHilaryServerList[_currentAccountIndex].Current = false;
						}
						var newAccount = new MockHillaryServer();
						newAccount.Email = email;
						// A new account's password is its email, the same default RecoverPassword
						// restores.
						newAccount.Password = email;
						newAccount.Current = true;
						_mockHilaryServerList.Add(newAccount);
						// The new account is last in the list, so Count - 1 is its index; for
						// example, with two accounts stored it becomes index 2.
						_currentAccountIndex = _mockHilaryServerList.Count - 1;
						await SaveMockToStorage();
					}

				}
				else return HillaryResult.InvalidEmail;

				return HillaryResult.Success;
			}
		}

		public async Task<HillaryResult> DeleteAccount()
		{
			using (new Logging(this))
			{
				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return errorres;
				}
				if (_currentAccountIndex != -1)
				{
					// After removal, job calls throw until Login or CreateAccount sets a current
					// account again. Storage is saved even if no account was current.
					_mockHilaryServerList.RemoveAt(_currentAccountIndex);
					_currentAccountIndex = -1;
				}
				await SaveMockToStorage();
				return HillaryResult.Success;
			}
		}
		/// <summary>
		/// Skips the error queue and logging, and wipes every account.
		/// </summary>
		public async Task<HillaryResult> Reset()
		{
			_mockHilaryServerList.Clear();
			_currentAccountIndex = -1;
			await SaveMockToStorage();
			return HillaryResult.Success;
		}

		public async Task<HillaryResult> ChangePassword(string oldPassword, string newPassword)
		{
			// These checks run before the error queue, so a throw or a null argument leaves queued
			// errors in place.
			if (_currentAccountIndex == -1)
			{
				throw new InvalidOperationException();
			}
			if (oldPassword == null)
			{
				return HillaryResult.IncorrectOldPassword;
			}
			if (newPassword == null)
			{
				return HillaryResult.InvalidNewPassword;
			}
			if (_errorQueue.Count > 0)
			{
				var errorres = _errorQueue.Dequeue();
				if (errorres != HillaryResult.Success)
					return errorres;
			}
			if (_mockHilaryServerList[_currentAccountIndex].Password != oldPassword)
			{
				return HillaryResult.IncorrectOldPassword;
			}
			else
			{
				_mockHilaryServerList[_currentAccountIndex].Password = newPassword;
			}
			await SaveMockToStorage();
			return HillaryResult.Success;
		}

		public async Task<HillaryResult> RecoverPassword(string email)
		{
			using (new Logging(this))
			{
				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return errorres;
				}
				foreach (MockHillaryServer account in _mockHilaryServerList)
				{
					if (account.Email == email)
					{
						// Every account with this email is reset, and the call returns Success
						// even when none matches.
						account.Password = email; //Setting the password back to the default password.
					}
				}
				await SaveMockToStorage();
				return HillaryResult.Success;
			}
		}

		public async Task<HillaryResponse<List<SendJob>>> GetSendJobs()
		{
			using (new Logging(this))
			{
				// The wait comes before the account check, so even a call that throws takes
				// JobProcessingDelayTime first.
				await Task.Delay(JobProcessingDelayTime);
				if (_currentAccountIndex == -1)
				{
					throw new InvalidOperationException();
				}
				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return new HillaryResponse<List<SendJob>>(errorres, null);
				}
				return new HillaryResponse<List<SendJob>>(HillaryResult.Success, _mockHilaryServerList[_currentAccountIndex].SendJobs);
			}
		}

		public async Task<HillaryResponse<string>> CreateSendJob(Shortcut shortcut)
		{
			using (new Logging(this))
			{
				if (_currentAccountIndex == -1)
				{
					throw new InvalidOperationException();
				}
				if (shortcut == null)
				{
					return new HillaryResponse<string>(HillaryResult.BadRequest, null);
				}
				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return new HillaryResponse<string>(errorres, null);
				}

				// The new GUID string is the key used by later get, cancel, delete, add-file and
				// submit calls.
				var jobId = Guid.NewGuid().ToString();

				var job = new SendJob()
				{
					Deleteoncomplete = false,
					Destinations = shortcut.Destinations,
					Jobid = jobId,
					Shortcut = shortcut,
					State = shortcut.Name
				};
				// The event fires before the job is added to the list.
				JobStatusStateChanged?.Invoke(this, "add_pages");

				_mockHilaryServerList[_currentAccountIndex].SendJobs.Add(job);
				await SaveMockToStorage();

				return new HillaryResponse<string>(HillaryResult.Success, jobId);
			}
		}

		public async Task<HillaryResult> DeleteSendJob(string jobId)
		{
			using (new Logging(this))
			{
				if (_currentAccountIndex == -1)
				{
					throw new InvalidOperationException();
				}
				if (string.IsNullOrEmpty(jobId))
				{
					return HillaryResult.BadRequest;
				}
				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return errorres;
				}

				if (jobId == "")
				{
					return HillaryResult.Success;
				}

				var job = _mockHilaryServerList[_currentAccountIndex].SendJobs.FirstOrDefault(j => j.Jobid == jobId);
				if (job != null)
				{
					// Only a job in the "processing" state is refused; complete or cancelled jobs
					// can be removed.
					if (job.State == "processing")
					{
						return HillaryResult.Conflict;
					}
					_mockHilaryServerList[_currentAccountIndex].SendJobs.Remove(job);
					await SaveMockToStorage();
					return HillaryResult.Success;
				}
				else
				{
					return HillaryResult.NotFound;
				}
			}
		}

		public Task<HillaryResponse<SendJob>> GetSendJob(string jobId)
		{
			using (new Logging(this))
			{
				if (_currentAccountIndex == -1)
				{
					throw new InvalidOperationException();
				}
				if (string.IsNullOrEmpty(jobId))
				{
					return Task.FromResult(new HillaryResponse<SendJob>(HillaryResult.BadRequest, null));
				}
				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return Task.FromResult(new HillaryResponse<SendJob>(errorres, null));
				}

				var job = _mockHilaryServerList[_currentAccountIndex].SendJobs.FirstOrDefault(j => j.Jobid == jobId);
				if (job != null)
				{
					return Task.FromResult(new HillaryResponse<SendJob>(HillaryResult.Success, job));
				}
				else
				{
					return Task.FromResult(new HillaryResponse<SendJob>(HillaryResult.NotFound, null));
				}
			}
		}

		public async Task<HillaryResult> CancelSendJob(string jobId)
		{
			using (new Logging(this))
			{
				if (_currentAccountIndex == -1)
				{
					throw new InvalidOperationException();
				}
				if (string.IsNullOrEmpty(jobId))
				{
					return HillaryResult.BadRequest;
				}
				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return errorres;
				}

				var job = _mockHilaryServerList[_currentAccountIndex].SendJobs.FirstOrDefault(j => j.Jobid == jobId);
				if (job != null)
				{
					// A processing job can be cancelled. SubmitSendJob's background task then
					// finds "cancelled" after its delay and leaves the job as it is.
					if (job.State == "complete")
					{
						return HillaryResult.Conflict;
					}
					job.State = "cancelled";
					JobStatusStateChanged?.Invoke(this, "cancelled");
					await SaveMockToStorage();
					return HillaryResult.Success;
				}
				else
				{
					return HillaryResult.NotFound;
				}
			}
		}

		public Task<HillaryResult> UploadShortcut(Shortcut shortcut)
		{
			throw new NotImplementedException();
		}

		public Task<HillaryResult> DeleteShortcuts()
		{
			throw new NotImplementedException();
		}

		public async Task<HillaryResponse<string>> RequestAuthorizationURL(string destType, string redirectURI)
		{
			using (new Logging(this))
			{
				if (_currentAccountIndex == -1)
				{
					throw new InvalidOperationException();
				}
				if (string.IsNullOrEmpty(destType))
				{
					return new HillaryResponse<string>(HillaryResult.BadRequest, null);
				}

				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return new HillaryResponse<string>(errorres, null);
				}

				// Marks every destination of this type complete in all of the current account's
				// jobs. For example, with a job sending to email and box where email is already
				// complete, a "box" call completes the job. A job with no destinations also counts
				// as complete, and the event fires again for jobs that were already complete.
				foreach (SendJob job in _mockHilaryServerList[_currentAccountIndex].SendJobs)
				{
					foreach (Destination dest in job.Destinations)
					{
						if (dest.Type == destType)
						{
							dest.Status = "complete";
						}
					}
					if (job.Destinations.All(x => x.Status == "complete"))
					{
						job.State = "complete";
						JobStatusStateChanged?.Invoke(this, "complete");
					}
				}

				await SaveMockToStorage();
				// The URL is built by simple concatenation of a fixed prefix and the redirect URI.
				return new HillaryResponse<string>(HillaryResult.Success, "http://authurl.test&state=" + redirectURI);
			}
		}

		public Task<HillaryResult> IsDestinationAuthorized(string destType)
		{
			using (new Logging(this))
			{
				if (_currentAccountIndex == -1)
				{
					throw new InvalidOperationException();
				}
				if (string.IsNullOrEmpty(destType))
				{
					return Task.FromResult(HillaryResult.BadRequest);
				}

				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return Task.FromResult(errorres);
				}

				// The lookup is case-sensitive, and a type that is not one of the five keys throws
				// KeyNotFoundException.
				if (_destinationAuthorization[destType] == true)
				{
					return Task.FromResult(HillaryResult.Success);
				}
				return Task.FromResult(HillaryResult.Unauthorized);
			}
		}

		public void UpdateCredentials(string email, string password)
		{
			using (new Logging(this))
			{
				// CreateAccount is not awaited, but it adds the account before its first await, so
				// the loop below already finds it. If the account exists or a queued error stops
				// creation, only the existing accounts' passwords change. A newly created account
				// also becomes current.
				CreateAccount(email, email).Forget();
				for (int i = 0; i < _mockHilaryServerList.Count; ++i)
				{
					if (_mockHilaryServerList[i].Email == email)
					{
						_mockHilaryServerList[i].Password = password;
						SaveMockToStorage().Forget();
					}
				}
			}
		}

		public void CancelAnyPendingOperations()
		{
		}

		public async Task<HillaryResult> AddFileToSendJob(string jobId, Stream file, string name)
		{
			using (new Logging(this))
			{
				if (_currentAccountIndex == -1)
				{
					throw new InvalidOperationException();
				}
				if (string.IsNullOrEmpty(jobId) || file == null || string.IsNullOrEmpty(name))
				{
					return HillaryResult.BadRequest;
				}
				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return errorres;
				}

				var job = _mockHilaryServerList[_currentAccountIndex].SendJobs.FirstOrDefault(j => j.Jobid == jobId);
				if (job != null)
				{
					if (job.State == "complete")
					{
						return HillaryResult.Conflict;
					}
					// Only null and empty are checked on the stream; its content is not read, and
					// the upload just waits FileUploadDelayTime.
					await Task.Delay(FileUploadDelayTime);
					return HillaryResult.Success;
				}
				else
				{
					return HillaryResult.NotFound;
				}
			}
		}

		public async Task<HillaryResult> SubmitSendJob(string jobId)
		{
			using (new Logging(this))
			{
				await Task.Delay(TimeSpan.FromMilliseconds(0));
				if (_currentAccountIndex == -1)
				{
					throw new InvalidOperationException();
				}
				if (string.IsNullOrEmpty(jobId))
				{
					return HillaryResult.BadRequest;
				}
				if (_errorQueue.Count > 0)
				{
					var errorres = _errorQueue.Dequeue();
					if (errorres != HillaryResult.Success)
						return errorres;
				}

				var job = _mockHilaryServerList[_currentAccountIndex].SendJobs.FirstOrDefault(j => j.Jobid == jobId);
				if (job != null)
				{
					if (job.State == "complete")
					{
						return HillaryResult.Conflict;
					}
					else
					{
						//Simulate job submission to finish in background.
						Task.Run(async () =>
						{
							var jobfin = _mockHilaryServerList[_currentAccountIndex].SendJobs.First(j => j.Jobid == jobId);
							if (jobfin != null)
							{
								jobfin.State = "processing";
								JobStatusStateChanged?.Invoke(this, "processing");
							}
							await SaveMockToStorage();
							await Task.Delay(JobProcessingDelayTime);
							var finishedJob = _mockHilaryServerList[_currentAccountIndex].SendJobs.First(j => j.Jobid == jobId);
							// A job cancelled during the wait is left as it is. A job at
							// "check_destinations" goes through the same check when it is
							// submitted again.
							if (finishedJob != null && (finishedJob.State == "processing" || finishedJob.State == "check_destinations"))
							{
								// The first job with a "need_authz" destination stops at
								// "check_destinations" while CheckAuthState is set. Because the
								// flag is cleared here, the next run completes that job.
								if (CheckAuthState && finishedJob.Destinations.Any(dest => dest.Status == "need_authz"))
								{
									finishedJob.State = "check_destinations";
									CheckAuthState = false;
								}
								else
								{
									foreach (Destination dest in finishedJob.Destinations)
									{
										dest.Status = "complete";
									}
									finishedJob.State = "complete";
									JobStatusStateChanged?.Invoke(this, "complete");
								}
							}
							await SaveMockToStorage();
						}).Forget();
						return HillaryResult.Success;
					}
				}
				else
				{
					return HillaryResult.NotFound;
				}
			}
		}

		private async Task SaveMockToStorage()
		{
			try
			{
				var storage = _apiHelper.CreateAppStorage();
				using (await _hillaryLock.LockAsync())
				{
					// ToList saves a copy of the list, so account changes made while the save runs
					// do not affect what is written.
					await storage.SaveList<MockHillaryServer>("MockHillaryServer", AppStorageType.Local, _mockHilaryServerList.ToList()).ConfigureAwait(false);
				}
			}
			catch (Exception e)
			{
				// Failures are only logged, so the calling methods still return Success when
				// saving fails.
				Logging.WriteException(e);
			}
		}

		#endregion
	}
}
