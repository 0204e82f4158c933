/*
 * The body of a password change holds the new and the old password, both fixed when the object is
 * made. Json.NET writes them as newPassword and oldPassword.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Chimera.Destinations.HillaryApi
{
    /// <summary>
    /// The body of a password change.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ChangePassword
    {
        public ChangePassword(string newPassword, string oldPassword)
        {
            NewPassword = newPassword;
            OldPassword = oldPassword;
        }

        public string NewPassword { get; private set; }

        public string OldPassword { get; private set; }
    }
}
