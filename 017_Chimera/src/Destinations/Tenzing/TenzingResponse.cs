/*
 * Pairs the result of a remote call with the data it returned; both are set once, in the
 * constructor.
 */
namespace Chimera.Destinations.Tenzing
{
    public class TenzingResponse<T>
    {
        public TenzingResult Result { get; private set; }
        public T Data { get; private set; }

        public TenzingResponse(TenzingResult result, T data)
        {
            this.Result = result;
            this.Data = data;
        }
    }
}
