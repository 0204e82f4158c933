using System;

namespace Chimera.Destinations.HillaryApi
{
    /// <summary>
    /// A failed call: ErrorCode is the HTTP status, or 0 when no reply came.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }
}
