// Stand-in for the cloud's jobs: the SmartTask job API and the send API; jobs take pages, then process and finish on their own.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CloudServices
{
    /// <summary>A job in the cloud: who sent it, what it says to do, the pages it got and how far it is.</summary>
    public class CloudJob
    {
        public string Id { get; set; }
        public Account Account { get; set; }
        /// <summary>The SmartTask (SmartTask API) or the shortcut (send API) the job runs.</summary>
        public JObject Task { get; set; }
        public List<Tuple<string, int>> Pages { get; } = new List<Tuple<string, int>>();
        /// <summary>addPages, processing, complete, cancelled or stopped (a repository refused: not authorised).</summary>
        public string State { get; set; } = "addPages";
        public DateTime Created { get; set; } = DateTime.UtcNow;
        public DateTime Submitted { get; set; }
        public int Polls { get; set; }
        /// <summary>Destination (email, dropbox, box, onedrive, googledrive) and its state: waitForInput, processing, completed, need_authz, cancelled.</summary>
        public List<Tuple<string, string>> Destinations { get; } = new List<Tuple<string, string>>();
        public bool SendApi { get; set; }
    }

    public partial class CloudServer
    {
        private readonly List<CloudJob> _jobs = new List<CloudJob>();

        /// <summary>The jobs of an account, newest first.</summary>
        public List<CloudJob> JobsOf(string email)
        {
            lock (_lock)
            {
                return _jobs.Where(j => string.Equals(j.Account.Email, email, StringComparison.OrdinalIgnoreCase)).OrderByDescending(j => j.Created).ToList();
            }
        }

        private void SetDestinations(CloudJob job, string state)
        {
            for (int i = 0; i < job.Destinations.Count; i++)
                job.Destinations[i] = Tuple.Create(job.Destinations[i].Item1, state);
        }

        /// <summary>
        /// A processing job finishes after ProcessingTime or PollsToFinish status polls: email and each authorised
        /// repository complete; a repository the user has not authorised stops the job.
        /// </summary>
        private void Advance(CloudJob job, bool poll)
        {
            if (job.State != "processing")
                return;
            if (poll)
                job.Polls++;
            if (DateTime.UtcNow - job.Submitted < ProcessingTime && job.Polls < PollsToFinish)
                return;
            for (int i = 0; i < job.Destinations.Count; i++)
            {
                string type = job.Destinations[i].Item1;
                bool ok = type == "email" || job.Account.Repositories.Contains(type);
                job.Destinations[i] = Tuple.Create(type, ok ? "completed" : "need_authz");
            }
            job.State = job.Destinations.All(d => d.Item2 == "completed") ? "complete" : "stopped";
            Log?.Invoke($"job {job.Id} {job.State} ({job.Pages.Count} pages, {job.Pages.Sum(p => p.Item2)} bytes)");
        }

        private CloudJob FindJob(Exchange x, Account caller, string id, bool sendApi)
        {
            var job = _jobs.FirstOrDefault(j => j.Id == id && j.SendApi == sendApi);
            if (job == null || job.Account != caller)
            {
                x.Json(404, new JObject { ["error"] = "Job not found." });
                return null;
            }
            return job;
        }

        private void AddPage(Exchange x, CloudJob job)
        {
            var file = x.Part("file");
            if (job.State != "addPages")
                x.Json(409, new JObject { ["error"] = "The job takes no more pages." });
            else if (file == null || file.Item2.Length == 0)
                x.Json(400, new JObject { ["error"] = "No file in the request." });
            else
            {
                job.Pages.Add(Tuple.Create(file.Item1, file.Item2.Length));
                x.Note = $"page {job.Pages.Count} of job {job.Id}, {file.Item2.Length} bytes";
                x.Status(201);
            }
        }

        private void Submit(Exchange x, CloudJob job)
        {
            if (job.State == "processing")
                x.Json(409, new JObject { ["error"] = "Attempted to submit a job that is currently submitted or being processed" });
            else if (job.State == "complete")
                x.Json(409, new JObject { ["error"] = "Attempted to submit a job that is already complete" });
            else if (job.State == "cancelled")
                x.Json(409, new JObject { ["error"] = "Attempted to submit a job that is cancelled" });
            else if (job.Pages.Count == 0)
                x.Json(400, new JObject { ["error"] = "The job has no pages." });
            else
            {
                job.State = "processing";
                job.Submitted = DateTime.UtcNow;
                job.Polls = 0;
                SetDestinations(job, "processing");
                x.Status(200);
            }
        }

        private void Cancel(Exchange x, CloudJob job)
        {
            if (job.State == "complete")
                x.Json(409, new JObject { ["error"] = "Attempted to cancel a job that is already complete" });
            else
            {
                job.State = "cancelled";
                SetDestinations(job, "cancelled");
                x.Status(200);
            }
        }

        // ---- SmartTask job API ----

        private static readonly Dictionary<string, string> RepositoryTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "dropbox", "dropbox" }, { "box", "box" }, { "googleDrive", "googledrive" }, { "oneDrive", "onedrive" }
        };

        private void SmartTask(Exchange x, string call)
        {
            var caller = Valid(x.Bearer, TokenKind.Access)?.Account;
            if (caller == null)
            {
                x.Json(401, new JObject { ["error"] = "invalid_token" });
                return;
            }
            var body = x.JsonBody();
            string[] parts = call.Split('/');
            if (x.Method == "POST" && call == "jobs/smarttask")
            {
                var task = body?["smartTask"] as JObject;
                var config = task?["smartTaskConfig"];
                var tos = (config?["email"] as JObject)?["tos"] as JArray;
                var repositories = config?["repositories"] as JArray;
                var job = new CloudJob { Id = NewId(12), Account = caller, Task = task };
                if (tos != null && tos.Count > 0)
                    job.Destinations.Add(Tuple.Create("email", "waitForInput"));
                foreach (var r in repositories ?? new JArray())
                {
                    if (!RepositoryTypes.TryGetValue((string)r["type"] ?? "", out var type))
                    {
                        x.Json(400, new JObject { ["error"] = "Unknown repository " + r["type"] });
                        return;
                    }
                    job.Destinations.Add(Tuple.Create(type, "waitForInput"));
                }
                if (job.Destinations.Count == 0)
                {
                    x.Json(400, new JObject { ["error"] = "The SmartTask has no destination." });
                    return;
                }
                _jobs.Add(job);
                x.Json(201, SmartTaskJob(job, false));
            }
            else if (x.Method == "POST" && call == "authorizations")
            {
                if (body == null || !RepositoryTypes.TryGetValue((string)body["destinationType"] ?? "", out var type) || string.IsNullOrEmpty((string)body["redirectURI"]))
                {
                    x.Json(400, new JObject { ["error"] = "destinationType and redirectURI are required." });
                    return;
                }
                bool authorized = caller.Repositories.Contains(type) && body["changeSigninUser"]?.Value<bool>() != true;
                x.Json(authorized ? 200 : 201, new JObject { ["signinURL"] = ConsentUrl(x, caller, type, (string)body["redirectURI"]) });
                x.Note = type + (authorized ? " authorised" : " not authorised");
            }
            else if (x.Method == "GET" && call == "jobs/all")
            {
                int page = int.TryParse(x.Query["page"], out var pg) && pg > 0 ? pg : 1;
                int count = int.TryParse(x.Query["count"], out var c) && c > 0 ? c : 20;
                var mine = _jobs.Where(j => j.Account == caller && !j.SendApi);
                mine = x.Query["sort"] == "asc" ? mine.OrderBy(j => j.Created) : mine.OrderByDescending(j => j.Created);
                var list = mine.Skip((page - 1) * count).Take(count).ToList();
                list.ForEach(j => Advance(j, false));
                x.Json(200, new JObject { ["jobs"] = new JArray(list.Select(j => SmartTaskJob(j, false))) });
            }
            else if (parts.Length >= 2 && parts[0] == "jobs")
            {
                var job = FindJob(x, caller, Uri.UnescapeDataString(parts[1]), false);
                if (job == null)
                    return;
                if (parts.Length == 3 && parts[2] == "input" && x.Method == "POST")
                    AddPage(x, job);
                else if (parts.Length == 3 && parts[2] == "input" && x.Method == "DELETE")
                    Submit(x, job);
                else if (parts.Length == 2 && x.Method == "GET")
                {
                    Advance(job, true);
                    x.Json(200, SmartTaskJob(job, x.Query["level"] == "detail"));
                }
                else if (parts.Length == 2 && x.Method == "POST" && (string)body?["action"] == "cancel")
                    Cancel(x, job);
                else if (parts.Length == 2 && x.Method == "DELETE")
                {
                    _jobs.Remove(job);
                    x.Status(204);
                }
                else
                    x.Json(400, new JObject { ["error"] = "Unknown request." });
            }
            else
                x.Json(404, new JObject { ["error"] = "not_found" });
        }

        private static JObject SmartTaskJob(CloudJob job, bool detail)
        {
            var state = new JObject { ["code"] = job.State };
            if (job.State == "stopped")
                state["reason"] = "repository:failed";
            if (detail)
            {
                var config = job.Task["smartTaskConfig"];
                var status = new JObject();
                var email = job.Destinations.FirstOrDefault(d => d.Item1 == "email");
                if (email != null)
                    status["emailStatus"] = new JObject { ["appliedEmailConfig"] = config["email"], ["status"] = new JObject { ["status"] = email.Item2 } };
                var repositories = config["repositories"] as JArray ?? new JArray();
                status["repositoryStatuses"] = new JArray(job.Destinations.Where(d => d.Item1 != "email").Select((d, i) => new JObject
                {
                    ["appliedRepositoryConfig"] = repositories[i],
                    ["status"] = d.Item2 == "need_authz" ? new JObject { ["status"] = "error", ["errorCode"] = "JWF100003" } : new JObject { ["status"] = d.Item2 }
                }));
                state["workloadStatusInfo"] = new JObject { ["object"] = status };
            }
            return new JObject { ["id"] = job.Id, ["state"] = state, ["pageCount"] = job.Pages.Count };
        }

        // ---- send API ----

        private static readonly string[] SendDestinationTypes = { "email", "dropbox", "box", "onedrive", "googledrive" };

        private void Send(Exchange x, string call)
        {
            string[] parts = call.Split('/');
            if (x.Method == "GET" && call == "destinations")
            {
                x.Json(200, new JArray(SendDestinationTypes.Select(t => new JObject { ["type"] = t, ["displayName"] = t == "email" ? "Email" : t, ["status"] = "none" })));
                return;
            }
            var caller = Caller(x);
            if (caller == null)
            {
                x.Json(401, new JObject { ["error"] = "Sign in first." });
                return;
            }
            if (parts[0] == "connector" && parts.Length == 3 && parts[2] == "login" && x.Method == "POST")
            {
                string type = Uri.UnescapeDataString(parts[1]).ToLowerInvariant();
                if (!SendDestinationTypes.Contains(type) || type == "email")
                    x.Json(404, new JObject { ["error"] = "Unknown destination type." });
                else if (x.Query["checkauthz"] == "true")
                    x.Json(caller.Repositories.Contains(type) ? 200 : 403, new JObject { ["authorized"] = caller.Repositories.Contains(type) });
                else
                {
                    x.ReplyHeaders["Location"] = ConsentUrl(x, caller, type, x.Query["redirecturi"] ?? "");
                    x.Status(201);
                }
            }
            else if (call == "shortcuts" && x.Method == "POST")
            {
                caller.Shortcuts = x.JsonBody();
                x.Status(caller.Shortcuts == null ? 400 : 201);
            }
            else if (call == "shortcuts" && x.Method == "DELETE")
            {
                caller.Shortcuts = null;
                x.Status(200);
            }
            else if (call == "sendjobs" && x.Method == "GET")
            {
                var mine = _jobs.Where(j => j.Account == caller && j.SendApi).OrderByDescending(j => j.Created).ToList();
                mine.ForEach(j => Advance(j, false));
                x.Json(200, new JArray(mine.Select(SendJob)));
            }
            else if (call == "sendjobs" && x.Method == "POST")
            {
                var shortcut = x.JsonBody();
                var job = new CloudJob { Id = NewId(12), Account = caller, Task = shortcut, SendApi = true };
                foreach (var d in shortcut?["destinations"] as JArray ?? new JArray())
                {
                    string type = ((string)d["type"])?.ToLowerInvariant();
                    if (!SendDestinationTypes.Contains(type) || (type == "email" && !(d["to"] is JArray to && to.Count > 0)))
                    {
                        x.Json(400, new JObject { ["error"] = "Destination not valid: " + d["type"] });
                        return;
                    }
                    job.Destinations.Add(Tuple.Create(type, "waitForInput"));
                }
                if (job.Destinations.Count == 0)
                {
                    x.Json(400, new JObject { ["error"] = "The shortcut has no destination." });
                    return;
                }
                _jobs.Add(job);
                x.ReplyHeaders["jobid"] = job.Id;
                x.Status(201);
            }
            else if (parts[0] == "sendjobs" && parts.Length >= 2)
            {
                var job = FindJob(x, caller, Uri.UnescapeDataString(parts[1]), true);
                if (job == null)
                    return;
                if (parts.Length == 2 && x.Method == "GET")
                {
                    Advance(job, true);
                    x.Json(200, SendJob(job));
                }
                else if (parts.Length == 2 && x.Method == "DELETE")
                {
                    _jobs.Remove(job);
                    x.Status(204);
                }
                else if (parts.Length == 2 && x.Method == "PATCH")
                {
                    var patch = x.JsonBody();
                    if (string.IsNullOrEmpty(x.Header("X-Auth-Tester-Token")) || patch == null)
                        x.Json(403, new JObject { ["error"] = "Testers only." });
                    else
                    {
                        job.State = SendStates.FirstOrDefault(s => s.Value == (string)patch["state"]).Key ?? job.State;
                        x.Status(200);
                    }
                }
                else if (parts.Length == 3 && parts[2] == "pages" && x.Method == "POST")
                    AddPage(x, job);
                else if (parts.Length == 3 && parts[2] == "action" && x.Method == "POST" && x.Query["action"] == "submit")
                    Submit(x, job);
                else if (parts.Length == 3 && parts[2] == "action" && x.Method == "POST" && x.Query["action"] == "cancel")
                    Cancel(x, job);
                else
                    x.Json(400, new JObject { ["error"] = "Unknown request." });
            }
            else
                x.Json(404, new JObject { ["error"] = "not_found" });
        }

        /// <summary>Job and destination states as the send API names them.</summary>
        private static readonly Dictionary<string, string> SendStates = new Dictionary<string, string>
        {
            { "addPages", "add_pages" }, { "processing", "processing" }, { "complete", "complete" }, { "cancelled", "cancelled" }, { "stopped", "check_destinations" },
            { "waitForInput", "waiting" }, { "completed", "complete" }, { "need_authz", "need_authz" }
        };

        private static JObject SendJob(CloudJob job)
        {
            var destinations = job.Task["destinations"] as JArray ?? new JArray();
            return new JObject
            {
                ["jobid"] = job.Id,
                ["state"] = SendStates[job.State],
                ["shortcut"] = job.Task,
                ["destinations"] = new JArray(job.Destinations.Select((d, i) =>
                {
                    var dest = (JObject)destinations[i].DeepClone();
                    dest["status"] = d.Item2 == "processing" ? "sending" : SendStates[d.Item2];
                    return dest;
                }))
            };
        }
    }
}
