// Stand-in for spine-unity's Spine.Unity.Modules.AttachmentTools namespace: imported by src, nothing in it used.
namespace Spine.Unity.Modules.AttachmentTools
{
	internal static class AttachmentToolsPlaceholder
	{
	}
}
