// Stand-in for the Unity engine's Analytics service: there is no analytics service here, so reports go nowhere.
namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void Transaction(string productId, decimal amount, string currency)
		{
		}
	}
}
