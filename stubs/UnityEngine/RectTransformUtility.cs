// Stand-in for the Unity engine's RectTransformUtility: with no camera projection here, a screen point maps to the
// rectangle's local space by subtracting the rectangle's position.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 origin = rect.position;
			localPoint = new Vector2(screenPoint.x - origin.x, screenPoint.y - origin.y);
			return true;
		}
	}
}
