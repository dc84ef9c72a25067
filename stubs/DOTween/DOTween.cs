// Stand-in for DOTween (namespace DG.Tweening): src imports it but uses nothing of it.
namespace DG.Tweening
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class DOTweenNamespace
	{
	}
}
