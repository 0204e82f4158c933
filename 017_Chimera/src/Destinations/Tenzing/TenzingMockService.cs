/*
 * Simulates the Tenzing account and send-job service in memory for tests, and saves the accounts
 * and their send jobs to local app storage. InitAsync restores the saved account list, picks the
 * account flagged Current and builds a fixed list of five destinations. Later calls read and
 * change the account at _currentAccountIndex, and most of them save the whole list after each
 * change. Most operations first consume one queued override result from _errorQueue, so a test can
 * force a chosen error on the next call. Job-state changes raise JobStatusStateChanged with the
 * new state name, and SubmitSendJob finishes jobs on a background task after
 * JobProcessingDelayTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Chimera.Destinations.TenzingApi;
using Plugin.HPAppSettings;
using Plugin.HPAppSettings.Abstractions;
using Chimera.APIHelper;
using System.Threading;
using System.IO;
using IXVEVO.LogHelper;
using Chimera.Common;
using Newtonsoft.Json;

namespace Chimera.Destinations.Tenzing
{
  /// <summary>
  /// Implements ITenzingService with no network access; results come from the stored account list,
  /// the override queue or fixed data.
  /// </summary>
  public class TenzingMockService : ITenzingService
  {
    public delegate void StateChangedHelperEvent(object sender, string state);
    /// <summary>
    /// Static, so all instances share it; it serializes the storage restore in InitAsync with the
    /// saves in SaveMockToStorage.
    /// </summary>
    private static AsyncLock _TenzingLock = new AsyncLock();
    /// <summary>
    /// Static and settable through ApiHelper, so a test can swap the storage factory for every
    /// instance before InitAsync runs.
    /// </summary>
    private static IAPIHelper _apiHelper = APIHelperInstance.Instance;

    private List<MockTenzingServer> _mockTenzingServerList = new List<MockTenzingServer>();
    /// <summary>
    /// Index of the signed-in account in _mockTenzingServerList, or -1 when there is none; the job
    /// and authorization methods throw InvalidOperationException while it is -1.
    /// </summary>
    private int _currentAccountIndex = -1;
    /// <summary>
    /// Filled by InitAsync and returned as it is by GetAvailableDestinations.
    /// </summary>
    private List<Destination> _availableDestinations = new List<Destination>();

    public event StateChangedHelperEvent JobStatusStateChanged;

    /// <summary>
    /// Static and shared by all instances; all five types start unauthorized, tests flip them
    /// through DestinationAutorization, and IsDestinationAuthorized reads them.
    /// </summary>
    private static readonly Dictionary<string, bool> _destinationAuthorization = new Dictionary<string, bool>()
    {
      { "googledrive", false}, {"box", false}, {"onedrive", false}, { "dropbox", false }, { "email", false }
    };

    /// <summary>
    /// Gets or sets the job processing delay time. USED FOR MOCK/UNIT TESTING ONLY
    /// </summary>
    /// <value>The job processing delay time.</value>
    public int JobProcessingDelayTime { get; set; }
    /// <summary>
    /// Gets or sets the file upload delay time. USED FOR MOCK/UNIT TESTING ONLY
    /// </summary>
    /// <value>The file upload delay time.</value>
    public int FileUploadDelayTime { get; set; }
    /// <summary>
    /// Usee for Unit Testing 
    /// </summary>
    /// <value><c>true</c> if use destination auth test; otherwise, <c>false</c>.</value>
    public bool UseDestinationAuthTest { get; set; }

    /// <summary>
    /// First-in, first-out results; each guarded call dequeues at most one, so enqueuing A then B
    /// affects the next two guarded calls in that order. A queued Success is consumed without
    /// changing the outcome.
    /// </summary>
    private Queue<TenzingResult> _errorQueue = new Queue<TenzingResult>();
    /// <summary>
    /// Enqueue a specific return value (used to override what HTTP error code you may want to handle)
    /// </summary>
    /// <param name="res">Res.</param>
    public void AddOverrideError(TenzingResult res)
    {
      _errorQueue.Enqueue(res);
    }

    /// <summary>
    /// Clear out all of the overrides
    /// </summary>
    public void ClearOverrideErrors()
    {
      _errorQueue.Clear();
    }
    /// <summary>
    /// Determine if the specified destination has been authorized -- used for unit testing purposes
    /// </summary>
    public static Dictionary<string, bool> DestinationAutorization
    {
      // Returns the live dictionary, so writes through it change what IsDestinationAuthorized
      // reports for every instance.
      get { return _destinationAuthorization; }
    }
    /// <summary>
    /// Read by the SubmitSendJob background task: when true, a job with a destination whose status
    /// is need_authz stops at check_destinations, and the flag is then cleared so the next run
    /// completes.
    /// </summary>
    public bool CheckAuthState { get; set; }

    /// <summary>
    /// Allow the unit testing methods to be able to change the password for the specified account
    /// </summary>
    /// <param name="email">Account to be used</param>
    /// <param name="pass">Password to set</param>
    public void OverrideAccountPassword(string email, string pass)
    {
      // Only the first account with this email changes, and nothing is saved here; the new
      // password reaches storage only when a later call saves the list.
      MockTenzingServer acct = _mockTenzingServerList.FirstOrDefault(x => x.Email == email);
      if (acct != null)
      {
        acct.Password = pass;
      }
    }

    /// <summary>
    /// Used for unit testing access
    /// </summary>
    /// <value>The API helper.</value>
    public static IAPIHelper ApiHelper
    {
      get { return _apiHelper; }
      set { _apiHelper = value; }
    }

    /// <summary>
    /// Initialize the library - it takes advantage of the preferences to determine where to run the connection data
    /// </summary>
    /// <returns>success or not</returns>
    public async Task<TenzingResult> InitAsync(CancellationTokenSource cts)
    {
      using (new Logging(this))
      {
        // These values replace any set before InitAsync, so a test must change the delays after
        // initializing.
        JobProcessingDelayTime = 10000;
        FileUploadDelayTime = 0;
        IAppStorage_Pcl storage = _apiHelper.CreateAppStorage();
        try
        {
          // A missing or unreadable store lands in the catch below and leaves an empty account
          // list.
          using (await _TenzingLock.LockAsync())
          {
            _mockTenzingServerList = await storage.Restore<MockTenzingServer>("MockTenzingServer", AppStorageType.LocalSettings);
          }
        }

        catch (Exception)
        {
          _mockTenzingServerList = new List<MockTenzingServer>();
        }

        // The first account flagged Current becomes the signed-in one; if none is flagged, the
        // index keeps its value, which is -1 on a fresh instance.
        for (int i = 0; i < _mockTenzingServerList.Count; i++)
        {
          if (_mockTenzingServerList[i].Current)
          {
            _currentAccountIndex = i;
            break;
          }
        }

        // Each call appends these five entries again without clearing the list; the type strings
        // match the keys of _destinationAuthorization.
        _availableDestinations.Add(new Destination(
          "Email",
          null,
          "uri",
          "uri",
          "uri",
          "sending",
          "msg",
          null,
          "sending to destination",
          null,
          null,
          "email",
          null));
        _availableDestinations.Add(new Destination(
          "Dropbox",
          null,
          "uri",
          "uri",
          "uri",
          "sending",
          "msg",
          null,
          "sending to destination",
          null,
          null,
          "dropbox",
          null));
        _availableDestinations.Add(new Destination(
          "Box",
          null,
          "uri",
          "uri",
          "uri",
          "sending",
          "msg",
          null,
          "sending to destination",
          null,
          null,
          "box",
          null));
        _availableDestinations.Add(new Destination(
          "OneDrive",
          null,
          "uri",
          "uri",
          "uri",
          "sending",
          "msg",
          null,
          "sending to destination",
          null,
          null,
          "onedrive",
          null));
        _availableDestinations.Add(new Destination(
          "Google Drive",
          null,
          "uri",
          "uri",
          "uri",
          "sending",
          "msg",
          null,
          "sending to destination",
          null,
          null,
          "googledrive",
          null));
        return TenzingResult.Success;
      }
    }

    public Task<TenzingResponse<List<Destination>>> GetAvailableDestinations()
    {
      // An override result is returned together with the destination list, so callers get the list
      // even when a forced error is reported.
      return Task.FromResult(new TenzingResponse<List<Destination>>(
        _errorQueue.Count > 0 ? _errorQueue.Dequeue() : TenzingResult.Success, _availableDestinations));
    }

    public async Task<TenzingResult> Login(string user, string pass)
    {
      using (new Logging(this))
      {
        // Guard pattern repeated in the methods below: a non-Success override is returned at once,
        // while a Success override is consumed and normal handling continues.
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return res;
          }
        }
        TenzingResult ret = TenzingResult.IncorrectLogin;
        // The loop does not stop on a match; when several entries share the email and password,
        // the last match becomes current, and each match saves the list.
        for (int i = 0; i < _mockTenzingServerList.Count; i++)
        {
          if (_mockTenzingServerList[i].Email == user && pass == _mockTenzingServerList[i].Password)
          {
            if (_currentAccountIndex != -1)
            {
              _mockTenzingServerList[_currentAccountIndex].Current = false;
            }
            _currentAccountIndex = i;
            _mockTenzingServerList[_currentAccountIndex].Current = true;
            ret = TenzingResult.Success;
            await SaveMockToStorage();
          }
        }

        return ret;
      }
    }

    public async Task<TenzingResult> CreateAccount(string email, string confirmEmail)
    {
      using (new Logging(this))
      {
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return res;
          }
        }
        // The confirmation must equal the email exactly; a mismatch returns InvalidEmail without
        // touching the list.
        if (email == confirmEmail)
        {
          if (_mockTenzingServerList.Any(acct => acct.Email == email))
          {
            return TenzingResult.ExistingAccount;
          }
          // Clearing the old flag keeps a single account flagged Current, which InitAsync uses to
          // find the signed-in account after a restore.
          if (_currentAccountIndex != -1)
          {
            _mockTenzingServerList[_currentAccountIndex].Current = false;
          }
          MockTenzingServer newAccount = new MockTenzingServer();
          newAccount.Email = email;
          // A new account gets its email as its password, so a test can log in with the email in
          // both fields; RecoverPassword resets the password to the same value.
          newAccount.Password = email;
          newAccount.Current = true;
          _mockTenzingServerList.Add(newAccount);
          _currentAccountIndex = _mockTenzingServerList.Count - 1;
          await SaveMockToStorage();
        }
        else
        {
          return TenzingResult.InvalidEmail;
        }
        return TenzingResult.Success;
      }
    }

    public async Task<TenzingResult> DeleteAccount()
    {
      using (new Logging(this))
      {
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return res;
          }
        }
        // With no signed-in account nothing is removed, but the list is still saved and Success is
        // returned.
        if (_currentAccountIndex != -1)
        {
          // Later accounts shift down one index, and the index is reset to -1 straight after, so
          // no stale position is kept.
          _mockTenzingServerList.RemoveAt(_currentAccountIndex);
          _currentAccountIndex = -1;
        }
        await SaveMockToStorage();
        return TenzingResult.Success;
      }
    }

    /// <summary>
    /// Clears all accounts and their jobs without consulting the override queue, then saves the
    /// empty list.
    /// </summary>
    public async Task<TenzingResult> Reset()
    {
      _mockTenzingServerList.Clear();
      _currentAccountIndex = -1;
      await SaveMockToStorage();
      return TenzingResult.Success;
    }

    public async Task<TenzingResult> ChangePassword(string oldPassword, string newPassword)
    {
      // These checks run before the override queue, so a missing account throws and a null
      // password fails without consuming an override.
      if (_currentAccountIndex == -1)
        throw new InvalidOperationException();
      if (oldPassword == null)
      {
        return TenzingResult.IncorrectOldPassword;
      }
      if (newPassword == null)
      {
        return TenzingResult.InvalidNewPassword;
      }
      if (_errorQueue.Count > 0)
      {
        TenzingResult res = _errorQueue.Dequeue();
        if (res != TenzingResult.Success)
        {
          return res;
        }
      }
      if (_mockTenzingServerList[_currentAccountIndex].Password != oldPassword)
      {
        return TenzingResult.IncorrectOldPassword;
      }
      _mockTenzingServerList[_currentAccountIndex].Password = newPassword;
      await SaveMockToStorage();
      return TenzingResult.Success;
    }

    /// <summary>
    /// This will force a password update to the email address passed in
    /// </summary>
    /// <returns>The recover password.</returns>
    /// <param name="email">Email.</param>
    public async Task<TenzingResult> RecoverPassword(string email)
    {
      using (new Logging(this))
      {
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return res;
          }
        }

        // Every account with this email is reset, and an unknown email still returns Success.
        foreach (MockTenzingServer t in _mockTenzingServerList)
        {
          if (t.Email == email)
          {
            t.Password = email;
          }
        }

        await SaveMockToStorage();
        return TenzingResult.Success;
      }
    }

    public async Task<TenzingResponse<List<SendJob>>> GetSendJobs()
    {
      using (new Logging(this))
      {
        // The delay runs before any check, so even a call that throws or fails waits
        // JobProcessingDelayTime, which is 10000 ms after InitAsync unless a test changes it.
        await Task.Delay(JobProcessingDelayTime);
        if (_currentAccountIndex == -1)
          throw new InvalidOperationException();
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return new TenzingResponse<List<SendJob>>(res, null);
          }
        }
        return new TenzingResponse<List<SendJob>>(TenzingResult.Success, _mockTenzingServerList[_currentAccountIndex].SendJobs);
      }
    }

    public async Task<TenzingResponse<string>> CreateSendJob(Shortcut shortcut)
    {
      using (new Logging(this))
      {
        if (_currentAccountIndex == -1)
          throw new InvalidOperationException();
        if (shortcut == null)
        {
          return new TenzingResponse<string> (TenzingResult.BadRequest, null);
        }
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return new TenzingResponse<string>(res, null);
          }
        }
        string jobId = Guid.NewGuid().ToString();
        SendJob sj = new SendJob();
        // A new job takes the shortcut's destinations and uses the shortcut name as its first
        // State.
        sj.Deleteoncomplete = (bool?)false;
        sj.Destinations = shortcut.Destinations;
        sj.Jobid = jobId;
        sj.Shortcut = shortcut;
        sj.State = shortcut.Name;
        // The event fires before the job is stored, so a handler that looks the job up at that
        // moment will not find it.
        JobStatusStateChanged?.Invoke(this, "add_pages");
        _mockTenzingServerList[_currentAccountIndex].SendJobs.Add(sj);
        await SaveMockToStorage();

        return new TenzingResponse<string>(TenzingResult.Success, jobId);
      }
    }

    public async Task<TenzingResult> DeleteSendJob(string jobId)
    {
      using (new Logging(this))
      {
        if (_currentAccountIndex == -1)
          throw new InvalidOperationException();
        if (String.IsNullOrEmpty(jobId))
        {
          return TenzingResult.BadRequest;
        }
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return res;
          }
        }
        SendJob sj = _mockTenzingServerList[_currentAccountIndex].SendJobs.FirstOrDefault(j => j.Jobid == jobId);
        if (sj != null)
        {
          // A job in processing cannot be deleted; a job in any other state, including complete or
          // cancelled, can.
          if (sj.State == "processing")
          {
            return TenzingResult.Conflict;
          }
          _mockTenzingServerList[_currentAccountIndex].SendJobs.Remove(sj);
          await SaveMockToStorage();
          return TenzingResult.Success;
        }
        return TenzingResult.NotFound;
      }
    }

    /// <summary>
    /// Not async: results are wrapped with Task.FromResult, so the InvalidOperationException for a
    /// missing account is thrown straight to the caller rather than stored in the returned task.
    /// </summary>
    public Task<TenzingResponse<SendJob>> GetSendJob(string jobId)
    {
      using (new Logging(this))
      {
        if (_currentAccountIndex == -1)
          throw new InvalidOperationException();
        if (String.IsNullOrEmpty(jobId))
        {
          return Task.FromResult(new TenzingResponse<SendJob>( TenzingResult.BadRequest, null));
        }
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return Task.FromResult(new TenzingResponse<SendJob>(res, null));
          }
        }
        SendJob sj = _mockTenzingServerList[_currentAccountIndex].SendJobs.FirstOrDefault(j => j.Jobid == jobId);
        if (sj != null)
        {
          return Task.FromResult(new TenzingResponse<SendJob>(TenzingResult.Success, sj));
        }
        return Task.FromResult(new TenzingResponse<SendJob>(TenzingResult.NotFound, null));
      }
    }

    public async Task<TenzingResult> CancelSendJob(string jobId)
    {
      using (new Logging(this))
      {
        if (_currentAccountIndex == -1)
          throw new InvalidOperationException();
        if (string.IsNullOrEmpty(jobId))
        {
          return TenzingResult.BadRequest;
        }
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return res;
          }
        }
        SendJob sj = _mockTenzingServerList[_currentAccountIndex].SendJobs.FirstOrDefault(j => j.Jobid == jobId);
        if (sj != null)
        {
          // Only complete jobs refuse cancellation; the cancelled state makes a running
          // SubmitSendJob task skip completion, because that task advances only jobs in processing
          // or check_destinations.
          if (sj.State == "complete")
          {
            return TenzingResult.Conflict;
          }
          sj.State = "cancelled";
          JobStatusStateChanged?.Invoke(this, "cancelled");
          await SaveMockToStorage();
          return TenzingResult.Success;
        }
        return TenzingResult.NotFound;
      }
    }

    /// <summary>
    /// Writes a copy of the whole account list under the shared lock; failures are logged and
    /// swallowed, so callers still report Success when a save fails.
    /// </summary>
    private async Task SaveMockToStorage()
    {
      try
      {
        IAppStorage_Pcl storage = _apiHelper.CreateAppStorage();
        using (await _TenzingLock.LockAsync())
        {
          await storage.SaveList(
            "MockTenzingServer",
            AppStorageType.LocalSettings,
            _mockTenzingServerList.ToList())
            .ConfigureAwait(false);
        }
      }
      catch (Exception ex)
      {
        Logging.WriteException(ex);
      }
    }

    public async Task<TenzingResponse<string>> RequestAuthorizationURL(string destType)
    {
      using (new Logging(this))
      {
        if (_currentAccountIndex == -1)
          throw new InvalidOperationException();
        if (string.IsNullOrEmpty(destType))
        {
          return new TenzingResponse<string>(TenzingResult.BadRequest, null);
        }
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return new TenzingResponse<string>(res, null);
          }
        }

        // Marks every destination of this type complete in all jobs of the current account, then
        // completes each job whose destinations are now all complete and raises complete for it; a
        // job with no destinations counts as all complete.
        foreach (SendJob job in _mockTenzingServerList[_currentAccountIndex].SendJobs)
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
        return new TenzingResponse<string>(TenzingResult.Success, "http://authurl.test&state=");
      }
    }

    public Task<TenzingResult> IsDestinationAuthorized(string destType)
    {
      using (new Logging(this))
      {
        if (_currentAccountIndex == -1)
          throw new InvalidOperationException();
        if (string.IsNullOrEmpty(destType))
        {
          return Task.FromResult(TenzingResult.BadRequest);
        }
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return Task.FromResult(res);
          }
        }

        // The dictionary lookup is case-sensitive and throws KeyNotFoundException for any type
        // other than the five lowercase keys.
        if (_destinationAuthorization[destType])
        {
          return Task.FromResult(TenzingResult.Success);
        }
        else
        {
          return Task.FromResult(TenzingResult.Unauthorized);
        }
      }
    }

    public void UpdateCredentials(string email, string password)
    {
      using (new Logging(this))
      {
        // CreateAccount changes the list before its first await, so the loop below already sees
        // the new account; if the email exists, CreateAccount returns ExistingAccount and the loop
        // updates that account. This call also consumes one queued override, and a non-Success
        // override stops the account from being created.
        CreateAccount(email, email).Forget();
        for (int i = 0; i < _mockTenzingServerList.Count; i++)
        {
          if (_mockTenzingServerList[i].Email == email)
          {
            _mockTenzingServerList[i].Password = password;
            SaveMockToStorage().Forget();
          }
        }
      }
    }

    public void CancelAnyPendingOperations()
    {
      // Does not stop the background tasks that SubmitSendJob starts.
      return;
    }
    /// <summary>
    /// Append a file to a specified send job
    /// </summary>
    /// <returns>The file.</returns>
    /// <param name="jobId">Job identifier</param>
    /// <param name="file">Stream of the data</param>
    /// <param name="name">Name on the local file system</param>
    public async Task<TenzingResult> AddFileToSendJob(string jobId, Stream file, string name)
    {
      using (new Logging(this))
      {
        if (_currentAccountIndex == -1)
          throw new InvalidOperationException();
        if (string.IsNullOrEmpty(jobId) || file == null || string.IsNullOrEmpty(name))
        {
          return TenzingResult.BadRequest;
        }
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return res;
          }
        }
        // The stream is never read; for a found job that is not complete, the call only waits
        // FileUploadDelayTime, which is 0 after InitAsync, then returns Success.
        SendJob sj = _mockTenzingServerList[_currentAccountIndex].SendJobs.FirstOrDefault(j => j.Jobid == jobId);
        if (sj != null)
        {
          if (sj.State == "complete")
          {
            return TenzingResult.Conflict;
          }
          await Task.Delay(FileUploadDelayTime);
          return TenzingResult.Success;
        }
        return TenzingResult.NotFound;
      }
    }

    /// <summary>
    /// Submit the send job to the SMART Task service
    /// </summary>
    /// <returns>result</returns>
    /// <param name="jobId">Job identifier</param>
    public async Task<TenzingResult> SubmitSendJob(string jobId)
    {
      using (new Logging(this))
      {
        // The awaited task is already complete, so the rest of the method runs synchronously on
        // the caller's thread up to the first real await.
        await Task.Delay(0);
        if (_currentAccountIndex == -1)
          throw new InvalidOperationException();
        if (string.IsNullOrEmpty(jobId))
        {
          return TenzingResult.BadRequest;
        }
        if (_errorQueue.Count > 0)
        {
          TenzingResult res = _errorQueue.Dequeue();
          if (res != TenzingResult.Success)
          {
            return res;
          }
        }
        SendJob sj = _mockTenzingServerList[_currentAccountIndex].SendJobs.FirstOrDefault(j => j.Jobid == jobId);
        if (sj != null)
        {
          if (sj.State == "complete")
          {
            return TenzingResult.Conflict;
          }

          // Fire-and-forget: Success is returned as soon as the job is found. The job moves to
          // processing, then after JobProcessingDelayTime to complete or check_destinations, and
          // these changes arrive later through JobStatusStateChanged.
          Task.Run(async () =>
          {
            SendJob job = _mockTenzingServerList[_currentAccountIndex].SendJobs.First(j => j.Jobid == jobId);
            if (job != null)
            {
              job.State = "processing";
              JobStatusStateChanged?.Invoke(this, "processing");
            }
            await SaveMockToStorage();
            await Task.Delay(JobProcessingDelayTime);
            job = _mockTenzingServerList[_currentAccountIndex].SendJobs.First(j => j.Jobid == jobId);
            if (job != null)
            {
              // A job cancelled during the delay stays cancelled; only jobs in processing or
              // check_destinations move on.
              if (job.State == "processing" || job.State == "check_destinations")
              {
                // Example: with CheckAuthState true and one destination at need_authz, the first
                // submit leaves the job at check_destinations and clears the flag; submitting
                // again marks all destinations and the job complete.
                if (CheckAuthState && job.Destinations.Any(dest => dest.Status == "need_authz"))
                {
                  job.State = "check_destinations";
                  CheckAuthState = false;
                }
                else
                {
                  foreach (Destination dest in job.Destinations)
                  {
                    dest.Status = "complete";
                  }
                  job.State = "complete";
                  JobStatusStateChanged?.Invoke(this, "complete");
                }
              }
            }

            await SaveMockToStorage();
          }).Forget();

          return TenzingResult.Success;
        }
        return TenzingResult.NotFound;
      }
    }
  }
}
