/*
 * Holds a shortcut as a JSON object whose property names are read and written in camel case. The
 * empty constructor lets Json.NET create an instance before it sets the properties, and the full
 * constructor sets every property except SmartTask.
 */
using System.Collections.Generic;
using IXVEVO.Capture.SmartTasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Chimera.Destinations.TenzingApi
{
    /// <summary>
    /// The shortcut a send job runs: file and folder names, its destinations, and the SmartTask
    /// built from it when the job is created.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class Shortcut
    {
        public Shortcut()
        {
        }

        /// <summary>
        /// SmartTask is not among the parameters, so an instance built here has it null until a
        /// caller assigns it.
        /// </summary>
        public Shortcut(string baseFileName, string baseFolderName, string created, List<Destination> destinations, string name,
            string fileType, string ocrLanguage, string shortcutId, int version)
        {
            BaseFileName = baseFileName;
            BaseFolderName = baseFolderName;
            Created = created;
            Destinations = destinations;
            Name = name;
            FileType = fileType;
            OcrLanguage = ocrLanguage;
            ShortcutId = shortcutId;
            Version = version;
        }

        public string BaseFileName { get; set; }

        public string BaseFolderName { get; set; }

        /// <summary>
        /// Kept as the raw string it is given; nothing here parses it as a time.
        /// </summary>
        public string Created { get; set; }

        public List<Destination> Destinations { get; set; }

        public string Name { get; set; }

        public string FileType { get; set; }

        public string OcrLanguage { get; set; }

        public string ShortcutId { get; set; }

        public int Version { get; set; }

        /// <summary>
        /// Neither constructor sets this.
        /// </summary>
        public SmartTask SmartTask { get; set; }
    }
}
