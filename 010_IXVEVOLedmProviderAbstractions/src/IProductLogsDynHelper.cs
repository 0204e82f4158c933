/*
 * Single read that returns the product logs content as a string.
 */
using System.Threading.Tasks;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IProductLogsDynHelper : ILedmHelper
    {
        Task<string> GetProductLogsDynAsText();
    }
}
