// Stand-in for the Unity engine's NetworkReachability: whether the device can reach the internet.
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}
}
