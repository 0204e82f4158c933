/*
 * Job processing outcomes; OutOfMemory aliases OutOfMemoryFailure, both value 1.
 */
namespace Chimera.ViewModels.DataModel
{
    public enum JobProcessStatus
    {
        Success = 0,
        OutOfMemoryFailure,
        UnknownFailure,
        OutOfMemory = OutOfMemoryFailure,
    }
}
