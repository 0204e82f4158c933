/*
 * Holds a host's canonical, display and raw names and its address type; the two-argument
 * constructor puts one address into all three names.
 */
using System;
using IXVEVO.HttpProvider.Abstractions;

namespace IXVEVO.HttpProvider
{
    public class HPHostName : IHPHostName
    {
        public HPHostName() { }
        public HPHostName(string address, HOSTNAME_TYPE type)
        {
            CanonicalName = address;
            DisplayName = address;
            RawName = address;
            Type = type;
        }

        public string CanonicalName { get; set;}
        public string DisplayName { get; set;}
        public string RawName { get; set;}
        public HOSTNAME_TYPE Type { get; set; }
    }
}
