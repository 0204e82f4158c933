/*
 * Flags for status changes whose values are powers of two, so ToError | ToReady equals 5.
 */
using System;

namespace IXVEVO.DeviceServices.Abstractions
{
    [Flags]
    public enum StatusTransition
    {
        None = 0,
        ToError = 1,
        ToProcessing = 2,
        ToReady = 4,
    }
}
