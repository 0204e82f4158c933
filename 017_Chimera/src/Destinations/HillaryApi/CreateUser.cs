/*
 * The body of an account creation holds the email, a confirmation email, the first and last name
 * and a locale. Json.NET writes these fixed values with camelCase names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Chimera.Destinations.HillaryApi
{
    /// <summary>
    /// The body of an account creation.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class CreateUser
    {
        public CreateUser(string email, string confirmEmail, string firstName, string lastName, string locale)
        {
            Email = email;
            // ConfirmEmail is sent exactly as given beside Email. Nothing here checks that the two
            // match.
            ConfirmEmail = confirmEmail;
            FirstName = firstName;
            LastName = lastName;
            Locale = locale;
        }

        public string Email { get; private set; }

        public string ConfirmEmail { get; private set; }

        public string FirstName { get; private set; }

        public string LastName { get; private set; }

        public string Locale { get; private set; }
    }
}
