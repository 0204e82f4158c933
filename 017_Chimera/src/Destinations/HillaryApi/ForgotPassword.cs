using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Chimera.Destinations.HillaryApi
{
    /// <summary>
    /// The body of a password recovery request.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ForgotPassword
    {
        public ForgotPassword(string email)
        {
            Email = email;
        }

        public string Email { get; private set; }
    }
}
