/*
 * Models the SmartTask service's JSON replies: Jobs holds a page of Job, and each Job's State
 * gives a StateCode, a reason and, through WorkloadStatusInfo.Object, a SmartTaskStatus that
 * tracks email and each repository destination. CamelCaseNamingStrategy maps property names to
 * JSON keys, for example WorkloadStatusInfo to "workloadStatusInfo".
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace IXVEVO.Capture.SmartTasks
{
    /// <summary>
    /// A job of the SmartTask service, as the service reports it.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class Job
    {
        public string Id { get; set; }

        public State State { get; set; }
    }

    /// <summary>
    /// One page of the job list (GET jobs/all).
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class Jobs
    {
        /// <summary>
        /// Maps the JSON key "jobs" onto Jobs1, because C# does not allow a member to share its
        /// enclosing class's name.
        /// </summary>
        [JsonProperty("jobs")]
        public ObservableCollection<Job> Jobs1 { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class State
    {
        public StateCode Code { get; set; }

        public string Reason { get; set; }

        public WorkloadStatusInfo WorkloadStatusInfo { get; set; }
    }

    /// <summary>
    /// StringEnumConverter with camelCase reads and writes names such as "addPages" or "cancelled"
    /// instead of numbers; a string that matches no member fails to deserialize.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter), typeof(CamelCaseNamingStrategy))]
    public enum StateCode
    {
        AddPages,
        Processing,
        Retry,
        Stopped,
        Closed,
        Complete,
        Cancelled,
        Error
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class WorkloadStatusInfo
    {
        /// <summary>
        /// A property named Object that holds the status, read from the JSON key "object".
        /// </summary>
        public SmartTaskStatus Object { get; set; }
    }

    /// <summary>
    /// How far each destination of a SmartTask job has got.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class SmartTaskStatus
    {
        public EmailStatus EmailStatus { get; set; }

        public ObservableCollection<RepositoryStatus> RepositoryStatuses { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class EmailStatus
    {
        /// <summary>
        /// Uses the same EmailConfig type as the job ticket, holding the configuration the job
        /// actually applied.
        /// </summary>
        public EmailConfig AppliedEmailConfig { get; set; }

        public DestinationStatus Status { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class RepositoryStatus
    {
        /// <summary>
        /// Uses the same RepositoryConfig type as the ticket's Repositories list, one status per
        /// repository.
        /// </summary>
        public RepositoryConfig AppliedRepositoryConfig { get; set; }

        public DestinationStatus Status { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class DestinationStatus
    {
        /// <summary>
        /// Status and ErrorCode are plain strings rather than enums, so any value the service sends
        /// is accepted.
        /// </summary>
        public string Status { get; set; }

        public string ErrorCode { get; set; }
    }

    /// <summary>
    /// The links of a list page; a "next" relation means more pages follow.
    /// </summary>
    public class Links : Collection<Link>
    {
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class Link
    {
        /// <summary>
        /// The only field read from a link, which is enough to spot a "next" relation.
        /// </summary>
        public string Rel { get; set; }
    }
}
