using System.Collections.Generic;

namespace Chimera.Destinations.HillaryApi
{
    /// <summary>
    /// Status, headers (names compared without case) and decoded body of one call.
    /// </summary>
    public class ApiResponse<T>
    {
        public ApiResponse(int statusCode, IDictionary<string, string> headers, T data)
        {
            StatusCode = statusCode;
            Headers = headers;
            Data = data;
        }

        public int StatusCode { get; private set; }

        public IDictionary<string, string> Headers { get; private set; }

        public T Data { get; private set; }
    }
}
