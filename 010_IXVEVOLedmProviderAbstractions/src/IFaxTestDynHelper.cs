/*
 * Single read that passes fax test results to a FaxTestStatusResults callback, the type
 * IJobsHelper also reports.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IFaxTestDynHelper : ILedmHelper
    {
        Task<bool> GetFaxTestStatus(Action<FaxTestStatusResults> setFaxTestStatusResults);
    }
}
