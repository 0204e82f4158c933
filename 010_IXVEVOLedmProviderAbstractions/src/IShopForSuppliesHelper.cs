/*
 * Single read that passes the supplies document string to a callback.
 */
using System.Threading.Tasks;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IShopForSuppliesHelper : ILedmHelper
    {
        Task<bool> GetShopForSuppliesAsText(System.Action<string> setXmlDocumentString);
    }
}
