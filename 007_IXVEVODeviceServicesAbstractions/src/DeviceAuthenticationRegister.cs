/*
 * Holds one process-wide authentication plugin; Register replaces any earlier one, and Instance
 * stays null until the first call.
 */
namespace IXVEVO.DeviceServices.Abstractions
{
    public static class DeviceAuthenticationRegister
    {
        public static IDeviceAuthenticationPlugin Instance { get;  private set; }
  
        public static void Register(IDeviceAuthenticationPlugin instance)
        {
            Instance = instance;
        }
    }
}
