/*
 * Distinctive ring patterns for fax receive; Undefined is 0, the default.
 */
using System;

namespace IXVEVO.DeviceServices.Definitions
{
    public enum FaxReceiveDistinctiveRing
    {
        Undefined,
        AllRings,
        Double,
        DoubleAndTriple,
        Single,
        Triple
    }
}
