using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Chimera.Destinations.HillaryApi
{
    /// <summary>
    /// The body of a session refresh: the pin and id of the previous login session.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class RefreshToken
    {
        public long? Pin { get; set; }

        public string Id { get; set; }
    }
}
