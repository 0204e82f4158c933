using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Chimera.Destinations.TenzingApi
{
    /// <summary>
    /// A send job: the shortcut it runs, its destinations and its state string (keys of
    /// TenzingHelper.MapTenzingSendJobStateToJobDispatchState).
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class SendJob
    {
        public string Jobid { get; set; }

        public bool? Deleteoncomplete { get; set; }

        public List<Destination> Destinations { get; set; }

        public Shortcut Shortcut { get; set; }

        public string State { get; set; }
    }
}
