namespace IXVEVO.CdmProvider.Abstractions
{
    /// <summary>Handler of the device's CDM (JSON) resources, handed to the CDM service by its factory.</summary>
    public interface ICdmHandler
    {
    }

    /// <summary>Marker of the helpers a CDM service creates.</summary>
    public interface ICdmHelper
    {
    }
}
