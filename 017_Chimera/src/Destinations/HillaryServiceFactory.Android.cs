/*
 * Configures the WELVAVEL constants, then builds a HillaryService with fixed send and auth URLs
 * for the requested environment. HillaryMock and any unlisted value get the mock service.
 */
using Chimera.Destinations.DataModel;

namespace Chimera.Destinations
{
    public static class HillaryServiceFactory
    {
        public static IHillaryService CreateService(HillaryServices service)
        {
            // The WELVAVEL constants are configured before any service is built, including the mock
            // service.
            WELVAVELConstants.ConfigureWELVAVELConstants();

            switch (service)
            {
                case HillaryServices.FortCollinsTestService:
                    // This is the only case with an auth port, so its auth URL is rebuilt with
                    // port 6416 while its send URL keeps its own port.
                    return new HillaryService("https://203.0.113.10/hpccs/send/v1", "http://203.0.113.10/hpccs/authn/v1", null, "6416");
                case HillaryServices.AWSdev:
                    return new HillaryService("https://ccs-dev.service.example/hpccs/send/v1", "https://ccs-dev.service.example/hpccs/authn/v1");
                case HillaryServices.AWSstage:
                    return new HillaryService("https://ccs-stage.service.example/hpccs/send/v1", "https://ccs-stage.service.example/hpccs/authn/v1");
                case HillaryServices.AWSProduction:
                    return new HillaryService("https://ccs.service.example/hpccs/send/v1", "https://ccs.service.example/hpccs/authn/v1");
                case HillaryServices.HillaryMock:
                default:
                    return new HillaryMockService();
            }
        }
    }
}
