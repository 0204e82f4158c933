/*
 * Pairs a Destination with a flag for whether it is authorized.
 */
using Chimera.Destinations.DataModel;

namespace Chimera.ViewModels
{
    public class TenzingDestinationInfo
    {
        public Destination Destination;
        public bool Authorized;
    }
}
