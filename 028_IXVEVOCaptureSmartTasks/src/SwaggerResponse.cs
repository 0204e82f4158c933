using System;

namespace IXVEVO.Capture.SmartTasks
{
    /// <summary>
    /// The status of a call that returns no body.
    /// </summary>
    public class SwaggerResponse
    {
        public SwaggerResponse(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; private set; }
    }

    /// <summary>
    /// The status of a call and the body it returned.
    /// </summary>
    public class SwaggerResponse<TResult> : SwaggerResponse
    {
        public SwaggerResponse(int statusCode, TResult result) : base(statusCode)
        {
            Result = result;
        }

        public TResult Result { get; private set; }
    }

    /// <summary>
    /// Thrown for a reply outside 2xx; the message carries the reply body.
    /// </summary>
    public class SwaggerException : Exception
    {
        public SwaggerException(string message, int statusCode, string response, Exception innerException = null)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + response, innerException)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; private set; }
    }
}
