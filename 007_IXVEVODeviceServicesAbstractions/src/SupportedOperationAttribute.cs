using System;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Attribute for marking IHttpProvider methods as supporting various OperationTypes
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public sealed class SupportedOperationAttribute : Attribute
    {
        /// <summary>
        /// The operation type that is supported
        /// </summary>
        private readonly OperationType _op;

        /// <summary>
        /// Gets the operation type supported by the method
        /// </summary>
        public OperationType Operation
        {
            // Read-only, so the operation is fixed when the attribute is applied.
            get { return _op; }
        }
        
        /// <summary>
        /// Initializes a new instance of the SupportedOperationAttribute class.
        /// </summary>
        /// <param name="op">Supported operation to mark an http provider method.</param>
        public SupportedOperationAttribute(OperationType op)
        {
            // AllowMultiple is true, so one method can carry several of these attributes, one per
            // supported operation.
            _op = op;
        }
    }
}
