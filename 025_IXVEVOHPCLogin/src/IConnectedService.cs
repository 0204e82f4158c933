namespace IXVEVO.HPCLogin
{
    /// <summary>The connected remote service the device manager signs in to.</summary>
    public interface IConnectedService
    {
    }

    /// <summary>A printer known to the connected remote service.</summary>
    public interface IConnectedRemotePrinter
    {
    }
}
