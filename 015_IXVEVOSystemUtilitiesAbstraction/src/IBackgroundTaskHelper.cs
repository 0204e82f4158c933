/*
 * Contract to run an async function in the background, returning a success flag.
 */
using System;
using System.Threading.Tasks;

namespace IXVEVO.SystemUtilities.Abstractions
{
    public interface IBackgroundTaskHelper
    {
        Task<bool> Run(Func<Task> taskFunc, string description = "");
    }
}
