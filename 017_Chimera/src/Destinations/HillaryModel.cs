/*
 * Holds one account session over an IHillaryService and checks each request against it.
 * CreateInstanceAsync builds the static instance and runs InitAsync, which takes the connectivity
 * object from the API helper and either the injected service or a production one. Instance throws
 * until that has happened. The model keeps the current email, password and LoggedIn flag, and
 * CreateDispatcher hands these to each dispatcher it builds. Most operations check for a service,
 * then network, then login, then call the service, and an IncorrectLogin reply logs the user out;
 * AccountChange reports switches and deletions of the signed-in account.
 */
using Chimera.APIHelper;
using IXVEVO.LogHelper;
using Plugin.Connectivity.Abstractions;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Chimera.Destinations.HillaryApi;
using System.Threading;

namespace Chimera.Destinations
{
	public class HillaryModel
	{
		private IHillaryService _service = null;
		/// <summary>
		/// Replaced by each CreateInstanceAsync call, so Instance returns whichever model was built
		/// last.
		/// </summary>
		private static HillaryModel _instance = null;
		/// <summary>
		/// Static, so one helper is shared by all instances; the ApiHelper setter replaces it for
		/// every one of them, and InitAsync reads it to get the connectivity object.
		/// </summary>
		private static IAPIHelper _apiHelper = APIHelperInstance.Instance;
		private CancellationTokenSource _cts;
		IConnectivity _netConnectivity = null;
		/// <summary>
		/// Raised with the email held after the change, so a switch to no account passes an empty
		/// string.
		/// </summary>
		public event HillaryAccountChange AccountChange;
		/// <summary>
		/// Raised through ApiHelper.RunOnUIThread rather than on the caller's thread.
		/// </summary>
		public event HillaryLoginSuccessful LoginSuccessful;
		public class LoginSuccessfulEventArgs : EventArgs
		{
			public string Email;
			public string Password;
		}
		public delegate void HillaryLoginSuccessful(object sender, LoginSuccessfulEventArgs args);

		public static IAPIHelper ApiHelper { get => _apiHelper; set => _apiHelper = value; }

		public HillaryModel()
		{
		}

		/// <summary>
		/// Only set when a service is created from a HillaryServices value; with an injected
		/// service it keeps its default, which ChangeService then compares against.
		/// </summary>
		public HillaryServices CurrentServiceType { get; private set; }

		/// <summary>
		/// Must run before any other member: it sets _netConnectivity, which CheckConnectivity
		/// dereferences, and _service, whose absence AssertSelf rejects.
		/// </summary>
		private async Task InitAsync(IHillaryService service)
		{
			using (var l = new Logging(this))
			{
				// Members needing existing instance to initialize go here;
				_netConnectivity = _apiHelper.GetConnectivityInstance();
				if (service != null)
				{
					_service = service;
				}
				else
				{
					// With no injected service, a production service is created and its type
					// recorded.
					_service = HillaryServiceFactory.CreateService(HillaryServices.AWSProduction);
					CurrentServiceType = HillaryServices.AWSProduction;
				}
				await _service.InitAsync(_cts);
			}
		}
		/// <summary>
		/// Takes the given credentials without asking the service: it marks the session logged in
		/// and pushes them to the service, and raises no events.
		/// </summary>
		public void SetCredentials(string email, string password)
		{
			using (var l = new Logging(this))
			{
				_localEmail = email;
				_localPassword = password;
				LoggedIn = true;
				_service.UpdateCredentials(email, password);
			}
		}
		/// <summary>
		/// Always logs out first, so even a request for the current type ends the session; only a
		/// different type replaces and initializes the service.
		/// </summary>
		public async Task ChangeService(HillaryServices service)
		{
			using (var l = new Logging(this))
			{
				Logout();
				if (CurrentServiceType != service)
				{
					_service = HillaryServiceFactory.CreateService(service);
					CurrentServiceType = service;
					await _service.InitAsync(_cts);
				}
			}
		}

		/// <summary>
		/// Each call builds and initializes a fresh model and stores it as the shared instance;
		/// awaiting it is what makes Instance usable.
		/// </summary>
		public static async Task<HillaryModel> CreateInstanceAsync(IHillaryService service = null)
		{
			_instance = new HillaryModel();
			await _instance.InitAsync(service);
			return _instance;
		}
		public static HillaryModel Instance
		{
			get
			{
				if (_instance == null)
				{
					throw new InvalidOperationException();  // Need to call CreateInstanceAsync() first
				}
				return _instance;
			}
		}

		/// <summary>
		/// Result codes stack by check order: NoInternet if offline, InvalidEmail if either
		/// argument is null or email fails the pattern, otherwise the service's reply. Only email
		/// is matched against the pattern; confirmEmail just has to be non-null.
		/// </summary>
		public async Task<HillaryResult> CreateAccount(string email, string confirmEmail)
		{
			using (var l = new Logging(this))
			{
				AssertSelf();
				var result = HillaryResult.NoInternet;
				if (CheckConnectivity() == HillaryResult.Success)
				{
					result = HillaryResult.InvalidEmail;
					if (email != null && confirmEmail != null && IsValidEmailAddress(email))
					{
						// The local session is cleared before the request, so a failed creation
						// still leaves the user signed out.
						_localEmail = "";
						_localPassword = "";
						LoggedIn = false;
						result = await _service.CreateAccount(email, confirmEmail);
						if (result == HillaryResult.Success)
						{
							// The email was just emptied, so listeners receive an empty string
							// with Switch.
							AccountChange?.Invoke(_localEmail, AcctChangeOp.Switch);
						}
					}
				}
				Logging.Write("Result is {0}", result);
				return result;
			}
		}

		public string AccountEmail
		{
			get
			{
				return _localEmail;
			}
		}

		/// <summary>
		/// Unlike the other calls, login is checked before connectivity, so an offline, signed-out
		/// user gets Unauthorized rather than NoInternet.
		/// </summary>
		public async Task<HillaryResult> DeleteAccount()
		{
			AssertSelf();
			var result = HillaryResult.Unauthorized;
			using (var l = new Logging(this))
			{
				if (LoggedIn)
				{
					result = HillaryResult.NoInternet;
					if (CheckConnectivity() == HillaryResult.Success)
					{
						result = await _service.DeleteAccount();
						if (result == HillaryResult.Success)
						{
							// Raised before the fields are cleared, so listeners get the deleted
							// account's email.
							AccountChange?.Invoke(_localEmail, AcctChangeOp.Delete);
							_localEmail = "";
							_localPassword = "";
							LoggedIn = false;
						}
						if (result == HillaryResult.IncorrectLogin)
						{
							Logout();
						}
					}
				}
				Logging.Write("Result is {0}", result);
				return result;
			}
		}
		/// <summary>
		/// Clears the local session unconditionally, awaits the service's reset, then announces a
		/// switch with an empty email even if no one was signed in.
		/// </summary>
		public async Task Reset()
		{
			using (var l = new Logging(this))
			{
				AssertSelf();
				_localEmail = "";
				_localPassword = "";
				LoggedIn = false;
				await _service.Reset();
				AccountChange?.Invoke(_localEmail, AcctChangeOp.Switch);
			}
		}
		/// <summary>
		/// Password has no null check and is passed straight to the service.
		/// </summary>
		public async Task<HillaryResult> Login(string email, string password)
		{
			using (var l = new Logging(this))
			{
				AssertSelf();
				var result = HillaryResult.NoInternet;
				if (CheckConnectivity() == HillaryResult.Success)
				{
					result = HillaryResult.InvalidEmail;
					if (email != null && IsValidEmailAddress(email))
					{
						result = await _service.Login(email, password);
						if (result == HillaryResult.Success)
						{
							// Compared before the overwrite, so logging in again with the same
							// email raises LoginSuccessful but not AccountChange.
							bool newEmail = _localEmail != email;
							_localEmail = email;
							_localPassword = password;
							LoggedIn = true;
							ApiHelper.RunOnUIThread(() =>
							{
								LoginSuccessful?.Invoke(this, new LoginSuccessfulEventArgs()
								{
									Email = email,
									Password = password
								});
							});
							if (newEmail)
							{
								AccountChange?.Invoke(_localEmail, AcctChangeOp.Switch);
							}

						}
					}
				}
				Logging.Write("Result is {0}", result);
				return result;
			}
		}

		/// <summary>
		/// Takes credentials from WELVAVELAuthUtility, with SDMRefreshToken stored as the password. It
		/// never sets LoggedIn, so the service is only updated when already signed in, while the
		/// stored email and password change either way.
		/// </summary>
		public void Login()
		{
			using (var l = new Logging(this))
			{
				AssertSelf();
				bool newEmail = _localEmail != WELVAVELAuthUtility.WELVAVELEmail;
				_localEmail = WELVAVELAuthUtility.WELVAVELEmail;
				_localPassword = WELVAVELAuthUtility.SDMRefreshToken;

				if (LoggedIn)
				{
					_service.UpdateCredentials(WELVAVELAuthUtility.WELVAVELEmail, WELVAVELAuthUtility.SDMRefreshToken);
					ApiHelper.RunOnUIThread(() =>
					{
						LoginSuccessful?.Invoke(this, new LoginSuccessfulEventArgs()
						{
							Email = WELVAVELAuthUtility.WELVAVELEmail,
							Password = WELVAVELAuthUtility.SDMRefreshToken
						});
					});
				}

				if (newEmail)
				{
					AccountChange?.Invoke(_localEmail, AcctChangeOp.Switch);
				}
			}
		}

		/// <summary>
		/// On success only the stored password changes locally, so dispatchers created afterwards
		/// get the new one.
		/// </summary>
		public async Task<HillaryResult> ChangePassword(string oldPassword, string newPassword)
		{
			using (var l = new Logging(this))
			{
				AssertSelf();
				var result = HillaryResult.NoInternet;
				if (CheckConnectivity() == HillaryResult.Success)
				{
					result = HillaryResult.Unauthorized;
					if (LoggedIn)
					{
						result = await _service.ChangePassword(oldPassword, newPassword);
						if (result == HillaryResult.Success)
						{
							_localPassword = newPassword;
						}
						if (result == HillaryResult.IncorrectLogin)
						{
							Logout();
						}
					}
				}
				Logging.Write("Result is {0}", result);
				return result;
			}
		}

		/// <summary>
		/// Needs no login, only a network and a well-formed email.
		/// </summary>
		public async Task<HillaryResult> RecoverPassword(string email)
		{
			using (var l = new Logging(this))
			{
				AssertSelf();
				var result = HillaryResult.NoInternet;
				if (CheckConnectivity() == HillaryResult.Success)
				{
					result = HillaryResult.InvalidEmail;
					if (email != null && IsValidEmailAddress(email))
					{
						result = await _service.RecoverPassword(email);
					}
				}
				Logging.Write("Result is {0}", result);
				return result;
			}
		}

		/// <summary>
		/// Returns early when already signed out, so repeated calls raise AccountChange at most
		/// once.
		/// </summary>
		public void Logout()
		{
			using (var l = new Logging(this))
			{
				AssertSelf();
				if (!LoggedIn)
					return;
				LoggedIn = false;
				_localPassword = "";
				_localEmail = "";
				AccountChange?.Invoke(_localEmail, AcctChangeOp.Switch);
			}
		}

		/// <summary>
		/// Passes the current email and password strings; a later logout reassigns the model's
		/// fields but leaves those already given to a dispatcher unchanged. No service, network or
		/// login check is made here.
		/// </summary>
		public HillaryDispatchModel CreateDispatcher(Shortcut sc, List<string> imageList, Func<bool> UseCellData,
			int serverErrorRetry = 5000, string previousJobid = null, int previousFileCount = 0)
		{
			using (var l = new Logging(this))
			{
				return new HillaryDispatchModel(_apiHelper, _service, _localEmail, _localPassword, sc, imageList,
					_netConnectivity, serverErrorRetry, UseCellData, previousJobid, previousFileCount);
			}
		}
		public bool LoggedIn { get; set; }

		/// <summary>
		/// Regex.IsMatch throws on null, which is why the callers shown here test for null first.
		/// The local part is alphanumeric runs joined by single +, -, _ or . characters, so two
		/// separators in a row fail; the domain needs at least one label ending in a dot and a
		/// final label of 2 to 17 letters or digits, so a one-character last label fails.
		/// </summary>
		public static bool IsValidEmailAddress(string emailaddress)
		{
			return Regex.IsMatch(emailaddress, @"^([0-9a-zA-Z]([\+\-_\.][0-9a-zA-Z]+)*)+@(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]*\.)+[a-zA-Z0-9]{2,17})$");
		}
		/// <summary>
		/// Requires a network but not a login, so the list can be fetched while signed out.
		/// </summary>
		public async Task<HillaryResponse<List<Destination>>> GetDestinations()
		{
			using (var l = new Logging(this))
			{
				AssertSelf();
				var ret = new HillaryResponse<List<Destination>>(HillaryResult.NoInternet, null);
				if (CheckConnectivity() == HillaryResult.Success)
				{
					ret = await _service.GetAvailableDestinations();
				}
				Logging.Write("Result is {0}", ret.Result);
				return ret;
			}
		}

		public async Task<HillaryResponse<List<SendJob>>> GetSendJobs()
		{
			using (var l = new Logging(this))
			{
				var ret = new HillaryResponse<List<SendJob>>(HillaryResult.NoInternet, null);
				AssertSelf();
				if (CheckConnectivity() == HillaryResult.Success)
				{
					ret = new HillaryResponse<List<SendJob>>(HillaryResult.Unauthorized, null);
					if (LoggedIn)
					{
						ret = await _service.GetSendJobs();
						if (ret.Result == HillaryResult.IncorrectLogin)
						{
							Logout();
						}
					}
				}
				Logging.Write("Result is {0}", ret.Result);
				return ret;
			}
		}

		public async Task<HillaryResponse<SendJob>> GetSendJob(string jobId)
		{
			using (var l = new Logging(this))
			{
				var ret = new HillaryResponse<SendJob>(HillaryResult.NoInternet, null);
				AssertSelf();
				if (CheckConnectivity() == HillaryResult.Success)
				{
					ret = new HillaryResponse<SendJob>(HillaryResult.Unauthorized, null);
					if (LoggedIn)
					{
						ret = await _service.GetSendJob(jobId);
						if (ret.Result == HillaryResult.IncorrectLogin)
						{
							Logout();
						}
					}
				}
				Logging.Write("Result is {0}", ret.Result);
				return ret;
			}
		}

		public async Task<HillaryResult> DeleteSendJob(string jobId)
		{
			using (var l = new Logging(this))
			{
				var ret = HillaryResult.NoInternet;
				AssertSelf();
				if (CheckConnectivity() == HillaryResult.Success)
				{
					ret = HillaryResult.Unauthorized;
					if (LoggedIn)
					{
						ret = await _service.DeleteSendJob(jobId);
						// NotFound means the job is already gone, so deletion counts as done and
						// repeating the call still reports Success.
						if (ret == HillaryResult.NotFound)
						{
							Logging.Write("JobId not found, map to success (already deleted)");
							ret = HillaryResult.Success;
						}
						if (ret == HillaryResult.IncorrectLogin)
						{
							Logout();
						}
					}
				}
				Logging.Write("Result is {0}", ret);
				return ret;
			}
		}

		public async Task<HillaryResult> UploadShortcut(Shortcut shortcut)
		{
			using (var l = new Logging(this))
			{
				var ret = HillaryResult.NoInternet;
				AssertSelf();
				if (CheckConnectivity() == HillaryResult.Success)
				{
					ret = HillaryResult.Unauthorized;
					if (LoggedIn)
					{
						ret = await _service.UploadShortcut(shortcut);
						// Mapped as in DeleteSendJob, so a NotFound reply to an upload also
						// reports Success.
						if (ret == HillaryResult.NotFound)
						{
							Logging.Write("JobId not found, map to success (already deleted)");
							ret = HillaryResult.Success;
						}
						if (ret == HillaryResult.IncorrectLogin)
						{
							Logout();
						}
					}
				}
				Logging.Write("Result is {0}", ret);
				return ret;
			}
		}

		public async Task<HillaryResult> DeleteShortcuts()
		{
			using (var l = new Logging(this))
			{
				var ret = HillaryResult.NoInternet;
				AssertSelf();
				if (CheckConnectivity() == HillaryResult.Success)
				{
					ret = HillaryResult.Unauthorized;
					if (LoggedIn)
					{
						ret = await _service.DeleteShortcuts();
						if (ret == HillaryResult.NotFound)
						{
							Logging.Write("JobId not found, map to success (already deleted)");
							ret = HillaryResult.Success;
						}
						if (ret == HillaryResult.IncorrectLogin)
						{
							Logout();
						}
					}
				}
				Logging.Write("Result is {0}", ret);
				return ret;
			}
		}


		public async Task<HillaryResult> CancelSendJob(string jobId)
		{
			using (var l = new Logging(this))
			{
				var ret = HillaryResult.NoInternet;
				AssertSelf();
				if (CheckConnectivity() == HillaryResult.Success)
				{
					ret = HillaryResult.Unauthorized;
					if (LoggedIn)
					{
						ret = await _service.CancelSendJob(jobId);
						if (ret == HillaryResult.NotFound)
						{
							Logging.Write("JobId not found, map to success (already deleted)");
							ret = HillaryResult.Success;
						}
						// Checked after the NotFound mapping, so both a missing job and one the
						// server reports in conflict come back as Success.
						if (ret == HillaryResult.Conflict)
						{
							Logging.Write("Conflict indicates job was already complete and cannot be cancelled, map to success");
							ret = HillaryResult.Success;
						}
						if (ret == HillaryResult.IncorrectLogin)
						{
							Logout();
						}
					}
				}
				Logging.Write("Result is {0}", ret);
				return ret;
			}
		}

		public async Task<HillaryResult> ResubmitJob(string jobId)
		{
			using (var l = new Logging(this))
			{
				var ret = HillaryResult.NoInternet;
				AssertSelf();
				if (CheckConnectivity() == HillaryResult.Success)
				{
					ret = HillaryResult.Unauthorized;
					if (LoggedIn)
					{
						// Resubmission reuses the service's SubmitSendJob with the existing job
						// id.
						ret = await _service.SubmitSendJob(jobId);
						if (ret == HillaryResult.IncorrectLogin)
						{
							Logout();
						}
					}
				}
				Logging.Write("Result is {0}", ret);
				return ret;
			}
		}

		public async Task<HillaryResult> IsDestinationAuthorized(string destType)
		{
			using (var l = new Logging(this))
			{
				var ret = HillaryResult.NoInternet;
				AssertSelf();
				if (CheckConnectivity() == HillaryResult.Success)
				{
					ret = HillaryResult.Unauthorized;
					if (LoggedIn)
					{
						ret = await _service.IsDestinationAuthorized(destType);
						if (ret == HillaryResult.IncorrectLogin)
						{
							Logout();
						}
					}
				}
				Logging.Write("Result is {0}", ret);
				return ret;
			}
		}

		/// <summary>
		/// Returns the service's response as it is; each failure found before the call carries a
		/// null value.
		/// </summary>
		public async Task<HillaryResponse<string>> RequestAuthorizationURL(string destType, string redirectURI)
		{
			using (var l = new Logging(this))
			{
				var ret = new HillaryResponse<string>(HillaryResult.NoInternet, null);
				AssertSelf();
				if (CheckConnectivity() == HillaryResult.Success)
				{
					ret = new HillaryResponse<string>(HillaryResult.Unauthorized, null);
					if (LoggedIn)
					{
						ret = await _service.RequestAuthorizationURL(destType, redirectURI);
						if (ret.Result == HillaryResult.IncorrectLogin)
						{
							Logout();
						}
					}
				}
				Logging.Write("Result is {0}", ret.Result);
				return ret;
			}
		}

		private string _localEmail = "";
		private string _localPassword = "";
		public string Authorization { get; set; } = "";

		/// <summary>
		/// Throws InvalidProgramException, not the InvalidOperationException that Instance uses,
		/// when InitAsync has not set a service.
		/// </summary>
		private void AssertSelf()
		{
			if (_service == null)
			{
				throw new InvalidProgramException("Need to call InitAsync() first");
			}
		}

		/// <summary>
		/// Reads IsConnected on the object captured in InitAsync; callers treat any value but
		/// Success as offline.
		/// </summary>
		public HillaryResult CheckConnectivity()
		{
			if (!_netConnectivity.IsConnected)
			{
				return HillaryResult.NoInternet;
			}
			return HillaryResult.Success;
		}

		/// <summary>
		/// Does nothing when no service has been set; otherwise forwards to the service.
		/// </summary>
		public void CancelAnyPendingOperations()
		{
			_service?.CancelAnyPendingOperations();
		}
	}
}
