namespace Plugin.QuaviRo
{
	/// <summary>
	/// Implementation for Feature
	/// </summary>
	public class QuaviRoImplementation : Plugin.QuaviRo.Abstractions.IQuaviRo
    {

	}
}
