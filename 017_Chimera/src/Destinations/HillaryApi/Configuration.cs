using System;
using Chimera.APIHelper;

namespace Chimera.Destinations.HillaryApi
{
    /// <summary>
    /// Where an API client sends (BasePath) and its default timeout.
    /// </summary>
    public class Configuration
    {
        public Configuration(string basePath, TimeSpan timeout)
        {
            BasePath = basePath;
            Timeout = timeout;
        }

        public string BasePath { get; set; }

        public TimeSpan Timeout { get; private set; }

        /// <summary>
        /// A status of 400 or more, or 0 (no reply), becomes an ApiException carrying the reply
        /// body or the error; any other status gives null.
        /// </summary>
        public static readonly ExceptionFactory DefaultExceptionFactory = (methodName, response) =>
        {
            int status = (int)response.StatusCode;
            if (status >= 400)
            {
                return new ApiException(status, $"Error calling {methodName}: {response.Content?.ReadAsStringAsync().Result}");
            }
            if (status == 0)
            {
                return new ApiException(status, $"Error calling {methodName}: {response.LastError?.Message}");
            }
            return null;
        };
    }
}
