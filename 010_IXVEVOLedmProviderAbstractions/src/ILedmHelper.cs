namespace IXVEVO.LedmProvider.Abstractions
{
    /// <summary>
    /// This is a marker interface for all LEDM Helpers. It defines one method, SetLedmHandler,
    /// that is used by the core handler to inject a reference to itself into the helper.
    /// It must be implemented for all LEDM Helper interfaces, even if their interface specification do not
    /// define SetLedmHandler.
    /// </summary>
    public interface ILedmHelper
    {
        /// <summary>
        /// Injects a reference to the core handler into the helper.
        /// </summary>
        /// <param name="handler">The handler to inject.</param>
        void SetLedmHandler(ILedmHandler handler);
    }
}
