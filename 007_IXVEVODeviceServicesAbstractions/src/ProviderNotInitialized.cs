using System;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Exception 
    /// </summary>
    public class ProviderNotInitialized : Exception
    {
        /// <summary>
        /// ProviderNotInitalized ctor
        /// </summary>
        public ProviderNotInitialized()
            : base("Provider not initialized")
        {
        }

        /// <summary>
        /// Create a new ProviderNotInitalized exception instance
        /// </summary>
        public ProviderNotInitialized(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Create a new ProviderNotInitalized exception instance
        /// </summary>
        public ProviderNotInitialized(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
