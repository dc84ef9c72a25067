// Stand-in for Smart Localization (namespace SmartLocalization): src imports it but uses nothing of it.
namespace SmartLocalization
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class SmartLocalizationNamespace
	{
	}
}
