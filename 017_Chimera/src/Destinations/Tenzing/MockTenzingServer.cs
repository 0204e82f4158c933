/*
 * Holds in-memory state for a mock server as public mutable fields: a flag, two strings and a list
 * of send jobs, with no behavior of its own.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using Chimera.Common;
using Chimera.APIHelper;
using Chimera.Destinations.DataModel;
using Chimera.Destinations.TenzingApi;
using Chimera.ViewModels;
using IXVEVO.LogHelper;

namespace Chimera.Destinations.Tenzing
{
    public class MockTenzingServer
    {
        public bool Current = false;
        public string Email = "";
        public string Password = "";
        /// <summary>
        /// Starts empty and grows only as callers add jobs to it directly.
        /// </summary>
        public List<TenzingApi.SendJob> SendJobs= new List<TenzingApi.SendJob> { };
    }
}
