using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace IXVEVO.Capture.SmartTasks
{
    /// <summary>
    /// Asks for the sign-in page of a repository (POST authorizations).
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AuthorizationRequest
    {
        public string Version { get; set; }

        public AuthorizationRequestDestinationType DestinationType { get; set; }

        public string RedirectURI { get; set; }

        public bool ChangeSigninUser { get; set; }
    }

    [JsonConverter(typeof(StringEnumConverter), typeof(CamelCaseNamingStrategy))]
    public enum AuthorizationRequestDestinationType
    {
        Box,
        Dropbox,
        GoogleDrive,
        OneDrive
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AuthorizationResponse
    {
        public string SigninURL { get; set; }
    }

    /// <summary>
    /// An action on a job (POST jobs/{id}), e.g. "cancel".
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ActionRequest
    {
        public string Action { get; set; }
    }

    /// <summary>
    /// A file to upload as one part of a multipart body.
    /// </summary>
    public class FileParameter
    {
        public FileParameter(Stream data, string fileName)
        {
            Data = data;
            FileName = fileName;
        }

        public Stream Data { get; private set; }

        public string FileName { get; private set; }
    }
}
