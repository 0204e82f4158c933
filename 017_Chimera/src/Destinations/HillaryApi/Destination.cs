/*
 * Holds one destination of a send job in the form of the send service's JSON. Json.NET maps each
 * property to its camel-cased name, so DisplayName is read and written as "displayName" and
 * IconResUri as "iconResUri". An instance is filled either by the deserializer, one property at a
 * time, or all at once by the full constructor.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Chimera.Destinations.HillaryApi
{
    /// <summary>
    /// A destination of a send job as the send service reports it; Status is the service's state
    /// string (e.g. "complete", "need_authz").
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class Destination
    {
        /// <summary>
        /// Json.NET creates instances through this empty constructor and then sets each property
        /// found in the JSON, so a key missing from the reply leaves its property null.
        /// </summary>
        public Destination()
        {
        }

        /// <summary>
        /// Stores each argument in the property of the same name, with no checks, so null arguments
        /// stay null.
        /// </summary>
        public Destination(string displayName, string from, string iconResUri, string loginUri, string logoutUri, string status,
            string statusMessage, string subStatus, string subject, string text, List<string> to, string type, string userName)
        {
            DisplayName = displayName;
            From = from;
            IconResUri = iconResUri;
            LoginUri = loginUri;
            LogoutUri = logoutUri;
            Status = status;
            StatusMessage = statusMessage;
            SubStatus = subStatus;
            Subject = subject;
            Text = text;
            To = to;
            Type = type;
            UserName = userName;
        }

        public string DisplayName { get; set; }

        public string From { get; set; }

        public string IconResUri { get; set; }

        public string LoginUri { get; set; }

        public string LogoutUri { get; set; }

        public string Status { get; set; }

        public string StatusMessage { get; set; }

        public string SubStatus { get; set; }

        public string Subject { get; set; }

        public string Text { get; set; }

        public List<string> To { get; set; }

        public string Type { get; set; }

        public string UserName { get; set; }
    }
}
