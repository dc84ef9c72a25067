// Stand-in for the GameAnalytics SDK (namespace GameAnalyticsSDK): src imports it but uses nothing of it.
namespace GameAnalyticsSDK
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class GameAnalyticsNamespace
	{
	}
}
