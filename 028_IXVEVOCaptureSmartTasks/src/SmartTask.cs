/*
 * Builds the job ticket that creates a SmartTask job. SmartTaskJobTicket wraps an Originator and a
 * SmartTask, whose SmartTaskConfig lists email, repository and print destinations. Newtonsoft
 * writes the names in camelCase, for example ClientFolderName as "clientFolderName". EmailConfig
 * and RepositoryConfig come back inside Job's status as the applied configurations.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace IXVEVO.Capture.SmartTasks
{
    /// <summary>
    /// The body of a job creation (POST jobs/smarttask).
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class SmartTaskJobTicket
    {
        /// <summary>
        /// The ticket and the SmartTask inside it each carry their own Version.
        /// </summary>
        public string Version { get; set; }

        public Originator Originator { get; set; }

        public SmartTask SmartTask { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class Originator
    {
        public string OriginatorDetailType { get; set; }
    }

    /// <summary>
    /// What to do with the pages of a job: file name, folders and where to send them.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class SmartTask
    {
        public string Version { get; set; }

        public string JobName { get; set; }

        public string FileName { get; set; }

        public string ClientFolderName { get; set; }

        /// <summary>
        /// A RelativeFolderName also sits on each RepositoryConfig, so the task and every
        /// repository entry can name a folder.
        /// </summary>
        public string RelativeFolderName { get; set; }

        public SmartTaskConfig SmartTaskConfig { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class SmartTaskConfig
    {
        public EmailConfig Email { get; set; }

        public ObservableCollection<RepositoryConfig> Repositories { get; set; }

        /// <summary>
        /// Typed as object, so any item Newtonsoft can serialize is accepted here.
        /// </summary>
        public ObservableCollection<object> Prints { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class EmailConfig
    {
        /// <summary>
        /// Recipient addresses, serialized as the JSON array "tos".
        /// </summary>
        public ObservableCollection<string> Tos { get; set; }

        public string Subject { get; set; }

        public string Message { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class RepositoryConfig
    {
        /// <summary>
        /// Nullable; with Newtonsoft's default settings a null Type is written as "type": null
        /// rather than left out.
        /// </summary>
        public RepositoryConfigType? Type { get; set; }

        public string RelativeFolderName { get; set; }
    }

    /// <summary>
    /// The members are already lowercase-led, so camelCase leaves them as written, for example
    /// "googleDrive".
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter), typeof(CamelCaseNamingStrategy))]
    public enum RepositoryConfigType
    {
        box,
        dropbox,
        googleDrive,
        oneDrive,
        evernote,
        quickBooks
    }
}
