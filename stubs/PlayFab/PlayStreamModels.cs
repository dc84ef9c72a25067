// Stand-in for the PlayFab SDK's PlayStream model base (PlayFab.PlayStreamModels.PlayStreamEventBase)
// and the enums that the project's generated PlayStream models use as field types, with the namespaces
// PlayFab.SharedModels and PlayFab.ClientModels that those files import. No enum value is named by src.
namespace PlayFab.PlayStreamModels
{
	public class PlayStreamEventBase
	{
	}

	public enum CountryCode
	{
	}

	public enum ContinentCode
	{
	}

	public enum LoginIdentityProvider
	{
	}

	public enum PushNotificationPlatform
	{
	}

	public enum MetricUnit
	{
	}

	public enum AlertStates
	{
	}

	public enum AlertLevel
	{
	}

	public enum TaskInstanceStatus
	{
	}

	public enum StatisticResetIntervalOption
	{
	}

	public enum NewsStatus
	{
	}

	public enum Region
	{
	}
}

namespace PlayFab.SharedModels
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class SharedModelsNamespace
	{
	}
}

namespace PlayFab.ClientModels
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class ClientModelsNamespace
	{
	}
}
