/*
 * Holds a user's name and authorization string. The constructor sets both, and they can still be
 * changed later through their public setters.
 */
using Chimera.Destinations.HillaryApi;
using Chimera.ViewModels.DataModel;
using Chimera.Destinations.DataModel;


using System.Net;

namespace Chimera.Destinations
{
	public class HillaryUser
	{
        public string Name { get; set; }
        public string Authorization { get; set; } = "";

        public HillaryUser(string N, string A){
                Name = N;
                Authorization = A;
        }
    }
}
