/*
 * Pairs a result with a typed payload, both fixed at construction and read-only to callers.
 */
namespace Chimera.Destinations
{
	public class HillaryResponse <T>
	{
		public HillaryResult Result { get; private set; }
		public T Data { get; private set; }

		public HillaryResponse(HillaryResult result, T data)
		{
			Result = result;
			Data = data;
		}
	}
}
