/*
 * Shared client contract: configuration, base path, one-time timeout override, cancellation, and
 * an ExceptionFactory mapping a method name and response to an Exception.
 */
using System;
using Chimera.APIHelper;

namespace Chimera.Destinations.HillaryApi
{
    public delegate Exception ExceptionFactory(string methodName, IHttpResponseMessage response);

    public interface IApiAccessor
    {
        TimeSpan OnetimeTimeoutOverride { get; set; }

        Configuration Configuration { get; set; }

        string GetBasePath();

        ExceptionFactory ExceptionFactory { get; set; }

        void CancelAnyPendingOperations();
    }
}
